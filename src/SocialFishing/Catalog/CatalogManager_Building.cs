/*
 * Turns the building section of the catalog model into runtime objects. BuildingsManager wraps
 * each XML building in a Building indexed by id, and the constructor keeps only data that needs no
 * other section. SetCrossReferences later resolves slot types through the shared catalog, builds
 * unlock conditions and converts each ability element into a typed object. RecordsUnlock is one
 * such ability, and it prepares its prize list sorted by result threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SocialFishing.Catalog
{
	public class RecordsUnlock
	{
		public RecordsUnlock(XMLModel.BuildingRecordsUnlock xmlModel)
		{
			XmlModel = xmlModel;
			Duration = xmlModel.Duration;
			if (xmlModel.Term.Item.GetType()==typeof(XMLModel.BuildingRecordsUnlockTermMaximumFishWeight))
			{
				Term=RecordTerm.MaximumFishWeight;
			}
			else if (xmlModel.Term.Item.GetType()==typeof(XMLModel.BuildingRecordsUnlockTermTotalFishWeight))
			{
				Term=RecordTerm.TotalFishWeight;
			}
			else
			{
				IxleNor.Debug.Assert(true,"Unexpected record term type: "+xmlModel.Term.Item.GetType());
			}
			// A missing prize block or a missing prize list yields an empty array, so callers and
			// ToString can iterate without null checks.
			if (XmlModel.Prizes?.RecordPrize==null)
			{
				Prizes=new RecordPrize[0];
			}
			else
			{
				// Prizes are ordered ascending by MaxResult, so thresholds 50, 10 and 30 in the
				// XML become 10, 30 and 50 whatever the file order.
				var sortedPrizes=XmlModel.Prizes.RecordPrize.OrderBy(x=>x.MaxResult).ToArray();
				Prizes=Array.ConvertAll(sortedPrizes,prize=>new RecordPrize(prize));
			}
				
		}
		
		public override string ToString()
		{
			var text=Term+"/"+Duration+"/";
			// Puts each prize on its own indented line after the term and duration; with no prizes
			// the text ends at the trailing slash.
			text=Prizes.Aggregate(text,(current,prize)=>current+"\n\t\t"+prize);
			return text;
		}

		public class RecordPrize
		{
			public RecordPrize(XMLModel.BuildingRecordsUnlockPrizesRecordPrize xmlModel)
			{
				XmlModel = xmlModel;
				Reward=new Reward(XmlModel.Reward);
			}

			public XMLModel.BuildingRecordsUnlockPrizesRecordPrize XmlModel { get; private set; }

			public Reward Reward { get; private set; }

			public override string ToString()
			{
				return string.Format("[RecordPrize: MaxResult={0}, Reward={1}]", XmlModel.MaxResult, Reward);
			}
		}

		public enum RecordTerm
		{
			MaximumFishWeight,
			TotalFishWeight
		}

		public XMLModel.BuildingRecordsUnlock XmlModel { get; private set; }
		public float Duration { get; private set; }
		public RecordTerm Term { get; private set; }
		public RecordPrize[] Prizes { get; private set; }
	}
	public class Building
	{
		public Building(XMLModel.Building xmlModel)
		{
			XmlModel = xmlModel;
			Cost=new InventoryItemCost(XmlModel.Cost);
			IxleNor.Debug.Assert(XmlModel.Image.Path==null||!XmlModel.Image.Path.Contains("\\"),"Invalid image url");
			IxleNor.Debug.Assert(XmlModel.MapImage.Path==null||!XmlModel.MapImage.Path.Contains("\\"),"Invalid image url");
		}

		/// <summary>
		/// Returns the first ability whose runtime type is T, or null for a reference-type T when
		/// none matches. Before SetCrossReferences has run, Abilities is null and the LINQ call
		/// throws.
		/// </summary>
		public T GetAbility<T>()
		{
			return (T)Abilities.FirstOrDefault(x => x is T);
		}

		/// <summary>
		/// Needs BuildingSlotTypesManager already constructed, since slot type ids are resolved
		/// through CatalogManager.Shared.
		/// </summary>
		public void SetCrossReferences()
		{
			UnlockConditionVariants=new UnlockConditionVariants(XmlModel.UnlockConditions.UnlockCondition);
			BuildingSlotTypes = Array.ConvertAll(XmlModel.SlotTypes.SlotTypeLink, item => CatalogManager.Shared.BuildingSlotTypesManager.GetSlotType(item.id));
			// Items and ItemsElementName are parallel arrays: the element name at index i tells
			// which concrete type Items[i] holds, so both are read at the same index. A null Items
			// array gives an empty Abilities array.
			var abilitiesCount = XmlModel.Abilities.Items != null ? XmlModel.Abilities.Items.Length : 0;
			Abilities=new object[abilitiesCount];
			for(var i=0;i<abilitiesCount;i++)
			{
				var abilityGroupName=XmlModel.Abilities.ItemsElementName[i];
				IxleNor.Debug.Assert(XmlModel.Abilities.Items != null, "XmlModel.Items != null");
				var abilityItem=XmlModel.Abilities.Items[i];
				switch (abilityGroupName)
				{
						case XMLModel.ItemsChoiceType1.CoinsIncome:
							Abilities[i]=new CoinsIncome((XMLModel.BuildingCoinsIncome)abilityItem);
							break;
						case XMLModel.ItemsChoiceType1.BaitGeneration:
							Abilities[i]=new BaitGeneration((XMLModel.BuildingBaitGeneration)abilityItem);
							break;
						case XMLModel.ItemsChoiceType1.MaximumClientsBonus:
							// This ability's XML value is a plain number, so the item is unboxed
							// to int rather than cast to a model class.
							Abilities[i]=new MaximumClientsBonus((int)abilityItem);
							break;
						case XMLModel.ItemsChoiceType1.MaximumEnergyBonus:
							Abilities[i]=new MaximumEnergyBonus((int)abilityItem);
							break;
						case XMLModel.ItemsChoiceType1.LootCollectionUnlock:
							// Nothing is read from the XML item for this ability.
							Abilities[i]=new LootCollectionUnlock();
							break;
						case XMLModel.ItemsChoiceType1.FishBreedingUnlock:
							Abilities[i]=new FishBreedingUnlock((XMLModel.BuildingFishBreedingUnlock)abilityItem);
							break;
						case XMLModel.ItemsChoiceType1.RecordsUnlock:
							Abilities[i]=new RecordsUnlock((XMLModel.BuildingRecordsUnlock)abilityItem);
							break;
						// An element name without a case here aborts linking with an exception, so
						// a new ability kind in the XML needs its own case.
						default:
							throw new ArgumentOutOfRangeException();
				}
			}
		}

		public XMLModel.Building XmlModel { get; private set; }

		public BuildingSlotType[] BuildingSlotTypes { get; private set; }
		public InventoryItemCost Cost { get; private set; }
		public UnlockConditionVariants UnlockConditionVariants { get; private set;}
		public object[] Abilities { get; private set; }


		public override string ToString ()
		{
			string text=XmlModel.id+"/"+XmlModel.Name+"\n\tCost: "+Cost+"\n\tUnlockConditionsVariants: "+UnlockConditionVariants+"\n\tAbilities: ";
			text=Abilities.Aggregate(text,(current, ability) => current + "\n\t\t"+ability);
			text += "\n\tSlotTypes: ";
			text=BuildingSlotTypes.Aggregate(text, (current, slotType) => current + "\n\t\t"+slotType);
			return text;
		}
	}
	
	public class BuildingsManager
	{
		public BuildingsManager (XMLModel.Catalog catalog)
		{
			m_catalog = catalog;
			// ToDictionary throws on a duplicate building id, so duplicated ids fail at load time
			// rather than one entry replacing another.
			m_buildingsMap = IxleNor.ContainerHelper.CreateList(Array.ConvertAll(m_catalog.BuildingsCatalog.Building, item=>new Building(item))).ToDictionary(item=>item.XmlModel.id);
		}

		public void SetCrossReferences()
		{
			foreach(var item in GetAllBuildings())
			{
				item.SetCrossReferences();
			}
		}
		
		/// <summary>
		/// After the assert, the dictionary indexer throws KeyNotFoundException for an unknown id.
		/// </summary>
		public Building GetBuilding(string buildingID)
		{
			IxleNor.Debug.Assert(m_buildingsMap.ContainsKey(buildingID),"Collection of [Building] must contain requested object with ID: '" + buildingID + "'");
			return m_buildingsMap[buildingID];
		}

		/// <summary>
		/// Builds a fresh array on every call, so changing it does not affect the map.
		/// </summary>
		public Building[] GetAllBuildings()
		{
			return m_buildingsMap.Values.ToArray();
		}
		
		private readonly Dictionary<string, Building> m_buildingsMap;
		private readonly XMLModel.Catalog m_catalog;
	}
	
}
