// Stand-in for UnityEngine.Event (Unity engine): the GUI event being handled; during OnGUI it is a Repaint (there is no mouse).
namespace UnityEngine
{
    public class Event
    {
        public EventType type = EventType.Repaint;
        public Vector2 mousePosition;

        /// <summary>The event OnGUI is handling; null outside OnGUI.</summary>
        public static Event current { get; internal set; }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
        }
        public void Use() { type = EventType.Used; }
    }
}
