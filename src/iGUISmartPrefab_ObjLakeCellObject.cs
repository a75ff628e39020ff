/*
 * Builds one lake cell row that shows a fish, an income bonus, an optional timer and a set of
 * action buttons that depends on the fish's state. Init creates every button up front inside four
 * gizmo containers, with green and red variants stacked at the same spot. Each Set*Buttons method
 * first hides all of them and then enables only the variant that matches whether the action is
 * allowed, so one button set is visible at a time. The fish, bonus and timer prefabs are created
 * lazily on their first setter call and reused afterwards. The caller's callbacks are stored in
 * fields and run by private click handlers, so each button keeps a fixed handler while the target
 * action changes.
 */
using UnityEngine;
using System;
using SocialFishing;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_ObjLakeCellObject : SmartObjectBase 
{
	[HideInInspector]
	public iGUI.iGUIPanel objLakeCellObjectPanel;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoObjFishSmall;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoObjResourceIncome;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoObjTimer;
	[HideInInspector]
	public iGUI.iGUIContainer quantityContainer;
	[HideInInspector]
	public iGUI.iGUILabel labelQuantity;
	[HideInInspector]
	public iGUI.iGUILabel labelQuantityValue;
	[HideInInspector]
	public iGUI.iGUIContainer buttonsContainer;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoBuyBreedButton;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoSpeedupButton;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoAddRemoveButton;
	[HideInInspector]
	public iGUI.iGUIContainer gizmoCancelButton;

	/// <summary>
	/// These three stay null until SetFishImage, SetFishBonus or SetTimer first runs, which is why
	/// Reset checks the timer for null.
	/// </summary>
	private iGUI.SmartPrefab<iGUISmartPrefab_ObjFishSmallObject> m_fishObject;
	private iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject> m_timer;
	private iGUI.SmartPrefab<iGUISmartPrefab_IncomeResourceObject> m_resourceBonus;

	/// <summary>
	/// Each green/red pair sits in the same container and gets the same click handler, so the
	/// colour only signals whether the action is affordable or allowed; the caller's callback still
	/// runs on a red click.
	/// </summary>
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject> m_buyBreedButtonGreen;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject> m_buyBreedButtonRed;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject> m_speedupButtonGreen;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject> m_speedupButtonRed;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject> m_removeButtonGreen;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject> m_removeButtonRed;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject> m_addButtonGreen;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject> m_addButtonRed;
	private iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject> m_cancelButton;

	/// <summary>
	/// The white colour marks cells in the add/buy state; the blue one marks cells in the breed and
	/// breeding states.
	/// </summary>
	private static Color PANEL_NOT_OWNED_COLOR = Color.white;
	private static Color PANEL_PURCHASED_COLOR = new Color(0.3254902f, 0.7921569f, 1f, 1f);

	protected override void Init()
	{
		base.Init();

		// Every button is created here whatever mode is used later; HideAllButtons and the
		// Set*Buttons methods dereference all nine fields, so none of them may be called before
		// Init.
		m_buyBreedButtonGreen = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(gizmoBuyBreedButton);
		m_buyBreedButtonGreen.GuiElement.setPosition(Vector3.zero);
		m_buyBreedButtonGreen.GuiElement.setWidth(1);

		m_buyBreedButtonRed = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject>.Create(gizmoBuyBreedButton);
		m_buyBreedButtonRed.GuiElement.setPosition(Vector3.zero);
		m_buyBreedButtonRed.GuiElement.setWidth(1);

		m_speedupButtonGreen = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(gizmoSpeedupButton);
		m_speedupButtonGreen.GuiElement.setPosition(Vector3.zero);
		m_speedupButtonGreen.GuiElement.setWidth(1);

		m_speedupButtonRed = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject>.Create(gizmoSpeedupButton);
		m_speedupButtonRed.GuiElement.setPosition(Vector3.zero);
		m_speedupButtonRed.GuiElement.setWidth(1);

		// The add pair and the remove pair below are both placed in gizmoAddRemoveButton; only one
		// of them is enabled at a time because each Set*Buttons method starts from HideAllButtons.
		m_addButtonGreen = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(gizmoAddRemoveButton);
		m_addButtonGreen.GuiElement.setPosition(Vector3.zero);
		m_addButtonGreen.GuiElement.setWidth(1);

		m_addButtonRed = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject>.Create(gizmoAddRemoveButton);
		m_addButtonRed.GuiElement.setPosition(Vector3.zero);
		m_addButtonRed.GuiElement.setWidth(1);

		m_cancelButton = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject>.Create(gizmoCancelButton);
		m_cancelButton.GuiElement.setPosition(Vector3.zero);
		m_cancelButton.GuiElement.setWidth(1);

		m_removeButtonGreen = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>.Create(gizmoAddRemoveButton);
		m_removeButtonGreen.GuiElement.setPosition(Vector3.zero);
		m_removeButtonGreen.GuiElement.setWidth(1);

		m_removeButtonRed = iGUI.SmartPrefab<iGUISmartPrefab_ButtonSmallLongRedCurrencyObject>.Create(gizmoAddRemoveButton);
		m_removeButtonRed.GuiElement.setPosition(Vector3.zero);
		m_removeButtonRed.GuiElement.setWidth(1);
	}

	/// <summary>
	/// Only hides the timer, and SetTimer shows it again; buttons, fish, bonus and panel colour are
	/// left as they are, and nothing happens if SetTimer was never called.
	/// </summary>
	public void Reset()
	{
		if (m_timer != null)
		{
			m_timer.GuiElement.enabled = false;
		}
	}

	public void SetFishImage(string name, Asset image, FishSpeciesAmount amount)
	{
		if (m_fishObject == null)
		{
			// Created on the first call at (0, 0.5); later calls only refresh the picture and
			// amount on the same instance.
			m_fishObject = iGUI.SmartPrefab<iGUISmartPrefab_ObjFishSmallObject>.Create(gizmoObjFishSmall);
			m_fishObject.GuiElement.setPosition(new Vector2(0, 0.5f));
			m_fishObject.GuiElement.setWidth(1);
		}
		m_fishObject.Script.SetFishFromAsset(name, image, amount);
	}

	public void SetFishBonus(string bonusAmount, iGUI.Currency currency, bool enabled)
	{
		if (m_resourceBonus == null)
		{
			m_resourceBonus = iGUI.SmartPrefab<iGUISmartPrefab_IncomeResourceObject>.Create(gizmoObjResourceIncome);
			m_resourceBonus.GuiElement.setPosition(new Vector2(0, 0.5f));
			m_resourceBonus.GuiElement.setWidth(1);
		}
		m_resourceBonus.Script.SetValue(bonusAmount, currency);
		// A false enabled flag switches the bonus to its disabled look rather than hiding it.
		m_resourceBonus.Script.SetDisabledView(!enabled);
	}

	public void SetTimer(string text, TimeSpan timeLeft, TimeSpan timeTotal)
	{
		if (m_timer == null)
		{
			m_timer = iGUI.SmartPrefab<iGUISmartPrefab_InGameTimerObject>.Create(gizmoObjTimer);
			m_timer.GuiElement.setPosition(new Vector2(0, 6));
			m_timer.GuiElement.setWidth(1);
		}
		m_timer.Script.SetText(text);
		m_timer.Script.SetTimeLeft(timeLeft, timeTotal, false);
		// Re-enabling here undoes a previous Reset, so every SetTimer call leaves the timer
		// visible.
		m_timer.GuiElement.setEnabled(true);
	}

	/// <summary>
	/// Called first by every Set*Buttons method and by SetViewOnlyButtons, so that no button from
	/// the previous mode stays visible after switching.
	/// </summary>
	private void HideAllButtons()
	{
		m_buyBreedButtonGreen.GuiElement.setEnabled(false);
		m_buyBreedButtonRed.GuiElement.setEnabled(false);
		m_speedupButtonGreen.GuiElement.setEnabled(false);
		m_speedupButtonRed.GuiElement.setEnabled(false);
		m_addButtonGreen.GuiElement.setEnabled(false);
		m_addButtonRed.GuiElement.setEnabled(false);
		m_cancelButton.GuiElement.setEnabled(false);
		m_removeButtonGreen.GuiElement.setEnabled(false);
		m_removeButtonRed.GuiElement.setEnabled(false);
	}

	/// <summary>
	/// Each Set*Buttons method overwrites only the callbacks for its own mode; the others keep
	/// their old values, but their buttons are hidden.
	/// </summary>
	private System.Action m_breedAction;
	private System.Action m_removeAction;
	private System.Action m_finishAction;
	private System.Action m_cancelAction;
	private System.Action m_addAction;
	private System.Action m_buyAction;

	/// <summary>
	/// Used for an owned fish: an optional breed button plus a remove button, which is always
	/// shown, on the blue background.
	/// </summary>
	public void SetBreedButtons(bool showBreed, bool canBreed, int breedCost, iGUI.Currency breedCurrency, System.Action breedAction, 
		bool canRemove, int removeCost, iGUI.Currency removeCurrency, System.Action removeAction)
	{
		HideAllButtons();

		if (showBreed)
		{
			// The callback is stored before the button is wired, so OnBreed invokes whatever was
			// passed on the most recent call.
			m_breedAction = breedAction;

			var label = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_BREED");
			if (canBreed)
			{
				m_buyBreedButtonGreen.GuiElement.setEnabled(true);
				m_buyBreedButtonGreen.Script.SetLabel(label, breedCost.ToString(), breedCurrency);
				m_buyBreedButtonGreen.Script.SetClickAction(OnBreed);
			}
			else
			{
				m_buyBreedButtonRed.GuiElement.setEnabled(true);
				m_buyBreedButtonRed.Script.SetLabel(label, breedCost.ToString(), breedCurrency);
				m_buyBreedButtonRed.Script.SetClickAction(OnBreed);
			}
		}
		else
		{
			// With showBreed false neither breed button is enabled and the callback is cleared, so
			// OnBreed does nothing.
			m_breedAction = null;
		}

		m_removeAction = removeAction;
		var labelRemove = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_REMOVE");
		// A cost of 999 keeps the full remove label, while 1000 or more switches to the short
		// label, since the cost text gains a fourth digit.
		if (removeCost >= 1000)
		{
			labelRemove = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_REMOVE_SHORT");
		}

		if (canRemove)
		{
			m_removeButtonGreen.GuiElement.setEnabled(true);
			m_removeButtonGreen.Script.SetLabel(labelRemove, removeCost.ToString(), removeCurrency);
			m_removeButtonGreen.Script.SetClickAction(OnRemove);
		}
		else
		{
			m_removeButtonRed.GuiElement.setEnabled(true);
			m_removeButtonRed.Script.SetLabel(labelRemove, removeCost.ToString(), removeCurrency);
			m_removeButtonRed.Script.SetClickAction(OnRemove);
		}

		objLakeCellObjectPanel.setBackgroundColor(PANEL_PURCHASED_COLOR);
	}

	/// <summary>
	/// Used while breeding runs: a finish button in green or red, plus a cancel button that has
	/// only a red variant and is always shown.
	/// </summary>
	public void SetBreedingButtons(bool canFinish, int finishCost, iGUI.Currency finishCurrency, System.Action finishAction, System.Action cancelAction)
	{
		HideAllButtons();

		m_finishAction = finishAction;
		var label = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_FINISH");
		if (canFinish)
		{
			m_speedupButtonGreen.GuiElement.setEnabled(true);
			m_speedupButtonGreen.Script.SetLabel(label, finishCost.ToString(), finishCurrency);
			m_speedupButtonGreen.Script.SetClickAction(OnFinishBreed);
		}
		else
		{
			m_speedupButtonRed.GuiElement.setEnabled(true);
			m_speedupButtonRed.Script.SetLabel(label, finishCost.ToString(), finishCurrency);
			m_speedupButtonRed.Script.SetClickAction(OnFinishBreed);
		}

		m_cancelAction = cancelAction;
		m_cancelButton.GuiElement.setEnabled(true);
		m_cancelButton.Script.SetLabel(Localization.Translate("IDS_DIALOG_LAKE_BUTTON_CANCEL"));
		m_cancelButton.Script.SetClickAction(OnCancelBreed);

		objLakeCellObjectPanel.setBackgroundColor(PANEL_PURCHASED_COLOR);
	}

	/// <summary>
	/// Used for a fish not yet owned; the buy button reuses the breed button pair in
	/// gizmoBuyBreedButton, and the panel turns white.
	/// </summary>
	public void SetAddButtons(bool canAdd, System.Action addAction, bool canBuy, int buyCost, iGUI.Currency buyCurrency, System.Action buyAction)
	{
		HideAllButtons();

		m_addAction = addAction;
		var labelAdd = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_ADD");
		if (canAdd)
		{
			m_addButtonGreen.GuiElement.setEnabled(true);
			m_addButtonGreen.Script.SetLabel(labelAdd);
			m_addButtonGreen.Script.SetClickAction(OnAddFish);
		}
		else
		{
			m_addButtonRed.GuiElement.setEnabled(true);
			m_addButtonRed.Script.SetLabel(labelAdd);
			m_addButtonRed.Script.SetClickAction(OnAddFish);
		}

		m_buyAction = buyAction;
		var labelBuy = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_BUY");
		if (canBuy)
		{
			m_buyBreedButtonGreen.GuiElement.setEnabled(true);
			m_buyBreedButtonGreen.Script.SetLabel(labelBuy, buyCost.ToString(), buyCurrency);
			m_buyBreedButtonGreen.Script.SetClickAction(OnBuyFish);
		}
		else
		{
			m_buyBreedButtonRed.GuiElement.setEnabled(true);
			m_buyBreedButtonRed.Script.SetLabel(labelBuy, buyCost.ToString(), buyCurrency);
			m_buyBreedButtonRed.Script.SetClickAction(OnBuyFish);
		}

		objLakeCellObjectPanel.setBackgroundColor(PANEL_NOT_OWNED_COLOR);
	}

	/// <summary>
	/// Hides every button and only colours the panel: normal and abundant get the blue colour, and
	/// any other amount, such as small or none, gets white.
	/// </summary>
	public void SetViewOnlyButtons(FishSpeciesAmount amount)
	{
		HideAllButtons();

		if (amount == FishSpeciesAmount.normal || amount == FishSpeciesAmount.abundant)
		{
			objLakeCellObjectPanel.setBackgroundColor(PANEL_PURCHASED_COLOR);
		}
		else
		{
			objLakeCellObjectPanel.setBackgroundColor(PANEL_NOT_OWNED_COLOR);
		}
	}

	/// <summary>
	/// Each handler checks for null because a callback may be cleared, as m_breedAction is, or
	/// never set by a Set*Buttons call.
	/// </summary>
	private void OnBreed()
	{
		if (m_breedAction != null)
		{
			m_breedAction();
		}
	}

	private void OnRemove()
	{
		if (m_removeAction != null)
		{
			m_removeAction();
		}
	}

	private void OnFinishBreed()
	{
		if (m_finishAction != null)
		{
			m_finishAction();
		}
	}

	private void OnCancelBreed()
	{
		if (m_cancelAction != null)
		{
			m_cancelAction();
		}
	}

	private void OnAddFish()
	{
		if (m_addAction != null)
		{
			m_addAction();
		}
	}

	private void OnBuyFish()
	{
		if (m_buyAction != null)
		{
			m_buyAction();
		}
	}

	/// <summary>
	/// Add and Remove return the same rectangle, as do Buy and Breed, because those buttons share
	/// one container; the value is the container's absolute rectangle whichever button is showing.
	/// </summary>
	public Rect GetAddButtonRect()
	{
		return gizmoAddRemoveButton.getAbsoluteRect();
	}

	public Rect GetBuyButtonRect()
	{
		return gizmoBuyBreedButton.getAbsoluteRect();
	}

	public Rect GetBreedButtonRect()
	{
		return gizmoBuyBreedButton.getAbsoluteRect();
	}

	public Rect GetRemoveButtonRect()
	{
		return gizmoAddRemoveButton.getAbsoluteRect();
	}

	public Rect GetSpeedupButtonRect()
	{
		return gizmoSpeedupButton.getAbsoluteRect();
	}

	public Rect GetCancelButtonRect()
	{
		return gizmoCancelButton.getAbsoluteRect();
	}
}
