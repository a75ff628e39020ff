using UnityEngine;

/// <summary>
/// The management scene's camera over the site. The player pans it by dragging; a press that moved
/// the camera is a drag, not a click on the site (SiteViewController.HandlesClicksOn*).
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraSetup : MonoBehaviour
{
    private Vector3 m_positionAtMouseDown;

    private void Awake()
    {
        m_positionAtMouseDown = transform.position;
    }

    public bool HasCameraMovedSinceMouseDown
    {
        get { return transform.position != m_positionAtMouseDown; }
    }
}
