/*
 * Wraps a stored fish record with its weight and roe flag, and keeps the species id in step with a
 * cached FishSpecies catalog entry. Loading from a record looks the species up in the shared
 * catalog. Building from a FishSpecies writes its id into a new record.
 */
using SocialFishing.Catalog;
using IxleNor;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPFish
	{
		readonly JMFish m_fishRaw;
		FishSpecies m_fishSpecies;
		
		public UPFish(FishSpecies fishSpecies)
		{
			var rawFish = new JMFish();
			rawFish.species = fishSpecies.XmlModel.id;
			m_fishRaw = rawFish;
			m_fishSpecies = fishSpecies;
		}
		
		public UPFish(JMFish fishRaw)
		{
			m_fishRaw = fishRaw;			
			SetSpecies(m_fishRaw.species);
		}
		
		public JMFish FishRaw { get { return m_fishRaw; } }
		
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
		
		public float Weight
		{
			get
			{
				return m_fishRaw.weight;
			}
			set
			{
				m_fishRaw.weight = value;
			}
		}
		
		public bool Roe
		{
			get
			{
				return m_fishRaw.roe;
			}
			set
			{
				m_fishRaw.roe = value;
			}
		}
		
		/// <summary>
		/// Both SetSpecies overloads write the cached entry and the record's id together, so
		/// Species and FishRaw.species agree after any change.
		/// </summary>
		void SetSpecies(string speciesId)
		{
			m_fishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(speciesId);
			m_fishRaw.species = speciesId;
		}

		void SetSpecies(FishSpecies species)
		{
			m_fishSpecies = species;
			m_fishRaw.species = species.XmlModel.id;
		}
		
		public override string ToString()
		{
			// Species is printed with its own ToString, while Weight and Roe appear as plain
			// values, ending for instance in Roe=False.
			return string.Format("[UPFish: Species={0}, Weight={1}, Roe={2}]", Species, Weight, Roe);
		}
	}
}
