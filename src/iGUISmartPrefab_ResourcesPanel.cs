/*
 * Shows the player's cash, coins, energy, stamina, experience, level and visitors as numbers in
 * labels and, for some of them, as fills of progress bars. Outside code pushes each value in
 * through the setters. The Max and ExpToNextLevel setters fix each bar's range and the value
 * setters move its fill. Init routes each of the four "more" buttons to its own public event. It
 * also subscribes PlayClickSound to each of those events, so once Init has run every event has at
 * least one subscriber and every click plays the sound.
 */
using UnityEngine;
using System;
using iGUI;
using SocialFishing;

public class iGUISmartPrefab_ResourcesPanel : SmartObjectBase
{
	[HideInInspector]
	public iGUIContainer resourcesContainer;
	[HideInInspector]
	public iGUILabel cashAmountLabel;
	[HideInInspector]
	public iGUIPanel cashPanel;
	[HideInInspector]
	public iGUIImage cashIcon;
	[HideInInspector]
	public iGUIButton moreCashButton;
	[HideInInspector]
	public iGUILabel coinsAmountLabel;
	[HideInInspector]
	public iGUIPanel coinsPanel;
	[HideInInspector]
	public iGUIImage coinIcon;
	[HideInInspector]
	public iGUIButton moreCoinsButton;
	[HideInInspector]
	public iGUILabel energyMoreLabel;
	[HideInInspector]
	public iGUIProgressBar energyAmountPB;
	[HideInInspector]
	public iGUILabel energyTimeLabel;
	[HideInInspector]
	public iGUILabel energyAmountLabel;
	[HideInInspector]
	public iGUIPanel energyPanel;
	[HideInInspector]
	public iGUIImage energyIcon;
	[HideInInspector]
	public iGUIButton moreEnergyButton;
	[HideInInspector]
	public iGUIProgressBar expAmountPB;
	[HideInInspector]
	public iGUILabel levelAmountLabel;
	[HideInInspector]
	public iGUILabel expAmountLabel;
	[HideInInspector]
	public iGUIPanel expPanel;
	[HideInInspector]
	public iGUIImage expIcon;
	[HideInInspector]
	public iGUILabel staminaMoreLabel;
	[HideInInspector]
	public iGUIProgressBar staminaAmountPB;
	[HideInInspector]
	public iGUILabel staminaTimeLabel;
	[HideInInspector]
	public iGUILabel staminaAmountLabel;
	[HideInInspector]
	public iGUIPanel staminaPanel;
	[HideInInspector]
	public iGUIImage staminaIcon;
	[HideInInspector]
	public iGUIButton moreStaminaButton;
	[HideInInspector]
	public iGUILabel visitorAmountLabel;
	[HideInInspector]
	public iGUIPanel visitorPanel;
	[HideInInspector]
	public iGUIImage visitorIcon;
	[HideInInspector]
	public iGUIProgressBar visitorAmountPB;

	/// <summary>
	/// Raised with no arguments by the matching wrapped button handler; outside code subscribes
	/// here to react, for example by opening a shop.
	/// </summary>
	public event Action MoreCashButtonClicked;
	public event Action MoreCoinsButtonClicked;
	public event Action MoreEnergyButtonClicked;
	public event Action MoreStaminaButtonClicked;

