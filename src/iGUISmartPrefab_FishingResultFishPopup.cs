using System;

using iGUI;

using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Catalog.XMLModel;

using UnityEngine;

using Asset = SocialFishing.Catalog.XMLModel.Asset;
using Random = UnityEngine.Random;

/// <summary>
/// Fishing result fish popup smart prefab.
/// </summary>
public class iGUISmartPrefab_FishingResultFishPopup : SmartObjectBase, IDialog
{
	/// <summary>
	/// Both constants are unused in the code shown.
	/// </summary>
	private const int DistanceBetweenThreeButtons = 50;
	private const int DistanceBetweenTwoButtons = 100;

	#region unity editor variables

	[HideInInspector]
	public iGUIPanel FishingResultFishPopup;
	

	[HideInInspector]
	public iGUIContainer fishingResultFishButtonsContainer;
	
	[HideInInspector]
	public iGUIContainer fishingResultFishPrizeGizmo;
	

	[HideInInspector]
	public iGUIPanel panelRecordWeight;

	[HideInInspector]
	public iGUIPanel panelTrothyWeight;

    [HideInInspector]
    public iGUIPanel panelLegend;

	[HideInInspector]
	public iGUILabel labelWeight;

	[HideInInspector]
	public iGUILabel labelItemName;

	[HideInInspector]
	public iGUILabel labelCollection;

	[HideInInspector]
	public iGUIImage iconRoe;
	
	[HideInInspector]
	public iGUIContainer imageCatchedFishContainer;

    [HideInInspector]
    public iGUILabel labelRecord;

    [HideInInspector]
    public iGUILabel labelTroothy;

    [HideInInspector]
    public iGUILabel labelLegend;

	#endregion
	
	#region variables

	private SmartPrefab<iGUISmartPrefab_IncomeResourceObject> m_experience;

	private SmartPrefab<iGUISmartPrefab_ButtonBigObject> m_takeButton;

	private SmartPrefab<iGUISmartPrefab_ButtonBigCurrencyObject> m_sellButton;

	private SmartPrefab<iGUISmartPrefab_ButtonBigCurrencyObject> m_releaseButton;
	
	private SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject> m_shareButton;

	#endregion
	#region wrappers
	private iGUIButtonActionWrapper m_takeButtonWrapper;
	private iGUIButtonActionWrapper m_sellButtonWrapper;
	private iGUIButtonActionWrapper m_releaseButtonWrapper;
	private iGUIButtonActionWrapper m_shareButtonWrapper;
	#endregion
	#region IDialog

	/// <summary>
	/// Gets the root element.
	/// </summary>
	/// <returns>
	/// The root <see cref="iGUIElement"/>.
	/// </returns>
	public iGUIElement GetRootElement()
	{
		return FishingResultFishPopup;
	}

