/*
 * Stand-in for the Unity engine's camera and physics: an orthographic camera looking straight
 * down, and rays cast against box colliders.
 */
using System;

namespace UnityEngine {
    public struct Ray {
        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit {
        public Vector3 point { get; internal set; }
        public Transform transform { get; internal set; }
    }

    public class Camera : Behaviour {
        // World units from the centre of the screen to its top edge.
        public float orthographicSize = 5;

        // The first active camera tagged MainCamera.
        public static Camera main {
            get {
                foreach (Camera camera in Engine.all<Camera>()) {
                    if (camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }

        private float unitsPerPixel {
            get { return orthographicSize * 2 / Screen.height; }
        }

        // Screen right is world +x and screen up is world +z.
        public Ray ScreenPointToRay(Vector3 position) {
            Vector3 eye = transform.position;
            Vector3 origin = new Vector3(eye.x + (position.x - Screen.width / 2f) * unitsPerPixel, eye.y,
                                         eye.z + (position.y - Screen.height / 2f) * unitsPerPixel);
            return new Ray(origin, new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / unitsPerPixel + Screen.width / 2f,
                               (position.z - eye.z) / unitsPerPixel + Screen.height / 2f, eye.y - position.y);
        }
    }

    // Switched on and off as a Behaviour is.
    public class Collider : Behaviour {
    }

    // A box given by its centre and size in its object's local space.
    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The distance along the ray to where it enters the box, or infinity where it misses.
        internal float enter(Ray ray) {
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float near = 0, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; ++axis) {
                float min = center[axis] - size[axis] / 2, max = center[axis] + size[axis] / 2;
                if (Math.Abs(direction[axis]) < 1e-6f) {
                    if (origin[axis] < min || origin[axis] > max)
                        return float.PositiveInfinity;
                    continue;
                }
                float t1 = (min - origin[axis]) / direction[axis], t2 = (max - origin[axis]) / direction[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public static class Physics {
        // The nearest enabled box collider of an active object that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (BoxCollider box in Engine.all<BoxCollider>()) {
                float distance = box.enabled ? box.enter(ray) : float.PositiveInfinity;
                if (distance < nearest) {
                    nearest = distance;
                    hitInfo.point = ray.origin + ray.direction * distance;
                    hitInfo.transform = box.transform;
                }
            }
            return nearest < float.PositiveInfinity;
        }
    }
}
