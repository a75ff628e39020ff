/*
 * Wraps a stored bait item, exposing its stack count and the species weighting taken from its
 * Baits catalog type.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPBaits : UPBaseItem, IUPCountableItem, IUPEquippableItem
	{
		public UPBaits(JMItem itemRaw) : base(itemRaw)
		{
		}

		public UPBaits(Baits item, int amount) : base(item)
		{
			Amount = amount;
		}

		/// <summary>
		/// A bait built from a catalog entry alone starts with an amount of 1.
		/// </summary>
		public UPBaits(Baits item) : base(item)
		{
			Amount = 1;
		}

		public FishSpeciesProbabilityWeights FishSpeciesProbabilityWeightMult
		{
			get { return ((Baits)BaseItemType).FishSpecies; }
		}
		
		#region IUPCountableItem implementation
		public int Amount {
			get {
				// The amount lives in the nullable ItemRaw.amount. The assert flags a missing
				// value before the cast, which would otherwise throw on null.
				IxleNor.Debug.Assert (ItemRaw.amount != null, "ItemRaw.amount != null");
				return (int)ItemRaw.amount;
			}
			set {
				ItemRaw.amount = value;
			}
		}

		public ICountableInventoryItem CountableType {
			get {
				// The countable type and the species weights both come from casting BaseItemType
				// to Baits, so this wrapper expects a bait catalog item.
				return (Baits)BaseItemType;
			}
		}
		#endregion
		
		public override string ToString ()
		{
			return base.ToString () + "/amount: " + Amount;
		}

	}
}
