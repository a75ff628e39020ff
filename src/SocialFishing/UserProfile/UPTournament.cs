/*
 * Wraps the profile's tournament JSON records in objects whose properties read and write the
 * underlying raw model directly. Each wrapper keeps its raw object and exposes it, so changes made
 * through the wrapper land in the same JSON data. Start and end times go through UPCachedDateTime
 * instances built from delegates over the raw fields. Catalog tournaments are looked up by id from
 * CatalogManager on each access.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPLastTournament
    {

    	private UPCachedDateTime m_cachedEndTime;

        public JMLastTournament LastTournamentRaw {get; private set;}

		/// <summary>
		/// The cache's delegates capture this and read LastTournamentRaw only when they are called,
		/// so the derived constructors can assign it after this() has run.
		/// </summary>
		protected UPLastTournament()
        {
            m_cachedEndTime = new UPCachedDateTime(
				() => {return LastTournamentRaw.end_time;}
                ,x => {LastTournamentRaw.end_time = x;}
                ,"LastTournamentRaw.end_time"
                ,System.DateTime.MinValue);
        }

        
        public UPLastTournament(Tournament tournament, DateTime endTime): this()
        {
            LastTournamentRaw = new JMLastTournament(tournament.XmlModel.id);

            // Set only after LastTournamentRaw is assigned, because the setter delegate writes
            // into that object.
            EndTime = endTime;
        }
        public UPLastTournament(JMLastTournament lastTournamentRaw): this()
        {
            LastTournamentRaw = lastTournamentRaw;

        }

        /// <summary>
        /// Looked up by id in the catalog on every read; the result is not stored here.
        /// </summary>
        public Tournament Tournament {get {return CatalogManager.Shared.TournamentsManager.GetTournament(LastTournamentRaw.id);}}
        public DateTime EndTime {get {return m_cachedEndTime.Value;} set {m_cachedEndTime.Value = value;}}
    }

    public class UPTournament
    {
        public UPTournament(Tournament tournament ,System.DateTime startTime)
        {
            TournamentRaw = new JMTournament(tournament.XmlModel.id);

            // Init reads TournamentRaw, so it must follow the assignment, and StartTime can only
            // be set once Init has created m_cachedStartTime.
            Init();

            StartTime = startTime;
        }

        /// <summary>
        /// Leaves StartTime to whatever start_time the raw record already holds.
        /// </summary>
        public UPTournament(JMTournament tournamentRaw)
        {
            TournamentRaw = tournamentRaw;

            Init();
        }

        private void Init()
        {
            State = new UPTournamentState(TournamentRaw.state);

            // The wrapper list is new, but each UPTournamentBot wraps the same JMTournamentBot
            // object held in TournamentRaw.bots; the last two lambdas map a wrapper to its raw
            // object and to its user_id key.
            Bots = new UPIdentifiedCollection<UPTournamentBot, JMTournamentBot, string>
            (
                new System.Collections.Generic.List<UPTournamentBot>(
                    TournamentRaw.bots.ConvertAll<UPTournamentBot>(x => new UPTournamentBot(x))),
                    TournamentRaw.bots,
                    x => x.TournamentBotRaw,
                    x => x.TournamentBotRaw.user_id
            );

            m_cachedStartTime = new UPCachedDateTime(
                () => {return TournamentRaw.start_time;}
                ,x => {TournamentRaw.start_time = x;}
                ,"TournamentRaw.start_time"
                ,System.DateTime.MinValue);
        }


        private UPCachedDateTime m_cachedStartTime;
       
        public JMTournament TournamentRaw {get; private set;}

        public Tournament Tournament {get {return CatalogManager.Shared.TournamentsManager.GetTournament(TournamentRaw.id);}}
        public DateTime StartTime {get {return m_cachedStartTime.Value;} set {m_cachedStartTime.Value = value;}}
        public UPTournamentState State {get; private set;}
        public UPIdentifiedCollection<UPTournamentBot, JMTournamentBot, string> Bots {get; private set;}
    }

    public class UPTournamentBot
    {
        public UPTournamentBot(string userId, string name)
        {
            // State wraps TournamentBotRaw.state itself, so updates made through State reach the
            // raw bot's record.
            TournamentBotRaw = new JMTournamentBot()
            {
                name = name,
                user_id = userId,
            };

            State = new UPTournamentState(TournamentBotRaw.state);
        }


        public UPTournamentBot(JMTournamentBot tournamentBotRaw)
        {
            TournamentBotRaw = tournamentBotRaw;

            State = new UPTournamentState(TournamentBotRaw.state);
        }

        public JMTournamentBot TournamentBotRaw {get; private set;}
        public string UserId {get{return TournamentBotRaw.user_id;} set{TournamentBotRaw.user_id = value;}}
        public string Name {get {return TournamentBotRaw.name;} set{TournamentBotRaw.name = value;}}
        public UPTournamentState State {get; private set;}
    }

    public class UPTournamentState
    {
        public UPTournamentState()
        {
            // Starts from a newly created raw state, whereas the other constructor shares the
            // caller's object.
            TournamentStateRaw = new JMTournamentState();
        }
        public UPTournamentState(JMTournamentState tournamentStateRaw)
        {
            TournamentStateRaw = tournamentStateRaw;
        }

        public JMTournamentState TournamentStateRaw {get; private set;}
        /// <summary>
        /// Each property reads and writes the raw field directly, with no separate copy kept here.
        /// </summary>
        public float HighestWeight {get {return TournamentStateRaw.highest_weight;} set{TournamentStateRaw.highest_weight = value;}}
        public float TotalWeight {get{return TournamentStateRaw.total_weight;} set{TournamentStateRaw.total_weight = value;}}
        public int SpeciesNumber {get{return TournamentStateRaw.species_number;} set{TournamentStateRaw.species_number = value;}}
    }
}
