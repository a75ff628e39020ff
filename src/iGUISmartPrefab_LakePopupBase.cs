using UnityEngine;
using IxleNor;
using SocialFishing;
using System;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.ShopAndInventory;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

#if iGUI
using iGUI;


public abstract class iGUISmartPrefab_LakePopupBase : SmartObjectBase, IDismissableDialog
{
    // ----------
    // Public Variables
    [HideInInspector] public iGUIPanel lakePopup;
    [HideInInspector] public iGUIButton lakeCrossButton;
    [HideInInspector] public iGUILabel labelCapacity;
    [HideInInspector] public iGUIContainer attractionContainer;
    [HideInInspector] public iGUILabel labelAttraction;
    [HideInInspector] public iGUIContainer buyButtonGizmo;
    [HideInInspector] public iGUIContainer fishButtonGizmo;

    [HideInInspector] public iGUIButton prevButton;
    [HideInInspector] public iGUIButton nextButton;
    [HideInInspector] public iGUIScrollView lakeSV;
    [HideInInspector] public iGUIContainer collectionContainer;

    // ----------
    // Protected and Private Variables
    Mode m_mode;
    MOLake m_lakeObject;
    Lake m_lakeInfo;
    UPLake m_lakeState;
    SmartPrefab m_buyButton;
    SmartPrefab<iGUISmartPrefab_ObjLakeCellObject>[] m_fishCells;
    SmartPrefab<iGUISmartPrefab_ObjLakeCellShortObject> m_titleCell;
    CellDescription[] m_cellDescriptions;
    UserProfileManager m_profileManager;
    int m_currentCollectionIndex;
    bool m_isVisible;
    bool m_isFishAddingUnlocked;
    bool m_isFishBreedingUnlocked;
    bool m_isFishRemovingUnlocked;

    private enum Mode
    {
        Init,
        Buy,
        Manage,
    }

    private class CellDescription
    {
        public bool isEmpty = true;
        public SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> cell;
        public FishSpeciesEntry entry;
        public UPFishPopulation population;
    }

    protected abstract string GetCapacityFormat();

    // ----------
    // Public Methods
    #region iGUISmartPrefab overrides

    #region iGUISmartPrefab overrides

    //If a smartPrefab appears inside of other smartPrefab, this function will be called after the Main inicializacion for the first Main input
    protected override void Init()
    {
        base.Init();

        // Prepare buttons for popup.
        lakeCrossButton.WrapButtonClickCallback(OnCrossButtonClick);
        prevButton.WrapButtonClickCallback(OnPrevButtonClick);
        nextButton.WrapButtonClickCallback(OnNextButtonClick);
        CreateCells();

        m_profileManager = UserProfileManager.GetInstance();
    }

    void InitOnShow()
    {
        GameEventsManager.SharedInstance.UserProfileWasUpdated += HandleUserProfileUpdated;
        GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted += HandleFishSpeciesCollectionWasCompleted;
        GameEventsManager.SharedInstance.FishAddedToLake += HandleFishAdded;
        GameEventsManager.SharedInstance.RemoveFishFromLake += HandleFishRemoved;

        m_isVisible = true;

        m_isFishAddingUnlocked = m_profileManager.Lakes.IsFishAddingUnlocked();
        m_isFishBreedingUnlocked = m_profileManager.Lakes.IsFishBreedingUnlocked();
        m_isFishRemovingUnlocked = m_profileManager.Lakes.IsFishRemovingUnlocked();
    }

    //Desinicializacion of the smartPrefab
    void ResetOnHide()
    {
        GameEventsManager.SharedInstance.UserProfileWasUpdated -= HandleUserProfileUpdated;
        GameEventsManager.SharedInstance.FishSpeciesCollectionWasCompleted -= HandleFishSpeciesCollectionWasCompleted;
        GameEventsManager.SharedInstance.FishAddedToLake -= HandleFishAdded;
        GameEventsManager.SharedInstance.RemoveFishFromLake -= HandleFishRemoved;

        m_isVisible = false;
    }

