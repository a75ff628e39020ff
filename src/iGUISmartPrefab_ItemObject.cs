/*
 * Renders one item tile: a colored background, a name, up to two parameter lines, an image, a
 * status icon, an optional action button and a clickable item area. Init builds five action
 * buttons stacked on one spot in the button gizmo, then resets the tile to its defaults. After
 * that, each Set method changes one part of the tile. At most one action button is enabled at a
 * time. Its click, and a click on the item area, each run the Action that was stored last. The
 * item area plays a sound even when no action is stored.
 */
using System;
using UnityEngine;
using iGUI;
using log4net;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;
using SocialFishing.Common;

#pragma warning disable 114


public class iGUISmartPrefab_ItemObject : SmartObjectBase
{
    public enum BackColor
    {
        Red,Green,Blue,Yellow,Grey1,Grey2,Pink
    }

    public enum ButtonColor
    {
        Red, Green, Blue
    }

    public enum ItemIcon
    {
        None,Roe,Broken,Lock
    }

    //
    //Prefab body
    //
    [HideInInspector]
    public iGUIPanel redPanel;
    [HideInInspector]
    public iGUIPanel bluePanel;
    [HideInInspector]
    public iGUIPanel greenPanel;
    [HideInInspector]
    public iGUIPanel yellowPanel;
    [HideInInspector]
    public iGUIContainer gizmoButton;
    [HideInInspector]
    public iGUILabel labelItemName;
    [HideInInspector]
    public iGUIContainer imageContainer;
    [HideInInspector]
    public iGUIImage itemIcon;
    [HideInInspector]
    public iGUILabel labelParams1;
    [HideInInspector]
    public iGUILabel labelParams2;
    [HideInInspector]
    public iGUIListBox listboxParams;
    [HideInInspector]
    public iGUIContainer itemContainer;
    [HideInInspector]
    public iGUIImage propertiesBackgroundImage;
    [HideInInspector]
    public iGUIButton itemButton;

    /// <summary>
    /// Proxy inside imageContainer that loads or clears the item picture; it is created in Init, so
    /// both SetItemImage overloads need Init to have run first.
    /// </summary>
    private iGUIImageProxy m_itemImage;
    /// <summary>
    /// The five buttons below share one position; ResetButtons disables all of them and SetButton
    /// enables one.
    /// </summary>
    private SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject> redButton;
    private SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject> greenButton;
    private SmartPrefab<iGUISmartPrefab_ButtonSmallBlueObject> blueButton;
    private SmartPrefab<iGUISmartPrefab_ButtonSmallRedCurrencyObject> redCurrencyButton;
    private SmartPrefab<iGUISmartPrefab_ButtonSmallGreenCurrencyObject> greenCurrencyButton;

    private static ILog LOG = LogManager.GetLogger(typeof(iGUISmartPrefab_ItemObject));

    /// <summary>
    /// Action run by the visible action button; ResetButtons clears it together with the buttons.
    /// </summary>
    private Action m_buttonClickAction;
    private Action m_itemClickAction;

    protected override void Init()
    {
        // CreateButtons has to run before SetNoButton, because ResetButtons touches every button
        // prefab it creates.
        CreateButtons();
        

        this.m_itemImage = iGUIImageProxy.CreateImageProxy(imageContainer);
        this.m_itemImage.setPosition(new Vector2(0.5f, 0.5f));

        iGUIButtonActionWrapper.WrapButtonClickCallback(itemButton, itemButton_Click);


        // Puts the tile into its default state: no button, green back, empty name, no parameters,
        // no icon and no item action.
        SetNoButton();
        SetBackColor(BackColor.Green);
        SetItemName(string.Empty);
        SetItemParams(null);
        SetIcon(ItemIcon.None);
        SetItemClickAction(null);
    }

