/*
 * Stand-in for the Unity engine's runtime services: Time, Debug, Screen, Application and the
 * touch Input that the host feeds each frame.
 */
using System;

namespace UnityEngine {
    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(message);
        }
    }

    public static class Screen {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 800;

        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application {
        // A handler that returns false keeps the program running, as the engine allows.
        public static event Func<bool> wantsToQuit;

        public static void Quit() {
            if (wantsToQuit != null) {
                foreach (Func<bool> handler in wantsToQuit.GetInvocationList()) {
                    if (!handler())
                        return;
                }
            }
            Environment.Exit(0);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        private static Touch[] touches = new Touch[0];

        public static bool simulateMouseWithTouches { get; set; } = true;

        public static int touchCount {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index) {
            return touches[index];
        }

        // Called by the host: the touches on the screen during the next frame.
        public static void setTouches(params Touch[] touches) {
            Input.touches = touches;
        }
    }
}
