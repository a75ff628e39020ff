/*
 * Wraps a stored count of fish of one species and keeps the record's species id in step with a
 * cached FishSpecies catalog entry. A stock made from a species starts at count 1. One loaded from
 * a record resolves its species through the shared catalog.
 */
using SocialFishing.Catalog;
using IxleNor;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPLargeStockOfFishes
	{
		public UPLargeStockOfFishes(FishSpecies fishSpecies)
		{
			var rawItem = new JMLargeStockOfFishes();
			rawItem.species = fishSpecies.XmlModel.id;
			rawItem.count = 1;
			LargeStockOfFishesRaw = rawItem;
			
			m_fishSpecies = fishSpecies;
		}
		
		public UPLargeStockOfFishes(JMLargeStockOfFishes raw)
		{
			LargeStockOfFishesRaw = raw;			
			SetSpecies(LargeStockOfFishesRaw.species);
		}
		
		public JMLargeStockOfFishes LargeStockOfFishesRaw { get; private set; }
		
		public int Count
		{
			get
			{
				return LargeStockOfFishesRaw.count;
			}
			set
			{
				LargeStockOfFishesRaw.count = value;
			}
		}
		
		FishSpecies m_fishSpecies;
		public FishSpecies Species 
		{ 
			get 
			{
				return m_fishSpecies;
			} 
			set 
			{
				SetSpecies(value);
			}
		}
		
		/// <summary>
		/// Resolves the id through the shared catalog's FishSpeciesManager before storing it, so
		/// the catalog must be ready when a record is wrapped.
		/// </summary>
		void SetSpecies(string speciesId)
		{
			m_fishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(speciesId);
			LargeStockOfFishesRaw.species = speciesId;
		}
		
		/// <summary>
		/// Writes both the cached entry and the record's id, so Species and
		/// LargeStockOfFishesRaw.species stay in agreement.
		/// </summary>
		void SetSpecies(FishSpecies species)
		{
			m_fishSpecies = species;
			LargeStockOfFishesRaw.species = species.XmlModel.id;
		}
		
		public override string ToString(){
			// Species is shown with its own ToString, so a count of 3 reads Count=3 followed by
			// that text.
			return "[UPLargeStockOfFishes: Count=" + Count + ", Species=" + Species + "]";
		}
	}
}
