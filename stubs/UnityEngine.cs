/*
 * Stand-in for the Unity engine's object model: objects, game objects, components and their
 * transforms. Transforms turn only about the vertical axis, the only axis the game turns about.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object {
            return Instantiate(original, null);
        }

        // Copies the game object with its children and components under parent, at the original's
        // local position.
        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            // Only a game object can be copied here, and a component passed in fails the cast.
            // Unity instead copies the component's game object and returns the copy's matching
            // component.
            GameObject copy = Engine.clone((GameObject)(Object)original);
            copy.transform.parent = parent;
            return (T)(Object)copy;
        }

        /// <summary>
        /// This takes effect at once and only for game objects, and a component fails the cast.
        /// Unity destroys at the end of the frame and can also destroy a single component.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            Engine.roots.Remove(gameObject);
            foreach (Transform transform in gameObject.GetComponentsInChildren<Transform>(true))
                transform.gameObject.destroyed = true;
        }

        public static implicit operator bool(Object obj) {
            return obj is not null && !obj.destroyed;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf {
            get { return active; }
        }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            active = value;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found)
                    return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> found = new List<T>();
            collect(found, includeInactive);
            return found.ToArray();
        }

        private void collect<T>(List<T> found, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in components) {
                if (component is T item)
                    found.Add(item);
            }
            foreach (Transform child in transform.children)
                child.gameObject.collect(found, includeInactive);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public bool CompareTag(string tag) {
            return gameObject.tag == tag;
        }
    }

    public class Behaviour : Component {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isActiveAndEnabled {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform m_Parent;

        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;
        [SerializeField]
        private float m_Turn;

        public Vector3 localPosition {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // The turn about the vertical axis, in degrees from 0 up to 360.
        public Vector3 localEulerAngles {
            get { return new Vector3(0, m_Turn, 0); }
        }

        /// <summary>
        /// The local position is kept, so the world position moves with the new parent. Unity's
        /// setter instead keeps the world position and changes the local one.
        /// </summary>
        public Transform parent {
            get { return m_Parent; }
            set {
                if (m_Parent != null)
                    m_Parent.children.Remove(this);
                m_Parent = value;
                if (value != null) {
                    value.children.Add(this);
                    Engine.roots.Remove(gameObject);
                }
            }
        }

        public Vector3 position {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Only the y part is used. Unity also turns about x and z.
        /// </summary>
        public void Rotate(Vector3 eulers) {
            m_Turn = ((m_Turn + eulers.y) % 360 + 360) % 360;
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            Vector3 inParent = localPosition + turn(scaled, m_Turn);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
            Vector3 local = turn(inParent - localPosition, -m_Turn);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        // Turns clockwise as seen from above, as the engine's left-handed axes do.
        private static Vector3 turn(Vector3 v, float degrees) {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos + v.z * sin, v.y, -v.x * sin + v.z * cos);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute {
    }
}
