/*
 * Shows a sponsor's name and portrait above a horizontal strip of unlocked items, with
 * continue/share and close buttons that are raised as events to whoever shows the dialog. Init
 * creates the item list and wires the buttons, so AddItems and the scroll handlers need it to have
 * run. AddItems creates item prefabs, lays them out in the scroll view and measures the step used
 * for scrolling. An empty item list instead collapses the strip and moves the button up. Prev and
 * next move a start index by up to three items and scroll the view to that index times the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_SponsorInfoPopup : SmartObjectBase, IDialog {
	
	/// <summary>
	/// Plain data holder for one item in the strip, holding its caption and image.
	/// </summary>
	public class SponsoredItem 
	{
		public string Title;
		
		public Asset Image;
		
		public SponsoredItem(string title, Asset image)
		{
			Title = title;
			Image= image;
		}
    }

	[HideInInspector]
	public iGUI.iGUIImage image1;
	
	[HideInInspector]
	public iGUI.iGUIPanel sponsorInfoPopup;
	[HideInInspector]
	public iGUI.iGUIButton nextButton;
	[HideInInspector]
	public iGUI.iGUIButton prevButton;
	[HideInInspector]
	public iGUI.iGUIButton sponsorContinueButton;
	[HideInInspector]
	public iGUI.iGUIButton sponsorCrossButton;
	[HideInInspector]
	public iGUI.iGUIScrollView gizmoUnlockedItems; 
	
	[HideInInspector]
	public iGUI.iGUIContainer imageSponsorPortrait;
	
	[HideInInspector]
	public iGUI.iGUILabel labelSponsorName;
	[HideInInspector]
	public iGUI.iGUILabel labelContinueButton;
	
	[HideInInspector]
	public iGUI.iGUIImage ImageUnlocked;
	
	[HideInInspector]
	public iGUI.iGUIContainer buttonBigBlueContainer;
	
	/// <summary>
	/// Index of the first item scrolled into view; the arrow handlers keep it between 0 and item
	/// count minus 3.
	/// </summary>
	private int m_scrollPosition;
	/// <summary>
	/// Pixel width of one item plus spacing. It is 92 until UpdateObjectsPositions replaces it with
	/// the measured width.
	/// </summary>
	private int m_scrollStep = 92;
	private List<iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>> m_itemObjects;
	
	private const string _shareLabel = "share";
	private const string _screenShareTitle = "New Sponsor";
	private const int _distanceBetweenObjects = 0;

	public event Action<IDialog> Dismissed;
	public event Action<IDialog> ShareOrContinue;
	
	public iGUIElement GetRootElement()
	{
		return sponsorInfoPopup;
	}
	public void OnShow()
	{
		
	}
	public void OnHide()
	{
		
	}
	
	protected override void Init()
	{
		m_itemObjects = new List<SmartPrefab<iGUISmartPrefab_ItemObject>>();
		
		// Setting delegates
		iGUIButtonActionWrapper.WrapButtonClickCallback(sponsorContinueButton, OnSponsorContinueButton);
		iGUIButtonActionWrapper.WrapButtonClickCallback(sponsorCrossButton, OnCrossButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(prevButton, OnUpButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(nextButton, OnDownButtonClick);

		// Reset items visibility
		UpdateScrollButtonsVisibility();
	}

	void OnSponsorContinueButton(iGUIElement caller)
	{
		if (ShareOrContinue != null) ShareOrContinue(this);
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	
	void OnCrossButtonClick(iGUIElement caller)
	{
		if (Dismissed != null) Dismissed(this);
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	void OnUpButtonClick(iGUIElement caller)
	{
		if (m_scrollPosition > 0)
		{
			// Steps back by three but stops at zero: from 4 it goes to 1, and from 1 or 2 it goes
			// straight to 0.
			if (m_scrollPosition == 1)
				--m_scrollPosition;
			else if (m_scrollPosition == 2)
				m_scrollPosition -= 2;
			else 
				m_scrollPosition -= 3;
			ScrollToCurrentObjectIndex();
		}
		
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	void OnDownButtonClick(iGUIElement caller)
	{
		// Steps forward by three but stops at count minus 3: with 7 items, 0 goes to 3, then 3
		// goes to 4, and 4 is the last stop.
		if (m_scrollPosition < m_itemObjects.Count - 3)
		{
			if (m_scrollPosition == m_itemObjects.Count - 4)
				++m_scrollPosition;
			else if (m_scrollPosition == m_itemObjects.Count - 5)
				m_scrollPosition += 2;
			else
				m_scrollPosition += 3;
			ScrollToCurrentObjectIndex();
		}
		
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	void ScrollToCurrentObjectIndex()
	{
		Vector2 scrollPosition = gizmoUnlockedItems.scrollPosition;
		
		// The scroll offset is the start index times the step, so index 3 with a 92-pixel step
		// scrolls to x = 276.
		scrollPosition.x = m_scrollPosition * m_scrollStep;
		
		gizmoUnlockedItems.scrollTo(scrollPosition, 0.01f);
		
		UpdateScrollButtonsVisibility(scrollPosition.x);
	}
	
	void UpdateScrollButtonsVisibility()
	{
		UpdateScrollButtonsVisibility(gizmoUnlockedItems.scrollPosition.x);
	}
	void UpdateScrollButtonsVisibility(float scrollX)
	{
		// With fewer than four items both arrows are hidden; otherwise they are shown, and the
		// arrow at either end of the range is made passive.
		if (m_itemObjects.Count < 4)
		{
			prevButton.enabled = false;
			nextButton.enabled = false;
		}
		else
		{
			prevButton.enabled = true;
			nextButton.enabled = true;
			
			if (m_scrollPosition == 0)
			{
				prevButton.passive = true;
				nextButton.passive = false;
			} 
			else if (m_scrollPosition >= m_itemObjects.Count - 3)
			{
				prevButton.passive = false;
				nextButton.passive = true;
			}
			else 
			{
				prevButton.passive = false;
				nextButton.passive = false;
			}
		}
	}
	
	void UpdateObjectsPositions()
	{
		int index = 0;
		
		// Reset width of scroll view to zero
		gizmoUnlockedItems.areaWidth = 0;
		
		// Each pass requests positions for the full item count but takes only the slot at this
		// item's index; y is forced to 0 so every item sits on the strip's top edge.
		foreach (var itemObject in m_itemObjects)
		{
			UnityEngine.Rect rect = GUIHelper.GetPositionFromGizmo(gizmoUnlockedItems, 
			                                                       itemObject.GuiElement, 
			                                                       m_itemObjects.Count,
			                                                       _distanceBetweenObjects,
			                                                       true,
			                                                       false)[index++];
			rect.y = 0;
			itemObject.GuiElement.setPositionAndSize(rect);
			
			// The step ends up as the last item's width plus the spacing, and the scroll area
			// grows by one step per item: five 92-wide items give an area width of 460.
			m_scrollStep = _distanceBetweenObjects + (int)itemObject.GuiElement.rect.width;
			
			gizmoUnlockedItems.areaWidth += m_scrollStep;
		}
		
		UpdateScrollButtonsVisibility();
	}
	
	public void SetInfo(string name, Asset picture)
	{
		labelSponsorName.label.text = name;
		
		iGUIImageProxy proxy = iGUIImageProxy.CreateImageProxy(imageSponsorPortrait);
		proxy.LoadImageFromAsset(picture, iGUIImageProxy.AnchorPosition.Center, iGUIImageProxy.ScaleMode.NoScale);
	}
	
	public void AddItems(SponsoredItem[] items)
	{
		// New items are appended to those already shown, and the whole strip is laid out again.
		if (items.Length > 0)
		{
			foreach (var item in items)
			{
				// Create item
				iGUI.SmartPrefab<iGUISmartPrefab_ItemObject> bonusObject = iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>.Create(gizmoUnlockedItems);
				
				bonusObject.Script.SetBackColor(iGUISmartPrefab_ItemObject.BackColor.Yellow);
				bonusObject.Script.SetItemImage(item.Image);
				bonusObject.Script.SetItemName(item.Title);
				
				m_itemObjects.Add(bonusObject);
			}
			
			UpdateObjectsPositions();
		}
		else 
		{
			ImageUnlocked.enabled = false;
			// With nothing unlocked, the popup is shortened by the strip's height; the difference
			// between the absolute rects is divided by ScreenProperties.Scale() before it goes to
			// setHeight.
			sponsorInfoPopup.setHeight((sponsorInfoPopup.getAbsoluteRect().height - gizmoUnlockedItems.getAbsoluteRect().height) / ScreenProperties.Scale());
			
			// set share position
			UnityEngine.Rect buttonPosition = buttonBigBlueContainer.getAbsoluteRect();
			
			// The button keeps its x and moves up by the strip's height, and PointToClient
			// converts that point into popup coordinates.
			var buttonAbsolutePosition = new UnityEngine.Vector2(buttonPosition.x, buttonBigBlueContainer.getAbsoluteRect().y - gizmoUnlockedItems.getAbsoluteRect().height);
			
			buttonBigBlueContainer.setPosition(sponsorInfoPopup.PointToClient(buttonAbsolutePosition));
			prevButton.enabled = false;
			nextButton.enabled = false;
		}
	}
	
	public void SetShareStyle()
	{
		labelContinueButton.label.text = _shareLabel;
		sponsorInfoPopup.label.text = _screenShareTitle;

		// Resources.Load returns null when no asset named label_unlocked exists, and the as-cast
		// also gives null for an asset that is not a texture.
		UnityEngine.Texture2D unlockedLabelTexture = Resources.Load("label_unlocked", 
		                      typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		
		ImageUnlocked.image = unlockedLabelTexture;
	}
}
