/*
 * Supplies a shop or inventory cell for a building. Name, image, cost and unlock conditions are
 * read straight from the wrapped Building and its XmlModel. The text parameters are built from the
 * building's abilities: GetParams walks the ability list in order, checks each entry's runtime
 * type and hands it to the matching GetParamsForAbility overload. Each overload turns one ability
 * into a single translated line, and the lines are joined in ability order. No details list or
 * prepared texture is given, and the caviar and broken markers stay off.
 */
using System.Collections.Generic;
using iGUI;
using SocialFishing.Catalog;
using Asset = SocialFishing.Catalog.XMLModel.Asset;
using UnityEngine;
using IxleNor;

namespace SocialFishing.ShopAndInventory
{
	public class BuildingDataProvider : IItemCellDataProvider
	{
		/// <summary>
		/// Building whose catalog data backs every answer; it is set once in the constructor and
		/// never replaced.
		/// </summary>
		private Building m_building;
		
		public BuildingDataProvider(Building building)
		{
			m_building = building;
		}

		/// <summary>
		/// Fills the bait-generation text with the amount, the generated bait's title and the
		/// formatted collection period. The (int) cast drops any fraction, so 2.7 shows as 2.
		/// </summary>
		private ItemParameterGUI[] GetParamsForAbility(BaitGeneration ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_BAIT_GENERATION",
				(int) ability.Amount,
				ability.GeneratedBaits.Title,
				ShopAndInventoryHelper.GetCollectionPeriodString(ability.CollectionPeriod)
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text) };
		}

		/// <summary>
		/// Same pattern for coin income, but the single entry is tagged with the Coins currency,
		/// unlike the untagged bait line.
		/// </summary>
		private ItemParameterGUI[] GetParamsForAbility(CoinsIncome ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_COINS_INCOME",
				(int) ability.IncomeAmount,
				ShopAndInventoryHelper.GetCollectionPeriodString(ability.CollectionPeriod)
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text, Currency.Coins) };
		}

		private ItemParameterGUI[] GetParamsForAbility(FishBreedingUnlock ability)
		{
			string text = null;
			// The flags are checked in a fixed order and the first true one wins, so an unlock
			// that allows both storing and breeding gets only the storing text.
			if (ability.AllowToStore)
			{
				text = Localization.Translate(
					"IDS_ITEM_DESC_BUILDING_BREEDING_UNLOCK_1"
					);
			}
			else if(ability.AllowToBreed)
			{
				text = Localization.Translate(
					"IDS_ITEM_DESC_BUILDING_BREEDING_UNLOCK_2"
					);
			}
			else if(ability.AllowToRemove)
			{
				text = Localization.Translate(
					"IDS_ITEM_DESC_BUILDING_BREEDING_UNLOCK_3"
					);
			}
			
			// If no flag is set, text is still null here; the assert reports the ability, and the
			// returned entry is built from that null.
			IxleNor.Debug.Assert(text != null, "Unhandled fish breeding ability", "ability: {0}", ability);
			return new ItemParameterGUI[] { new ItemParameterGUI(text) };
		}

		private ItemParameterGUI[] GetParamsForAbility(LootCollectionUnlock ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_LOOT_UNLOCK"
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text) };
		}

		/// <summary>
		/// The bonus value fills the text, and the entry carries no currency tag, unlike the energy
		/// bonus below.
		/// </summary>
		private ItemParameterGUI[] GetParamsForAbility(MaximumClientsBonus ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_MAX_CLIENTS_BONUS",
				ability.Value
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text) };
		}

		/// <summary>
		/// Tagged with the Energy currency.
		/// </summary>
		private ItemParameterGUI[] GetParamsForAbility(MaximumEnergyBonus ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_MAX_ENERGY_BONUS",
				ability.Value
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text, Currency.Energy) };
		}

		private ItemParameterGUI[] GetParamsForAbility(RecordsUnlock ability)
		{
			string text = Localization.Translate(
				"IDS_ITEM_DESC_BUILDING_RECORDS_UNLOCK"
				);

			return new ItemParameterGUI[] { new ItemParameterGUI(text) };
		}

		public string GetName()
		{
			return m_building.XmlModel.Name;
		}

		public ItemParameterGUI[] GetParams()
		{
			List<ItemParameterGUI> result = new List<ItemParameterGUI>();

			// Abilities are iterated as plain objects, so the type tests below decide which
			// overload runs. Each overload adds one entry.
			foreach (object ability in m_building.Abilities)
			{
				// The `as` cast after a matching `is` cannot yield null. A new ability type needs
				// both an overload and a branch here.
				if (ability is BaitGeneration)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as BaitGeneration));
				}
				else if (ability is CoinsIncome)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as CoinsIncome));
				}
				else if (ability is FishBreedingUnlock)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as FishBreedingUnlock));
				}
				else if (ability is LootCollectionUnlock)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as LootCollectionUnlock));
				}
				else if (ability is MaximumClientsBonus)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as MaximumClientsBonus));
				}
				else if (ability is MaximumEnergyBonus)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as MaximumEnergyBonus));
				}
				else if (ability is RecordsUnlock)
				{
					ContainerHelper.AddRange(result, GetParamsForAbility(ability as RecordsUnlock));
				}
				else
				{
					// An unknown ability type is reported with its runtime type and adds nothing
					// to the result.
					IxleNor.Debug.Assert(false, "Unhandled ability", "ability:{0}, {1}", ability.GetType(), ability);
				}
			}

			// A building with no abilities yields an empty array, not null.
			return result.ToArray();
		}

		public ItemParameterGUI[] GetDetails()
		{
			return null;
		}

		public void GetCost(out int amount, out Currency currency)
		{
			// The shared helper fills both the amount and the currency from the catalog price.
			ShopAndInventoryHelper.ExtractCost(m_building.XmlModel.Cost, out amount, out currency);
		}

		public UnlockConditionVariants GetUnlockConditions()
		{
			return m_building.UnlockConditionVariants;
		}

		public Asset GetImageAsset()
		{
			return m_building.XmlModel.Image;
		}

		public Texture2D GetImageTexture()
		{
			return null;
		}

		public bool DisplayCaviar()
		{
			return false;
		}

		public bool DisplayBroken()
		{
			return false;
		}
	} // class BuildingDataProvider
}
