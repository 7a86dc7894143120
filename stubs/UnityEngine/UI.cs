// Stand-in for the Unity engine (headless host): UI components.
namespace UnityEngine.UI
{
    /// <summary>
    /// Only holds its text and color here; unlike Unity's Text, nothing is laid out or drawn.
    /// </summary>
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}