    void OnDestroy()
    {
        ResetOnHide();
    }

    void Update()
    {
        if (m_isVisible)
        {
            foreach (CellDescription desc in m_cellDescriptions)
            {
                if (!desc.isEmpty && desc.population != null)
                {
                    SetupManageCell(desc.cell, desc.entry);
                }
            }
        }
    }

    public void ShowLake(MOLake lake)
    {
        m_currentCollectionIndex = 0;
        SetLake(lake);
    }

    void SetLake(MOLake lake)
    {
        m_lakeObject = lake;

        if (m_profileManager.Lakes.IsLakeOwned(lake.LakeInfo))
        {
            SetManageMode(lake.LakeState);
        }
        else
        {
            SetBuyMode(lake.LakeInfo);
        }
    }

    void SetBuyMode(Lake lake)
    {
        IxleNor.Debug.Assert(lake != null);

        m_lakeInfo = lake;
        m_lakeState = null;
        m_mode = Mode.Buy;

        // Set title.
        lakePopup.label.text = m_lakeInfo.XmlModel.Name;

        // Create buy button.
        CreateBuyButton();

        // Set capacity.
        int fishCapacityTaken = m_profileManager.Lakes.GetLakeFishInitialCapacityTaken(m_lakeInfo);
        SetCapacity(fishCapacityTaken, lake.XmlModel.MaximumFishSpeciesNumber);

        // Show collection selected and update UI.
        ShowCollection(m_currentCollectionIndex);
    }

    void SetManageMode(UPLake state)
    {
        IxleNor.Debug.Assert(state != null);

        m_lakeInfo = state.LakeDescription;
        m_lakeState = state;
        m_mode = Mode.Manage;

        // Set title.
        lakePopup.label.text = m_lakeInfo.XmlModel.Name;

        // Create attraction label.
        CreateAttractionLabel();

        // Set capacity.
        SetCapacity(m_profileManager.Lakes.GetLakeFishCapacityTaken(m_lakeState),
            m_lakeInfo.XmlModel.MaximumFishSpeciesNumber);

        // Show collection selected and update UI.
        ShowCollection(m_currentCollectionIndex);
    }

    void CreateCells()
    {
        m_titleCell = SmartPrefab<iGUISmartPrefab_ObjLakeCellShortObject>.Create(collectionContainer);
        m_titleCell.GuiElement.setOrder(0);
        m_titleCell.GuiElement.setPosition(Vector3.zero);

        m_fishCells = new SmartPrefab<iGUISmartPrefab_ObjLakeCellObject>[4];
        m_cellDescriptions = new CellDescription[4];
        for (int i = 0; i < m_fishCells.Length; i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> cell = SmartPrefab<iGUISmartPrefab_ObjLakeCellObject>.Create(collectionContainer);
            cell.GuiElement.setOrder(i + 1);
            cell.GuiElement.setPosition(Vector3.zero);
            cell.GuiElement.setWidth(1.0f);

            m_fishCells[i] = cell;
            m_cellDescriptions[i] = new CellDescription();
        }
    }

