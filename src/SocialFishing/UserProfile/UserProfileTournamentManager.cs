/*
 * Checks and charges a tournament's entry fee against the player's profile, prices and applies a
 * paid speedup of the tournament timer, and hands out prizes and records best places when a
 * tournament ends. Each method that changes stats finds the tournament's record by matching
 * XmlModel.id among Profile.Stats.Tournaments, then asks the UserProfileManager singleton to
 * UpdateProfile. Fee and speedup checks read the Profile property, which must be set before they
 * run. Stat lookups go either through the manager passed to the constructor or through the
 * singleton instance. CompeteTournament relies on CanCompeteTournament passing first, so its own
 * lookup of an invitation item finds one.
 */
using System;
using System.Linq;
using SocialFishing.Catalog;
using IxleNor;

namespace SocialFishing.UserProfile
{
    public class UserProfileTournamentManager
    {
        /// <summary>
        /// Profile whose coins, money and items are read and charged by the fee and speedup
        /// methods; nothing in this class assigns it, so a caller sets it before those calls.
        /// </summary>
        public UPProfile Profile { get; set; }

        /// <summary>
        /// Manager used for the stat lookup in UpdateTournamentlastPlayTime and for the prize
        /// inventory; the other methods reach the singleton instead.
        /// </summary>
        private UserProfileManager m_profileManager;

        public UserProfileTournamentManager(UserProfileManager profileManager)
        {
            this.m_profileManager = profileManager;
        }

        /// <summary>
        /// Picks the branch by the fee's runtime type. Coins or money must be at least the amount,
        /// so a balance of 100 against a fee of 100 passes. An invitation fee needs an inventory
        /// item whose base type ID equals the invitation's ID, and SingleOrDefault throws if more
        /// than one item matches.
        /// </summary>
        public bool CanCompeteTournament(Tournament tournament)
        {
            object entryFeeObject = tournament.EntryFee;

            if (entryFeeObject is EntryFeeCoins)
            {
                return this.Profile.Coins >= (entryFeeObject as EntryFeeCoins).Amount;
            }
            else if (entryFeeObject is EntryFeeMoney)
            {
                return Profile.Money >= (entryFeeObject as EntryFeeMoney).Amount;
            }
            else if (entryFeeObject is EntryFeeInvitation)
            {
                TournamentInvitation invitation = (entryFeeObject as EntryFeeInvitation).Invitation;
                UPBaseItem inventoryInvitation = this.Profile.Items.Objects.SingleOrDefault(item => item.BaseItemType.ID.Equals(invitation.ID));

                if (inventoryInvitation != null)
                    return true;

                return false;
            }

            // Reached only by a fee type that none of the branches above handles, which is
            // reported as unable to compete.
            Debug.Assert(false, "Imposable entry fee");
            return false;
        }

        /// <summary>
        /// Charges the fee and starts the timer only after CanCompeteTournament passes, so a
        /// balance is never reduced below zero here; otherwise returns false without changing
        /// anything.
        /// </summary>
        public bool CompeteTournament(Tournament tournament)
        {
            if (CanCompeteTournament(tournament))
            {
                object entryFeeObject = tournament.EntryFee;

                if (entryFeeObject is EntryFeeCoins)
                {
                    this.Profile.Coins -= (entryFeeObject as EntryFeeCoins).Amount;
                }
                else if (entryFeeObject is EntryFeeMoney)
                {
                    this.Profile.Money -= (entryFeeObject as EntryFeeMoney).Amount;
                }
                else if (entryFeeObject is EntryFeeInvitation)
                {
                    TournamentInvitation invitation = (entryFeeObject as EntryFeeInvitation).Invitation;
                    // Single can expect exactly one match because the check above found it; the
                    // item is taken as a UPTournamentInvitation whose Amount counts the
                    // invitations held.
                    var inventoryInvitation = this.Profile.Items.Objects.Single(item => item.BaseItemType.ID.Equals(invitation.ID)) as UPTournamentInvitation;
                    inventoryInvitation.Amount -= 1;
                    // One invitation is used per entry; when the last is used (Amount 1 becomes 0)
                    // the item leaves the inventory instead of staying with a zero count.
                    if (inventoryInvitation.Amount <= 0)
                    {
                        this.Profile.Items.RemoveObject(inventoryInvitation);
                    }
                }
                else
                {
                    Debug.Assert(false, "Imposable entry fee");
                    return false;
                }

                // Stamps the start time from which the speedup cost and SpeedupTournament measure
                // the tournament period.
                UpdateTournamentlastPlayTime(tournament);

                GameObjectGameSingleton<UserProfileManager>.GetInstance().UpdateProfile(); // profile updated

                return true;
            }

            return false;
        }

