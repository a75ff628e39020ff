/*
 * Shows a lottery result popup with a day count drawn as one or two digit images, a description
 * line chosen by whether it is the last day, and one prize object built from a reward. Callers
 * subscribe to ShareButtonClicked and Dismissed. Init wires the share and cross buttons so that
 * each click raises its event with the popup itself and then plays the click sound. OnShow plays a
 * win sound when the popup appears.
 */
using iGUI;
using System;
using UnityEngine;
using IxleNor;
using SocialFishing;
using Debug = IxleNor.Debug;

[AddComponentMenu("Smart/Popup/LotteryPopup")]
public class iGUISmartPrefab_LotteryPopup : SmartObjectBase, iGUI.IDialog
{
    [HideInInspector]
    public iGUIPanel lotteryPopup;
    [HideInInspector]
    public iGUIButton lotteryCrossButton;
    [HideInInspector]
    public iGUIButton lotteryShareButton;
    [HideInInspector]
    public iGUILabel LotteryVisitedLabel;
    [HideInInspector]
    public iGUIImage imageDigit1;
    [HideInInspector]
    public iGUILabel labelShareButton;
    [HideInInspector]
    public iGUIImage imageDigit2;
    [HideInInspector]
    public iGUIContainer LotteryPrizeGizmo;
    [HideInInspector]
    public iGUILabel labelDescr;

    /// <summary>
    /// These are the backing delegates for the two public events. The add and remove accessors
    /// below combine handlers into them, and the click handlers raise them only when at least one
    /// handler is attached.
    /// </summary>
    private Action<iGUI.IDialog> onShareButtonClicked;
    private Action<iGUI.IDialog> onDismissed;

    public event Action<iGUI.IDialog> ShareButtonClicked
    {
        add { onShareButtonClicked += value; }
        remove { onShareButtonClicked -= value; }
    }

    public event Action<iGUI.IDialog> Dismissed
    {
        add { onDismissed += value; }
        remove { onDismissed -= value; }
    }

    public iGUIElement GetRootElement()
    {
        return lotteryPopup;
    }

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.EpicWinPopup);
    }

    public void OnHide()
    {
    }

    protected override void Init()
    {
        iGUIButtonActionWrapper.WrapButtonClickCallback(lotteryCrossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(lotteryShareButton, OnShareButtonClick);
    }

    private void OnCrossButtonClick(iGUIElement caller)
    {
        if (onDismissed != null) {
            onDismissed(this);
        }
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void OnShareButtonClick(iGUIElement caller)
    {
        if (onShareButtonClicked != null) {
            onShareButtonClicked(this);
        }
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
    }

    private void SetImageDigit(iGUIImage imageDigit, int digit)
    {
        Debug.Assert((digit < 10) && (digit >= 0));
        // Digit textures are looked up in Resources by name, so digit 7 loads "icon_7". The image
        // is enabled again because SetDaysNumber can disable the tens image.
        Texture2D imageTex = Resources.Load(String.Format("icon_{0}", digit), typeof(Texture2D)) as Texture2D;
        imageDigit.image = imageTex;
        imageDigit.enabled = true;
    }

    public void SetDaysNumber(int daysInRow)
    {
        // imageDigit1 holds the units and imageDigit2 the tens. For example, 23 puts 3 in
        // imageDigit1 and 2 in imageDigit2, while 7 puts 7 in imageDigit1 and hides imageDigit2,
        // so no leading zero is shown.
        Debug.Assert(daysInRow < 100 && daysInRow >= 0);
        SetImageDigit(imageDigit1, daysInRow % 10);
        if (daysInRow >= 10) {
            SetImageDigit(imageDigit2, daysInRow / 10);
        } else {
            imageDigit2.enabled = false;
        }
    }

    public void SetIsLastDay(bool IsLastDay)
    {
        if (!IsLastDay) {
            labelDescr.label.text = SocialFishing.Localization.Translate("IDS_LOTTERY_INSPIRATION");
        } else {
            labelDescr.label.text = SocialFishing.Localization.Translate("IDS_LOTTERY_LAST_DAY_INSPIRATION");
        }
    }

    public void SetPrize(SocialFishing.Catalog.Reward reward)
    {
        Debug.Assert(reward.GetPrizesCount() == 1, "LotteryPrize has more than one prize");
        // A new prize object is created inside LotteryPrizeGizmo on each call. Only one reward
        // kind is shown, checked in the order coins, money, reputation, then the first inventory
        // item, so a reward with both coins and money shows just the coins.
        iGUI.SmartPrefab<iGUISmartPrefab_PrizeBigObject>  bigPrize = iGUI.SmartPrefab<iGUISmartPrefab_PrizeBigObject>.Create(LotteryPrizeGizmo);
        if (reward.XmlModel.Coins > 0) {
            bigPrize.Script.SetCoins(reward.XmlModel.Coins);
        } else if (reward.XmlModel.Money > 0) {
            bigPrize.Script.SetMoney(reward.XmlModel.Money);
        } else if (reward.XmlModel.Reputation > 0) {
            bigPrize.Script.SetReputation(reward.XmlModel.Reputation);
        } else if (reward.InventoryItems.Length > 0) {
            bigPrize.Script.SetInventory(reward.InventoryItems[0].Count, reward.InventoryItems[0].Item.Image);
        } else {
            Debug.Assert(false, "Unsupported lottery reward: " + reward);
        }
    }
}
