// Stand-in for UnityEngine.GUIStyleState (Unity engine): the look of a GUIStyle in one state.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }
}