    private void CreateButtons()
    {
        // Clears the gizmo first, so only the five buttons made here live in it.
        gizmoButton.removeAll();

        // Every button gets the same relative position, so they overlap and only their enabled
        // state decides which one shows.
        var pos = new Vector2(0.5f, 0);

        redButton = SmartPrefab<iGUISmartPrefab_ButtonSmallRedObject>.Create(gizmoButton);
        redButton.GuiElement.setPosition(pos);
        redButton.Script.Clicked += HandleButtonClicked;

        greenButton = SmartPrefab<iGUISmartPrefab_ButtonSmallGreenObject>.Create(gizmoButton);
        greenButton.GuiElement.setPosition(pos);
        greenButton.Script.Clicked += HandleButtonClicked;

        blueButton = SmartPrefab<iGUISmartPrefab_ButtonSmallBlueObject>.Create(gizmoButton);
        blueButton.GuiElement.setPosition(pos);
        blueButton.Script.Clicked += HandleButtonClicked;

        redCurrencyButton = SmartPrefab<iGUISmartPrefab_ButtonSmallRedCurrencyObject>.Create(gizmoButton);
        redCurrencyButton.GuiElement.setPosition(pos);
        redCurrencyButton.Script.Clicked += HandleButtonClicked;

        greenCurrencyButton = SmartPrefab<iGUISmartPrefab_ButtonSmallGreenCurrencyObject>.Create(gizmoButton);
        greenCurrencyButton.GuiElement.setPosition(pos);
        greenCurrencyButton.Script.Clicked += HandleButtonClicked;

    }

    /// <summary>
    /// Shared Clicked handler for all five buttons; when no action is stored it only logs.
    /// </summary>
    private void HandleButtonClicked(SmartObjectBase sender)
    {
        LOG.Info("HandleButtonClicked");

        if (m_buttonClickAction != null) m_buttonClickAction();
    }

    /// <summary>
    /// Disables all four panels and re-enables the one that matches; Grey1, Grey2 and Pink match no
    /// case, so for them all four panels stay off.
    /// </summary>
    public void SetBackColor(BackColor color)
    {
        greenPanel.setEnabled(false);
        bluePanel.setEnabled(false);
        yellowPanel.setEnabled(false);
        redPanel.setEnabled(false);

        switch (color)
        {
            case BackColor.Green:
                greenPanel.setEnabled(true);
                break;
            case BackColor.Blue:
                bluePanel.setEnabled(true);
                break;
            case BackColor.Yellow:
                yellowPanel.setEnabled(true);
                break;
            case BackColor.Red:
                redPanel.setEnabled(true);
                break;
        }
    }

    private void ResetButtons()
    {
        redButton.GuiElement.setEnabled(false);
        greenButton.GuiElement.setEnabled(false);
        blueButton.GuiElement.setEnabled(false);
        redCurrencyButton.GuiElement.setEnabled(false);
        greenCurrencyButton.GuiElement.setEnabled(false);

        m_buttonClickAction = null;
    }

    public void SetNoButton()
    {
        ResetButtons();
    }

    /// <summary>
    /// Resets first so the previous button and its action are gone, then labels the chosen plain
    /// button, stores the action and enables the button.
    /// </summary>
    public void SetButton(ButtonColor color, string text, Action clickAction)
    {
        TextSmartButtonBase buttonScript = null;
        iGUIElement buttonElement = null;

        ResetButtons();

        switch (color)
        {
            case ButtonColor.Red:
                buttonScript = redButton.Script;
                buttonElement = redButton.GuiElement;
                break;
            case ButtonColor.Green:
                buttonScript = greenButton.Script;
                buttonElement = greenButton.GuiElement;
                break;
            case ButtonColor.Blue:
                buttonScript = blueButton.Script;
                buttonElement = blueButton.GuiElement;
                break;
        }

        buttonScript.SetLabel(text);
        m_buttonClickAction = clickAction;
        buttonElement.setEnabled(true);
    }

    /// <summary>
    /// Follows the same flow as the text overload but uses the currency buttons; the amount goes
    /// through ToString, so 250 is shown as "250".
    /// </summary>
    public void SetButton(ButtonColor color, int amount, Currency currency, Action clickAction)
    {
        CurrencySmartButtonBase buttonScript = null;
        iGUIElement buttonElement = null;

        ResetButtons();

        switch (color)
        {
            case ButtonColor.Red:
                buttonScript = redCurrencyButton.Script;
                buttonElement = redCurrencyButton.GuiElement;
                break;
            case ButtonColor.Green:
                buttonScript = greenCurrencyButton.Script;
                buttonElement = greenCurrencyButton.GuiElement;
                break;
            // None of the five buttons is a blue currency button, so Blue logs a warning and falls
            // back to the green currency button.
            case ButtonColor.Blue:
                LOG.Warn("Blue currency button is not implemented");
                buttonScript = greenCurrencyButton.Script;
                buttonElement = greenCurrencyButton.GuiElement;
                break;
        }


        buttonScript.SetValue(amount.ToString(), currency);
        m_buttonClickAction = clickAction;
        buttonElement.setEnabled(true);
    }

