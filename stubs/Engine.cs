/*
 * Stand-in for the Unity engine's player loop and scene, driven by the host: the objects in the
 * scene, the copying that Instantiate does, and the frame that calls Start and Update on each
 * enabled MonoBehaviour of an active object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The top objects of the scene; a prefab is kept out of it, as an asset is.
        public static readonly List<GameObject> roots = new List<GameObject>();

        public static void clear() {
            roots.Clear();
            AudioSource.heard.Clear();
            Input.setTouches();
        }

        public static GameObject asset(GameObject gameObject) {
            roots.Remove(gameObject);
            return gameObject;
        }

        // The components of type T on the active objects of the scene, parents first.
        public static List<T> all<T>() {
            List<T> found = new List<T>();
            foreach (GameObject root in roots.ToArray())
                found.AddRange(root.GetComponentsInChildren<T>(false));
            return found;
        }

        public static void frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = all<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.isActiveAndEnabled && !behaviour.started) {
                    behaviour.started = true;
                    call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours) {
                if (behaviour.isActiveAndEnabled && behaviour.started)
                    call(behaviour, "Update");
            }
        }

        private static void call(MonoBehaviour behaviour, string message) {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                MethodInfo method = type.GetMethod(message, FIELDS, null, Type.EmptyTypes, null);
                if (method != null) {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }

        // A new object tree with new components; public and serialized fields are copied, and those
        // that point into the original point at the copy.
        internal static GameObject clone(GameObject original) {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = copyTree(original, copies);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies) {
                if (pair.Key is Component)
                    copyFields(pair.Key, pair.Value, copies);
            }
            return copy;
        }

        private static GameObject copyTree(GameObject original, Dictionary<Object, Object> copies) {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components) {
                if (component is not Transform)
                    copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children.ToArray())
                copyTree(child.gameObject, copies).transform.parent = copy.transform;
            return copy;
        }

        private static void copyFields(object original, object copy, Dictionary<Object, Object> copies) {
            for (Type type = original.GetType(); type != typeof(Object); type = type.BaseType) {
                foreach (FieldInfo field in type.GetFields(FIELDS)) {
                    if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    object value = field.GetValue(original);
                    if (value is Material material)
                        value = new Material { color = material.color };
                    else if (value is Object obj && copies.ContainsKey(obj))
                        value = copies[obj];
                    field.SetValue(copy, value);
                }
            }
        }
    }
}
