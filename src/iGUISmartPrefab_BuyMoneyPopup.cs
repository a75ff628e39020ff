/*
 * Shows a scrollable list of product buttons and lets the player page through it with up and down
 * arrows. Callers add paid or free entries through the public Add methods. Each one creates a
 * button inside productsSV, stores it in m_productObjects and lays out the whole list again, which
 * also recomputes the scroll step and the arrow state. The arrow handlers move m_scrollPosition,
 * the index of the top visible row, and turn it into a scroll offset. The cross button raises
 * Dismissed so the owner can close the popup.
 */
using System;
using System.Collections.Generic;
using iGUI;
using SocialFishing;
using UnityEngine;
using IxleNor;

public class iGUISmartPrefab_BuyMoneyPopup : SmartObjectBase, IDialog
{
    /// <summary>
    /// Gap between product buttons; it is part of both their layout and each scroll step.
    /// </summary>
    private const int _distanceBetweenObjects = 10;

    [HideInInspector]
    public iGUIPanel buyMoneyPopup;
    [HideInInspector]
    public iGUIButton buyMoneyCrossButton;
    [HideInInspector]
    public iGUIButton buttonArrowUp;
    [HideInInspector]
    public iGUIButton buttonArrowDown;
    [HideInInspector]
    public iGUIScrollView productsSV;