    void CreateBuyButton()
    {
        // Destroy old button.
        if (m_buyButton != null)
        {
            m_buyButton.GuiElement.RemoveFromParent();
            m_buyButton = null;
        }

        // Get buy price.
        int price;
        Currency priceCurrency;
        UserProfileManager.GetInstance().Lakes.GetLakeBuyPrice(m_lakeInfo, out price, out priceCurrency);

        bool needCheckConditions = false;
        string lockTitle = null;

        if (!needCheckConditions)
        {
            UnlockConditionVariants constraints = m_lakeInfo.UnlockConditionVariants;
            UnlockConditionCheckingResult lockResult = 
                ShopAndInventoryHelper.CheckUnlockConditionVariantsNullable(constraints);
            
            if (lockResult != null && !lockResult.Result)
            {
                needCheckConditions = true;
                lockTitle = ShopAndInventoryHelper.GetLockedButtonTitle(lockResult);
            }
        }

        if (!needCheckConditions)
        {
            bool canBuy = UserProfileManager.GetInstance().Resource.HaveEnoughMoneyOrCoins(price, priceCurrency);
            if (!canBuy)
            {
                needCheckConditions = true;
                lockTitle = null;
            }
        }

        if (needCheckConditions)
        {
            if (lockTitle == null)
            {
                var button = SmartPrefab<iGUISmartPrefab_ButtonBigRedVeryLongCurrencyObject>.Create(buyButtonGizmo);
                string buyButtonText = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_BUY");
                button.Script.SetLabel(buyButtonText, price.ToString(), priceCurrency);
                button.Script.SetClickAction(OnLocked);
                m_buyButton = button;
            }
            else
            {
                var button = SmartPrefab<iGUISmartPrefab_ButtonBigRedVeryLongObject>.Create(buyButtonGizmo);
                button.Script.SetLabel(lockTitle);
                button.Script.SetClickAction(OnLocked);
                m_buyButton = button;
            }
        }
        else
        {
            var button = SmartPrefab<iGUISmartPrefab_ButtonBigGreenVeryLongCurrencyObject>.Create(buyButtonGizmo);
            string buyButtonText = Localization.Translate("IDS_DIALOG_LAKE_BUTTON_BUY");
            button.Script.SetLabel(buyButtonText, price.ToString(), priceCurrency);
            button.Script.SetClickAction(OnBuy);
            m_buyButton = button;
        }
        m_buyButton.GuiElement.setPositionAndSize(new Rect(0.0f, 0.0f, 1.0f, 1.0f));

        buyButtonGizmo.enabled = true;
        attractionContainer.enabled = false;
    }

    void ShowCollection(int index)
    {
        m_currentCollectionIndex = index;

        UpdatePrevNextButtons();

        // Show title cell.
        FishCollectionEntry collectionEntry = m_lakeInfo.FishCollections[index];
        switch (m_mode)
        {
            case Mode.Buy:
                m_titleCell.Script.SetValues(collectionEntry.Collection.XmlModel.Title, 0,
                    collectionEntry.Collection.FishSpecies.Length,
                    "+" + collectionEntry.Collection.XmlModel.AttractionLevel,
                    Currency.Attraction);
                break;

            case Mode.Manage:
                int nOwned = UserProfileLakesManager.GetLakeFishFullyOwnedInCollection(m_lakeState, collectionEntry);
                m_titleCell.Script.SetValues(collectionEntry.Collection.XmlModel.Title, nOwned,
                    collectionEntry.Collection.FishSpecies.Length,
                    "+" + collectionEntry.Collection.XmlModel.AttractionLevel,
                    Currency.Attraction);
                break;
        }

        // Show fish cells.
        for (int i = 0; i < 4; i++)
        {
            SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell = m_fishCells[i];
            if (i < collectionEntry.Species.Count)
            {
                FishSpeciesEntry entry = collectionEntry.Species[i];
                switch (m_mode)
                {
                    case Mode.Buy:
                        SetupViewCell(fishCell, entry);
                        m_cellDescriptions[i].isEmpty = false;
                        m_cellDescriptions[i].cell = fishCell;
                        m_cellDescriptions[i].entry = entry;
                        m_cellDescriptions[i].population = null;
                        break;

                    case Mode.Manage:
                        SetupManageCell(fishCell, entry);
                        m_cellDescriptions[i].isEmpty = false;
                        m_cellDescriptions[i].cell = fishCell;
                        m_cellDescriptions[i].entry = entry;
                        m_cellDescriptions[i].population = UserProfileLakesManager.GetLakeFishPopulation(m_lakeState, entry.FishSpecies);
                        break;
                }
                fishCell.GuiElement.enabled = true;
            }
            else
            {
                m_cellDescriptions[i].isEmpty = true;
                m_cellDescriptions[i].cell = null;
                m_cellDescriptions[i].entry = null;
                m_cellDescriptions[i].population = null;

                fishCell.GuiElement.enabled = false;
            }
        }
    }

