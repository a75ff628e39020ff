/*
 * Wraps the site view's iGUI container. It reports whether the pointer is over the view and
 * whether clicks should be handled there. It also creates overlay elements anchored to world
 * positions inside the view. The click checks need three things: an active view, the mouse over
 * the view, and the camera not having moved since mouse down. The creation methods pass the
 * container to each element's static Create factory.
 */
using UnityEngine;
using iGUI;

public class SiteViewController
{
    private iGUIContainer m_siteViewContainer;
    private CameraSetup m_cameraSetup;

    public SiteViewController( iGUIContainer siteViewContainer )
    {
        m_siteViewContainer = siteViewContainer;
        // The camera object is looked up only once, here, so the controller must be built after
        // the CameraSetup object exists in the scene.
        m_cameraSetup = (CameraSetup)GameObject.FindObjectOfType( typeof( CameraSetup ) );
    }

    public bool IsMouseOver
    {
        get
        {
            // This is true only when the container itself is the element under the mouse, not one
            // of its children.
            return m_siteViewContainer == iGUIRoot.mouseOverElement;
        }
    }

    public bool IsMouseOverWithChildren
    {
        get
        {
            return m_siteViewContainer.IsMouseOverWithChildren();
        }
    }

    public bool IsViewPassive
    {
        get
        {
            return m_siteViewContainer.IsActuallyPassive();
        }
    }

    public bool HandlesClicksOnColliderButtons
    {
        get
        {
            // If the camera moved between press and release, the release counts as a camera drag
            // rather than a click.
            return ( !IsViewPassive && IsMouseOver && !m_cameraSetup.HasCameraMovedSinceMouseDown );
        }
    }

    public bool HandlesClicksOnGUIElements
    {
        get
        {
            return ( !IsViewPassive && IsMouseOverWithChildren && !m_cameraSetup.HasCameraMovedSinceMouseDown );
        }
    }

    /** Create an animated text on the GUI, that emulates 3d movement by moving up and ease-out */
    public void CreateFlyingText( Vector3 position, Texture icon, string text )
    {
        FlyingText3d.Create( m_siteViewContainer, position, icon, text );
    }

    /** returns GuiImage3d. Use this to control its position. */
    public GuiImage3d CreateIcon( Vector3 position, Texture icon )
    {
        return GuiImage3d.Create( m_siteViewContainer, position, icon );
    }

    /** returns TimerLabel3d. Use this to control its position. */
    public TimerLabel3d CreateTimerLabel( Vector3 position, System.TimeSpan currentTime, System.TimeSpan totalTime, bool displayTimeElapsed )
    {
        return TimerLabel3d.Create( m_siteViewContainer, position, currentTime, totalTime, displayTimeElapsed ) ;
    }

    public void CreateCurrencyFlyingText( Vector3 position, Currency currency, string text )
    {
        // The currency's medium-size texture becomes the icon of an ordinary flying text.
        CreateFlyingText( position, CurrencyIconResourceLoader.GetTextureForCurrency( currency, CurrencyResourceSize.Medium ), text );
    }
}