    /// <summary>
    /// Index of the product row shown at the top; the arrow handlers keep it between 0 and Count -
    /// 3.
    /// </summary>
    private int m_scrollPosition = 0;
    private List<SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>> m_productObjects;

    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUISmartPrefab_BuyMoneyPopup));

    /// <summary>
    /// Height of one row plus the gap. It is 92 only until the first layout, after which
    /// UpdateObjectsPositions overwrites it from the button height.
    /// </summary>
    private int m_scrollStep = 92;
    #region PUBLIC_API
    public event Action<IDialog> Dismissed;
    #endregion

    #region IDialog_interface_members
    public iGUIElement GetRootElement()
    {
        return buyMoneyPopup;
    }
    #endregion

    #region iGUIPrefabBase
    protected override void Init()
    {
        // The list must exist before UpdateScrollButtonsVisibility reads its Count; with no
        // products yet, both arrows start disabled.
        m_productObjects = new List<SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>>();

        UpdateScrollButtonsVisibility();

        iGUIButtonActionWrapper.WrapButtonClickCallback(buyMoneyCrossButton, OnCrossButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(buttonArrowUp, OnUpButtonClick);
        iGUIButtonActionWrapper.WrapButtonClickCallback(buttonArrowDown, OnDownButtonClick);

        buyMoneyPopup.label.text = Localization.Translate( "IDS_DIALOG_SHINERS_SHOP_TITLE" );
    }
    #endregion

    #region IDialog_interface_methods
    public void OnShow()
    {
    }

    public void OnHide()
    {
    }
    #endregion

    private void OnCrossButtonClick(iGUIElement caller)
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
        
        AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
    }

    private void OnUpButtonClick(iGUIElement caller)
    {
        // Steps up three rows, or one or two when closer to the top, so the index never drops
        // below zero; e.g. from 4 it goes to 1, then to 0.
        if (m_scrollPosition > 0)
        {
            if (m_scrollPosition == 1)
            {
                m_scrollPosition--;
            }
            else if(m_scrollPosition == 2)
            {
                m_scrollPosition -= 2;
            }
            else
            {
                m_scrollPosition -= 3;
            }

            ScrollToCurrentObjectIndex();
        }

        AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
    }

    private void OnDownButtonClick(iGUIElement caller)
    {
        // With 7 products the last page starts at 4: from 0 a click gives 3, then the Count - 4
        // case gives 4, and further clicks leave the position unchanged.
        if (m_scrollPosition < m_productObjects.Count - 3)
        {
            // One or two rows short of the last page the step is only that far, so the top index
            // never passes Count - 3; otherwise each step adds three.
            if(m_scrollPosition == m_productObjects.Count - 4)
            {
                m_scrollPosition++;
            }
            else if(m_scrollPosition == m_productObjects.Count - 5)
            {
                m_scrollPosition += 2;
            }
            else
            {
                m_scrollPosition += 3;
            }

            ScrollToCurrentObjectIndex();
        }

        AudioManager.GetInstance().PlaySound( AudioManager.Effects.ButtonClick );
    }

    private void ScrollToCurrentObjectIndex()
    {
        Vector2 scroll_position = productsSV.scrollPosition;
        // Row index times row height gives the offset; with the default step of 92, row 3 scrolls
        // to 276.
        scroll_position.y = m_scrollPosition * m_scrollStep;

        productsSV.scrollTo(scroll_position, 0.01f);
        // Arrow state is refreshed from m_scrollPosition at once, without waiting for the scroll
        // to finish.
        UpdateScrollButtonsVisibility(scroll_position.y);
    }

    private void UpdateScrollButtonsVisibility()
    {
        UpdateScrollButtonsVisibility(productsSV.scrollPosition.y);
    }

    private void UpdateScrollButtonsVisibility(float y)
    {
        // Three or fewer products never need paging, so both arrows are disabled rather than only
        // made passive.
        if (m_productObjects.Count < 4)
        {
            buttonArrowUp.enabled = false;
            buttonArrowDown.enabled = false;

            return;
        }

        buttonArrowUp.enabled = true;
        buttonArrowDown.enabled = true;

        // At each end the arrow pointing past it is made passive; the >= test treats any position
        // at or beyond Count - 3 as the bottom.
        if (m_scrollPosition == 0)
        {
            buttonArrowUp.passive = true;
            buttonArrowDown.passive = false;
        }
        else if (m_scrollPosition >= m_productObjects.Count - 3)
        {
            buttonArrowUp.passive = false;
            buttonArrowDown.passive = true;
        }
        else
        {
            buttonArrowUp.passive = false;
            buttonArrowDown.passive = false;
        }
    }

    private void UpdateObjectsPositions()
    {
        int index = 0;

        // The area height is rebuilt from zero on each call, so the layout after every Add doesn't
        // keep adding to it.
        productsSV.areaHeight = 0;

        foreach (SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject> box in m_productObjects)
        {
            // GetPositionFromGizmo computes slots for all Count buttons and this takes slot index;
            // x is then forced to 0 so every button is left-aligned.
            Rect pos = GUIHelper.GetPositionFromGizmo(productsSV, box.GuiElement, m_productObjects.Count, _distanceBetweenObjects, false)[index];
            pos.x = 0;
            box.GuiElement.setPositionAndSize(pos);

            index++;

            // Each pass overwrites the step, so it ends as the last button's height plus the gap,
            // and the scroll math treats every row as that height.
            m_scrollStep = _distanceBetweenObjects + (int)box.GuiElement.rect.height;
            productsSV.areaHeight += m_scrollStep;
        }

        UpdateScrollButtonsVisibility();
    }

    #region PUBLIC_API

    public void AddProduct(int count, string price, object productId, Action clickCallback)
    {
        LOG.Debug("AddProduct: " + count + "/" + price);

        SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject> productButton = 
            SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>.Create(productsSV);

        m_productObjects.Add(productButton);

        // The caller's callback is wrapped in a lambda that reads it only when the button fires,
        // so a null callback fails on click, not here.
        productButton.Script.SetData(count
                                  , price
                                  , () =>
        {
            clickCallback();
        });
        
        UpdateObjectsPositions();
    }

    public void AddFreeProduct(string message, Action clickCallback)
    {
        LOG.Debug("AddFreeProduct: " + message);

        SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject> productButton =
            SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>.Create(productsSV);

        m_productObjects.Add(productButton);

        // The free style is applied before the data so the button shows as a free entry.
        productButton.Script.SetGetForFreeStyle();

        productButton.Script.SetFreeProductData(message
                                  , () =>
        {
            clickCallback();
        });

        UpdateObjectsPositions();
    }

    /// <summary>
    /// Same as the overload above, but also passes a bonus amount to the button.
    /// </summary>
    public void AddFreeProduct(string message, int bonusCound, Action clickCallback)
    {
        LOG.Debug("AddFreeProduct: " + message);

        SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject> productButton =
            SmartPrefab<iGUISmartPrefab_ButtonBuyForRealObject>.Create(productsSV);

        m_productObjects.Add(productButton);

        productButton.Script.SetGetForFreeStyle();

        productButton.Script.SetFreeProductData(message, bonusCound
                                  , () =>
                                  {
                                      clickCallback();
                                  });

        UpdateObjectsPositions();
    }

    #endregion
}
