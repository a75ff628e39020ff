/*
 * Builds typed item objects from a parsed XML catalog and indexes them by ID, with one dictionary
 * per item category plus a combined dictionary over all categories. The constructor converts every
 * XML record array into wrapper objects and fills these dictionaries. SetCrossReferences must then
 * be called to build each item's unlock-condition variants. Lookups go either through a typed
 * getter, which asserts that the ID exists, or through GetItem, which returns null for unknown
 * IDs. The dictionaries are filled only in the constructor and are not changed afterward by this
 * class.
 */
using System.Collections.Generic;
using System.Linq;

namespace SocialFishing.Catalog
{
	public class InventoryManager
	{
		#region Fields
		/// <summary>
		/// The catalog root passed in; only the constructor reads it.
		/// </summary>
		private readonly XMLModel.Catalog m_catalog;
		/// <summary>
		/// There is one dictionary per category, keyed by the XML record id, holding the wrapper
		/// objects built in the constructor.
		/// </summary>
		private readonly Dictionary<string, Baits> m_baits;
		private readonly Dictionary<string, Cloth> m_clothes;
		private readonly Dictionary<string, Drink> m_drinks;
		private readonly Dictionary<string, FishFinder> m_fishFinders;
		private readonly Dictionary<string, FishFood> m_fishFoods;
		private readonly Dictionary<string, Food> m_foods;
		private readonly Dictionary<string, Lure> m_lures;
		private readonly Dictionary<string, ReelAndLine> m_reels;
		private readonly Dictionary<string, Rod> m_rods;
		private readonly Dictionary<string, Support> m_supports;
		private readonly Dictionary<string, Transport> m_transports;
		private readonly Dictionary<string, TournamentInvitation> m_tournamentInvitation;
		/// <summary>
		/// A combined index over all twelve category dictionaries, so an ID must be unique across
		/// categories and not just within one.
		/// </summary>
		private readonly Dictionary<string, BaseInventoryItem> m_allItems;
		#endregion

		#region Constructor

