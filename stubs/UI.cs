/*
 * Stand-in for Unity UI: the Text, Image and Slider that the game's scripts set and read.
 */
namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour {
        public Color color = Color.white;
    }

    public class Slider : MonoBehaviour {
        public float value;
    }
}
