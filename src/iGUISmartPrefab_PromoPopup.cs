/*
 * Shows a promotional popup with a title, a description, an optional remote image, an optional
 * details button and an optional countdown, and reports button presses through its events. Init
 * wires the buttons and stores the description label's starting height and Y. SetContent then
 * fills the content and decides whether the countdown runs. While it runs, Update re-reads
 * MainTimer.Now every frame and turns the countdown off once the end time is reached. Every button
 * raises Dismissed, and OK or details raise their own event just before it.
 */
using System;
using UnityEngine;
using SocialFishing.UserProfile;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_PromoPopup : SmartObjectBase, iGUI.IDismissableDialog
{
    [HideInInspector] public iGUI.iGUIPanel promoPopup;
    [HideInInspector] public iGUI.iGUIButton detailsButton;
    [HideInInspector] public iGUI.iGUILabel detailsButtonLabel;
    [HideInInspector] public iGUI.iGUIButton okButton;
    [HideInInspector] public iGUI.iGUILabel okButtonLabel;
    [HideInInspector] public iGUI.iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector] public iGUI.iGUIContainer detailsButtonContainer;
    [HideInInspector] public iGUI.iGUIButton crossButton;
    [HideInInspector] public iGUI.iGUILabel labelInfoText;
    [HideInInspector] public iGUI.iGUIContainer imageContainer;
    [HideInInspector] public iGUIImageProxy ImageProxy;
    [HideInInspector] public iGUI.iGUIImage bgImage;
    [HideInInspector] public iGUI.iGUIContainer timerContainer;
    [HideInInspector] public iGUI.iGUIContainer buttonsContainer;

    /// <summary>
    /// Timer prefab, created on the first SetTimer call and reused after that.
    /// </summary>
    private iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject> m_timer;
    /// <summary>
    /// Baseline height and Y of labelInfoText, captured in Init. Layout changes start from these
    /// values, so repeated calls do not add up.
    /// </summary>
    private float m_defaultLabelInfoTextHeight;
    private float m_defaultLabelInfoTextY;

    private bool m_timerEnabled;
    /// <summary>
    /// End time of the countdown. Together with m_timeTotal, it is set or cleared only in
    /// SetContent.
    /// </summary>
    private DateTime? m_timeEnd;
    private TimeSpan? m_timeTotal;

    public event Action<iGUI.IDismissableDialog> Dismissed;
    public event Action<iGUI.IDismissableDialog> OkClicked;
    public event Action<iGUI.IDismissableDialog> DetailsClicked;

    public iGUI.iGUIElement GetRootElement()
    {
        return promoPopup;
    }

    public void OnShow()
    {
        InitOnShow();
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(okButton, OnOkButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(detailsButton, OnDetailsButtonClick);
        // Button captions are translated once here, not on each show.
        okButtonLabel.label.text = SocialFishing.Localization.Translate("IDS_OK");
        detailsButtonLabel.label.text = SocialFishing.Localization.Translate("IDS_PROMO_SCREEN_DETAILS_BUTTON");
        m_defaultLabelInfoTextHeight = labelInfoText.rect.height;
        // The label's absolute position is converted into promoPopup's client coordinates. The
        // stored Y is in the same frame that SetDescription and HideIconAndExtentTextLabel later
        // pass to setY.
        Vector2 pos = new Vector2(labelInfoText.getAbsoluteRect().x, labelInfoText.getAbsoluteRect().y);
        pos = iGUI.iGUIExtensions.PointToClient(promoPopup, pos);
        m_defaultLabelInfoTextY = pos.y;
    }

    private void InitOnShow()
    {

    }

    /// <summary>
    /// Runs every frame. It does real work only while m_timerEnabled is true.
    /// </summary>
    void Update()
    {
        UpdateTimer();
    }

    private void OnCrossButtonClick(iGUI.iGUIElement caller)
    {
        if(Dismissed != null)
        {
            Dismissed(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnOkButtonClick(iGUI.iGUIElement caller)
    {
        // Subscribers get OkClicked before Dismissed, so they can act on the choice before the
        // dialog is closed.
        if (OkClicked != null)
        {
            OkClicked(this);
        }

        if (Dismissed != null)
        {
            Dismissed(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    /// <summary>
    /// Same order as the OK button: DetailsClicked, then Dismissed, then the click sound.
    /// </summary>
    private void OnDetailsButtonClick(iGUI.iGUIElement caller)
    {
        if (DetailsClicked != null)
        {
            DetailsClicked(this);
        }

        if (Dismissed != null)
        {
            Dismissed(this);
        }

        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }
    
    private void SetTitle(string title)
    {
        promoPopup.label.text = title;
    }

    /// <summary>
    /// The label is first restored to its stored height and Y. This undoes any enlargement made by
    /// HideIconAndExtentTextLabel for earlier content.
    /// </summary>
    private void SetDescription(string description)
    {
        labelInfoText.setHeight(m_defaultLabelInfoTextHeight);
        labelInfoText.setY(m_defaultLabelInfoTextY);
        labelInfoText.label.text = description;
    }

    private void SetIcon(Asset asset)
    {
        ImageProxy.LoadImageFromAsset(asset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
    }

    /// <summary>
    /// The image container is shown before loading starts. If the loader invokes the second,
    /// texture-less callback, the container is hidden again and the text takes its space.
    /// </summary>
    private void SetIcon(string url)
    {
        imageContainer.enabled = true;
        ImageProxy.LoadImageFromURL(url, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale,
            texture => { },
            HideIconAndExtentTextLabel);
    }

    /// <summary>
    /// Moves the description up by the image container's height and makes it taller by the same
    /// amount. Example: baseline Y 100 and image height 80 give Y 20 and height +80. The result is
    /// always computed from the stored baseline Y, but the height is added to the current height.
    /// </summary>
    private void HideIconAndExtentTextLabel()
    {
        imageContainer.enabled = false;
        labelInfoText.setY(m_defaultLabelInfoTextY - imageContainer.rect.height);
        labelInfoText.setHeight(labelInfoText.rect.height + imageContainer.rect.height);
    }

    /// <summary>
    /// Creates the timer prefab inside timerContainer the first time it is called. When enabled is
    /// true, both timeLeft and timeTotal must carry values, because .Value is read on them.
    /// </summary>
    private void SetTimer(bool enabled, TimeSpan? timeLeft, TimeSpan? timeTotal)
    {
        if (m_timer == null)
        {
            m_timer = iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject>.Create(timerContainer);
            m_timer.GuiElement.setPosition(new Vector2(0, 6f));
            m_timer.GuiElement.setWidth(1f);
        }

        if (enabled)
        {
            m_timer.Script.SetTimeLeft(timeLeft.Value, timeTotal.Value, true);
            m_timer.GuiElement.setEnabled(true);
        }
        else
        {
            m_timer.GuiElement.setEnabled(false);
        }
    }

    /// <summary>
    /// The timer is refreshed before its container is shown. The buttons container then recomputes
    /// its rect so it can respond to the changed layout.
    /// </summary>
    private void EnableTimer()
    {
        m_timerEnabled = true;
        UpdateTimer();

        timerContainer.enabled = true;
        RefreshButtonsContainer();
    }

    private void DisableTimer()
    {
        m_timerEnabled = false;
        SetTimer(false, null, null);

        timerContainer.enabled = false;
        RefreshButtonsContainer();
    }

    private void UpdateTimer()
    {
        if (m_timerEnabled)
        {
            // Once MainTimer.Now reaches m_timeEnd, the countdown switches itself off. Otherwise
            // the remaining time is recalculated for the current frame.
            if (m_timeEnd != null && m_timeEnd <= MainTimer.Now)
            {
                DisableTimer();
            }
            else
            {
                SetTimer(true, m_timeEnd != null ? (m_timeEnd.Value - MainTimer.Now) : (TimeSpan?)null, m_timeTotal);
            }
        }
    }

    private void RefreshButtonsContainer()
    {
        buttonsContainer.refreshRect();
    }
    
    public void SetContent(UPPromoEvent promo)
    {
        // The description is set before the icon. SetDescription resets the label geometry that
        // HideIconAndExtentTextLabel then extends, and the opposite order would lose that
        // extension.
        SetDescription(promo.Text);
        SetTitle(promo.Title);

        // A null or empty ImageUrl removes the image area and gives its space to the text.
        if (promo.ImageUrl != null && !promo.ImageUrl.Equals(String.Empty))
        {
            SetIcon(promo.ImageUrl);
        }
        else
        {
            HideIconAndExtentTextLabel();
        }

        // The details button is shown only when the promo has a non-empty Url.
        if (promo.Url != null && !promo.Url.Equals(String.Empty))
        {
            detailsButtonContainer.enabled = true;
        }
        else
        {
            detailsButtonContainer.enabled = false;
        }

        // The countdown is disabled if either time is missing, if the end is before the start, or
        // if the end has already passed. Otherwise it runs.
        if (promo.StartTime == null || promo.EndTime == null ||
            (promo.EndTime != null && promo.StartTime != null && promo.EndTime < promo.StartTime) ||
            promo.EndTime != null && promo.EndTime <= MainTimer.Now)
        {
            SetTimer(false, null, null);
            m_timeEnd = null;
            m_timeTotal = null;
            DisableTimer();
        }
        else
        {
            // Total is the end time minus the start time, and the time left is the end time minus
            // now. Example: start 10:00, end 12:00, now 11:00 gives a total of 2h and 1h left.
            m_timeTotal = promo.EndTime != null && promo.StartTime != null ? 
                (promo.EndTime.Value - promo.StartTime.Value) : (TimeSpan?)null;
            m_timeEnd = promo.EndTime;
            SetTimer(true, m_timeEnd != null ? (m_timeEnd.Value - MainTimer.Now) : (TimeSpan?)null, m_timeTotal);
            EnableTimer();
        }

        RefreshButtonsContainer();
    }
}
