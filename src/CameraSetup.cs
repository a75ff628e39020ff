using UnityEngine;

/// <summary>
/// Pans the site view's camera when the mouse is dragged, and tells whether the camera moved
/// since the mouse went down, so that a drag is not taken for a click.
/// </summary>
public class CameraSetup : MonoBehaviour
{
    /// <summary>World units the camera moves per screen pixel dragged.</summary>
    private const float PAN_SPEED = 0.05f;

    private Vector3 m_positionAtMouseDown;
    private Vector2 m_lastMousePosition;

    public bool HasCameraMovedSinceMouseDown { get; private set; }

    private void OnGUI()
    {
        Event current = Event.current;
        if ( current == null )
            return;

        Transform cameraTransform = Camera.main != null ? Camera.main.transform : transform;
        if ( current.type == EventType.MouseDown )
        {
            m_positionAtMouseDown = cameraTransform.position;
            m_lastMousePosition = current.mousePosition;
            HasCameraMovedSinceMouseDown = false;
        }
        else if ( current.type == EventType.MouseDrag )
        {
            // Dragging right moves the view with the mouse, so the camera goes left; GUI y grows
            // downwards, the ground's z away from the viewer.
            Vector2 delta = current.mousePosition - m_lastMousePosition;
            m_lastMousePosition = current.mousePosition;
            cameraTransform.position = cameraTransform.position + new Vector3( -delta.x * PAN_SPEED, 0f, delta.y * PAN_SPEED );
            HasCameraMovedSinceMouseDown = cameraTransform.position != m_positionAtMouseDown;
        }
    }
}
