/*
 * Shows the player's inventory in a paged grid of item cells, one category at a time, with tab
 * buttons to switch categories and previous/next buttons to page. Init builds the category table,
 * its tab buttons and a fixed pool of cells, then opens the Tackle category. Each Show* method
 * turns one slice of the profile into an array of cell controllers and passes it to ShowItems.
 * ShowItems stores that array in m_items, and the paging code renders one window of it into the
 * cell pool. While the popup is shown it listens for profile updates and redraws the current page
 * without losing the page position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SocialFishing;
using SocialFishing.ShopAndInventory;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

using log4net;
using System.Linq;

public class iGUISmartPrefab_InventoryPopup : SmartObjectBase, iGUI.IDialog, iGUI.IDismissableDialog {

	public event Action<iGUI.IDismissableDialog> Dismissed;

	public SocialFishing.Common.MessagesGUIContainer messagesGUI { get; set; }

	private static log4net.ILog LOG = LogManager.GetLogger(typeof(iGUISmartPrefab_InventoryPopup));

	private const int ITEMS_PER_ROW = 4;
	/// <summary>
	/// Page size is one row of 4 cells on small screens and two rows, 8 cells, otherwise; the cell
	/// pool, the paging steps and the loot padding all use this value.
	/// </summary>
	private readonly int ITEMS_PER_PAGE = ScreenProperties.isDeviceHasSmallScreen() ? ITEMS_PER_ROW : 2 * ITEMS_PER_ROW;

	[HideInInspector]
	public iGUI.iGUIPanel inventoryPopup;
	[HideInInspector]
	public iGUI.iGUIContainer buttonCrossWhiteObjectContainer;
	[HideInInspector]
	public iGUI.iGUIButton crossButton;
	[HideInInspector]
	public iGUI.iGUIContainer categoriesContainer;
	[HideInInspector]
	public iGUI.iGUIPanel backgroundImage;
	[HideInInspector]
	public iGUI.iGUIButton prevButton;
	[HideInInspector]
	public iGUI.iGUIButton nextButton;
	[HideInInspector]
	public iGUI.iGUIScrollView categorySV;
	[HideInInspector]
	public iGUI.iGUIContainer containerRow1;
	[HideInInspector]
	public iGUI.iGUIContainer containerRow2;

	public iGUI.iGUIElement GetRootElement() {
		return this.inventoryPopup;
	}

	public void OnShow() {
		LOG.Info("Shown");
		InitOnShow();
	}

	public void OnHide() {
		ResetOnHide();
		LOG.Info("Hidden");
	}

	/// <summary>
	/// The order matters: the categories must exist before their buttons are made, and the cell
	/// pool must exist before ShowTackle renders into it, because ShowItemsWithOffset indexes
	/// m_itemCells directly.
	/// </summary>
	protected override void Init() {
		LOG.Info("Initializing");

		iGUIButtonActionWrapper.WrapButtonClickCallback(this.crossButton, crossButton_Click);
		iGUIButtonActionWrapper.WrapButtonClickCallback(this.nextButton, nextButton_Click);
		iGUIButtonActionWrapper.WrapButtonClickCallback(this.prevButton, prevButton_Click);

		InitCategories();
		CreateCategoryButtons();
		
		CreateItemObjects();
		ShowTackle();

		LOG.Info("Initialized");
	}

	/// <summary>
	/// Subscribes on every show and unsubscribes in ResetOnHide, so profile updates redraw the grid
	/// only while the popup is visible; ShowTackle makes each opening start on the Tackle tab.
	/// </summary>
	private void InitOnShow() {
		GameEventsManager.SharedInstance.UserProfileWasUpdated += HandleUserProfileUpdated;
		ShowTackle();
	}

	private void ResetOnHide() {
		GameEventsManager.SharedInstance.UserProfileWasUpdated -= HandleUserProfileUpdated;
	}

	/// <summary>
	/// Also unsubscribes when the object is destroyed; removing a handler that is not attached is a
	/// no-op for C# events, so calling this after OnHide is harmless.
	/// </summary>
	private void OnDestroy() {
		ResetOnHide();
	}

	/// <summary>
	/// Redraws the current category from the updated profile, keeping the current page.
	/// </summary>
	private void HandleUserProfileUpdated(UPProfile obj) {
		RefreshCurrentPage();
	}

	// Categories

	private class CategoryDesc {
		public string name;
		public Action showAction;
		public iGUI.SmartPrefab<iGUISmartPrefab_TabButton> button;
	}

	private CategoryDesc m_tackleCategory;
	private CategoryDesc m_baitsAndLuresCategory;
	private CategoryDesc m_propertyCategory;
	private CategoryDesc m_consumablesCategory;
	private CategoryDesc m_fishCategory;
	private CategoryDesc m_lootCategory;
	private CategoryDesc m_recordsCategory;

	/// <summary>
	/// Holds the categories in tab order; the index in this array becomes each button's display
	/// order.
	/// </summary>
	private CategoryDesc[] m_allCategories;

	private CategoryDesc m_selectedCategory;

	/// <summary>
	/// Each showAction is one of the Show* methods below, and each of them selects its own category
	/// before it fills the grid.
	/// </summary>
	private void InitCategories() {
		m_tackleCategory = new CategoryDesc {name = "Tackle", showAction = ShowTackle};
		m_baitsAndLuresCategory = new CategoryDesc {name = "Baits&Lures", showAction = ShowBaitsAndLures};
		m_propertyCategory = new CategoryDesc {name = "Property", showAction = ShowProperty};
		m_consumablesCategory = new CategoryDesc {name = "Consumables", showAction = ShowConsumables};
		m_fishCategory = new CategoryDesc {name = "Fish", showAction = ShowFish};
		m_lootCategory = new CategoryDesc {name = "Loot", showAction = ShowLoot};
		m_recordsCategory = new CategoryDesc {name = "Records", showAction = ShowRecords};

		m_allCategories = new []{
			m_tackleCategory,
			m_baitsAndLuresCategory,
			m_propertyCategory,
			m_consumablesCategory,
			m_fishCategory,
			m_lootCategory,
			m_recordsCategory
		};
	}

	private void CreateCategoryButtons() {
		for (int i = 0; i < m_allCategories.Length; i++) {
			// Every button is created before any is set up, so the container holds all tabs before
			// the second loop sets their order and labels.
			m_allCategories[i].button  = iGUI.SmartPrefab<iGUISmartPrefab_TabButton>.Create(categoriesContainer);
		}
		
		for (int i = 0; i < m_allCategories.Length; i++) {
			// A fresh local on each pass means each click lambda captures its own category rather
			// than a shared loop variable.
			var category = m_allCategories[i];
			category.button.GuiElement.order = i;
			category.button.Script.SetLabel(category.name);
			category.button.Script.AutoSize();

			category.button.Script.Clicked += _ => {
				category.showAction();
			};
		}

		this.categoriesContainer.refreshRect();
	}

	/// <summary>
	/// Clears the highlight on the previous tab before setting it on the new one, so at most one
	/// tab shows as selected.
	/// </summary>
	private void SetSelectedCategory(CategoryDesc selectedCategory) {
		LOG.InfoFormat("Selected category: {0}", selectedCategory.name);
		if (m_selectedCategory != null) {
			m_selectedCategory.button.Script.Selected = false;
		}
		m_selectedCategory = selectedCategory;
		if (m_selectedCategory != null) {
			m_selectedCategory.button.Script.Selected = true;
		}
	}


	/// Category Actions

	public void ShowTackle() {
		// Rods come first, then reels and lines, in the order the profile lists them.
		SetSelectedCategory(m_tackleCategory);
		
		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// convert to array of ItemCellControllers because we we use its ToArray() later
		var rodsCCs = playerProfile.RodItems.Select(rod => CreateCellController(rod)).ToArray();
		var reelsAndLinesCCs = playerProfile.ReelAndLineItems.Select(reel => CreateCellController(reel)).ToArray();

		ShowItems(rodsCCs.Concat(reelsAndLinesCCs).ToArray());
	}

	public void ShowBaitsAndLures() {
		SetSelectedCategory(m_baitsAndLuresCategory);

		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// convert to array of ItemCellControllers because we we use its ToArray() later
		var baitsCCs = playerProfile.BaitsItems.Select(bait => CreateCellController(bait)).ToArray();
		var luresCCs = playerProfile.LureItems.Select(lure => CreateCellController(lure)).ToArray();

		ShowItems(baitsCCs.Concat(luresCCs).ToArray());
	}

	public void ShowProperty() {
		SetSelectedCategory(m_propertyCategory);

		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// convert to array of ItemCellControllers because we we use its ToArray() later
		var transportCCs = playerProfile.TransportItems.Select(transport => CreateCellController(transport)).ToArray();
		var supportCCs = playerProfile.SupportItems.Select(support => CreateCellController(support)).ToArray();
		var clothCCs = playerProfile.ClothItems.Select(clothesItem => CreateCellController(clothesItem)).ToArray();

		// Cells are ordered transport, then support, then clothing.
		ShowItems(transportCCs.Concat(supportCCs).Concat(clothCCs).ToArray());
	}

	public void ShowConsumables() {
		SetSelectedCategory(m_consumablesCategory);

		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// convert to array of ItemCellControllers because we we use its ToArray() later
		var fishFinderCCs = playerProfile.FishFinderItems.Select(fishFinder => CreateCellController(fishFinder)).ToArray();
		var fishFoodCCs = playerProfile.FishFoodItems.Select(fishFood => CreateCellController(fishFood)).ToArray();
		var drinkCCs = playerProfile.DrinkItems.Select(drink => CreateCellController(drink)).ToArray();
		var foodCCs = playerProfile.FoodItems.Select(food => CreateCellController(food)).ToArray();
		var invitationCCs = playerProfile.TournamentInvitationItems.Select(tournamentInvitation => CreateCellController(tournamentInvitation)).ToArray();

		// The order here is fish finders, fish food, food, drinks, then invitations, which differs
		// from the order the arrays were built in.
		ShowItems(fishFinderCCs
			.Concat(fishFoodCCs)
			.Concat(foodCCs)
			.Concat(drinkCCs)
			.Concat(invitationCCs)
			.ToArray());
	}

	public void ShowFish() {
		SetSelectedCategory(m_fishCategory);
		
		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// convert to array of ItemCellControllers because we we use its ToArray() later
		var fishCCs = playerProfile.Fishes.Objects.Select(specie => CreateCellController(specie)).ToArray();
		var fishStocksCCs = playerProfile.LargeStockOfFishes.Objects.Select(stock => CreateCellController(stock)).ToArray();

		ShowItems(fishCCs.Concat(fishStocksCCs).ToArray());
	}

	public void ShowLoot() {
		SetSelectedCategory(m_lootCategory);
		
		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		// Loot is shown grouped by collection, and every loot type in a collection gets a cell,
		// including those the player does not own.
		var playerLoots = playerProfile.Loots.Objects;

		// GroupBy yields only collections that hold at least one owned loot, so a collection the
		// player has nothing from gets no cells.
		var lootsGroupedByCollection = playerLoots.GroupBy(loot => {
			return GameObjectGameSingleton<UserProfileManager>.GetInstance().Inventory.GetCollectionOfLoot(loot.LootItem);
		});

		var cellsList = new List<IItemCellController>();
		int cellCounter = 0;
		int CELLS_PER_PAGE = ITEMS_PER_PAGE; // on-page items
		foreach(IGrouping<LootsCollection, UPLoot> collection in lootsGroupedByCollection) {
			var collectionType = collection.Key;

			// add all items from collection in required color
			iGUISmartPrefab_ItemObject.BackColor replenishmentCellBackgroudColor = 
				(cellCounter % 2 == 0) 
					? iGUISmartPrefab_ItemObject.BackColor.Grey1 
					: iGUISmartPrefab_ItemObject.BackColor.Grey2 ;

			foreach (Loot lootType in collectionType.Loots) {
				// playerLoot - one of player loots according to current catergory type (dy default it contains 1 loot only)
				Func<UPLoot, bool> innerLootFilter = x => x.LootItem == lootType;
				// Matches the collection's loot type against the owned loots in this group.
				UPLoot playerLoot = collection.FirstOrDefault(innerLootFilter);
				// playerLoot can be null when we don't have any loot in inventory
				if (playerLoot == null)
				{
					// simulate item with count == 0 
					playerLoot = new UPLoot(lootType);
					playerLoot.Count = 0;
				}
				cellsList.Add(CreateCellController(playerLoot, replenishmentCellBackgroudColor));
			}
		
			// Pads each collection with null entries up to a whole number of pages, so the next
			// collection starts on a fresh page. With 8 per page and 5 loots, (8 - 5 % 8) % 8 = 3
			// nulls; with exactly 8 loots, (8 - 0) % 8 = 0.
			int loopcount = (CELLS_PER_PAGE - (collectionType.Loots.Length % CELLS_PER_PAGE)) % CELLS_PER_PAGE;
			for (int i = 0; i < loopcount; i++) {
				// Null entries render as disabled cells in ShowItemsWithOffset.
				cellsList.Add(null);
			}
			
			cellCounter++;
		}

		ShowItems(cellsList.ToArray());
	}

	public void ShowRecords() {
		SetSelectedCategory(m_recordsCategory);

		var playerProfile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;

		var stats = playerProfile.Stats.FishSpecies.Objects;

		// Species are listed from heaviest recorded catch to lightest.
		var fishStats = stats.OrderByDescending(x => x.MaxWeight);

		// convert to array of ItemCellControllers because we we use its ToArray() later
		ShowItems(fishStats.Select(fishStat => CreateCellController(fishStat)).ToArray());
	}

	// end of Category Actions


	private iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>[] m_itemCells;

	/// <summary>
	/// Builds the reusable pool of ITEMS_PER_PAGE cells once; later category switches only rebind
	/// these cells. Index i maps to row i / 4 and column i % 4, so i = 5 lands in containerRow2 at
	/// column 1. On small screens only row 0 is used.
	/// </summary>
	private void CreateItemObjects() {
		if (m_itemCells == null) {
			m_itemCells = new iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>[ITEMS_PER_PAGE];
			for (int i = 0 ; i < ITEMS_PER_PAGE; i++) {
				int row = i / ITEMS_PER_ROW;
				int column = i % ITEMS_PER_ROW; 

				iGUI.iGUIContainer storage = (row == 0)? containerRow1: containerRow2;
				var itemCell = iGUI.SmartPrefab<iGUISmartPrefab_ItemObject>.Create(storage, "iGUISmartPrefab_ShopItemObject");
				itemCell.GuiElement.order = column;
				// Cells start disabled and are enabled only when a page gives them an item.
				itemCell.GuiElement.setEnabled(false);
				m_itemCells[i] = itemCell;
			}
		}
	}

	/// <summary>
	/// The full list for the current category; it may contain null padding entries from ShowLoot.
	/// </summary>
	private IItemCellController[] m_items;

	/// <summary>
	/// Every category switch starts on the first page.
	/// </summary>
	private void ShowItems(IItemCellController[] items) {
		IxleNor.Debug.Assert(items != null, "items is null");
		m_items = items;
		ShowItemsWithOffset(0);
	}

	private int m_currentOffset;

	/// <summary>
	/// Renders the page that starts at offset into the cell pool. With 10 items and 8 per page,
	/// offset 8 gives min(10 - 8, 8) = 2 filled cells, and cells 2 to 7 are disabled.
	/// </summary>
	private void ShowItemsWithOffset(int offset) {
		offset = ClampOffset(offset);
		// The offset is clamped before it is stored, so the button state and the indexing below
		// always see a valid page start.
		m_currentOffset = offset;

		LOG.InfoFormat("Showing items. total items:{0} current offset:{1} items per page:{2}", m_items.Length, m_currentOffset, ITEMS_PER_PAGE);

		UpdatePrevNextButtons();

		int itemsInCurrentPage = Math.Min(m_items.Length - m_currentOffset, ITEMS_PER_PAGE);

		for (int i = 0; i < ITEMS_PER_PAGE; i++) {
			if (i < itemsInCurrentPage) {
				var cellController = m_items[offset + i];
				if (cellController != null) {
					cellController.SetupItemCell(m_itemCells[i]);
					m_itemCells[i].GuiElement.setEnabled(true);
				} else {
					m_itemCells[i].GuiElement.setEnabled(false);
				}
			} else {
				m_itemCells[i].GuiElement.setEnabled(false);
			}
		}

		bool oneRowLayout = ScreenProperties.isDeviceHasSmallScreen();

		// Row containers are re-laid out after cells are enabled or disabled; row 2 only holds
		// cells in the two-row layout.
		containerRow1.refreshRect();
		if (!oneRowLayout) {
			containerRow2.refreshRect();
		}
	}

	/// <summary>
	/// Previous is passive on the first page. Next is passive once the offset reaches the last
	/// page. With 10 items and 8 per page, offset 0 gives 0 &gt;= 2, false, so Next stays active;
	/// offset 8 gives 8 &gt;= 2, true.
	/// </summary>
	private void UpdatePrevNextButtons() {
		if (m_currentOffset == 0) {
			prevButton.passive = true;
		} else {
			prevButton.passive = false;
		}

		if (m_currentOffset >= m_items.Length - ITEMS_PER_PAGE) {
			nextButton.passive = true;
		} else {
			nextButton.passive = false;
		}
	}

	/// <summary>
	/// The category's show action rebuilds the cells from the latest profile but resets the offset
	/// to 0, so the saved offset is applied again afterwards. ClampOffset pulls it back if the list
	/// got shorter.
	/// </summary>
	private void RefreshCurrentPage() {
		LOG.Info("Refreshing: " + m_currentOffset);

		int offset = m_currentOffset;
		// skip reset of offset
		m_selectedCategory.showAction();
		ShowItemsWithOffset(offset);
	}

	// make sure the offset is valid: within the range
	private int ClampOffset(int offset) {
		if (offset < 0) {
			return 0;
		} 

		if (offset >= m_items.Length) {
			return (m_items.Length - 1) - (m_items.Length -1) % ITEMS_PER_PAGE;
		}

		return offset;
	}

	/// <summary>
	/// Both paging buttons move one full page, and ClampOffset keeps the result in range.
	/// </summary>
	private void prevButton_Click(iGUI.iGUIElement caller) {
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		ShowItemsWithOffset(m_currentOffset - ITEMS_PER_PAGE);
	}

	private void nextButton_Click(iGUI.iGUIElement caller) {
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		ShowItemsWithOffset(m_currentOffset + ITEMS_PER_PAGE);
	}

	/// <summary>
	/// Tapping an item's manipulate control opens a new action sheet and lets the cell controller
	/// fill it. Resource shortages are routed to the handlers that close this popup.
	/// </summary>
	private void AddEventHandlersToCellController(IInventoryItemCellController inventoryItemCC) {
		inventoryItemCC.ManipulateClicked += () => {
			var actionSheet = iGUI.PopupBase.Create<iGUISmartPrefab_ActionSheet>();
			inventoryItemCC.SetupActionSheet(actionSheet);
		};


		inventoryItemCC.NotEnoughMoney += OnNotEnoughMoney;
		inventoryItemCC.NotEnoughCoins += OnNotEnoughCoins;
	}

	private IItemCellController CreateCellController(UPBaits item) {
		var result = new BaitsInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPCloth item) {
		var result = new ClothesInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPDrink item) {
		var result = new DrinkInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPFishFinder item) {
		var result = new FishFinderInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPFishFood item) {
		var result = new FishFoodInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPFood item) {
		var result = new FoodInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPLure item) {
		var result = new LureInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPReelAndLine item) {
		var result = new ReelAndLineInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPRod item) {
		var result = new RodInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPSupport item) {
		var result = new SupportInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPTournamentInvitation item) {
		var result = new TournamentInvitationInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPTransport item) {
		var result = new TransportInventoryCellController(item, this.messagesGUI);
		AddEventHandlersToCellController(result);
		return result;
	}

	/// <summary>
	/// Loot is the only kind whose cell takes a background colour, which ShowLoot alternates per
	/// collection.
	/// </summary>
	private IItemCellController CreateCellController(UPLoot item, iGUISmartPrefab_ItemObject.BackColor color) {
		var result = new LootInventoryCellController(new LootInventoryItem(item), color);
		AddEventHandlersToCellController(result);
		return result;
	}

	private IItemCellController CreateCellController(UPFish item) {
		var result = new FishInventoryCellController(new FishInventoryItem(item));
		// The use-fish callback here only writes a debug log line.
		result.UseFishClicked += HandleResultUseFishClicked;
		AddEventHandlersToCellController(result);
		return result;
	}

	private void HandleResultUseFishClicked (UPFish obj) {
		LOG.Debug("HandleResultUseFishClicked: " + obj);
	}

	private IItemCellController CreateCellController(UPLargeStockOfFishes item) {
		var result = new FishStockInventoryCellController(new FishStockInventoryItem(item));
		result.UseFishStockClicked += HandleResultUseFishStockClicked;
		AddEventHandlersToCellController(result);
		return result;
	}

	private void HandleResultUseFishStockClicked (UPLargeStockOfFishes obj) {
		LOG.Debug("HandleResultUseFishStockClicked:" + obj);
	}

	private IItemCellController CreateCellController(UPStatsFishSpecies item) {
		var result = new FishRecordInventoryCellController(new FishRecordInventoryItem(item));
		AddEventHandlersToCellController(result);
		return result;
	}

	/// <summary>
	/// The popup is dismissed first, then the shortage is passed to the scene's
	/// ResourceSpendController; HandleNotEnoughCoins below follows the same pattern.
	/// </summary>
	private void OnNotEnoughMoney() {
		OnDismissed();
		GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughMoney(false);
	}
	
	private void OnNotEnoughCoins() {
		OnDismissed();
		GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughCoins(false);
	}

	/// <summary>
	/// Raises Dismissed only when a listener is attached, so firing with no subscribers does
	/// nothing.
	/// </summary>
	private void OnDismissed() {
		if (this.Dismissed != null) {
			this.Dismissed(this);
		}
	}

	private void crossButton_Click(iGUI.iGUIElement caller) {
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		OnDismissed();
	}
}