    public void SetItemName(string itemName)
    {
        labelItemName.label.text = itemName;
    }

    public void SetItemParams(ItemParameterGUI[] parameters)
    {
        // parameters[0] fills labelParams2 and parameters[1] fills labelParams1; any entries past
        // the second are ignored.
        iGUILabel[] labels = new iGUILabel[] { labelParams2, labelParams1 };
        for (int i = 0; i < labels.Length; ++i)
        {
            iGUILabel label = labels[i];

            string text = null;
            Texture2D icon = null;

            // With null or too short input, text and icon stay null, which clears the label.
            if (parameters != null && i < parameters.Length)
            {
                text = parameters[i].Text;
                if (parameters[i].Icon != null && parameters[i].Icon.HasValue)
                {
                    icon = CurrencyIconResourceLoader.GetTextureForCurrency(parameters[i].Icon.Value, CurrencyResourceSize.Small);
                }
            }

            label.label.text = text;
            label.label.image = icon;
            // A label is hidden only when it has neither text nor icon. For example, one parameter
            // with text "+5" and no icon shows "+5" in labelParams2 and hides labelParams1.
            label.setEnabled(text != null || icon != null);
        }

        // The background behind the parameters shows for any non-empty array, even when its
        // entries carry no text or icon.
        if (parameters == null || parameters.Length == 0)
        {
            this.propertiesBackgroundImage.setEnabled(false);
        }
        else
        {
            this.propertiesBackgroundImage.setEnabled(true);
        }

        // Re-lays out the list box after its labels were enabled or disabled.
        listboxParams.refreshRect();
    }

    /// <summary>
    /// Null clears the picture; otherwise the asset is loaded centered with the
    /// ScaleToFitOrOriginal mode, as the texture overload below also does.
    /// </summary>
    public void SetItemImage(Asset imageAsset)
    {
        if (imageAsset == null)
        {
            m_itemImage.SetNoImage();
        }
        else
        {
            m_itemImage.LoadImageFromAsset(imageAsset, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
        }
    }

    public void SetItemImage(Texture2D texture)
    {
        if (texture == null)
        {
            m_itemImage.SetNoImage();
        }
        else
        {
            m_itemImage.SetImageFromTexture(texture, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.ScaleToFitOrOriginal);
        }
    }

    /// <summary>
    /// Maps the enum to a texture name under Resources, loads that texture and sizes the icon to
    /// its pixel width and height at 0.5, 0.5. None only clears the image and leaves the icon
    /// element enabled.
    /// </summary>
    public void SetIcon(ItemIcon icon)
    {
        string texturePath = null;
        Texture2D texture;

        switch (icon)
        {
            case ItemIcon.None:
                texturePath = null;
                break;
            case ItemIcon.Roe:
                texturePath = "icon_roe";
                break;
            case ItemIcon.Broken:
                texturePath = "icon_break";
                break;
            case ItemIcon.Lock:
                texturePath = "icon_lock";
                break;
        }

        if (texturePath != null)
        {
            texture = Resources.Load(texturePath, typeof(Texture2D)) as Texture2D;

            itemIcon.image = texture;
            itemIcon.setPositionAndSize(new Rect(0.5f, 0.5f, texture.width, texture.height));
        }
        else
        {
            itemIcon.image = null;
        }
    }

    /// <summary>
    /// Returns the rect of the gizmo that holds the stacked buttons, which is the same whichever
    /// button is shown.
    /// </summary>
    public Rect GetActionButtonAbsoluteRect()
    {
        return gizmoButton.getAbsoluteRect();
    }

    public Rect GetItemButtonAbsoluteRect()
    {
        return itemButton.getAbsoluteRect();
    }

    public void SetItemClickAction(Action action)
    {
        m_itemClickAction = action;
    }

    /// <summary>
    /// Plays the click sound first, then runs the action stored by SetItemClickAction if there is
    /// one.
    /// </summary>
    private void itemButton_Click(iGUIElement caller)
    {
        LOG.Info("itemButton_Click");
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);

        if (m_itemClickAction != null) m_itemClickAction();
    }
}
