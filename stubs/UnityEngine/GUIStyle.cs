// Stand-in for UnityEngine.GUIStyle (Unity engine): how GUI text is drawn; sizes are measured with a fixed average glyph width.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A style copied from another shares that style's normal and border objects, so an edit to
    /// either shows in both; in Unity the copy owns separate ones.
    /// </summary>
    public class GUIStyle
    {
        public const int DefaultFontSize = 13;

        public string name = "";
        public Font font;
        public int fontSize;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap;
            normal = other.normal;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            border = other.border;
        }

        float Size { get { return fontSize > 0 ? fontSize : DefaultFontSize; } }
        public float lineHeight { get { return (float)Math.Ceiling(Size * 1.2f); } }

        /// <summary>Width of the longest line (0.55 em a character) and height of all lines, plus padding.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
            int longest = 0;
            foreach (var l in lines) longest = Math.Max(longest, l.Length);
            float w = (float)Math.Ceiling(longest * Size * 0.55f), h = lines.Length * lineHeight;
            if (content != null && content.image != null) { w += content.image.width; h = Math.Max(h, content.image.height); }
            return new Vector2(w + padding.horizontal, h + padding.vertical);
        }
    }
}
