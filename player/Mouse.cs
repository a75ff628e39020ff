// The engine's part: the mouse over an element that reads it itself (the reel knob). A typed click presses the
// element and holds it down; while it is held, each frame moves the mouse on round the element's centre as a user
// turns it, until the next click lets go. A held element that is hidden is let go.
using iGUI;
using UnityEngine;

public static class Mouse
{
    /// <summary>Degrees a second the held mouse goes round; clockwise on screen (y grows downwards), as a reel winds in.</summary>
    const float TurnSpeed = 720f;
    static iGUIElement s_held;
    static float s_angle;

    /// <summary>Presses the element down, or lets it go when it is the one held; true when it is now held.</summary>
    public static bool Press(iGUIElement element)
    {
        bool down = s_held != element;
        s_held = down ? element : null;
        s_angle = 0;
        Engine.PendingMouseEvent = new Event { type = down ? EventType.MouseDown : EventType.MouseUp, mousePosition = Position(element) };
        return down;
    }

    /// <summary>Before a frame: the held element's drag one step further round, or letting it go when it is hidden.</summary>
    public static void Drag()
    {
        if (s_held == null || Engine.PendingMouseEvent != null) return;
        if (!s_held.isClickable) { s_held = null; return; }
        s_angle += Mathf.Min(TurnSpeed * Time.deltaTime, 90f);
        Engine.PendingMouseEvent = new Event { type = EventType.MouseDrag, mousePosition = Position(s_held) };
    }

    static Vector2 Position(iGUIElement element)
    {
        Rect r = element.getAbsoluteRect();
        float radius = Mathf.Min(r.width, r.height) / 2, radians = s_angle * Mathf.Deg2Rad;
        return new Vector2(r.center.x + radius * Mathf.Cos(radians), r.center.y + radius * Mathf.Sin(radians));
    }
}
