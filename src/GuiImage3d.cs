using UnityEngine;
using iGUI;

/// <summary>
/// An image on the site view that stays on a point of the 3D scene; move it by setting Position.
/// </summary>
public class GuiImage3d : MonoBehaviour
{
    private iGUIContainer m_container;
    private iGUIImage m_image;

    public Vector3 Position { get; set; }

    /// <summary>
    /// Creates the image at the texture's size, centred on the world point.
    /// </summary>
    public static GuiImage3d Create( iGUIContainer container, Vector3 position, Texture icon )
    {
        iGUIImage image = container.addElement<iGUIImage>( "guiImage3d" );
        image.image = icon;
        if ( icon != null )
        {
            image.setWidth( icon.width );
            image.setHeight( icon.height );
        }

        GuiImage3d image3d = image.gameObject.AddComponent<GuiImage3d>();
        image3d.m_container = container;
        image3d.m_image = image;
        image3d.Position = position;
        image3d.LateUpdate();
        return image3d;
    }

    /// <summary>
    /// World point -> screen -> container, then half the image size back so it is centred.
    /// </summary>
    public void LateUpdate()
    {
        float scale = m_container.root.dpiScale;
        Vector2 point = m_container.PointToClient( Camera.main.WorldToGUIPoint( Position ) );
        m_image.SetPositionFixed( new Vector2( point.x - m_image.rect.width / scale / 2f, point.y - m_image.rect.height / scale / 2f ) );
    }
}
