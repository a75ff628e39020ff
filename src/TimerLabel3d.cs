using UnityEngine;
using System;
using iGUI;
using IxleNor;

/// <summary>
/// Class that stores information and manages appearance of Timer object on the site view
/// </summary>
public class TimerLabel3d : MonoBehaviour
{
    /// <summary>
    /// Total lifetime in seconds; the fade starts at DISPLAY_TIME - FADE_OUT_TIME, so at 4 - 1 = 3
    /// s the label fades over its last second.
    /// </summary>
    private const float DISPLAY_TIME = 4f;
    private const float FADE_OUT_TIME = 1f;
    private const float HIDE_TIME = 0.3f;

    // position manipulation
    private iGUIContainer m_container;
    private SmartPrefab<iGUISmartPrefab_InGameTimerObject> m_timerObject;
    private float m_timeStarted;
    private TimeSpan m_currentTime;
    private TimeSpan m_totalTime;
    private Vector2 m_offset;
    private bool m_displayTimeElapsed;
    
    // position is set from outside class
    public Vector3 Position { get;  set; }

    /// <summary>
    /// Creates timer label on the site view with the specified data
    /// </summary>
    public static TimerLabel3d Create( iGUIContainer container, Vector3 position, TimeSpan currentTime, TimeSpan totalTime, bool displayTimeElapsed )
    {
        // create prefab
        SmartPrefab<iGUISmartPrefab_InGameTimerObject> timeObject = SmartPrefab<iGUISmartPrefab_InGameTimerObject>.Create( container );

        // hide it
        timeObject.GuiElement.fadeTo( 0f, DISPLAY_TIME - FADE_OUT_TIME, FADE_OUT_TIME );

        // create timer
        TimerLabel3d label = timeObject.GuiElement.gameObject.AddComponent<TimerLabel3d>();

        // set properties
        label.m_timerObject = timeObject;
        // The container is kept so that LateUpdate can turn screen points into points relative to
        // it.
        label.m_container = container;
        label.Position = position;
        // Game time at creation; added on top of currentTime so the shown value keeps counting
        // without outside updates.
        label.m_timeStarted = Time.time;
        label.m_currentTime = currentTime;
        label.m_totalTime = totalTime;
        label.m_displayTimeElapsed = displayTimeElapsed;
        // Minus half the width and height puts the label centre on the world point, e.g. a 100x40
        // label gets (-50, -20).
        label.m_offset = new Vector2( -timeObject.GuiElement.positionAndSize.width / 2f, -timeObject.GuiElement.positionAndSize.height / 2f );
        // Removal is scheduled to match the end of the fade started above.
        label.Invoke( "DestroyInternal", DISPLAY_TIME );

        // set position to be translated correctly
        label.LateUpdate();

        return label;
    }

    /// <summary>
    /// Translates world point to screen coordinates, then translates screen point to client coordinates of the container
    /// </summary>
    public void LateUpdate()
    {
        // Position and text are updated only while the element is enabled.
        if ( m_timerObject.GuiElement.enabled )
        {
            // world -> screen
            Vector2 screenPoint = Camera.main.WorldToGUIPoint( Position );

            // screen -> container relative
            Vector2 containerPoint = m_container.PointToClient( screenPoint );

            // apply offset
            containerPoint += m_offset;

            // set new position
            m_timerObject.GuiElement.SetPositionFixed( containerPoint );

            float elapsedtime = Time.time - m_timeStarted;
            // Example: currentTime 10 s plus 2.5 s since creation shows 12.5 s elapsed, or
            // totalTime - 12.5 s left.
            TimeSpan elapsed = m_currentTime.Add( TimeSpan.FromSeconds( elapsedtime ) );

            if ( m_displayTimeElapsed )
                m_timerObject.Script.SetTimeElapsed( elapsed, m_totalTime, false );
            else
                m_timerObject.Script.SetTimeLeft( m_totalTime - elapsed, m_totalTime, false );
        }
    }

    /// <summary>
    /// Forces timer to hide and remove itself.
    /// </summary>
    /// <param name="animated">Specifies whether the timer should hide with the animation (true) or immediatelly (false)</param>
    public void ForceHide( bool animated )
    {
        if ( animated )
        {
            // Clears the running animations first so the long fade from Create does not fight the
            // short one.
            m_timerObject.GuiElement.refreshAnimations();

            m_timerObject.GuiElement.fadeTo( 0f, HIDE_TIME );
            // Rescheduled at HIDE_TIME; the DestroyInternal call from Create is still pending, so
            // removal can run twice.
            this.Invoke( "DestroyInternal", HIDE_TIME );
        }
        else
            DestroyInternal();
    }

    private void DestroyInternal()
    {
        m_timerObject.GuiElement.RemoveFromParent();
    }
}
