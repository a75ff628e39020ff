/*
 * Fills a purchase button with a fixed fish icon, a count label, a price or offer text and a click
 * handler. Init sets the default caption and wraps Button once. The three setters reuse that
 * wrapper, so they rely on Init having run first. SetGetForFreeStyle only swaps the caption, so it
 * can be called before or after a setter. Each setter's handler plays the click sound and then
 * invokes the caller's action.
 */
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_ButtonBuyForRealObject : SmartObjectBase
{
    [HideInInspector]
    public iGUIContainer buttonBuyForRealContainer;
    [HideInInspector]
    public iGUILabel labelCount;
    [HideInInspector]
    public iGUIImageProxy productImageProxy;
    [HideInInspector]
    public iGUIButton Button;
    [HideInInspector]
    public iGUILabel buttonMoneyLabel;
    [HideInInspector]
    public iGUILabel buttonLabelBuyFor;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUISmartPrefab_ButtonBuyForRealObject));

    /// <summary>
    /// Assigned only in Init. Until then it is null, and any setter would throw when it calls
    /// SetClickCallback.
    /// </summary>
    iGUIButtonActionWrapper buttonWrapper;

    public iGUIElement GetRootElement()
    {
        return buttonBuyForRealContainer;
    }

    protected override void Init()
    {
        buttonLabelBuyFor.label.text = SocialFishing.Localization.Translate("IDS_DIALOG_SHINERS_SHOP_BUY_BUTTON");
        buttonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(Button);
    }

    public void SetGetForFreeStyle()
    {
        buttonLabelBuyFor.label.text = SocialFishing.Localization.Translate("IDS_BUY4MONEY_FREE_OFFER_GET_FOR");
    }

    public void SetData(int count, string price, System.Action clickCallback)
    {
        LOG.Debug("SetData: " + count + "/" + price);

        SetPicture("icon_resource_fish_huge");
        // For count 3 the label reads "3x". A negative count gives "-3x", since no range check is
        // made.
        labelCount.label.text = count.ToString() + "x";
        buttonMoneyLabel.label.text = price;
        buttonWrapper.SetClickCallback(() =>
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
            // A null clickCallback is not checked, so a click would throw here after the sound has
            // played.
            clickCallback();
        });
    }

    public void SetFreeProductData(string text, System.Action clickCallback)
    {
        LOG.Debug("SetData: " + text);

        SetPicture("icon_resource_fish_huge");
        // This overload clears the count label, so a count shown by an earlier SetData call does
        // not remain.
        labelCount.label.text = string.Empty;
        buttonMoneyLabel.label.text = text;
        buttonWrapper.SetClickCallback(() =>
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
            clickCallback();
        });
    }

    public void SetFreeProductData(string text, int bonusCound, System.Action clickCallback)
    {
        LOG.Debug("SetData: " + text);

        SetPicture("icon_resource_fish_huge");
        labelCount.label.text = bonusCound.ToString() + "x";
        buttonMoneyLabel.label.text = text;
        buttonWrapper.SetClickCallback(() =>
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
            clickCallback();
        });
    }

    private void SetPicture(string picture)
    {
        productImageProxy.LoadImageFromResources(picture, iGUIImageProxy.AnchorPosition.TopLeft, iGUIImageProxy.ScaleMode.NoScale);
    }
}
