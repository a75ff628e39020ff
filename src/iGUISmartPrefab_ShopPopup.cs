/*
 * Shows a paged grid of purchasable catalog items, split into category tabs, with previous/next
 * paging and a close button. Init builds one tab button per category and a fixed pool of item
 * cells, each only once. Each category's show method selects its tab, filters catalog entries by
 * shop availability and the current profile's unlock sponsors, wraps each entry in a cell
 * controller, and hands the array to ShowItems, which stores it and renders the first page. Paging
 * only changes m_currentOffset and sets up the same cell pool again. Between OnShow and OnHide the
 * popup listens for profile updates and re-renders the current page; building purchases and
 * dismissal are reported outward through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iGUI;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.ShopAndInventory;
using SocialFishing.UserProfile;
using UnityEngine;
using IxleNor;

/// <summary>
/// Smart object controller class for "iGUISmartPrefab_ShopPopup"
/// </summary>
public class iGUISmartPrefab_ShopPopup : SmartObjectBase, IDialog, IDismissableDialog
{
	/// <summary>
	/// Cells per row; item index i lands in row i / ITEMS_PER_ROW and column i % ITEMS_PER_ROW (see
	/// CreateItemObjects).
	/// </summary>
	private const int ITEMS_PER_ROW = 4;
	/// <summary>
	/// Two rows (8 cells) on normal screens, one row (4 cells) on small screens. It is evaluated
	/// once per instance, and the cell pool, the paging step and clamping all depend on it, so it
	/// must not differ from the value used when the pool was built.
	/// </summary>
	private readonly int ITEMS_PER_PAGE = (!ScreenProperties.isDeviceHasSmallScreen()) ? 2 * ITEMS_PER_ROW : ITEMS_PER_ROW;
	#region Content
	#region Inspector Properties
	/// <summary>
	/// Reference to the GUI rect. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIPanel shopPopup;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIButton shopCrossButton;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIButton shopNextButton;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIButton shopNextPageButton;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIButton shopPrevButton;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIButton shopPrevPageButton;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIScrollView shopCategorySV;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIContainer shopCategoriesContainer;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIContainer containerRow1;
	/// <summary>
	/// Reference to the GUI element. Is initialized automatically.
	/// </summary>
    [HideInInspector]
	public iGUIContainer containerRow2;

	#endregion
	#region Custom Events
	/// <summary>
	/// Occurs when a building is chosen for purchase.
	/// </summary>
	public event Action<Building> BuildingSelected;
	/// <summary>
	/// Occurs when this popup is dismissed.
	/// </summary>
	public event Action<IDismissableDialog> Dismissed;
	#endregion

	/// <summary>
	/// Tab identifiers; SetVisibleCategories takes arrays of these to decide which tabs are
	/// enabled.
	/// </summary>
	public enum Category
	{
		Buildings,
		Fish,
		Tackle,
		BaitsLures,
		Consumables,
		Property,
		Resources
	}

	/// <summary>
	/// Every category; Init applies this, so all tabs start enabled.
	/// </summary>
	public static Category[] AllCategories = new Category[] 
	{ 
		Category.Buildings, 
		Category.Fish, 
		Category.Tackle, 
		Category.BaitsLures, 
		Category.Consumables, 
		Category.Property, 
		Category.Resources
	};

	/// <summary>
	/// AllCategories without Buildings; passing it to SetVisibleCategories disables the buildings
	/// tab and, if buildings was selected, falls back to Fish as the first visible tab.
	/// </summary>
	public static Category[] VisitorCategories = new Category[]
	{
		Category.Fish,
		Category.Tackle,
		Category.BaitsLures,
		Category.Consumables,
		Category.Property,
		Category.Resources
	};

	/// <summary>
	/// Per-tab state: label text, the show method that fills the grid, the tab button, and whether
	/// the tab is enabled.
	/// </summary>
	private class CategoryDesc
	{
		public string name;
		public Action showAction;
		public SmartPrefab<iGUISmartPrefab_TabButton> button;
		/// <summary>
		/// Not set for the buildings entry in InitCategories, so it keeps the enum default, which
		/// is Buildings as the first member.
		/// </summary>
		public Category category;
		/// <summary>
		/// Written by SetVisibleCategories and read by UpdateCategoryButtons and
		/// ShowFirstVisibleCategory.
		/// </summary>
		public bool visible = true;
	}

	private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(iGUISmartPrefab_ShopPopup));

	private CategoryDesc m_buildingsCategory;
	private CategoryDesc m_fishCategory;
	private CategoryDesc m_tackleCategory;
	private CategoryDesc m_baitsAndLuresCategory;
	private CategoryDesc m_consumablesCategory;
	private CategoryDesc m_propertyCategory;
	private CategoryDesc m_resourcesCategory;
	/// <summary>
	/// An entry's index here becomes its button order and decides which visible tab
	/// ShowFirstVisibleCategory picks.
	/// </summary>
	private CategoryDesc[] m_allCategories;
	/// <summary>
	/// Null until the first show method runs; SetSelectedCategory keeps one tab marked selected.
	/// </summary>
	private CategoryDesc m_selectedCategory;

	/// <summary>
	/// Controllers for the whole selected category, not just the visible page; replaced on every
	/// ShowItems and indexed by m_currentOffset plus cell index.
	/// </summary>
	private IItemCellController[] m_items;
	/// <summary>
	/// Index in m_items of the item in the first cell; kept across profile refreshes and visibility
	/// changes so the page stays put.
	/// </summary>
	private int m_currentOffset;
	/// <summary>
	/// Fixed pool of ITEMS_PER_PAGE cells reused for every page and every category.
	/// </summary>
	private SmartPrefab<iGUISmartPrefab_ItemObject>[] m_itemCells;

	/// <summary>
	/// Element the dialog host shows and hides.
	/// </summary>
	public iGUIElement GetRootElement()
	{
		return shopPopup;
	}

	/// <summary>
	/// Dialog show callback; starts listening for profile changes.
	/// </summary>
	public void OnShow()
	{
		LOG.Info("Shown");
		InitOnShow();
	}

	/// <summary>
	/// Dialog hide callback; stops listening so a hidden popup does not refresh.
	/// </summary>
	public void OnHide()
	{
		ResetOnHide();
		LOG.Info("Hidden");
	}

	#endregion

	/// <summary>
	/// Custom implementation of Init().
	/// </summary>
	protected override void Init()
	{
		LOG.Info("Initializing");
		// Only the close and prev/next buttons are wired here; tab buttons get their click
		// handlers in CreateCategoryButtons.
		iGUIButtonActionWrapper.WrapButtonClickCallback(this.shopCrossButton, this.crossButton_Click);	
		iGUIButtonActionWrapper.WrapButtonClickCallback(this.shopNextButton, this.shopNextButton_Click);	
		iGUIButtonActionWrapper.WrapButtonClickCallback(this.shopPrevButton, this.shopPrevButton_Click);	

		// Order matters: m_allCategories must exist before buttons are made from it, and the cell
		// pool must exist before SetVisibleCategories, because that call selects a category and
		// renders its first page into m_itemCells.
		InitCategories();
		CreateCategoryButtons();
		CreateItemObjects();
		SetVisibleCategories(AllCategories);
		
		LOG.Info("Initialized");
	}

	private void InitOnShow()
	{
		// Paired with the removal in ResetOnHide, so each show adds the handler once and each hide
		// removes it.
		GameEventsManager.SharedInstance.UserProfileWasUpdated += HandleUserProfileUpdated;
	}

	private void ResetOnHide()
	{
		GameEventsManager.SharedInstance.UserProfileWasUpdated -= HandleUserProfileUpdated;
	}

	/// <summary>
	/// Unsubscribes if destroyed while still shown, so the shared GameEventsManager keeps no
	/// reference to this component; removing a handler that is not attached leaves the event
	/// unchanged.
	/// </summary>
	private void OnDestroy()
	{
		ResetOnHide();
	}

	/// <summary>
	/// Re-renders the current page with the same controllers so cells can reflect the updated
	/// profile; the item list is not rebuilt, so the sponsor filter is not applied again until a
	/// category is shown anew.
	/// </summary>
	private void HandleUserProfileUpdated(UPProfile obj)
	{
		RefreshCurrentPage();
	}

	/// <summary>
	/// Linear search; duplicates in the array have no extra effect.
	/// </summary>
	private static bool ContainsCategory(Category[] categories, Category categoryToFind)
	{
		int index = Array.FindIndex(categories, (x) => x == categoryToFind);
		return index != -1;
	}

	private void InitCategories()
	{
		// Every entry needs a showAction, since tab clicks and ShowFirstVisibleCategory call it
		// without a null check.
		m_buildingsCategory = new CategoryDesc() { name = "Buildings", showAction = ShowBuildings };
		m_fishCategory = new CategoryDesc { name = "Fish", showAction = ShowFish, category = Category.Fish };
		m_tackleCategory = new CategoryDesc { name = "Tackle", showAction = ShowTackle, category = Category.Tackle };
		m_baitsAndLuresCategory = new CategoryDesc { name = "Baits&Lures", showAction = ShowBaitsAndLures, category = Category.BaitsLures };
		m_consumablesCategory = new CategoryDesc { name = "Consumables", showAction = ShowConsumables, category = Category.Consumables };
		m_propertyCategory = new CategoryDesc { name = "Property", showAction = ShowProperty, category = Category.Property };
		m_resourcesCategory = new CategoryDesc { name = "Resources", showAction = ShowResources, category = Category.Resources };

		m_allCategories = new CategoryDesc[] 
		{ 
			m_buildingsCategory,
			m_fishCategory,
			m_tackleCategory,
			m_baitsAndLuresCategory,
			m_consumablesCategory,
			m_propertyCategory,
			m_resourcesCategory
		};
	}

	private void CreateCategoryButtons()
	{
		// Creates every button first, then configures them in a second pass.
		for (int i = 0; i < m_allCategories.Length; ++i)
			m_allCategories[i].button = SmartPrefab<iGUISmartPrefab_TabButton>.Create(this.shopCategoriesContainer);


		for (int i = 0; i < m_allCategories.Length; ++i)
		{
			// Declared inside the loop, so each click lambda captures its own entry rather than
			// the last one.
			var category = m_allCategories[i];
			category.button.GuiElement.order = i;
			category.button.Script.SetLabel(category.name);
			category.button.Script.AutoSize();
			category.button.Script.Clicked += (a) =>
			{
				category.showAction();
			};
		}

		// Re-lays out the container once all buttons are sized.
		this.shopCategoriesContainer.refreshRect();
	}

	private void UpdateCategoryButtons()
	{
		for (int i = 0; i < m_allCategories.Length; ++i)
		{
			var category = m_allCategories[i];
			// Hidden tabs are disabled rather than destroyed, so a later SetVisibleCategories call
			// can enable them again.
			category.button.GuiElement.setEnabled(category.visible);
		}

		this.shopCategoriesContainer.refreshRect();
	}

	/// <summary>
	/// Callable any time after Init. Example: with all tabs visible and Buildings selected, passing
	/// VisitorCategories disables the buildings tab and shows Fish from offset 0; if Tackle was
	/// selected instead, it stays selected and its current page is re-rendered.
	/// </summary>
	public void SetVisibleCategories(Category[] visibleCategories)

	{
		m_buildingsCategory.visible = ContainsCategory(visibleCategories, Category.Buildings);
		m_fishCategory.visible = ContainsCategory(visibleCategories, Category.Fish);
		m_tackleCategory.visible = ContainsCategory(visibleCategories, Category.Tackle);
		m_baitsAndLuresCategory.visible = ContainsCategory(visibleCategories, Category.BaitsLures);
		m_consumablesCategory.visible = ContainsCategory(visibleCategories, Category.Consumables);
		m_propertyCategory.visible = ContainsCategory(visibleCategories, Category.Property);
		m_resourcesCategory.visible = ContainsCategory(visibleCategories, Category.Resources);

		UpdateCategoryButtons();

		if (m_selectedCategory == null || !m_selectedCategory.visible)
		{
			ShowFirstVisibleCategory();
		}
		else
		{
			RefreshCurrentPage();
		}
	}

	public void ShowFirstVisibleCategory()
	{
		// First visible entry in m_allCategories order.
		var category = m_allCategories.FirstOrDefault((x) => x.visible);
		// An array naming no category leaves category null here, which this assertion reports.
		IxleNor.Debug.Assert(category != null, "Shop must contain at least 1 visible category");
		category.showAction();
	}

	/// <summary>
	/// Runs before ShowItems in each show method so the tab highlight matches the grid contents.
	/// Selecting the same tab again clears and then sets its highlight.
	/// </summary>
	private void SetSelectedCategory(CategoryDesc selectedCategory)
	{
		LOG.InfoFormat("Selected category: {0}", selectedCategory.name);
		if (m_selectedCategory != null)
		{
			m_selectedCategory.button.Script.Selected = false;
		}

		m_selectedCategory = selectedCategory;

		if (m_selectedCategory != null)
		{
			m_selectedCategory.button.Script.Selected = true;
		}
	}

	public void ShowBuildings()
	{
		SetSelectedCategory(m_buildingsCategory);
		
		// Buildings are filtered by unlock sponsors only, with no AvailableInShop check.
		var allBuildings = CatalogManager.Shared.BuildingManager.GetAllBuildings();
		ShowItems(allBuildings.Where((building) => ProfileHasSponsorsFor(building.UnlockConditionVariants)).Select((building) => CreateCellController(building)).ToArray());
	}

	public void ShowFish()
	{
		SetSelectedCategory(m_fishCategory);

		var allItems = CatalogManager.Shared.FishSpeciesManager.GetAllFishSpecies();
		// Fish read availability from XmlModel, while the other item types expose AvailableInShop
		// directly.
		ShowItems(allItems.Where((specie) => specie.XmlModel.AvailableInShop && ProfileHasSponsorsFor(specie.UnlockConditionVariants)).Select((specie) => CreateCellController(specie)).ToArray());
	}

	public void ShowTackle()
	{
		SetSelectedCategory(m_tackleCategory);

		var rods = CatalogManager.Shared.InventoryManager.GetAllRods();
		var reelsAnLines = CatalogManager.Shared.InventoryManager.GetAllReelsAndLines();
		var itemsForRods = rods.Where((rod) => rod.AvailableInShop && ProfileHasSponsorsFor(rod.UnlockConditionVariants)).Select((rod) => CreateCellController(rod)).ToArray(); 
		var itemsForReelsAndLines = reelsAnLines.Where((reel) => reel.AvailableInShop && ProfileHasSponsorsFor(reel.UnlockConditionVariants)).Select((reel) => CreateCellController(reel)).ToArray();
		// Rods and reels are merged and ordered by GetOrderNumberForTackle; OrderBy is stable, so
		// equal keys keep rods before reels and catalog order within each.
		ShowItems(itemsForRods.Concat(itemsForReelsAndLines).OrderBy((itemCC) => GetOrderNumberForTackle(itemCC)).ToArray());
	}

	public void ShowBaitsAndLures()
	{
		SetSelectedCategory(m_baitsAndLuresCategory);

		var baits = CatalogManager.Shared.InventoryManager.GetAllBaits();
		var lures = CatalogManager.Shared.InventoryManager.GetAllLures();
		var itemsForBaits = baits.Where((bait) => bait.AvailableInShop && ProfileHasSponsorsFor(bait.UnlockConditionVariants)).Select((bait) => CreateCellController(bait)).ToArray(); 
		var itemsForLures = lures.Where((lure) => lure.AvailableInShop && ProfileHasSponsorsFor(lure.UnlockConditionVariants)).Select((lure) => CreateCellController(lure)).ToArray();
		// Same merge-and-sort scheme as tackle, keyed only by required level.
		ShowItems(itemsForBaits.Concat(itemsForLures).OrderBy((itemCC) => GetOrderNumberForBaitsAndLures(itemCC)).ToArray());
	}

	public void ShowConsumables()
	{
		SetSelectedCategory(m_consumablesCategory);

		var fishFinders = CatalogManager.Shared.InventoryManager.GetAllFishFinders();
		var fishFoods = CatalogManager.Shared.InventoryManager.GetAllFishFoods();
		var drinks = CatalogManager.Shared.InventoryManager.GetAllDrinks();
		var foods = CatalogManager.Shared.InventoryManager.GetAllFoods();
		var itemsForFishFinders = fishFinders.Where((fishFinder) => fishFinder.AvailableInShop && ProfileHasSponsorsFor(fishFinder.UnlockConditionVariants)).Select((fishFinder) => CreateCellController(fishFinder)).ToArray(); 
		var itemsForFishFoods = fishFoods.Where((fishFood) => fishFood.AvailableInShop && ProfileHasSponsorsFor(fishFood.UnlockConditionVariants)).Select((fishFood) => CreateCellController(fishFood)).ToArray();
		var itemsForDrinks = drinks.Where((drink) => drink.AvailableInShop && ProfileHasSponsorsFor(drink.UnlockConditionVariants)).Select((drink) => CreateCellController(drink)).ToArray();
		var itemsForFoods = foods.Where((food) => food.AvailableInShop && ProfileHasSponsorsFor(food.UnlockConditionVariants)).Select((food) => CreateCellController(food)).ToArray();
		// No sorting: groups appear as foods, drinks, fish foods, then fish finders, each in
		// catalog order.
		ShowItems(itemsForFoods.Concat(itemsForDrinks).Concat(itemsForFishFoods).Concat(itemsForFishFinders).ToArray());
	}

	public void ShowProperty()
	{
		SetSelectedCategory(m_propertyCategory);

		var transports = CatalogManager.Shared.InventoryManager.GetAllTransports();
		var allClothes = CatalogManager.Shared.InventoryManager.GetAllClothes();
		var supports = CatalogManager.Shared.InventoryManager.GetAllSupports();

		var itemsForTransport = transports.Where((transport) => transport.AvailableInShop && ProfileHasSponsorsFor(transport.UnlockConditionVariants)).Select((transport) => CreateCellController(transport)).ToArray(); 
		var itemsForSupports = supports.Where((support) => support.AvailableInShop && ProfileHasSponsorsFor(support.UnlockConditionVariants)).Select((support) => CreateCellController(support)).ToArray();
		var itemsForClothes = allClothes.Where((clothes) => clothes.AvailableInShop && ProfileHasSponsorsFor(clothes.UnlockConditionVariants)).Select((clothes) => CreateCellController(clothes)).ToArray();
		// Also unsorted: clothes, then supports, then transports.
		ShowItems(itemsForClothes.Concat(itemsForSupports).Concat(itemsForTransport).ToArray());
	}

	public void ShowResources()
	{
		SetSelectedCategory(m_resourcesCategory);

		// Packs are built fresh on each call rather than read from the catalog, and no sponsor
		// filter is applied to them.
		List<IItemCellController> itemsList = new List<IItemCellController>();
		itemsList.Add(CreateCellController(new CoinsPack(10000, 25, Currency.Money)));
		itemsList.Add(CreateCellController(new CoinsPack(25000, 50, Currency.Money)));
		itemsList.Add(CreateCellController(new CoinsPack(70000, 100, Currency.Money)));
		itemsList.Add(CreateCellController(new ReputationPack(50, 100, Currency.Money)));
		itemsList.Add(CreateCellController(new ReputationPack(150, 200, Currency.Money)));
		itemsList.Add(CreateCellController(new ReputationPack(500, 500, Currency.Money)));
		itemsList.Add(CreateCellController(new MoneyPack(10, 1000000, Currency.Coins)));

		// Extra packs appear only in debug builds; the list grows from 7 to 13 entries, which with
		// 8 cells per page means two pages instead of one.
		if (UnityEngine.Debug.isDebugBuild)
		{
			itemsList.Add(CreateCellController(new CoinsPack(400000, 0, Currency.Coins)));
			itemsList.Add(CreateCellController(new ReputationPack(10, 0, Currency.Coins)));
			itemsList.Add(CreateCellController(new MoneyPack(100, 0, Currency.Coins)));
			itemsList.Add(CreateCellController(new ExperiencePack(100, 0, Currency.Coins)));
			itemsList.Add(CreateCellController(new ExperiencePack(1000, 0, Currency.Coins)));
			itemsList.Add(CreateCellController(new ExperiencePack(10000, 0, Currency.Coins)));
		}

		ShowItems(itemsList.ToArray());
	}

	/// <summary>
	/// Returns the value of the first Level condition in the item's single unlock variant, or 0
	/// when that variant has none, so items without a level condition sort first.
	/// </summary>
	private int GetRequiredLevelForItem(BaseInventoryItem item)
	{
		IxleNor.Debug.Assert(item.UnlockConditionVariants.ConditionVariants.Length == 1, "Currently can handle only 1 unlock condition variant");
		var level = item.UnlockConditionVariants.ConditionVariants[0].Conditions.OfType<Level>().FirstOrDefault();
		if (level != null)
		{
			return level.Value;
		}

		return 0;
	}

	/// <summary>
	/// Sort key is strength scaled by 1000, plus level times 10, plus 1 for rods or 2 for reels.
	/// Example: a rod with Power 0.5 at level 3 gives 500 + 30 + 1 = 531, and a reel with
	/// LineStrength 0.5 at level 3 gives 532, so the rod sorts just before it. The int cast
	/// truncates, so strengths differing by under 0.001 tie on that part.
	/// </summary>
	private int GetOrderNumberForTackle(IItemCellController controller)
	{
		var item = controller.GetData();
		IxleNor.Debug.Assert(item is Rod || item is ReelAndLine, "Invalid item type", "item:{0}", item);
		int order = 0;
		if (item is Rod)
		{
			var rod = item as Rod;
			order = (int)(rod.XmlModel.Power * 1000f) + GetRequiredLevelForItem(rod) * 10 + 1;
		}
		if (item is ReelAndLine)
		{
			var reelAndLine = item as ReelAndLine;
			order = (int)(reelAndLine.XmlModel.LineStrength * 1000f) + GetRequiredLevelForItem(reelAndLine) * 10 + 2;
		}
		return order;
	}

	/// <summary>
	/// Sort key is level times 10 plus 1 for baits or 2 for lures: level 2 baits get 21, level 2
	/// lures 22, and level 1 lures 12, so lower levels come first and baits precede lures of the
	/// same level.
	/// </summary>
	private int GetOrderNumberForBaitsAndLures(IItemCellController controller)
	{
		var item = controller.GetData();
		IxleNor.Debug.Assert(item is Baits || item is Lure, "Invalid item type", "item:{0}", item);
		int order = 0;
		if (item is Baits)
		{
			var baits = item as Baits;
			order = GetRequiredLevelForItem(baits) * 10 + 1;
		}
		if (item is Lure)
		{
			var lure = item as Lure;
			order = GetRequiredLevelForItem(lure) * 10 + 2;
		}
		return order;
	}

	/// <summary>
	/// Reads the current profile on every call, so a category's list reflects the profile at the
	/// moment it is shown.
	/// </summary>
	private static bool ProfileHasSponsorsFor(UnlockConditionVariants unlockConditionVariants)
	{
		return UnlockedItemsSearcher.IsProfileHasSponsorsForUnlockConditionVariants(
			GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile,
			unlockConditionVariants);
	}

	/// <summary>
	/// Builds the pool once; the null check makes later calls no-ops. Example with 8 cells: i = 5
	/// gives row 1, column 1, so the cell goes into containerRow2 at order 1; with 4 cells on small
	/// screens every cell lands in containerRow1.
	/// </summary>
	private void CreateItemObjects()
	{
		if (m_itemCells == null)
		{
			m_itemCells = new SmartPrefab<iGUISmartPrefab_ItemObject>[ITEMS_PER_PAGE];

			for (int i = 0; i < ITEMS_PER_PAGE; ++i)
			{
				int rowNumber = i / ITEMS_PER_ROW;
				int columnNumber = i % ITEMS_PER_ROW;
				var container = (rowNumber == 0) ? containerRow1 : containerRow2;

				var cell = SmartPrefab<iGUISmartPrefab_ItemObject>.Create(container, "iGUISmartPrefab_ShopItemObject");
				cell.GuiElement.order = columnNumber;
				// Cells stay hidden until ShowItemsWithOffset assigns them an item.
				cell.GuiElement.setEnabled(false);

				m_itemCells[i] = cell;
			}
		}
	}

	/// <summary>
	/// Always starts the new list at its first page; a null array fails the assertion.
	/// </summary>
	private void ShowItems(IItemCellController[] items)
	{
		IxleNor.Debug.Assert(items != null, "items is null");

		m_items = items;
		ShowItemsWithOffset(0);
	}

	/// <summary>
	/// The clamped offset is stored before UpdatePrevNextButtons, which reads it. Example: 10
	/// items, offset 8, 8 per page gives itemsInPage = min(2, 8) = 2, so cells 0 and 1 show items 8
	/// and 9 and cells 2 to 7 are disabled.
	/// </summary>
	private void ShowItemsWithOffset(int offset)
	{
		offset = ClampOffset(offset);
		m_currentOffset = offset;

		LOG.InfoFormat("Showing items. total items:{0} current offset:{1} items per page:{2}", m_items.Length, m_currentOffset, ITEMS_PER_PAGE);

		UpdatePrevNextButtons();
		var itemsInPage = Math.Min(m_items.Length - m_currentOffset, ITEMS_PER_PAGE);

		for (int i = 0; i < ITEMS_PER_PAGE; ++i)
		{
			if (i < itemsInPage)
			{
				var item = m_items[offset + i];
				item.SetupItemCell(m_itemCells[i]);
				m_itemCells[i].GuiElement.setEnabled(true);
			}
			else
			{
				m_itemCells[i].GuiElement.setEnabled(false);
			}
		}

		bool deviceWithSmallScreen = ScreenProperties.isDeviceHasSmallScreen();

		this.containerRow1.refreshRect();

		// On small screens the second row holds no cells, so only the first row is re-laid out.
		if (!deviceWithSmallScreen)
			this.containerRow2.refreshRect();
	}

	/// <summary>
	/// Prev is passive on offset 0; Next is passive when no item lies past the current page.
	/// Example with 10 items and 8 per page: offset 0 tests 0 &gt;= 2, false, so Next stays active;
	/// offset 8 tests 8 &gt;= 2, so Next turns passive. An empty list makes both passive.
	/// </summary>
	private void UpdatePrevNextButtons()
	{
		if (m_currentOffset == 0)
		{
			this.shopPrevButton.passive = true;
		}
		else
		{
			this.shopPrevButton.passive = false;
		}

		if (m_currentOffset >= m_items.Length - ITEMS_PER_PAGE)
		{
			this.shopNextButton.passive = true;
		}
		else
		{
			this.shopNextButton.passive = false;
		}
	}

	private void RefreshCurrentPage()
	{
		LOG.Info("Refreshing: " + m_currentOffset);
		ShowItemsWithOffset(m_currentOffset);
	}

	/// <summary>
	/// Negative offsets become 0; in-range offsets pass through unchanged even if not page-aligned;
	/// offsets at or past the end snap to the start of the last page. Example: 10 items, 8 per
	/// page, offset 16 gives 9 - 9 % 8 = 8. With no items, C# remainder gives -1 - (-1 % 8) = -1 -
	/// (-1) = 0, so offset 0 with every cell hidden.
	/// </summary>
	private int ClampOffset(int offset)
	{
		if (offset < 0)
		{
			return 0;
		}

		if (offset >= m_items.Length)
		{
			return m_items.Length - 1 - (m_items.Length - 1) % ITEMS_PER_PAGE;
		}
		return offset;
	}

	/// <summary>
	/// Steps back one page, floored at 0; ShowItemsWithOffset clamps again.
	/// </summary>
	private void shopPrevButton_Click(iGUIElement caller)
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		m_currentOffset -= ITEMS_PER_PAGE;
		if (m_currentOffset < 0)
		{
			m_currentOffset = 0;
		}

		ShowItemsWithOffset(m_currentOffset);
	}

	/// <summary>
	/// Steps forward one page; overshooting snaps to the last page start with the same formula as
	/// ClampOffset, e.g. with 10 items, offset 8 becomes 16 and then 8.
	/// </summary>
	private void shopNextButton_Click(iGUIElement caller)
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		m_currentOffset += ITEMS_PER_PAGE;
		if (m_currentOffset >= m_items.Length)
		{
			m_currentOffset = m_items.Length - 1 - (m_items.Length - 1) % ITEMS_PER_PAGE;
		}

		ShowItemsWithOffset(m_currentOffset);
	}

	/// <summary>
	/// Every controller made below gets these handlers, so a lack of funds reported by any cell
	/// goes to the scene's ResourceSpendController.
	/// </summary>
	private void AddEventHandlersToCellController(IShopItemCellController itemCC)
	{
		itemCC.NotEnoughMoney += OnNotEnoughMoney;
		itemCC.NotEnoughCoins += OnNotEnoughCoins;
	}

	/// <summary>
	/// Overloads are chosen at compile time from the static item type; each builds the matching
	/// shop controller and attaches the shared fund handlers, and only this building overload also
	/// forwards purchase clicks.
	/// </summary>
	private IItemCellController CreateCellController(Building item)
	{
		var result = new BuildingShopCellController(item);
		result.BuyBuildingClicked += HandleBuildingBuyClicked;
		AddEventHandlersToCellController (result);
		return result;
	}

	/// <summary>
	/// Forwards to BuildingSelected listeners; with none subscribed the click is dropped.
	/// </summary>
	private void HandleBuildingBuyClicked(Building building)
	{
		if (BuildingSelected != null)
			BuildingSelected (building);
	}

	private IItemCellController CreateCellController(FishSpecies item)
	{
		var result = new FishStockShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Rod item)
	{
		var result = new RodShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(ReelAndLine item)
	{
		var result = new ReelAndLineShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Lure item)
	{
		var result = new LureShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(SocialFishing.Catalog.Baits item)
	{
		var result = new BaitsShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(SocialFishing.Catalog.FishFinder item)
	{
		var result = new FishFinderShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(SocialFishing.Catalog.FishFood item)
	{
		var result = new FishFoodShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Food item)
	{
		var result = new FoodShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Drink item)
	{
		var result = new DrinkShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Transport item)
	{
		var result = new TransportShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Support item)
	{
		var result = new SupportShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(Cloth item)
	{
		var result = new ClothesShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	/// <summary>
	/// All four pack types share ResourcePackShopCellController.
	/// </summary>
	private IItemCellController CreateCellController(CoinsPack item)
	{
		var result = new ResourcePackShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(ReputationPack item)
	{
		var result = new ResourcePackShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(MoneyPack item)
	{
		var result = new ResourcePackShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	private IItemCellController CreateCellController(ExperiencePack item)
	{
		var result = new ResourcePackShopCellController(item);
		AddEventHandlersToCellController (result);
		return result;
	}

	/// <summary>
	/// Raises the cross button click event.
	/// </summary>
	/// <param name='caller'>Caller.</param>
	private void crossButton_Click(iGUIElement caller)
	{
		GameObjectGameSingleton<AudioManager>.GetInstance().PlaySound(AudioManager.Effects.ButtonClick);
		Dismiss();
	}

	private void OnNotEnoughMoney()
	{
		GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughMoney(false);
	}

	private void OnNotEnoughCoins()
	{
		GameObjectSceneSingleton<ResourceSpendController>.GetInstance().HandleNotEnoughCoins(false);
	}

	protected void OnDismiss()
	{
		if (Dismissed != null)
			Dismissed(this);
	}

	/// <summary>
	/// Only raises Dismissed with this popup as argument; nothing in this class hides the popup, so
	/// closing it is up to the subscriber.
	/// </summary>
	public void Dismiss()
	{
		OnDismiss();
	}
}
