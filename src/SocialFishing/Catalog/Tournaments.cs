/*
 * Builds tournament objects from XML records and resolves their links, entry fees and victory
 * conditions into typed objects. TournamentsManager wraps every tournament and indexes it by id in
 * its constructor. A later SetCrossReferences pass fills each tournament's location, unlock
 * conditions, prizes, restricted items, entry fee and victory term, then checks the first three
 * prize places. That pass, and the fee and victory-term constructors, look up other managers on
 * CatalogManager.Shared, so those managers must exist first. Entry fee and victory term are stored
 * as object, so a caller has to test their runtime type.
 */
namespace SocialFishing.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SocialFishing.Catalog.XMLModel;

    using IxleNor;

    /// <summary>
    /// Entry fee paid in coins; Amount is taken as given, with no range check.
    /// </summary>
    public class EntryFeeCoins
    {
        #region Properties

        public EntryFeeCoins(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "EntryFee-Coins: " + Amount;
        }

        #endregion
    }

    /// <summary>
    /// Entry fee paid with a tournament invitation item. The constructor resolves the invitation
    /// link through the inventory manager at once, so it can only be built once that manager
    /// exists.
    /// </summary>
    public class EntryFeeInvitation
    {
        #region Properties

        public EntryFeeInvitation(TournamentEntryFeeInvitationItem invitation)
        {
            this.Invitation = CatalogManager.Shared.InventoryManager.GetTournamentInvitation(invitation.InvitationLink.id);
        }

        public TournamentInvitation Invitation { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "EntryFee-Invitation: " + Invitation;
        }

        #endregion
    }

    /// <summary>
    /// Entry fee paid in money, stored as given.
    /// </summary>
    public class EntryFeeMoney
    {
        #region Properties

        public EntryFeeMoney(int amount)
        {
            Amount = amount;
        }

        public int Amount { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "EntryFee-Money: " + Amount;
        }

        #endregion
    }

    /// <summary>
    /// Represents API to access <see cref="XMLModel.Tournament"/> model
    /// </summary>
    public class Tournament
    {
        /// <summary>
        /// Only stores the XML model; every derived property stays null until SetCrossReferences
        /// runs.
        /// </summary>
        public Tournament(XMLModel.Tournament xmlModel)
        {
            this.XmlModel = xmlModel;
        }

        /// <summary>
        /// Checks prize places 0 to 2 and expects each to grant between one and three rewards. A
        /// place's count is one per non-zero coins, money, reputation or experience value, plus one
        /// per fish species and one per item pack. For example, 100 coins, 5 reputation and one
        /// fish species count as 3 and pass, while adding money makes 4 and trips the assert. Fewer
        /// than three prizes makes Prizes[i] throw IndexOutOfRangeException.
        /// </summary>
        private void Validate()
        {
            for (int i = 0; i < 3; i++)
            {
                Reward reward = this.Prizes[i];
                int rewardCount = 0;
                if (reward.XmlModel.Coins != 0)
                {
                    rewardCount++;
                }

                if (reward.XmlModel.Money != 0)
                {
                    rewardCount++;
                }

                if (reward.XmlModel.Reputation != 0)
                {
                    rewardCount++;
                }

                if (reward.XmlModel.Expirience != 0)
                {
                    rewardCount++;
                }

                // Both arrays are read for their Length, so Reward must supply them non-null.
                FishSpecies[] fishSpecies = reward.FishSpecies;
                ItemsPack[] items = reward.InventoryItems;

                rewardCount += fishSpecies.Length;
                rewardCount += items.Length;

                Debug.Assert(rewardCount <= 3 && rewardCount > 0, "Rewards count for " + this.XmlModel.Name + " at " + i + " place is " + rewardCount);
            }
        }

        #region Properties

        public XMLModel.Tournament XmlModel { get; private set; }

        public FishingLocation FishingLocation { get; private set; }

        public UnlockConditionVariants UnlockConditions { get; private set; }

        /// <summary>
        /// Filled from the XML rewards in document order; Validate reads indices 0 to 2 as the
        /// first three places.
        /// </summary>
        public Reward[] Prizes { get; private set; }

        public BaseInventoryItem[] RestrictedItems { get; private set; }

        public object EntryFee { get; private set; }

        public object VictoryTerm { get; private set; }

        /// <summary>
        /// Tournaments with a TimePeriod above zero count as advanced; zero or negative values do
        /// not.
        /// </summary>
        public bool IsAdvanced
        {
            get
            {
                return this.XmlModel.TimePeriod > 0;
            }
        }
        #endregion


        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // The fishing-locations manager must already be built on CatalogManager.Shared before
            // this lookup runs.
            this.FishingLocation = CatalogManager.Shared.FishingLocationsManager.GetFishingLocation(this.XmlModel.FishingLocationLink.id);
            this.UnlockConditions = new UnlockConditionVariants(this.XmlModel.UnlockConditions.UnlockCondition);
            this.Prizes = Array.ConvertAll(this.XmlModel.Rewards.Reward, item => new Reward(item));
            // A missing restricted-items list becomes an empty array, so ToString and other
            // readers can enumerate RestrictedItems without a null check.
            if (this.XmlModel.RestrictedItems.ItemLink != null)
            {
                this.RestrictedItems = Array.ConvertAll(this.XmlModel.RestrictedItems.ItemLink, item => CatalogManager.Shared.InventoryManager.GetItem(item.id));
            }
            else
            {
                this.RestrictedItems = new BaseInventoryItem[0];
            }

            Debug.Assert(this.XmlModel.EntryFee != null && this.XmlModel.EntryFee.Item != null, "XmlModel.EntryFee != null");
            // The XML choice element's name decides how the boxed Item is read. The casts unbox,
            // so the stored value must be exactly an int for coins and money, or an
            // InvalidCastException follows.
            switch (this.XmlModel.EntryFee.ItemElementName)
            {
                case ItemChoiceType.Coins:
                    this.EntryFee = new EntryFeeCoins((int)this.XmlModel.EntryFee.Item);
                    break;
                case ItemChoiceType.Money:
                    this.EntryFee = new EntryFeeMoney((int)this.XmlModel.EntryFee.Item);
                    break;
                case ItemChoiceType.InvitationItem:
                    this.EntryFee = new EntryFeeInvitation((TournamentEntryFeeInvitationItem)this.XmlModel.EntryFee.Item);
                    break;
                default:
                    // Any choice kind not handled above stops cross-referencing with
                    // ArgumentOutOfRangeException, leaving VictoryTerm unset and Validate not run.
                    throw new ArgumentOutOfRangeException();
            }

            Debug.Assert(this.XmlModel.VictoryTerm != null && this.XmlModel.VictoryTerm.Item != null, "XmlModel.VictoryTerm != null");
            switch (this.XmlModel.VictoryTerm.ItemElementName)
            {
                case ItemChoiceType1.HighestFishSpeciesWeight:
                    this.VictoryTerm = new HighestFishSpeciesWeight((TournamentVictoryTermHighestFishSpeciesWeight)this.XmlModel.VictoryTerm.Item);
                    break;
                case ItemChoiceType1.HighestFishWeight:
                    // The boxed value must be a float here; a boxed int or double would fail to
                    // unbox.
                    this.VictoryTerm = new HighestFishWeight((float)this.XmlModel.VictoryTerm.Item);
                    break;
                case ItemChoiceType1.SpeciesNumber:
                    // The unboxed int widens to float for the SpeciesNumber constructor.
                    this.VictoryTerm = new SpeciesNumber((int)this.XmlModel.VictoryTerm.Item);
                    break;
                case ItemChoiceType1.TotalFishSpeciesesWeight:
                    this.VictoryTerm = new TotalFishSpeciesesWeight((TournamentVictoryTermTotalFishSpeciesesWeight)this.XmlModel.VictoryTerm.Item);
                    break;
                case ItemChoiceType1.TotalFishesWeight:
                    this.VictoryTerm = new TotalFishesWeight((float)this.XmlModel.VictoryTerm.Item);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs last because it reads Prizes, which is filled earlier in this method.
            Validate();
        }

        #region Override

        public override string ToString()
        {
            // Dereferences FishingLocation and enumerates Prizes and RestrictedItems, so it throws
            // if called before SetCrossReferences.
            string result = this.XmlModel.id + "\n\tName: " + this.XmlModel.Name + "\n\tFishingLocation: " + this.FishingLocation.XmlModel.Name
                            + "\n\tTimePeriod: " + this.XmlModel.TimePeriod + "\n\tTimePeriod: " + this.XmlModel.Duration
                            + "\n\tIsAdvanced: " + this.IsAdvanced + "\n\tEntryFee: " + this.EntryFee
                            + "\n\tPlayersNumber: " + this.XmlModel.PlayersNumber + "\n\tDifficulty: " + this.XmlModel.Difficulty
                            + "\n\tVictoryTerm: " + this.VictoryTerm + "\n\tUnlockConditions: " + this.UnlockConditions + "\n\tPrizes:";
            result = this.Prizes.Aggregate(result, (current, item) => current + ("\n\t\t" + item));
            result += "\n\tRestrictedItems:";
            result = this.RestrictedItems.Aggregate(result, (current, item) => current + ("\n\t\t" + item.Title));
            return result;
        }

        #endregion
    }

    /// <summary>Имитация класса Tournaments</summary>
    public class TournamentsManager
    {
        #region Helpers

        private readonly Catalog m_catalog;
        private readonly Dictionary<string, Tournament> m_tournamentsMap;

        #endregion

        #region Initializarion

        public TournamentsManager(Catalog catalog)
        {
            this.m_catalog = catalog;

            // Duplicate tournament ids make ToDictionary throw ArgumentException during
            // construction.
            this.m_tournamentsMap = ContainerHelper.CreateList(Array.ConvertAll(this.m_catalog.TournamentsCatalog.Tournament, item => new Tournament(item))).ToDictionary(item => item.XmlModel.id);
        }

        /// <summary>
        /// Sets the cross references.
        /// </summary>
        public void SetCrossReferences()
        {
            // Must follow the setup of the fishing-location, inventory and fish-species managers,
            // since each tournament resolves its links and fees against them.
            foreach (Tournament tournament in this.GetAllTournaments())
            {
                tournament.SetCrossReferences();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the tournament by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public Tournament GetTournament(string id)
        {
            Debug.Assert(this.m_tournamentsMap.ContainsKey(id), "Collection of [Tournament] must contain requested object with ID: '" + id + "'");
            // Past the assert, an unknown id throws KeyNotFoundException from the indexer.
            return this.m_tournamentsMap[id];
        }

        public Tournament[] GetAllTournaments()
        {
            return this.m_tournamentsMap.Values.ToArray();
        }

        /// <summary>
        /// Filters on IsAdvanced: passing true returns only tournaments whose TimePeriod is above
        /// zero, and false returns the rest.
        /// </summary>
        public Tournament[] GetAllTournaments(bool advancedFlag)
        {
            return Array.FindAll(this.m_tournamentsMap.Values.ToArray(), tournament => tournament.IsAdvanced == advancedFlag);
        }
        #endregion
    }

    /// <summary>
    /// Victory term naming a fish species and a weight. The species is resolved when the term is
    /// built, so the fish-species manager must already exist.
    /// </summary>
    public class HighestFishSpeciesWeight
    {
        #region Properties

        public HighestFishSpeciesWeight(TournamentVictoryTermHighestFishSpeciesWeight term)
        {
            Weight = term.Weight;
            FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(term.FishSpeciesLink.id);
        }

        public FishSpecies FishSpecies { get; private set; }

        public float Weight { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "HighestFishSpeciesWeight: " + FishSpecies + "/" + Weight;
        }

        #endregion
    }

    /// <summary>
    /// Victory term holding only a weight, stored as given.
    /// </summary>
    public class HighestFishWeight
    {
        #region Properties

        public HighestFishWeight(float weight)
        {
            Weight = weight;
        }

        public float Weight { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "HighestFishWeight: " + Weight;
        }

        #endregion
    }

    /// <summary>
    /// Victory term holding a species count; the value is kept as a float even though Tournament
    /// passes it an int.
    /// </summary>
    public class SpeciesNumber
    {
        #region Properties

        public SpeciesNumber(float number)
        {
            Number = number;
        }

        public float Number { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "SpeciesNumber: " + Number;
        }

        #endregion
    }

    /// <summary>
    /// Victory term naming a fish species and a total weight, with the species resolved through the
    /// fish-species manager when the term is constructed.
    /// </summary>
    public class TotalFishSpeciesesWeight
    {
        #region Properties

        public TotalFishSpeciesesWeight(TournamentVictoryTermTotalFishSpeciesesWeight term)
        {
            Weight = term.Weight;
            FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(term.FishSpeciesLink.id);
        }

        public FishSpecies FishSpecies { get; private set; }

        public float Weight { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "TotalFishSpeciesesWeight: " + FishSpecies + "/" + Weight;
        }

        #endregion
    }

    /// <summary>
    /// Victory term holding only a total weight.
    /// </summary>
    public class TotalFishesWeight
    {
        #region Properties

        public TotalFishesWeight(float weight)
        {
            Weight = weight;
        }

        public float Weight { get; private set; }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return "TotalFishesWeight: " + Weight;
        }

        #endregion
    }
}
