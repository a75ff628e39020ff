/*
 * Implements a tab button as two label-and-button pairs, one for the selected state and one for
 * the unselected state. Only the pair that matches Selected is enabled. Both buttons route to one
 * click handler that plays a sound, runs the optional click action and raises Clicked. Clicking
 * does not change Selected by itself.
 */
using System;
using UnityEngine;
using iGUI;

public class iGUISmartPrefab_TabButton : SmartObjectBase, IAutoSizeable, IClickable, IDisplaysLabel, ISelectable {
	
	[HideInInspector]
	public iGUI.iGUIContainer tabButtonContainer;
	[HideInInspector]
	public iGUI.iGUILabel unselectedLabel;
	[HideInInspector]
	public iGUI.iGUIButton  unselectedButton;
	[HideInInspector]
	public iGUI.iGUIButton  selectedButton;
	[HideInInspector]
	public iGUI.iGUILabel selectedLabel;
	
	private bool m_isSelected;
	private System.Action m_clickAction;
	
	public event SmartObjectEventHandler Clicked;
	public event SmartObjectEventHandler SelectedChanged;
	
	protected override void Init()
	{
		m_isSelected = false;
		UpdateSelected();
		
		iGUIButtonActionWrapper.WrapButtonClickCallback(selectedButton, button_Click);
		iGUIButtonActionWrapper.WrapButtonClickCallback(unselectedButton, button_Click);
	}
	
	void UpdateSelected()
	{
		unselectedLabel.enabled = !m_isSelected;
		unselectedButton.enabled = !m_isSelected;
		selectedLabel.enabled = m_isSelected;
		selectedButton.enabled = m_isSelected;
	}
	
	public void button_Click(iGUIElement caller)
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);	
			
		if (m_clickAction != null)
			m_clickAction();
		
		if (Clicked != null)
			Clicked(this);
	}
	
	

	public void SetLabel(string text)
	{
		selectedLabel.label.text = text;
		unselectedLabel.label.text = text;
	}
	
	public void SetClickAction(System.Action clickAction)
	{
		m_clickAction = clickAction;
	}

	public bool Selected 
	{ 
		get { return m_isSelected; }
		set {
			// Setting the same value does nothing; only a real change swaps the visible pair and
			// raises SelectedChanged.
			if (m_isSelected != value)
			{
				m_isSelected = value;
				UpdateSelected();
				
				if (SelectedChanged != null)
					SelectedChanged(this);
			}
		}
	}
	
	public void AutoSize()
	{
		// The selected label's font is set before measuring, and the container is made 8 units
		// wider than the measured text, so text 60 wide gives a width of 68.
		Font arialBoldFont = Resources.Load("ARLRDBD_11") as Font;
		selectedLabel.style.font = arialBoldFont;
			
		selectedLabel.refreshStyle();
		
		Vector2 labelSize = selectedLabel.style.CalcSize(selectedLabel.label);
		
		// The unselected label gets the same font, so both states show the text at the same width.
		unselectedLabel.style.font = selectedLabel.style.font;
		unselectedLabel.refreshStyle();
		
		tabButtonContainer.setWidth(labelSize.x + 8);
		tabButtonContainer.refreshRect();
	}
}
