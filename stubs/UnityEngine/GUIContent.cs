// Stand-in for UnityEngine.GUIContent (Unity engine): what a GUI element shows: text and image.
namespace UnityEngine
{
    /// <summary>
    /// GUIContent.none builds a new instance on each read here, while in Unity it is one shared
    /// static field.
    /// </summary>
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

        public static GUIContent none { get { return new GUIContent(""); } }
        public override string ToString() { return text; }
    }
}
