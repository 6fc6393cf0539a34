/*
 * Stand-in for the Unity engine's renderers, materials, canvases, animators and audio. Nothing is
 * drawn or heard: the host reads their state, and the sounds heard, to print the screen.
 */
using System.Collections.Generic;

namespace UnityEngine {
    public class Material : Object {
        public Color color { get; set; } = Color.white;
    }

    // Switched on and off as a Behaviour is.
    public class Renderer : Behaviour {
        [SerializeField]
        private Material m_Material = new Material();

        // Each renderer has its own material, so colouring one object leaves its copies alone.
        public Material material {
            get { return m_Material; }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class Canvas : Behaviour {
    }

    public class Animator : Behaviour {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // Triggers fired and not yet read by the host.
        public readonly List<string> firedTriggers = new List<string>();

        public void SetTrigger(string name) {
            firedTriggers.Add(name);
        }

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        public bool GetBool(string name) {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public static class AudioListener {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour {
        // The sources heard since the host last cleared the list.
        public static readonly List<AudioSource> heard = new List<AudioSource>();

        public void Play() {
            if (isActiveAndEnabled && AudioListener.volume > 0)
                heard.Add(this);
        }
    }
}
