/*
 * Shows a title and a description. The close and OK buttons each raise Dismissed and then play a
 * click sound. The popup's height at Init is saved as a base, and SetDescription sets the height
 * to that base plus the description's height, capped at the maximum dialog height.
 */
using UnityEngine;
using System;
using iGUI;

public class iGUISmartPrefab_WhatsNewPopup : SmartObjectBase, IDialog, IDismissableDialog
{
    #region SmartPrefab code
    [HideInInspector]
    public iGUIPanel whatsNewPopup;
    [HideInInspector]
    public iGUIButton okButton;
    [HideInInspector]
    public iGUILabel okButtonLabel;
    [HideInInspector]
    public iGUIContainer buttonCrossWhiteObjectContainer;
    [HideInInspector]
    public iGUIButton crossButton;
    [HideInInspector]
    public iGUILabel labelInfoText;
    [HideInInspector]
    public iGUIContainer buttonsContainer;

    #endregion

    /// <summary>
    /// Read in Init before any description is set, so each SetDescription call grows from the same
    /// base and does not add to earlier growth.
    /// </summary>
    private float m_defaultPopupHeight = 0;

    public event Action<IDismissableDialog> Dismissed;

    public iGUIElement GetRootElement()
    {
        return whatsNewPopup;
    }

    #region IDialog implementation
	public void OnShow()
	{
        InitOnShow();
	}

	public void OnHide()
	{

    }
	#endregion

	protected override void Init()
	{
        iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(okButton, OnOkButtonClick);
        okButtonLabel.label.text = SocialFishing.Localization.Translate("IDS_OK");

        m_defaultPopupHeight = whatsNewPopup.rect.height;
    }

    private void InitOnShow()
    {
    }

    private void Update()
    {

    }


    private void OnCrossButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnOkButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    public void SetTitle(String title)
    {
        whatsNewPopup.label.text = title;
    }

    public void SetDescription(String description)
    {
        labelInfoText.label.text = description;
        labelInfoText.refreshRect();

        // For example, a base of 200, a label of 150 and a maximum of 300 give a height of 300.
        whatsNewPopup.setHeight(Math.Min(GUIConstants.MaxDialogHeight(), m_defaultPopupHeight + labelInfoText.rect.height));
    }

    private void RefreshButtonsContainer()
    {
        buttonsContainer.refreshRect();
    }
}
