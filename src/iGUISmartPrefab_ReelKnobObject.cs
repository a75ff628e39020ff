/*
 * Turns presses and drags on a reel knob into rotation and reports each change in degrees to
 * subscribers. OnGUI marks the knob tapped on a press inside an enlarged hit area, converts drag
 * positions to angles and feeds the wrapped difference to ReelForward. Update adds steady forward
 * rotation while tapped when auto-reel is on. OnReelValueChange measures the change since the last
 * rotation, keeps the knob within ±360 and zeroes differences between 180 and 360 before raising
 * the event.
 */
using UnityEngine;
using SocialFishing;

public class iGUISmartPrefab_ReelKnobObject : SmartObjectBase 
{
    public delegate void ReelChanged(float angleDelta);

    private event ReelChanged ReelChangedDelegate;

    public delegate void ReelTapStateChange();

    private event ReelTapStateChange ReelTap;

    private event ReelTapStateChange ReelRelease;

    public iGUI.iGUIKnob fisheryReelKnob;
    /// <summary>
    /// Degrees per second of automatic reeling; at 60 frames per second this adds 12 degrees per
    /// frame.
    /// </summary>
    public float autorotationSpeed = 720.0f;
    private float m_lastReelValue;
    private bool m_taped;

    protected override void Init()
    {
    }

	void Update () 
    {
        if (m_taped && PrefsManager.IsAutoReelOn)
            ReelForward(autorotationSpeed * Time.deltaTime);
	}

    public void Hide()
    {
        fisheryReelKnob.enabled = false;
    }

    public void Show()
    {
        fisheryReelKnob.enabled = true;
    }

    public void AddReelCallback(ReelChanged callback)
    {
        ReelChangedDelegate += callback;
    }
    
    public void AddReelPressCallback(ReelTapStateChange callback)
    {
        ReelTap += callback;
    }

    public void AddReelReleaseCallback(ReelTapStateChange callback)
    {
        ReelRelease += callback;
    }
    
    public void ReelForward(float degree)
    {
        fisheryReelKnob.setRotation(fisheryReelKnob.rotation + degree);
        OnReelValueChange();
    }

    public void ReelBack(float degree)
    {
        // Backward rotation is ignored while the knob is held.
        if (!m_taped)
        {
            fisheryReelKnob.setRotation(fisheryReelKnob.rotation - degree);
            OnReelValueChange();
        }
    }

    private void OnReelValueChange()
    {
        // Measured before normalising, against the previously normalised value: last 350 plus 20
        // gives rotation 370, so 20 is reported and 10 stored. A ReelBack of 10 reports -10.
        float diff = fisheryReelKnob.rotation - m_lastReelValue;
        FixKnobAngles();
        m_lastReelValue = fisheryReelKnob.rotation;
        if (diff > 180.0f && diff < 360.0f)
        {
            diff = 0.0f;
        }

        while(diff >= 360.0f)
        {
            diff -= 360.0f;
        }

        if (ReelChangedDelegate != null && diff != 0)
        {
            ReelChangedDelegate(diff);
        }
    }
    
    public void OnGUI ()
    {
        if (!fisheryReelKnob.enabled)
        {
            // Disabling the knob clears the tap, which also stops auto-reel in Update.
            m_taped = false;
            return;
        }

        if(Event.current.isMouse)
        {	
            if(Event.current.type.Equals(EventType.MouseDown))
            {
                Rect rect = fisheryReelKnob.rect;
                // Only width and height grow, so presses anywhere right of or below the knob's
                // corner count.
                rect.width = 2000;
                rect.height = 2000;

                if(rect.Contains(Event.current.mousePosition) )
                {
                    m_taped = true;

                    if(ReelTap != null)
                    {
                        ReelTap();
                        Event.current.type = EventType.Repaint;
                    }

                    // Start angle for the first drag, so rotation is measured from the press
                    // point.
                    currentAngle = CalculateAngleFromReelPosition(Event.current.mousePosition);
                }
                
            }
            else if(Event.current.type.Equals(EventType.MouseUp) && m_taped)
            {
                m_taped = false;
                if(ReelRelease !=null)
                {
                    ReelRelease();
                    Event.current.type = EventType.Repaint;
                }
            }
            else if(Event.current.type.Equals(EventType.MouseDrag) && m_taped)
            {
                float newAngle = CalculateAngleFromReelPosition(Event.current.mousePosition);
                float angleDiff = newAngle - currentAngle;
                // Wraps to ±180 so crossing the Atan2 seam is not a near-full turn: 170 to -170
                // gives -340, corrected to 20.
                if (angleDiff < -180.0f)
                    angleDiff += 360.0f;
                if (angleDiff > 180.0f)
                    angleDiff -= 360.0f;
                currentAngle = newAngle;
                ReelForward(angleDiff);
                Event.current.type = EventType.Repaint;
            }
        }
    }

    private float CalculateAngleFromReelPosition(Vector2 mousePoint)
    {
        float X = mousePoint.x - fisheryReelKnob.getAbsoluteRect().center.x;
        float Y = mousePoint.y - fisheryReelKnob.getAbsoluteRect().center.y;
                
        // Converts radians to degrees, giving roughly -180 to 180; GUI y grows downward, so
        // increasing angles run clockwise on screen.
        return Mathf.Atan2(Y, X) * 360/6.2832f;
    }
    
    float currentAngle = 0.0f;

    public iGUI.iGUIKnob Knob()
    {
        return fisheryReelKnob;
    }

    private void FixKnobAngles()
    {
        // Keeps rotation within [-360, 360]; e.g. 370 becomes 10 and -400 becomes -40.
        while (fisheryReelKnob.rotation > 360.0f)
        {
            fisheryReelKnob.setRotation(fisheryReelKnob.rotation - 360.0f);
        }

        while (fisheryReelKnob.rotation < -360.0f)
        {
            fisheryReelKnob.setRotation(fisheryReelKnob.rotation + 360.0f);
        }
    }

}