    void SetupViewCell(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        fishCell.Script.Reset();
        SetupBasicCellParameters(fishCell, entry, entry.StartAmount);
        fishCell.Script.SetViewOnlyButtons(entry.StartAmount);
    }

    void SetupManageCell(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        fishCell.Script.Reset();

        UPFishPopulation population = UserProfileLakesManager.GetLakeFishPopulation(m_lakeState, entry.FishSpecies);
        if (population == null)
        {
            SetupBasicCellParameters(fishCell, entry, FishSpeciesAmount.none);
            SetupAddBuyCellParameters(fishCell, entry);
        }
        else
        {
            SetupBasicCellParameters(fishCell, entry, population.Amount);
            if (population.State == UPFishPopulation.FP_STATE.Idle)
            {
                SetupBreedCellParameters(fishCell, entry, population);
            }
            else
            {
                SetupBreedingCellParameters(fishCell, entry, population);
            }
        }
    }

    void SetupBasicCellParameters(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, FishSpeciesAmount amount)
    {
        FishSpecies species = entry.FishSpecies;
        fishCell.Script.SetFishImage(species.XmlModel.Name, species.XmlModel.Image, amount);

        bool isSafe = (amount == FishSpeciesAmount.normal || amount == FishSpeciesAmount.abundant);
        fishCell.Script.SetFishBonus(string.Format("+{0}", species.XmlModel.AttractionLevel), Currency.Attraction, isSafe);
    }

    void SetupAddBuyCellParameters(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        FishSpecies species = entry.FishSpecies;

        int priceAmount;
        Currency priceCurrency;
        ShopAndInventoryHelper.ExtractCost(species.XmlModel.BuyingPrice.Cost, out priceAmount, out priceCurrency);
        bool canAdd = CanAddFish(species);
        Action addAction = 
            canAdd ? new Action(() => OnAddFish(fishCell, entry))
                      : new Action(() => OnAddFishLocked(fishCell, entry));

        bool canBuy = CanBuyFish(species);
        Action buyAction = 
            canBuy ? new Action(() => OnBuyFish(fishCell, entry))
                   : new Action(() => OnBuyFishLocked(fishCell, entry));

        fishCell.Script.SetAddButtons(canAdd, addAction, canBuy, priceAmount, priceCurrency, buyAction);
    }

    void SetupBreedCellParameters(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        bool canBreed = CanBreedFish(population);
        Action breedAction = 
            canBreed ? new Action(() => OnBreedFish(fishCell, entry, population))
                     : new Action(() => OnBreedFishLocked(fishCell, entry, population));

        bool canRemove = CanRemoveFish(population);
        Action removeAction = 
            canRemove ? new Action(() => OnRemoveFish(fishCell, entry, population))
                      : new Action(() => OnRemoveFishLocked(fishCell, entry, population));

        bool canBreedMore = population.Amount != FishSpeciesAmount.abundant;

        int breedCost;
        Currency breedCurrency;
        m_profileManager.Lakes.GetCostToBreed(population, out breedCost, out breedCurrency);

        int removeCost;
        Currency removeCurrency;
        m_profileManager.Lakes.GetCostToRemove(population, out removeCost, out removeCurrency);

        fishCell.Script.SetBreedButtons(canBreedMore, canBreed, breedCost, breedCurrency, breedAction, 
                                        canRemove, removeCost, removeCurrency, removeAction);
    }

    void SetupBreedingCellParameters(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        UpdateBreedingTimer(fishCell, entry, population);

        bool canFinish = CanFinishBreed(population);
        Action finishAction = 
            canFinish ? new Action(() => OnFinishBreed(fishCell, entry, population))
                      : new Action(() => OnFinishBreedLocked(fishCell, entry, population));

        Action cancelAction = new Action(() => OnCancelBreed(fishCell, entry, population));

        int finishCost;
        Currency finishCurrency;
        GetCostToFinishBreedOrRemove(population, out finishCost, out finishCurrency);

        fishCell.Script.SetBreedingButtons(canFinish, finishCost, finishCurrency, finishAction, cancelAction);
    }

