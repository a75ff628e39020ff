// Stand-in for UnityEngine.GUI (Unity engine's immediate-mode GUI): a button's label is listed in Engine.GuiButtons; a typed click presses it.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool enabled = true;
        public static Color color = Color.white;

        public static bool Button(Rect position, string text)
        {
            Engine.GuiButtons.Add(text);
            if (!enabled || Engine.PendingGuiClick != text) return false;
            Engine.PendingGuiClick = null;
            return true;
        }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content.text); }
    }
}
