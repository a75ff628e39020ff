using System;
using UnityEngine;
using iGUI;

/// <summary>
/// A text (with an optional icon after it) rising from a point of the 3D scene with an ease-out,
/// fading over its last part, then removing itself.
/// </summary>
public class FlyingText3d : MonoBehaviour
{
    private const float FLY_TIME = 2f;
    private const float FADE_OUT_TIME = 0.5f;
    /// <summary>How far the text rises, in unscaled units.</summary>
    private const float FLY_HEIGHT = 60f;
    private const float ICON_SPACING = 4f;

    private iGUIContainer m_container;
    private iGUIContainer m_element;
    private Vector3 m_position;
    private Vector2 m_size;
    private float m_timeStarted;

    public static FlyingText3d Create( iGUIContainer container, Vector3 position, Texture icon, string text )
    {
        float scale = container.root.dpiScale;
        iGUIContainer element = container.addElement<iGUIContainer>( "flyingText3d" );
        iGUILabel label = element.addElement<iGUILabel>( "text" );
        label.label.text = text;
        Vector2 textSize = label.style.CalcSize( label.label ) / scale;
        label.setPositionAndSize( new Rect( 0, 0, textSize.x, textSize.y ) );

        Vector2 size = textSize;
        if ( icon != null )
        {
            iGUIImage image = element.addElement<iGUIImage>( "icon" );
            image.image = icon;
            image.setPositionAndSize( new Rect( textSize.x + ICON_SPACING, 0, icon.width, icon.height ) );
            size = new Vector2( textSize.x + ICON_SPACING + icon.width, Math.Max( textSize.y, icon.height ) );
        }
        element.setWidth( size.x );
        element.setHeight( size.y );
        element.fadeTo( 0f, FLY_TIME - FADE_OUT_TIME, FADE_OUT_TIME );

        FlyingText3d flyingText = element.gameObject.AddComponent<FlyingText3d>();
        flyingText.m_container = container;
        flyingText.m_element = element;
        flyingText.m_position = position;
        flyingText.m_size = size;
        flyingText.m_timeStarted = Time.time;
        flyingText.Invoke( "DestroyInternal", FLY_TIME );
        flyingText.LateUpdate();
        return flyingText;
    }

    /// <summary>
    /// Centred on the world point, raised by FLY_HEIGHT * (1 - (1 - t)^2) at the part t of the
    /// flight gone by.
    /// </summary>
    public void LateUpdate()
    {
        float t = Mathf.Clamp01( ( Time.time - m_timeStarted ) / FLY_TIME );
        float rise = FLY_HEIGHT * ( 1f - ( 1f - t ) * ( 1f - t ) );
        Vector2 point = m_container.PointToClient( Camera.main.WorldToGUIPoint( m_position ) );
        m_element.SetPositionFixed( new Vector2( point.x - m_size.x / 2f, point.y - m_size.y / 2f - rise ) );
    }

    private void DestroyInternal()
    {
        m_element.RemoveFromParent();
    }
}
