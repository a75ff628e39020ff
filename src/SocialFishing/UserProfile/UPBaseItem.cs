/*
 * Wraps entries of a user's inventory, stored as JMItem records, in typed objects that pair each
 * record with its catalog definition. Two static tables map each catalog item class to the
 * matching wrapper. ParseItem uses the first table to rebuild a wrapper around a loaded record,
 * and CreateNewItem uses the second to make a fresh record from a catalog entry. A wrapper keeps
 * all of its state in ItemRaw: the catalog item is looked up again by id on each read, and
 * per-kind values (amount, charge, broken) live as nullable fields of the record.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;

namespace SocialFishing.UserProfile
{
    public class UPBaseItem
    {
        /// <summary>
        /// Keyed by the exact runtime class of the catalog item, so a class not listed here,
        /// including a subclass of a listed one, is not found by the lookup. Each entry wraps the
        /// existing record without changing its fields.
        /// </summary>
        private static readonly Dictionary<Type, Func<JMItem, UPBaseItem>> _itemJMCtors = new Dictionary
            <Type, Func<JMItem, UPBaseItem>>()
        {
            {typeof (Rod), x => new UPRod(x)},
            {typeof (ReelAndLine), x => new UPReelAndLine(x)},
            {typeof (Lure), x => new UPLure(x)},
            {typeof (Baits), x => new UPBaits(x)},
            {typeof (FishFood), x => new UPFishFood(x)},
            {typeof (Transport), x => new UPTransport(x)},
            {typeof (Cloth), x => new UPCloth(x)},
            {typeof (Food), x => new UPFood(x)},
            {typeof (Drink), x => new UPDrink(x)},
            {typeof (FishFinder), x => new UPFishFinder(x)},
            {typeof (Support), x => new UPSupport(x)},
            {typeof (TournamentInvitation), x => new UPTournamentInvitation(x)},
        };

        /// <summary>
        /// Same keys as the table above, but each entry casts to the catalog class and calls the
        /// one-argument constructor, so the new record gets the kind's default: amount 1, full
        /// charge, or not broken; cloth, support and transport get no extra field.
        /// </summary>
        private static readonly Dictionary<Type, Func<BaseInventoryItem, UPBaseItem>> _itemTypeCtors = new Dictionary
            <Type, Func<BaseInventoryItem, UPBaseItem>>()
        {
            {typeof (Rod), x => new UPRod((Rod) x)},
            {typeof (ReelAndLine), x => new UPReelAndLine((ReelAndLine) x)},
            {typeof (Lure), x => new UPLure((Lure) x)},
            {typeof (Baits), x => new UPBaits((Baits) x)},
            {typeof (FishFood), x => new UPFishFood((FishFood) x)},
            {typeof (Transport), x => new UPTransport((Transport) x)},
            {typeof (Cloth), x => new UPCloth((Cloth) x)},
            {typeof (Food), x => new UPFood((Food) x)},
            {typeof (Drink), x => new UPDrink((Drink) x)},
            {typeof (FishFinder), x => new UPFishFinder((FishFinder) x)},
            {typeof (Support), x => new UPSupport((Support) x)},
            {typeof (TournamentInvitation), x => new UPTournamentInvitation((TournamentInvitation) x)},
        };

        /// <summary>
        /// Keeps the given record as is, so amount, charge or broken must already be set in it, or
        /// the subclass getters fail their assertion.
        /// </summary>
        protected UPBaseItem(JMItem itemRaw)
        {
            ItemRaw = itemRaw;
        }

        /// <summary>
        /// Starts from an empty record and writes only the catalog id into it. Because the base
        /// constructor runs first, ItemRaw exists before a subclass constructor calls its Amount,
        /// Charge or Broken setter.
        /// </summary>
        protected UPBaseItem(BaseInventoryItem baseInventoryItem)
        {
            ItemRaw = new JMItem();
            BaseItemType = baseInventoryItem;
        }

        /// <summary>
        /// The record is the wrapper's only stored state; every getter and setter below reads or
        /// writes it.
        /// </summary>
        public JMItem ItemRaw { get; private set; }

        public BaseInventoryItem BaseItemType
        {
            // Not cached: the catalog is asked on each read with the stored id. The setter keeps
            // only value.ID, so the wrapper never holds the catalog object itself.
            get { return CatalogManager.Shared.InventoryManager.GetItem(ItemRaw.id); }
            set { ItemRaw.id = value.ID; }
        }

        public static UPBaseItem ParseItem(JMItem itemRaw)
        {
            UPBaseItem ret = null;

            // The catalog entry for the record's id decides which wrapper is built; for example,
            // an id that resolves to a Lure selects the UPLure entry.
            var item = CatalogManager.Shared.InventoryManager.GetItem(itemRaw.id);
            // The Dictionary indexer throws KeyNotFoundException when the catalog class is missing
            // from the table.
            ret = _itemJMCtors[item.GetType()](itemRaw);

            if (ret != null)
            {
                // Writes item.ID back into the record's id. The record is the caller's own JMItem,
                // not a copy, so later changes through the wrapper modify that object.
                ret.BaseItemType = item;
                return ret;
            }

            return null;
        }

        public static UPBaseItem CreateNewItem(BaseInventoryItem itemType)
        {
            UPBaseItem ret = null;

            // Chooses the constructor by the runtime class of itemType; the resulting wrapper owns
            // a new record of its own.
            ret = _itemTypeCtors[itemType.GetType()](itemType);

            if (ret != null)
            {
                ret.BaseItemType = itemType;
                return ret;
            }

            return null;
        }

        public override string ToString()
        {
            // Subclasses append their per-kind value to this title; for example, a drink with
            // amount 3 prints its title followed by "/amount: 3".
            return BaseItemType.Title;
        }
    }

    public class UPCloth : UPBaseItem
    {
        public UPCloth(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPCloth(Cloth item)
            : base(item)
        {
        }
    }

    public class UPDrink : UPBaseItem, IUPConsumableItem, IUPCountableItem
    {
        public UPDrink(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        /// <summary>
        /// Stores the amount unchecked, so zero or a negative count is kept as given.
        /// </summary>
        public UPDrink(Drink item, int amount)
            : base(item)
        {
            Amount = amount;
        }

        public UPDrink(Drink item)
            : base(item)
        {
            Amount = 1;
        }

        public int Amount
        {
            get
            {
                // Reading Value of a null int? throws InvalidOperationException, so a loaded
                // record without an amount cannot be read here.
                Debug.Assert(ItemRaw.amount != null, "ItemRaw.amount != null");
                return ItemRaw.amount.Value;
            }

            set { ItemRaw.amount = value; }
        }

        public ICountableInventoryItem CountableType
        {
            // The cast throws InvalidCastException if the stored id resolves to a catalog item
            // that is not a Drink.
            get { return (Drink) BaseItemType; }
        }

        public override string ToString()
        {
            return base.ToString() + "/amount: " + Amount;
        }
    }

    public class UPFishFinder : UPBaseItem, IUPChargableItem, IUPEquippableItem
    {
        public UPFishFinder(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPFishFinder(FishFinder item, int charge)
            : base(item)
        {
            Charge = charge;
        }

        public UPFishFinder(FishFinder item)
            : base(item)
        {
            // A new fish finder starts full, at the MaxCharge of its catalog entry.
            Charge = item.MaxCharge;
        }

        public float ProbabilityBonus
        {
            // Comes from the catalog entry's XmlModel, not from the record, so it follows whatever
            // the catalog holds for this id.
            get { return ((FishFinder) BaseItemType).XmlModel.ProbabilityBonus; }
        }

        public override string ToString()
        {
            return base.ToString() + "/charge: " + Charge;
        }

        #region IUPChargableItem implementation

        public int Charge
        {
            get
            {
                Debug.Assert(ItemRaw.charge != null, "ItemRaw.charge != null");
                return ItemRaw.charge.Value;
            }

            // No clamping: the value is stored as given, even above MaxCharge or below zero.
            set { ItemRaw.charge = value; }
        }

        public IChargableInventoryItem ChargableType
        {
            get { return (FishFinder) BaseItemType; }
        }

        #endregion
    }

    public class UPFishFood : UPBaseItem, IUPConsumableItem, IUPCountableItem
    {
        public UPFishFood(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPFishFood(FishFood item, int amount)
            : base(item)
        {
            Amount = amount;
        }

        public UPFishFood(FishFood item)
            : base(item)
        {
            // A new stack holds one unit; the two-argument constructor sets any other count.
            Amount = 1;
        }

        public FishSpeciesProbabilityWeights FishSpeciesProbabilityWeightMult
        {
            // The species weights come from the catalog entry, so every stack of the same food
            // shares them.
            get { return ((FishFood) BaseItemType).AffectedFishSpecies; }
        }

        public int Amount
        {
            get
            {
                Debug.Assert(ItemRaw.amount != null, "ItemRaw.amount != null");
                return ItemRaw.amount.Value;
            }

            set { ItemRaw.amount = value; }
        }

        public ICountableInventoryItem CountableType
        {
            // The cast requires the stored id to resolve to a FishFood; any other class throws
            // InvalidCastException.
            get { return (FishFood) BaseItemType; }
        }

        public override string ToString()
        {
            return base.ToString() + "/amount: " + Amount;
        }
    }

    public class UPFood : UPBaseItem, IUPConsumableItem, IUPCountableItem
    {
        public UPFood(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPFood(Food item, int amount)
            : base(item)
        {
            Amount = amount;
        }

        public UPFood(Food item)
            : base(item)
        {
            // Defaults to a single unit, like the other countable kinds.
            Amount = 1;
        }

        public int Amount
        {
            get
            {
                Debug.Assert(ItemRaw.amount != null, "ItemRaw.amount != null");
                return ItemRaw.amount.Value;
            }

            set { ItemRaw.amount = value; }
        }

        public ICountableInventoryItem CountableType
        {
            get { return (Food) BaseItemType; }
        }

        public override string ToString()
        {
            return base.ToString() + "/amount: " + Amount;
        }
    }

    public class UPLure : UPBaseItem, IUPCountableItem, IUPEquippableItem
    {
        public UPLure(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPLure(Lure item, int amount)
            : base(item)
        {
            Amount = amount;
        }

        public UPLure(Lure item)
            : base(item)
        {
            // A new lure stack holds one unit.
            Amount = 1;
        }

        public FishSpeciesProbabilityWeights FishSpeciesProbabilityWeightMult
        {
            // The weights come from the catalog entry's AffectedFishSpecies, the same source the
            // fish food wrapper uses.
            get { return ((Lure) BaseItemType).AffectedFishSpecies; }
        }

        public int Amount
        {
            // nullable, for we can include an Rod but not set amount
            get
            {
                Debug.Assert(ItemRaw.amount != null, "ItemRaw.amount != null");
                return ItemRaw.amount.Value;
            }

            set { ItemRaw.amount = value; }
        }

        public ICountableInventoryItem CountableType
        {
            get { return (Lure) BaseItemType; }
        }

        public override string ToString()
        {
            return base.ToString() + "/amount: " + Amount;
        }
    }

    public class UPReelAndLine : UPBaseItem, IUPBrokenableItem, IUPEquippableItem
    {
        public UPReelAndLine(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPReelAndLine(ReelAndLine item, bool broken)
            : base(item)
        {
            Broken = broken;
        }

        public UPReelAndLine(ReelAndLine item)
            : base(item)
        {
            // A newly created reel starts unbroken.
            Broken = false;
        }

        public bool Broken
        {
            get
            {
                // A loaded record must carry broken; if it is null, reading Value throws
                // InvalidOperationException.
                Debug.Assert(ItemRaw.broken != null, "ItemRaw.broken != null");
                return ItemRaw.broken.Value;
            }

            set { ItemRaw.broken = value; }
        }

        /// <summary>
        /// Strenght, LineCapacity and Retrive are read-only and taken from the catalog XmlModel;
        /// only Broken is stored per item.
        /// </summary>
        public float Strenght
        {
            get { return ((ReelAndLine) BaseItemType).XmlModel.LineStrength; }
        }

        public float LineCapacity
        {
            get { return ((ReelAndLine) BaseItemType).XmlModel.LineCapacity; }
        }

        public float Retrive
        {
            get { return ((ReelAndLine) BaseItemType).XmlModel.LineRetrieve; }
        }

        public override string ToString()
        {
            return base.ToString() + "/broken: " + Broken;
        }
    }

    public class UPRod : UPBaseItem, IUPBrokenableItem, IUPEquippableItem
    {
        public UPRod(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPRod(Rod item, bool broken)
            : base(item)
        {
            Broken = broken;
        }

        public UPRod(Rod item)
            : base(item)
        {
            // A newly created rod starts unbroken.
            Broken = false;
        }

        public bool Broken
        {
            get
            {
                Debug.Assert(ItemRaw.broken != null, "ItemRaw.broken != null");
                return ItemRaw.broken.Value;
            }

            set { ItemRaw.broken = value; }
        }

        public float Power
        {
            get { return ((Rod) BaseItemType).XmlModel.Power; }
        }

        public float Action
        {
            get { return ((Rod) BaseItemType).XmlModel.Action; }
        }

        /// <summary>
        /// The only virtual stat; Power and Action cannot be overridden.
        /// </summary>
        public virtual float Length
        {
            get { return ((Rod) BaseItemType).XmlModel.Length; }
        }

        public override string ToString()
        {
            return base.ToString() + "/broken: " + Broken;
        }
    }

    /// <summary>
    /// Has no per-kind value: its record holds only the id, and ToString prints the bare title.
    /// </summary>
    public class UPSupport : UPBaseItem
    {
        public UPSupport(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPSupport(Support item)
            : base(item)
        {
        }
    }

    /// <summary>
    /// Counted like food and drink but does not implement IUPConsumableItem.
    /// </summary>
    public class UPTournamentInvitation : UPBaseItem, IUPCountableItem
    {
        public UPTournamentInvitation(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPTournamentInvitation(TournamentInvitation item, int amount)
            : base(item)
        {
            Amount = amount;
        }

        public UPTournamentInvitation(TournamentInvitation item)
            : base(item)
        {
            // Defaults to one invitation.
            Amount = 1;
        }

        public int Amount
        {
            get
            {
                Debug.Assert(ItemRaw.amount != null, "ItemRaw.amount != null");
                return ItemRaw.amount.Value;
            }

            set { ItemRaw.amount = value; }
        }

        public ICountableInventoryItem CountableType
        {
            // The stored id must resolve to a TournamentInvitation, or the cast throws
            // InvalidCastException.
            get { return (TournamentInvitation) BaseItemType; }
        }

        public override string ToString()
        {
            return base.ToString() + "/amount: " + Amount;
        }
    }

    /// <summary>
    /// Like UPCloth and UPSupport, it stores only the catalog id and adds no fields of its own.
    /// </summary>
    public class UPTransport : UPBaseItem
    {
        public UPTransport(JMItem itemRaw)
            : base(itemRaw)
        {
        }

        public UPTransport(Transport item)
            : base(item)
        {
        }
    }
}