		public InventoryManager( XMLModel.Catalog catalog )
		{
			m_catalog = catalog;

			// Each of these lines wraps every XML record of one category and keys it by the
			// record's id. ToDictionary throws ArgumentException when two records in the same
			// category share an id, so such a duplicate makes construction fail.
			m_rods = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.RodItems.RodItem, item => new Rod( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_reels = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.ReelAndLineItems.ReelAndLineItem, item => new ReelAndLine( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_lures = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.LureItems.LureItem, item => new Lure( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_baits = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.BaitsItems.BaitsItem, item => new Baits( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_fishFoods = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.FishFoodItems.FishFoodItem, item => new FishFood( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_fishFinders = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.FishFinderItems.FishFinderItem, item => new FishFinder( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_transports = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.TransportItems.TransportItem, item => new Transport( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_clothes = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.ClothItems.ClothItem, item => new Cloth( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_foods = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.FoodItems.FoodItem, item => new Food( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_drinks = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.DrinkItems.DrinkItem, item => new Drink( item ) ) ).ToDictionary( item => item.XmlModel.id );
			m_supports = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.SupportItems.SupportItem, item => new Support( item ) ) ).ToDictionary( item => item.XmlModel.id );
			// Tournament invitations come from TournamentInvitations.TournamentInvitationItem, the
			// one category whose container name does not follow the ...Items pattern.
			m_tournamentInvitation = IxleNor.ContainerHelper.CreateList( System.Array.ConvertAll( m_catalog.InventoryCatalog.TournamentInvitations.TournamentInvitationItem, item => new TournamentInvitation( item ) ) ).ToDictionary( item => item.XmlModel.id );

			// Categories are merged in this order: baits, clothes, drinks, fish finders, fish
			// foods, foods, lures, reels, rods, supports, transports, tournament invitations.
			// Dictionary.Add throws ArgumentException for a key already present, so an ID used in
			// two categories makes construction fail. For example, a lure and a rod that both have
			// id "x" each pass their own ToDictionary, but the rod's Add throws because the lure
			// was merged first.
			m_allItems = new Dictionary<string, BaseInventoryItem>();
			foreach( var pair in m_baits )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_clothes )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_drinks )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_fishFinders )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_fishFoods )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_foods )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_lures )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_reels )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_rods )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_supports )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_transports )
				m_allItems.Add( pair.Key, pair.Value );
			foreach( var pair in m_tournamentInvitation )
				m_allItems.Add( pair.Key, pair.Value );
		}

		/// <summary>
		/// Builds UnlockConditionVariants on every item of every category. Until this runs, each
		/// item's UnlockConditionVariants is null, and its ToString prints that part as empty. It
		/// must run after the constructor, because it walks the arrays built from the dictionaries
		/// the constructor fills. Calling it again replaces each item's variants with a new object.
		/// </summary>
		public void SetCrossReferences()
		{
			System.Array.ForEach( GetAllRods(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllBaits(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllClothes(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllDrinks(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllFishFinders(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllFishFoods(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllFoods(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllLures(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllReelsAndLines(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllTransports(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllSupports(), item => item.SetCrossReferences() );
			System.Array.ForEach( GetAllTournamentInvitations(), item => item.SetCrossReferences() );
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a new array on each call, so a caller can change the array without affecting the
		/// index. The item objects themselves are shared.
		/// </summary>
		public BaseInventoryItem[] GetAllItems()
		{
			return m_allItems.Values.ToArray();
		}

		/// <summary>
		/// The typed getters all follow this pattern. The assert reports a missing ID, and if
		/// execution continues, the dictionary indexer throws KeyNotFoundException. A null id makes
		/// ContainsKey throw ArgumentNullException. Use GetItem when a missing ID is an expected
		/// case.
		/// </summary>
		public Rod GetRod( string id )
		{
			IxleNor.Debug.Assert( m_rods.ContainsKey( id ), "Collection of [Rod] must contain requested object with ID: '" + id + "'" );
			return m_rods[ id ];
		}

		/// <summary>
		/// Each call builds a fresh array, like GetAllItems. SetCrossReferences relies on these
		/// GetAll getters to reach every item.
		/// </summary>
		public Rod[] GetAllRods()
		{
			return m_rods.Values.ToArray();
		}

		public Baits GetBaits( string id )
		{
			IxleNor.Debug.Assert( m_baits.ContainsKey( id ), "Collection of [Bait] must contain requested object with ID: '" + id + "'" );
			return m_baits[ id ];
		}

		public Baits[] GetAllBaits()
		{
			return m_baits.Values.ToArray();
		}

		public Cloth GetCloth( string id )
		{
			IxleNor.Debug.Assert( m_clothes.ContainsKey( id ), "Collection of [Cloth] must contain requested object with ID: '" + id + "'" );
			return m_clothes[ id ];
		}

		public Cloth[] GetAllClothes()
		{
			return m_clothes.Values.ToArray();
		}

		public Drink GetDrink( string id )
		{
			IxleNor.Debug.Assert( m_drinks.ContainsKey( id ), "Collection of [Drink] must contain requested object with ID: '" + id + "'" );
			return m_drinks[ id ];
		}

		public Drink[] GetAllDrinks()
		{
			return m_drinks.Values.ToArray();
		}

		public FishFinder GetFishFinder( string id )
		{
			IxleNor.Debug.Assert( m_fishFinders.ContainsKey( id ), "Collection of [FishFinder] must contain requested object with ID: '" + id + "'" );
			return m_fishFinders[ id ];
		}

		public FishFinder[] GetAllFishFinders()
		{
			return m_fishFinders.Values.ToArray();
		}

		public FishFood GetFishFood( string id )
		{
			IxleNor.Debug.Assert( m_fishFoods.ContainsKey( id ), "Collection of [FishFood] must contain requested object with ID: '" + id + "'" );
			return m_fishFoods[ id ];
		}

		public FishFood[] GetAllFishFoods()
		{
			return m_fishFoods.Values.ToArray();
		}

		public Food GetFood( string id )
		{
			IxleNor.Debug.Assert( m_foods.ContainsKey( id ), "Collection of [Food] must contain requested object with ID: '" + id + "'" );
			return m_foods[ id ];
		}

		public Food[] GetAllFoods()
		{
			return m_foods.Values.ToArray();
		}

		public Lure GetLure( string id )
		{
			IxleNor.Debug.Assert( m_lures.ContainsKey( id ), "Collection of [Lure] must contain requested object with ID: '" + id + "'" );
			return m_lures[ id ];
		}

		public Lure[] GetAllLures()
		{
			return m_lures.Values.ToArray();
		}

		public ReelAndLine GetReelAndLine( string id )
		{
			IxleNor.Debug.Assert( m_reels.ContainsKey( id ), "Collection of [Reels] must contain requested object with ID: '" + id + "'" );
			return m_reels[ id ];
		}

		public ReelAndLine[] GetAllReelsAndLines()
		{
			return m_reels.Values.ToArray();
		}

		public Transport GetTransport( string id )
		{
			IxleNor.Debug.Assert( m_transports.ContainsKey( id ), "Collection of [Transport] must contain requested object with ID: '" + id + "'" );
			return m_transports[ id ];
		}

		public Transport[] GetAllTransports()
		{
			return m_transports.Values.ToArray();
		}

		public Support GetSupport( string id )
		{
			IxleNor.Debug.Assert( m_supports.ContainsKey( id ), "Collection of [Support] must contain requested object with ID: '" + id + "'" );
			return m_supports[ id ];
		}

		public Support[] GetAllSupports()
		{
			return m_supports.Values.ToArray();
		}

		public TournamentInvitation GetTournamentInvitation( string id )
		{
			IxleNor.Debug.Assert( m_tournamentInvitation.ContainsKey( id ), "Collection of [TournamentInvitation] must contain requested object with ID: '" + id + "'" );
			return m_tournamentInvitation[ id ];
		}

		public TournamentInvitation[] GetAllTournamentInvitations()
		{
			return m_tournamentInvitation.Values.ToArray();
		}

		/// <summary>
		/// Checks categories in the same order used for the merge into m_allItems and delegates to
		/// the matching typed getter, so that getter's assert always passes. The constructor
		/// rejects IDs shared between categories, so at most one check can match and the order does
		/// not change the result. It returns null instead of throwing when no category holds the
		/// id, but a null id still throws from ContainsKey.
		/// </summary>
		public BaseInventoryItem GetItem( string id )
		{
			if( m_baits.ContainsKey( id ) )
				return GetBaits( id );
			if( m_clothes.ContainsKey( id ) )
				return GetCloth( id );
			if( m_drinks.ContainsKey( id ) )
				return GetDrink( id );
			if( m_fishFinders.ContainsKey( id ) )
				return GetFishFinder( id );
			if( m_fishFoods.ContainsKey( id ) )
				return GetFishFood( id );
			if( m_foods.ContainsKey( id ) )
				return GetFood( id );
			if( m_lures.ContainsKey( id ) )
				return GetLure( id );
			if( m_reels.ContainsKey( id ) )
				return GetReelAndLine( id );
			if( m_rods.ContainsKey( id ) )
				return GetRod( id );
			if( m_transports.ContainsKey( id ) )
				return GetTransport( id );
			if( m_supports.ContainsKey( id ) )
				return GetSupport( id );
			if( m_tournamentInvitation.ContainsKey( id ) )
				return GetTournamentInvitation( id );

			return null;
		}
		#endregion

	}
}
