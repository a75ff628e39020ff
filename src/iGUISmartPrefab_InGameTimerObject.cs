using System;
using UnityEngine;
using iGUI;
using SocialFishing;

/// <summary>
/// Small timer: an optional caption, the time as "m:ss" (or "h:mm" from one hour up) and a bar
/// that fills as the time runs.
/// </summary>
public class iGUISmartPrefab_InGameTimerObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer inGameTimerContainer;
    [HideInInspector]
    public iGUILabel timerTextLabel;
    [HideInInspector]
    public iGUILabel timerTimeLabel;
    [HideInInspector]
    public iGUIProgressBar timerPB;

    protected override void Init()
    {
        SetText(string.Empty);
    }

    /// <summary>
    /// An empty text hides the caption.
    /// </summary>
    public void SetText(string text)
    {
        timerTextLabel.label.text = text;
        timerTextLabel.enabled = !string.IsNullOrEmpty(text);
    }

    /// <summary>
    /// Shows the time remaining; the bar shows the part of timeTotal already gone. With blink the
    /// colon flashes every second.
    /// </summary>
    public void SetTimeLeft(TimeSpan timeLeft, TimeSpan timeTotal, bool blink)
    {
        SetTime(timeLeft, timeTotal - timeLeft, timeTotal, blink);
    }

    /// <summary>
    /// Shows the time gone so far, with the same bar as SetTimeLeft.
    /// </summary>
    public void SetTimeElapsed(TimeSpan timeElapsed, TimeSpan timeTotal, bool blink)
    {
        SetTime(timeElapsed, timeElapsed, timeTotal, blink);
    }

    private void SetTime(TimeSpan shown, TimeSpan elapsed, TimeSpan timeTotal, bool blink)
    {
        int seconds = Math.Max(0, (int)shown.TotalSeconds);
        timerTimeLabel.label.text = iGUISocialFishingHelper.FormTimeStringWithDots(seconds, blink);

        float fraction = timeTotal.TotalSeconds > 0 ? (float)(elapsed.TotalSeconds / timeTotal.TotalSeconds) : 1f;
        timerPB.value = timerPB.min + Mathf.Clamp01(fraction) * (timerPB.max - timerPB.min);
    }
}