	/// <summary>
	/// Raises the show events.
	/// </summary>
	public void OnShow()
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
	}

	/// <summary>
	/// Raises the hide events.
	/// </summary>
	public void OnHide()
	{
	}

	#endregion

	protected override void Init() 
	{
		this.FishingResultFishPopup.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_FISH_TITLE");

        this.labelRecord.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_RECORD");
        this.labelTroothy.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_TROTHY");
        this.labelLegend.label.text = Localization.Translate("IDS_DIALOG_FISHING_RESULT_LEGEND");

	}
	
	#region API

	/// <summary>
	/// Sets the fish params.
	/// </summary>
	/// <param name="specieName">Specie name.</param>
	/// <param name="weight">Weight.</param>
	/// <param name="isHardRoe">If set to <c>true</c> is hard roe.</param>
	/// <param name="isMonster">If set to <c>true</c> is monster.</param>
	/// <param name="isRecord">If set to <c>true</c> is record.</param>
	/// <param name="isTrothy">If set to <c>true</c> is trothy.</param>
    /// <param name="isLegend">If set to <c>true</c> is legend.</param>
	/// <param name="experience">Experience.</param>
	/// <param name="expBonus">Exp bonus.</param>
	/// <param name="coinsBonus">Coins bonus.</param>
	/// <param name="asset">Asset.</param>
	public void SetFishParams(string specieName,
	                          float weight,
	                          bool isHardRoe,
	                          bool isMonster,
	                          bool isRecord,
	                          bool isTrothy,
                              bool isLegend,
	                          int experience,
	                          int expBonus,
	                          int coinsBonus,
	                          Asset asset)
	{
		// The fish image proxy is created on each call and not stored, so calling SetFishParams
		// twice stacks a second image in the container.
		iGUIImageProxy.CreateImageProxyFromAsset(asset,
		                                      this.imageCatchedFishContainer,
		                                      iGUIImageProxy.AnchorPosition.Center,
		                                      iGUIImageProxy.ScaleMode.NoScale);

		// Let's create experience anyway:
		bool hasDecisionButtons = isLegend || isRecord || isTrothy;

		this.labelItemName.label.text = specieName;
		this.SetSpecieWeight(weight);
		this.iconRoe.enabled = isHardRoe;
		// The collection label is always hidden here.
		this.labelCollection.enabled = false;
		this.panelRecordWeight.enabled = isRecord;
		this.panelTrothyWeight.enabled = isTrothy;
        this.panelLegend.enabled = isLegend;

		// Experience is always shown as a positive amount, for example 15 becomes "+15".
		this.m_experience = SmartPrefab<iGUISmartPrefab_IncomeResourceObject>.Create(this.FishingResultFishPopup);
		this.m_experience.Script.SetValue("+" + experience, Currency.Experience);

		if (!hasDecisionButtons)
		{
			// Without a share button, experience takes the whole gizmo area.
			this.m_experience.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(this.fishingResultFishPrizeGizmo,
			                                                                                   this.m_experience.GuiElement));
		}
		else
		{	
			// The gizmo is split into two slots with a spacing of 70; experience takes slot 0 and
			// share takes slot 1.
			this.m_experience.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(this.fishingResultFishPrizeGizmo,
			                                                                                   this.m_experience.GuiElement, 2, 70f, true)[0]);

			this.m_shareButton = SmartPrefab<iGUISmartPrefab_ButtonBigBlueInsideObject>.Create(this.FishingResultFishPopup);
			this.m_shareButton.GuiElement.setPositionAndSize(GUIHelper.GetPositionFromGizmo(this.fishingResultFishPrizeGizmo,
			                                                                                    this.m_shareButton.GuiElement, 2, 70f, true)[1]);
			this.m_shareButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.m_shareButton.Script.Button);
		}
		
		// The buttons are created after the share button, so their wrappers exist before any
		// Add*TapCallback call.
		this.CreateDecisionButtons(expBonus, coinsBonus, isHardRoe, isLegend);
	}

	/// <summary>
	/// Creates the decision buttons based on catched fish information.
	/// </summary>
	/// <param name='expBonus'> exp bonus if released. </param>
	/// <param name='coinsBonus'> coins bonus if taked. </param>
	/// <param name='isHardRoe'> Determines if fish has hardroe. </param>
	/// <param name='isUnique'> Determines if the fish is sold for prime currency. </param>
    private void CreateDecisionButtons(int expBonus, int coinsBonus, bool isHardRoe, bool isUnique)
    {
        if (isHardRoe)
        {
            this.m_takeButton = SmartPrefab<iGUISmartPrefab_ButtonBigObject>.Create(this.fishingResultFishButtonsContainer);
            this.m_takeButton.Script.SetLabel(Localization.Translate("IDS_DIALOG_FISHING_RESULT_BUTTON_TAKE"));
			this.m_takeButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.m_takeButton.Script.Button);
        }

		
        this.m_sellButton = SmartPrefab<iGUISmartPrefab_ButtonBigCurrencyObject>.Create(this.fishingResultFishButtonsContainer);
        Currency currencyType = isUnique ? Currency.Prime : Currency.Coins;
		// The sell label shows coinsBonus even when the currency is prime.
		this.m_sellButton.Script.SetLabel(Localization.Translate("IDS_DIALOG_FISHING_RESULT_BUTTON_SALE"), "+" + coinsBonus, currencyType);
		this.m_sellButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.m_sellButton.Script.Button);
				
		this.m_releaseButton = SmartPrefab<iGUISmartPrefab_ButtonBigCurrencyObject>.Create(this.fishingResultFishButtonsContainer);
		this.m_releaseButton.Script.SetLabel(Localization.Translate("IDS_DIALOG_FISHING_RESULT_BUTTON_RELEASE"), "+" + expBonus, Currency.Experience);
		this.m_releaseButtonWrapper = iGUIButtonActionWrapper.WrapButtonClickCallback(this.m_releaseButton.Script.Button);
    }
	
	/// <summary>
	/// Sets the specie weight.
	/// </summary>
	/// <param name='weight'> weight. </param>
	private void SetSpecieWeight(float weight)
	{
		this.labelWeight.label.text = iGUISocialFishingHelper.FormatWeightString(weight);
	}

	/// <summary>
	/// Adds the tap callback for taking fish.
	/// </summary>
	/// <param name='callback'> Method to be fired following click it will be passed in caller and target field variables relevant to a button that was clicked. </param>
	public void AddTakeFishTapCallback(iGUIEventCallback callback) 
	{
		// Take exists only for hard roe fish, so callers can register unconditionally.
		if (this.m_takeButton != null && this.m_takeButtonWrapper != null)
		{
			this.m_takeButtonWrapper.AddClickCallback(callback);
		}
	}

	/// <summary>
	/// Adds the tap callback for releasing fish
	/// </summary>
	/// <param name='callback'> Method to be fired following click it will be passed in caller and target field variables relevant to a button that was clicked. </param>
	public void AddReleaseFishTapCallback(iGUIEventCallback callback) 
	{
		// Assumes SetFishParams has already run; before that the wrapper is null.
		this.m_releaseButtonWrapper.AddClickCallback(callback);
	}

	/// <summary>
	/// Adds the share tap callback if the share button has been created.
	/// </summary>
	public void AddShareTapCallback(iGUIEventCallback callback)
	{
		// Share exists only when hasDecisionButtons was true in SetFishParams; otherwise the
		// callback is silently dropped.
		if (this.m_shareButton != null && this.m_shareButtonWrapper != null)
		{
			this.m_shareButtonWrapper.AddClickCallback(callback);	
		}
	}


	/// <summary>
	/// Adds the sell fish tap callback. 
	/// </summary>
	public void AddSellFishTapCallback(iGUIEventCallback callback)
	{
		// Like release, this needs SetFishParams to have created the sell button first.
		this.m_sellButtonWrapper.AddClickCallback(callback);
	}

	#endregion
}
