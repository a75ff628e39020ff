/*
 * Loads the game catalog once from an XML resource and exposes it through one shared instance that
 * holds a manager per catalog section. Initialize creates the instance and runs Init. Init
 * deserializes the XML into a single model object and hands that same object to every manager
 * constructor. Only after all managers exist does it ask most of them to resolve references
 * between entries. That order matters because linking reaches back through Shared to look up other
 * managers, for example buildings fetching their slot types.
 */
using SocialFishing.Catalog;
using IxleNor.Common;

namespace SocialFishing.Catalog
{
	public class CatalogManager
	{
		#region Constructor

		/// <summary>
		/// Private, so instances come only from Initialize, which keeps Shared the single access
		/// point.
		/// </summary>
		private CatalogManager()
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// Loads the catalog from the default resource path the first time it is read if nothing
		/// has been initialized yet. Once Initialize has run, it returns whatever instance that
		/// call built.
		/// </summary>
		public static CatalogManager Shared
		{
			get
			{
				if (_instance == null)
				{
					Initialize("_Catalog/Catalog");
				}
				return _instance;
			}
		}

		public SpeciesManager FishSpeciesManager { get; private set; }

		public BuildingsManager BuildingManager {get;private set;}
	
		public FishingLocationsManager FishingLocationsManager {get; private set;}
		
		public FishingLocationRegionsManager FishingLocationRegionsManager {get;private set;}

		public SponsorsManager SponsorsManager {get; private set;}
	
		public InventoryManager InventoryManager {get; private set;}
		
		public SpecialOfferManager SpecialOfferManager {get; private set;}
		public ClientTypeManager ClientTypeManager { get; private set; }

		public FishSpeciesCollectionManager FishSpeciesCollectionManager { get; private set; }

		public BuildingSlotTypesManager BuildingSlotTypesManager { get; private set; }

		public FishingLocationFeaturesManager FishingLocationFeaturesManager { get; private set; }

		public LootsManager LootsManager { get; private set; }

		public LootsCollectionsManager LootsCollectionsManager { get; private set; }

		public PlantSlotTypesManager PlantSlotTypesManager { get; private set; }

		public PlantsManager PlantsManager { get; private set; }
		public PlayerSiteManager PlayerSiteManager { get; private set; }

		public ConstantsManager ConstantsManager { get; private set; }
		public GiftsManager GiftsManager { get; private set; }
		public LotteryPrizesManager LotteryPrizesManager { get; private set; }
		public RequestTemplatesManager RequestTemplatesManager { get; private set; }
		public PostTemplatesManager PostTemplatesManager { get; private set; }
		public TournamentsManager TournamentsManager { get; private set; }
		public QuestsCatalogManager QuestsCatalogManager { get; private set; }
		public PurchaseProductsManager PurchaseProductsManager { get; private set; }
		public TutorialManager TutorialManager { get; private set; }
		public AgesManager AgesManager { get; private set; }
		public SexesManager SexesManager { get; private set; }
		public CountriesManager CountriesManager { get; private set; }
		
		#endregion
		
		#region Private methods
		
		/// <summary>
		/// Runs in two phases over one deserialized model: construct every manager, then link
		/// entries. Linking must wait until all managers exist, since an entry may look up objects
		/// owned by another manager through Shared. Moving a SetCrossReferences call above the
		/// constructors would read a manager property that is still null.
		/// </summary>
		private void Init(string xmlFilePath)
		{
			m_catalog = DeserializeFromXML(xmlFilePath);
			FishSpeciesManager = new SpeciesManager (m_catalog);
			FishingLocationFeaturesManager = new FishingLocationFeaturesManager (m_catalog);
			FishingLocationsManager=new FishingLocationsManager(m_catalog);
			InventoryManager=new InventoryManager(m_catalog);
			SponsorsManager=new SponsorsManager(m_catalog);
			BuildingSlotTypesManager=new BuildingSlotTypesManager(m_catalog);
			BuildingManager=new BuildingsManager(m_catalog);
			SpecialOfferManager=new SpecialOfferManager(m_catalog);
			ClientTypeManager = new ClientTypeManager(m_catalog);
			FishSpeciesCollectionManager = new FishSpeciesCollectionManager(m_catalog);
			LootsManager=new LootsManager(m_catalog) ;
			LootsCollectionsManager=new LootsCollectionsManager(m_catalog) ;
			PlantSlotTypesManager=new PlantSlotTypesManager(m_catalog);
			PlantsManager=new PlantsManager(m_catalog);
			PlayerSiteManager=new PlayerSiteManager(m_catalog);
			ConstantsManager=new ConstantsManager(m_catalog);
			GiftsManager=new GiftsManager(m_catalog);
			LotteryPrizesManager = new LotteryPrizesManager(m_catalog);
			RequestTemplatesManager=new RequestTemplatesManager(m_catalog);
			PostTemplatesManager=new PostTemplatesManager(m_catalog);
			TournamentsManager=new TournamentsManager(m_catalog);
			QuestsCatalogManager=new QuestsCatalogManager(m_catalog);
			FishingLocationRegionsManager=new FishingLocationRegionsManager(m_catalog);
			PurchaseProductsManager=new PurchaseProductsManager(m_catalog);
			TutorialManager=new TutorialManager(m_catalog);
			AgesManager=new AgesManager(m_catalog);
			SexesManager=new SexesManager(m_catalog);
			CountriesManager=new CountriesManager(m_catalog);
			
			// Only the managers listed below are linked; constants, slot types, regions, ages,
			// sexes, countries and the other unlisted managers are used as their constructors left
			// them.
			FishSpeciesManager.SetCrossReferences ();
			PlantsManager.SetCrossReferences();
			LootsManager.SetCrossReferences();
			LootsCollectionsManager.SetCrossReferences();
			FishSpeciesCollectionManager.SetCrossReferences ();
			FishingLocationsManager.SetCrossReferences();
			FishingLocationFeaturesManager.SetCrossReferences();
			InventoryManager.SetCrossReferences();
			SponsorsManager.SetCrossReferences();
			BuildingManager.SetCrossReferences();
			SpecialOfferManager.SetCrossReferences();
			ClientTypeManager.SetCrossReferences();
			PlayerSiteManager.SetCrossReferences();
			GiftsManager.SetCrossReferences();
			LotteryPrizesManager.SetCrossReferences();
			TournamentsManager.SetCrossReferences();
			QuestsCatalogManager.SetCrossReferences();
			PurchaseProductsManager.SetCrossReferences();
			TutorialManager.SetCrossReferences();
		}
		
		/// <summary>
		/// Assigns _instance before calling Init, so lookups through Shared made during linking get
		/// this partly built instance instead of starting another load. Calling this again replaces
		/// the shared instance, and references already taken from the old one keep pointing at the
		/// old data.
		/// </summary>
		public static void Initialize(string assetPath)
		{
			_instance = new CatalogManager();
			_instance.Init(assetPath);
		}

		
		/// <summary>
		/// Deserializes the whole catalog asset into a single model graph that all managers share.
		/// </summary>
		private XMLModel.Catalog DeserializeFromXML(string assetPath)
		{
			return XMLHelper.LoadXMLFromResources<XMLModel.Catalog> (assetPath);
		}
		
#endregion
		
		private static CatalogManager _instance=null;

		/// <summary>
		/// The one model graph passed to every manager, so they all read the same copy of the
		/// catalog.
		/// </summary>
		private XMLModel.Catalog m_catalog;
	}
}
