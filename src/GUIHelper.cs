using UnityEngine;
using iGUI;

/// <summary>
/// Lays elements out in a gizmo: a container that only marks the area they go in.
/// </summary>
public static class GUIHelper
{
    /// <summary>
    /// One element centred in the gizmo.
    /// </summary>
    public static Rect GetPositionFromGizmo(this iGUIContainer gizmo, iGUIElement element)
    {
        return GetPositionFromGizmo(gizmo, element, 1, 0)[0];
    }

    public static Rect[] GetPositionFromGizmo(this iGUIContainer gizmo, iGUIElement element, int count, float distance)
    {
        return GetPositionFromGizmo(gizmo, element, count, distance, true, true);
    }

    public static Rect[] GetPositionFromGizmo(this iGUIContainer gizmo, iGUIElement element, int count, float distance, bool horizontal)
    {
        return GetPositionFromGizmo(gizmo, element, count, distance, horizontal, true);
    }

    /// <summary>
    /// Positions for count elements of the element's size in a row (horizontal) or a column,
    /// distance apart, in the coordinates of the element's container and in unscaled units, as
    /// setPositionAndSize takes them. The row is centred in the gizmo, or starts at its start when
    /// not centred; across the row each element is centred.
    /// </summary>
    public static Rect[] GetPositionFromGizmo(this iGUIContainer gizmo, iGUIElement element, int count, float distance, bool horizontal, bool centered)
    {
        float scale = gizmo.root.dpiScale;
        Rect gizmoRect = gizmo.getAbsoluteRect();
        iGUIContainer parent = element.container;
        Vector2 origin = parent != null
            ? parent.PointToClient(new Vector2(gizmoRect.x, gizmoRect.y))
            : new Vector2(gizmoRect.x / scale, gizmoRect.y / scale);
        float gizmoWidth = gizmoRect.width / scale;
        float gizmoHeight = gizmoRect.height / scale;
        float width = element.rect.width / scale;
        float height = element.rect.height / scale;

        float step = (horizontal ? width : height) + distance;
        float start = centered ? ((horizontal ? gizmoWidth : gizmoHeight) - (count * step - distance)) / 2 : 0;

        Rect[] result = new Rect[count];
        for (int i = 0; i < count; i++)
        {
            float along = start + i * step;
            result[i] = horizontal
                ? new Rect(origin.x + along, origin.y + (gizmoHeight - height) / 2, width, height)
                : new Rect(origin.x + (gizmoWidth - width) / 2, origin.y + along, width, height);
        }
        return result;
    }
}