        /// <summary>
        /// The cost depends on the time still left: LastTime plus TimePeriod minutes, minus now. A
        /// 60-minute tournament started 45 minutes ago leaves 15 minutes, which is passed with 3f
        /// to UserProfileResourcesHelper to get the money cost.
        /// </summary>
        public int CalculateTournamentSpeedupCost(Tournament tournament)
        {
            UPStatsTournament tournamentStat = GameObjectGameSingleton<UserProfileManager>.GetInstance().
                GetProfile().Profile.Stats.Tournaments.Objects.Single(ts => ts.TournamentDescription.XmlModel.id.Equals(tournament.XmlModel.id));

            TimeSpan tournamentTimeSpan = TimeSpan.FromMinutes(tournament.XmlModel.TimePeriod);
            TimeSpan timeLeftToEndTournament = tournamentStat.LastTime.Add(tournamentTimeSpan) - MainTimer.Now;

            return UserProfileResourcesHelper.GetMoneyToFinishTimedAction(timeLeftToEndTournament, 3f);
        }

        public bool CanSpeedupTournament(Tournament tournament)
        {
            return Profile.Money >= CalculateTournamentSpeedupCost(tournament);
        }

        /// <summary>
        /// The cost is computed again when charging. LastTime then moves back one full period, so
        /// the end time becomes the old start time: started 45 minutes ago with a 60-minute period,
        /// LastTime becomes 105 minutes ago and the end 45 minutes ago.
        /// </summary>
        public bool SpeedupTournament(Tournament tournament)
        {
            if (CanSpeedupTournament(tournament))
            {
                Profile.Money -= CalculateTournamentSpeedupCost(tournament);

                UPStatsTournament tournamentStat = GameObjectGameSingleton<UserProfileManager>.GetInstance().
                    GetProfile().Profile.Stats.Tournaments.Objects.Single(ts => ts.TournamentDescription.XmlModel.id.Equals(tournament.XmlModel.id));

                TimeSpan tournamentTimeSpan = TimeSpan.FromMinutes(tournament.XmlModel.TimePeriod);
                tournamentStat.LastTime = tournamentStat.LastTime.Subtract(tournamentTimeSpan);

                GameObjectGameSingleton<UserProfileManager>.GetInstance().UpdateProfile(); // profile updated

                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the profile on its own, and CompeteTournament saves again after calling it.
        /// </summary>
        private void UpdateTournamentlastPlayTime(Tournament tournament)
        {
            var tournamentStat = m_profileManager.GetProfile().Profile.Stats.Tournaments.Objects.Single(ts => ts.TournamentDescription.XmlModel.id.Equals(tournament.XmlModel.id));
            tournamentStat.LastTime = MainTimer.Now;

            GameObjectGameSingleton<UserProfileManager>.GetInstance().UpdateProfile(); // profile updated
        }

        /// <summary>
        /// Gives the prize for the zero-based place, stores the best place, then saves once;
        /// returns whether a prize was given.
        /// </summary>
        public bool FinishTournamentAtPlace(Tournament tournament, int place)
        {
            bool isPrizeGiven = GivePrizersForTournament(tournament, place);
            RememberBestPlace(tournament, place);
            GameObjectGameSingleton<UserProfileManager>.GetInstance().UpdateProfile(); // profile updated
            return isPrizeGiven;
        }

        private bool GivePrizersForTournament(Tournament tournament, int place)
        {
            var prizes = tournament.Prizes;

            // Places past the end of the prize list get nothing; with three prizes, place 3 (the
            // fourth finisher) returns false.
            if (place >= prizes.Length)
                return false;

            return m_profileManager.Inventory.ReceiveReward(prizes[place]);
        }

        private void RememberBestPlace(Tournament tournament, int place)
        {
            // Stored best places are one-based, so zero-based place 0 is saved as 1; a stored 0 is
            // treated as no result yet.
            place++;
            var tournamentStat = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Stats.Tournaments.Objects.
                Single(ts => ts.TournamentDescription.XmlModel.id.Equals(tournament.XmlModel.id));

            // A smaller number is a better place: a best of 3 is replaced by 2 but kept against 5.
            if (tournamentStat.BestPlace == 0 || tournamentStat.BestPlace > place)
            {
                tournamentStat.BestPlace = place;
            }
        }
    }
}