    void UpdateBreedingTimer(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        string timerLabel = string.Empty;
        TimeSpan totalTime = TimeSpan.Zero;
        if (population.State == UPFishPopulation.FP_STATE.Breeding)
        {
            timerLabel = Localization.Translate("IDS_DIALOG_LAKE_LABEL_BREEDING");

            TimeSpan? timeToBreed = m_profileManager.Lakes.GetTimeToBreed(population);
            totalTime = timeToBreed.Value;
        }
        else if (population.State == UPFishPopulation.FP_STATE.Removing)
        {
            timerLabel = Localization.Translate("IDS_DIALOG_LAKE_LABEL_REMOVING");
            totalTime = m_profileManager.Lakes.GetTimeToRemove(population).Value;
        }
        else
        {
            return;
        }

        TimeSpan elapsedTime = MainTimer.Now - population.GrowthTime;
        TimeSpan timeLeft = totalTime - elapsedTime;
        fishCell.Script.SetTimer(timerLabel, timeLeft, totalTime);
    }

    bool CanAddFish(FishSpecies species)
    {
        IxleNor.Debug.Assert(m_lakeState != null, "Lake is not owned", "lake: {0}", m_lakeInfo);
        IxleNor.Debug.Assert(UserProfileLakesManager.GetLakeFishPopulation(m_lakeState, species) == null,
                                "Fish already owned in this lake", "lake: {0},\n fish: {1}", m_lakeInfo, species);

        if (!m_isFishAddingUnlocked)
        {
            return false;
        }

        if (m_profileManager.Lakes.IsLakeFull(m_lakeState))
        {
            return false;
        }

        if (!m_profileManager.Inventory.HaveFishInInventory(species))
        {
            return false;
        }

        return true;
    }

    void OnAddFish(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        m_profileManager.Lakes.AddFishToLake(m_lakeState, entry.FishSpecies);
    }

    void OnAddFishLocked(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();
        if (!m_isFishAddingUnlocked)
        {
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, m_profileManager.Lakes.GetLockReasonsForAdding());
        }

