/*
 * Lists sponsors in a horizontally scrolling view, each as a sponsor object that can carry a "New"
 * hint, and reports clicks through SponsorClicked with the sponsor's ID. Init creates the list and
 * wires the close, prev and next buttons, so AddSponsor needs Init to run first. Each AddSponsor
 * call creates an object, re-sorts the whole list by reputation needed with the highest first, and
 * lays everything out again. Scrolling moves a start index up to three sponsors at a time, within
 * the range 0 to count minus 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using iGUI;
using SocialFishing.Catalog.XMLModel;

public class iGUISmartPrefab_SponsorsListPopup : SmartObjectBase, IDialog {

	/// <summary>
	/// Public data holder that the two public AddSponsor overloads unpack into the private one.
	/// </summary>
	public class SponsorDescription
	{
		public string name;
		
		public Asset picture;
		
		public string sponsorID;
		
		public float reputation;

		public SponsorDescription(string name, 
		                          Asset picture,
		                          string sponsorID,
		                          float reputation)
		{
			this.name = name;
			this.picture = picture;
			this.sponsorID = sponsorID;
			this.reputation = reputation;
		}
	}

	[HideInInspector]
	public iGUI.iGUIPanel sponsorsListPopup;
	[HideInInspector]
	public iGUI.iGUIButton prevButton;
	[HideInInspector]
	public iGUI.iGUIButton nextButton;
	[HideInInspector]
	public iGUI.iGUIButton crossButton;
	[HideInInspector]
	public iGUI.iGUIScrollView sponsorsSV; 

	/// <summary>
	/// Index of the first sponsor scrolled into view, kept between 0 and sponsor count minus 3.
	/// </summary>
	private int m_scrollPosition;
	/// <summary>
	/// Width of one sponsor plus spacing. It is 92 until the first layout measures it.
	/// </summary>
	private int m_scrollStep = 92;
	private List<iGUI.SmartPrefab<iGUISmartPrefab_ObjSponsorObject>> m_sponsorObjects;
	
	private const int _distanceBetweenObjects = 9;
		
	public event Action<IDialog> Dismissed;
	public event Action<IDialog, string> SponsorClicked;
	
	public iGUIElement GetRootElement()
	{
		return sponsorsListPopup;
	}
	public void OnShow()
	{
		
	}
	public void OnHide()
	{
		
	}
	
	protected override void Init()
	{
		m_sponsorObjects = new List<SmartPrefab<iGUISmartPrefab_ObjSponsorObject>>();
		
		// Setting delegates
		iGUIButtonActionWrapper.WrapButtonClickCallback(crossButton, OnCrossButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(prevButton, OnUpButtonClick);
		iGUIButtonActionWrapper.WrapButtonClickCallback(nextButton, OnDownButtonClick);
		
		// Reset items visibility
		UpdateScrollButtonsVisibility();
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
			// Goes back by three but stops at 0: from 5 it goes to 2, then from 2 straight to 0.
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
		// Goes forward by three but stops at count minus 3: with 6 sponsors, 0 goes to 3, and 3 is
		// the last stop.
		if (m_scrollPosition < m_sponsorObjects.Count - 3)
		{
			if (m_scrollPosition == m_sponsorObjects.Count - 4)
				++m_scrollPosition;
			else if (m_scrollPosition == m_sponsorObjects.Count - 5)
				m_scrollPosition += 2;
			else
				m_scrollPosition += 3;
			ScrollToCurrentObjectIndex();
		}
		
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
	}
	void ScrollToCurrentObjectIndex()
	{
		Vector2 scrollPosition = sponsorsSV.scrollPosition;
		
		// A start index of 2 with a 92-pixel step gives x = 184.
		scrollPosition.x = m_scrollPosition * m_scrollStep;
		
		sponsorsSV.scrollTo(scrollPosition, 0.01f);
		
		UpdateScrollButtonsVisibility(scrollPosition.x);
	}
	
	void UpdateScrollButtonsVisibility()
	{
		UpdateScrollButtonsVisibility(sponsorsSV.scrollPosition.x);
	}
	void UpdateScrollButtonsVisibility(float scrollX)
	{
		// The arrows show only when there are at least four sponsors, and they turn passive at
		// index 0 or at the last reachable index.
		if (m_sponsorObjects.Count < 4)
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
			else if (m_scrollPosition >= m_sponsorObjects.Count - 3)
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
		sponsorsSV.areaWidth = 0;
		
		foreach (var sponsorObject in m_sponsorObjects)
		{
			UnityEngine.Rect rect = GUIHelper.GetPositionFromGizmo(sponsorsSV, 
			                                                       sponsorObject.GuiElement, 
			                                                       m_sponsorObjects.Count,
			                                                       _distanceBetweenObjects,
			                                                       true,
			                                                       false)[index++];
			rect.y = 0;
			sponsorObject.GuiElement.setPositionAndSize(rect);
			
			// With 9 units of spacing, an 83-wide sponsor gives a step of 92, and six sponsors
			// make the scroll area 552 wide.
			m_scrollStep = _distanceBetweenObjects + (int)sponsorObject.GuiElement.rect.width;
			
			sponsorsSV.areaWidth += m_scrollStep;
		}
		
		UpdateScrollButtonsVisibility();
	}
	
	void AddSponsor(string name, 
	                Asset picture,
	                string sponsorID,
	                float reputation, 
	                iGUISmartPrefab_ObjSponsorObject.Hint hint)
	{
		iGUI.SmartPrefab<iGUISmartPrefab_ObjSponsorObject> sponsorObject =
				iGUI.SmartPrefab<iGUISmartPrefab_ObjSponsorObject>.Create(sponsorsSV);
		
		sponsorObject.Script.SetInfo(name, picture, sponsorID, reputation);
		sponsorObject.Script.SetHint(hint);
		// The handler clears the object's hint before raising SponsorClicked, and only when
		// someone is subscribed, so a click with no listener leaves the "New" hint in place.
		sponsorObject.Script.Clicked += (SmartObjectBase sender) => {
			if (SponsorClicked != null)
			{
				sponsorObject.Script.SetHint(iGUISmartPrefab_ObjSponsorObject.Hint.None);
					
				SponsorClicked(this, 
				               (sender as iGUISmartPrefab_ObjSponsorObject).SponsorID);
			}
		};
		
		m_sponsorObjects.Add(sponsorObject);
		
		// Check & fix the sorting
		m_sponsorObjects.Sort((SmartPrefab<iGUISmartPrefab_ObjSponsorObject> x, 
		                       SmartPrefab<iGUISmartPrefab_ObjSponsorObject> y) => {
			return y.Script.ReputationNeeded.CompareTo(x.Script.ReputationNeeded);
		});
		
		// Every add repositions all sponsors, because sorting can move the existing ones.
		UpdateObjectsPositions();
	}
	
	public void AddSponsor(SponsorDescription sponsorDescription)
	{
		AddSponsor(sponsorDescription.name, sponsorDescription.picture, sponsorDescription.sponsorID, 
		           sponsorDescription.reputation, iGUISmartPrefab_ObjSponsorObject.Hint.None);
	}
	
	public void AddSponsorWithNewHint(SponsorDescription sponsorDescription)
	{
		AddSponsor(sponsorDescription.name, sponsorDescription.picture, sponsorDescription.sponsorID, 
		           sponsorDescription.reputation, iGUISmartPrefab_ObjSponsorObject.Hint.New);
	}
}