	protected override void Init ()
	{
		// wrap button click callbacks
		iGUIButtonActionWrapper.WrapButtonClickCallback(moreCashButton, OnMoreCashButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(moreCoinsButton, OnMoreCoinsButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(moreEnergyButton, OnMoreEnergyButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(moreStaminaButton, OnMoreStaminaButtonClick);

		// Makes the click sound just another subscriber, so it plays whether or not any outside
		// code listens to the events.
		InitClicks();
	}

	void InitClicks()
	{
		MoreCashButtonClicked += PlayClickSound;
		MoreCoinsButtonClicked += PlayClickSound;
		MoreEnergyButtonClicked += PlayClickSound;
		MoreStaminaButtonClicked += PlayClickSound;
	}

	void OnMoreCashButtonClick (iGUIElement caller)
	{
		// Guards against a click arriving when the event has no subscribers; after Init,
		// PlayClickSound is always subscribed.
		if (MoreCashButtonClicked != null)
		{
			MoreCashButtonClicked();
		}
	}

	void OnMoreCoinsButtonClick (iGUIElement caller)
	{
		if (MoreCoinsButtonClicked != null)
		{
			MoreCoinsButtonClicked();
		}
	}

	void OnMoreEnergyButtonClick (iGUIElement caller)
	{
		if (MoreEnergyButtonClicked != null)
		{
			MoreEnergyButtonClicked();
		}
	}

	void OnMoreStaminaButtonClick (iGUIElement caller)
	{
		if (MoreStaminaButtonClicked != null)
		{
			MoreStaminaButtonClicked();
		}
	}

	/// <summary>
	/// Toggles the whole resources container rather than any single panel.
	/// </summary>
	public void Show ()
	{
		resourcesContainer.enabled = true;
	}

	public void Hide ()
	{
		resourcesContainer.enabled = false;
	}

	/// <summary>
	/// Only the visitor panel is disabled here, and nothing in this class enables it again.
	/// </summary>
	public void HideVisitorsPanel ()
	{
		visitorPanel.enabled = false;
	}

	/// <summary>
	/// The same number drives the label and the bar fill; the fill is read against the range from
	/// SetMaxStamina, so stamina 30 with a max of 50 shows 30 of 50.
	/// </summary>
	public void SetStamina (int stamina)
	{
		staminaAmountLabel.label.text = stamina.ToString();
		staminaAmountPB.value = stamina;
	}

	public void SetMaxStamina (int newMaxStamina)
	{
		// The minimum is reset to zero on every call, so the bar always spans 0 to the given max.
		staminaAmountPB.max = newMaxStamina;
		staminaAmountPB.min = 0;
	}

	/// <summary>
	/// This method and SetSecondsTillStaminaUnlimEnds write the same two labels, so whichever was
	/// called last decides whether the timer reads as "more in" or "unlimited".
	/// </summary>
	public void SetSecondsTillStaminaIncrease(int secondsTillIncrease)
	{
		staminaTimeLabel.label.text = iGUISocialFishingHelper.FormTimeStringWithDots(secondsTillIncrease);
		staminaMoreLabel.label.text = Localization.Translate("IDS_PANEL_MOREIN");
	}

	/// <summary>
	/// Same time label as the refill countdown, but the caption switches to the unlimited text.
	/// </summary>
	public void SetSecondsTillStaminaUnlimEnds(int secondsTillEnd)
	{
		staminaTimeLabel.label.text = iGUISocialFishingHelper.FormTimeStringWithDots(secondsTillEnd);
		staminaMoreLabel.label.text = Localization.Translate("IDS_PANEL_UNLIM");
	}

	public void SetEnergy (int energy)
	{
		energyAmountLabel.label.text = energy.ToString();
		energyAmountPB.value = energy;
	}

	public void SetMaxEnergy (int newMaxEnergy)
	{
		energyAmountPB.max = newMaxEnergy;
		energyAmountPB.min = 0;
	}

	/// <summary>
	/// Energy mirrors stamina: this method and SetSecondsTillEnergyUnlimEnds share the time and
	/// caption labels, and the last call wins.
	/// </summary>
	public void SetSecondsTillEnergyIncrease (int secondsTillIncrease)
	{
		energyTimeLabel.label.text = iGUISocialFishingHelper.FormTimeStringWithDots(secondsTillIncrease);
		energyMoreLabel.label.text = Localization.Translate("IDS_PANEL_MOREIN");
	}

	public void SetSecondsTillEnergyUnlimEnds (int secondsTillEnd)
	{
		energyTimeLabel.label.text = iGUISocialFishingHelper.FormTimeStringWithDots(secondsTillEnd);
		energyMoreLabel.label.text = Localization.Translate("IDS_PANEL_UNLIM");
	}

	/// <summary>
	/// Coins and money have labels only, with no bar.
	/// </summary>
	public void SetCoins (int coins)
	{
		coinsAmountLabel.label.text = coins.ToString();
	}

	public void SetMoney (int money)
	{
		cashAmountLabel.label.text = money.ToString();
	}

	public void SetExperience (int exp)
	{
		expAmountLabel.label.text = exp.ToString();
		expAmountPB.value = exp;
	}

	/// <summary>
	/// Sets the experience bar's range; for example, SetExperience(120) with SetExpToNextLevel(200)
	/// fills the bar to 120 of 200.
	/// </summary>
	public void SetExpToNextLevel (int expToNextLevel)
	{
		expAmountPB.max = expToNextLevel;
		expAmountPB.min = 0;
	}

	public void SetLevel (int level)
	{
		levelAmountLabel.label.text = level.ToString();
	}

	/// <summary>
	/// One sound is shared by all four buttons.
	/// </summary>
	private void PlayClickSound()
	{
		AudioManager.GetInstance().PlaySound (AudioManager.Effects.ButtonClick);
	}
}