        if (m_profileManager.Lakes.IsLakeFull(m_lakeState))
        {
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, new AdditionalLockReason(Localization.Translate("IDS_DIALOG_LAKE_MESSAGE_LAKE_IS_FULL")));
        }

        if (!m_profileManager.Inventory.HaveFishInInventory(entry.FishSpecies))
        {
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, new AdditionalLockReason(string.Format(Localization.Translate("IDS_DIALOG_LAKE_MESSAGE_NEED_FISH_WITH_ROE"), entry.FishSpecies.XmlModel.Name)));
        }

        popup.Script.AutoSize();
        popup.Script.SetPosition(fishCell.Script.GetAddButtonRect());
    }

    bool CanBuyFish(FishSpecies species)
    {
        IxleNor.Debug.Assert(m_lakeState != null, "Lake is not owned", "lake: {0}", m_lakeInfo);
        IxleNor.Debug.Assert(UserProfileLakesManager.GetLakeFishPopulation(m_lakeState, species) == null,
                                "Fish already owned in this lake", "lake: {0},\n fish: {1}", m_lakeInfo, species);

        if (!m_isFishAddingUnlocked)
        {
            return false;
        }

        if (m_profileManager.Lakes.IsLakeFull(m_lakeState))
        {
            return false;
        }

        if (!m_profileManager.Resource.HaveEnoughMoneyOrCoins(species.XmlModel.BuyingPrice.Cost))
        {
            return false;
        }

        var checkingResult = ShopAndInventoryHelper.CheckUnlockConditionVariantsNullable(species.UnlockConditionVariants);
        if (checkingResult != null && !checkingResult.Result)
        {
            return false;
        }

        return true;
    }

    void OnBuyFish(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        m_profileManager.Lakes.BuyFishToLake(m_lakeState, entry.FishSpecies);
    }

    void OnBuyFishLocked(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry)
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();

        if (!m_isFishAddingUnlocked)
        {
            UserProfileLakesManager lakesManager = m_profileManager.Lakes;
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, lakesManager.GetLockReasonsForAdding());
        }

        if (m_profileManager.Lakes.IsLakeFull(m_lakeState))
        {
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, new AdditionalLockReason(Localization.Translate("IDS_DIALOG_LAKE_MESSAGE_LAKE_IS_FULL")));
        }

        ShopAndInventoryHelper.FillActionSheetWithCostCheck(popup.Script, entry.FishSpecies.XmlModel.BuyingPrice.Cost, HandleNotEnoughMoney, HandleNotEnoughCoins);
        ShopAndInventoryHelper.FillActionSheetWithLockConditionsCheck(popup.Script, entry.FishSpecies.UnlockConditionVariants);

        popup.Script.AutoSize();
        popup.Script.SetPosition(fishCell.Script.GetBuyButtonRect());
    }

    bool CanBreedFish(UPFishPopulation population)
    {
        IxleNor.Debug.Assert(m_lakeState != null, "Lake is not owned", "lake: {0}", m_lakeInfo);
        IxleNor.Debug.Assert(population.State == UPFishPopulation.FP_STATE.Idle,
                                "Fish is not idle", "lake: {0},\n population: {1}", m_lakeInfo, population);

        if (!m_isFishBreedingUnlocked)
        {
            return false;
        }

        if (population.Amount != FishSpeciesAmount.normal)
        {
            return false;
        }

        int cost;
        Currency currency;
        m_profileManager.Lakes.GetCostToBreed(population, out cost, out currency);
        if (!m_profileManager.Resource.HaveEnoughMoneyOrCoins(cost, currency))
        {
            return false;
        }

        return true;
    }

    void OnBreedFish(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        m_profileManager.Lakes.StartBreeding(population);
    }

    void OnBreedFishLocked(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();

        if (!m_isFishBreedingUnlocked)
        {
            UserProfileLakesManager lakesManager = m_profileManager.Lakes;
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, lakesManager.GetLockReasonsForBreeding());
        }

        int cost;
        Currency currency;
        m_profileManager.Lakes.GetCostToBreed(population, out cost, out currency);
        ShopAndInventoryHelper.FillActionSheetWithCostCheck(popup.Script, cost, currency, HandleNotEnoughMoney, HandleNotEnoughCoins);

        popup.Script.AutoSize();
        popup.Script.SetPosition(fishCell.Script.GetBreedButtonRect());
    }

    bool CanRemoveFish(UPFishPopulation population)
    {
        IxleNor.Debug.Assert(m_lakeState != null, "Lake is not owned", "lake: {0}", m_lakeInfo);
        IxleNor.Debug.Assert(population.State == UPFishPopulation.FP_STATE.Idle,
                                "Fish is not idle", "lake: {0},\n population: {1}", m_lakeInfo, population);

        if (!m_isFishRemovingUnlocked)
        {
            return false;
        }        

        int cost;
        Currency currency;
        m_profileManager.Lakes.GetCostToRemove(population, out cost, out currency);
        if (!m_profileManager.Resource.HaveEnoughMoneyOrCoins(cost, currency))
        {
            return false;
        }

        return true;
    }

    void OnRemoveFish(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        if (population.Amount == FishSpeciesAmount.normal)
        {
            Action yesAction = new Action(() =>
                {
                    GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
                    m_profileManager.Lakes.StartRemoving(population);
                });
            string message = Localization.Translate("IDS_DIALOG_LAKE_REMOVE_FISH_ALERT");
            var messages = GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector.Messages;
            messages.ShowYesNoAlert(message, yesAction, null);
        }
        else
        {
            GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
            m_profileManager.Lakes.StartRemoving(population);
        }
    }

    void OnRemoveFishLocked(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();

        if (!m_isFishRemovingUnlocked)
        {
            UserProfileLakesManager lakesManager = m_profileManager.Lakes;
            ShopAndInventoryHelper.FillActionSheetWithAdditionalLocks(popup.Script, lakesManager.GetLockReasonsForRemoving());
        }
        
        int cost;
        Currency currency;
        m_profileManager.Lakes.GetCostToRemove(population, out cost, out currency);
        ShopAndInventoryHelper.FillActionSheetWithCostCheck(popup.Script, cost, currency, HandleNotEnoughMoney, HandleNotEnoughCoins);

        popup.Script.AutoSize();
        popup.Script.SetPosition(fishCell.Script.GetRemoveButtonRect());
    }

    bool CanFinishBreed(UPFishPopulation population)
    {
        IxleNor.Debug.Assert(m_lakeState != null, "Lake is not owned", "lake: {0}", m_lakeInfo);
        IxleNor.Debug.Assert(population.State == UPFishPopulation.FP_STATE.Breeding || population.State == UPFishPopulation.FP_STATE.Removing,
                                "Fish is not breeding or removing", "lake: {0},\n population: {1}", m_lakeInfo, population);

        int cost;
        Currency currency;
        GetCostToFinishBreedOrRemove(population, out cost, out currency);

        if (!m_profileManager.Resource.HaveEnoughMoneyOrCoins(cost, currency))
        {
            return false;
        }

        return true;
    }

    void OnFinishBreed(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);

        switch (population.State)
        {
            case UPFishPopulation.FP_STATE.Breeding:
                m_profileManager.Lakes.SpeedupBreeding(population);
                break;

            case UPFishPopulation.FP_STATE.Removing:
                m_profileManager.Lakes.SpeedupRemoving(population);
                break;

            default:
                IxleNor.Debug.Assert(false, "Fish is not breeding or removing", "lake: {0},\n population: {1}", m_lakeInfo, population);
                throw new Exception();
        }
    }

    void OnFinishBreedLocked(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();

        int cost;
        Currency currency;
        GetCostToFinishBreedOrRemove(population, out cost, out currency);
        ShopAndInventoryHelper.FillActionSheetWithCostCheck(popup.Script, cost, currency, HandleNotEnoughMoney, HandleNotEnoughCoins);

        popup.Script.AutoSize();
        popup.Script.SetPosition(fishCell.Script.GetSpeedupButtonRect());
    }

    void OnCancelBreed(SmartPrefab<iGUISmartPrefab_ObjLakeCellObject> fishCell, FishSpeciesEntry entry, UPFishPopulation population)
    {
        string message = string.Empty;
        Action yesAction;

        switch (population.State)
        {
            case UPFishPopulation.FP_STATE.Breeding:
                if (population.Amount == FishSpeciesAmount.small)
                {
                    message = Localization.Translate("IDS_DIALOG_LAKE_CANCEL_ADD_FISH_ALERT");
                }
                else
                {
                    message = Localization.Translate("IDS_DIALOG_LAKE_CANCEL_BREED_FISH_ALERT");
                }
                yesAction = new Action(() => m_profileManager.Lakes.CancelBreeding(population));
                break;

            case UPFishPopulation.FP_STATE.Removing:
                message = Localization.Translate("IDS_DIALOG_LAKE_CANCEL_REMOVE_FISH_ALERT");
                yesAction = new Action(() => m_profileManager.Lakes.CancelRemoving(population));
                break;

            default:
                IxleNor.Debug.Assert(false, "Fish is not breeding or removing", "lake: {0},\n population: {1}", m_lakeInfo, population);
                throw new Exception();
        }

        var messages = GameObjectSceneSingleton<ManagementLogicDirector>.GetInstance().GUIDirector.Messages;
        messages.ShowYesNoAlert(message, yesAction, null);
    }

    void GetCostToFinishBreedOrRemove(UPFishPopulation population,
                                      out int amount, out Currency currency)
    {
        switch (population.State)
        {
            case UPFishPopulation.FP_STATE.Breeding:
                m_profileManager.Lakes.GetCostToFinishBreeding(population, out amount, out currency);
                break;

            case UPFishPopulation.FP_STATE.Removing:
                m_profileManager.Lakes.GetCostToFinishRemoving(population, out amount, out currency);
                break;

            default:
                IxleNor.Debug.Assert(false, "Fish is not breeding or removing", "lake: {0},\n population: {1}", m_lakeInfo, population);
                throw new Exception();
        }
    }

    void CreateAttractionLabel()
    {
        buyButtonGizmo.enabled = false;

        attractionContainer.enabled = true;

        int attraction;
        if (m_lakeState != null)
            attraction = m_profileManager.Lakes.GetLakeAttraction(m_lakeState);
        else
            attraction = 0;

        labelAttraction.label.text = string.Format("+{0}", attraction);
    }

    void UpdatePrevNextButtons()
    {
        if (m_currentCollectionIndex <= 0)
        {
            prevButton.passive = true;
        }
        else
        {
            prevButton.passive = false;
        }

        if (m_currentCollectionIndex >= m_lakeInfo.FishCollections.Length - 1)
        {
            nextButton.passive = true;
        }
        else
        {
            nextButton.passive = false;
        }
    }

    void OnCrossButtonClick(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        OnDismissed();
    }

    void OnPrevButtonClick(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        m_currentCollectionIndex--;
        if (m_currentCollectionIndex < 0)
            m_currentCollectionIndex = 0;

        ShowCollection(m_currentCollectionIndex);
    }

    void OnNextButtonClick(iGUIElement caller)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
        m_currentCollectionIndex++;
        if (m_currentCollectionIndex >= m_lakeInfo.FishCollections.Length - 1)
            m_currentCollectionIndex = m_lakeInfo.FishCollections.Length - 1;

        ShowCollection(m_currentCollectionIndex);
    }

    void HandleUserProfileUpdated(UPProfile obj)
    {
        SetLake(m_lakeObject);
    }

    void HandleFishSpeciesCollectionWasCompleted(FishSpeciesCollection collection)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.FishCollectionComplete);
    }

    void HandleFishAdded(Lake lake, FishSpecies species)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.FishAddedToLake);
    }

    void HandleFishRemoved(Lake lake, FishSpecies species)
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.FishRemovedFromLake);
    }

    void OnBuy()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonBuy);
        GameObjectGameSingleton<UserProfileManager>.GetInstance().Lakes.BuyLake(m_lakeInfo);
    }

    void OnLocked()
    {
        var popup = PopupBase.Create<iGUISmartPrefab_ActionSheet>();

        ShopAndInventoryHelper.FillActionSheetForBuyableEntity(popup.Script,
                                                               null,
                                                               m_lakeInfo.UnlockConditionVariants,
                                                               m_lakeInfo.XmlModel.BuyingCost.Cost,
                                                               HandleNotEnoughMoney,
                                                               HandleNotEnoughCoins);
        popup.Script.AutoSize();
        popup.Script.SetPosition(buyButtonGizmo.getAbsoluteRect());
    }

    void HandleNotEnoughCoins()
    {
        OnDismissed();

        GameObjectSceneSingleton<ResourceSpendController>.GetInstance().
            HandleNotEnoughCoins(isGoingToReffil: false);
    }

    void HandleNotEnoughMoney()
    {
        OnDismissed();

        GameObjectSceneSingleton<ResourceSpendController>.GetInstance().
            HandleNotEnoughMoney(isGoingToReffil: false);
    }

    void OnDismissed()
    {
        if (Dismissed != null)
        {
            Dismissed(this);
        }
    }

    void SetCapacity(int current, int total)
    {
        labelCapacity.label.text = string.Format(GetCapacityFormat(), current, total);
    }

    #endregion

    public iGUIElement GetRootElement()
    {
        return lakePopup;
    }

    public event Action<IDismissableDialog> Dismissed;

    public void OnShow()
    {
        GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.OtherPopups);
        InitOnShow();
    }

    public void OnHide()
    {
        ResetOnHide();
    }

    #endregion
}
#endif
