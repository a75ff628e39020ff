/*
 * Carries one records-building competition as public fields: owner id and name, building UID,
 * term, duration in seconds, standings and prizes. Callers fill the fields after using the empty
 * constructor. ToString builds a multi-line debug description from them.
 */
using SocialFishing.UserProfile;
using static SocialFishing.Catalog.RecordsUnlock;
using SocialFishing.Catalog;
using IxleNor;

namespace Minigame
{
    public class Competition
    {
        public string competitionOwnerId;
        public string competitionOwnerName;
        public string recordsBuildingUID;
        public RecordTerm competitionTerm;
        public float competitionDurationSeconds;
        public RecordEntry[] standings;
        public RecordPrize[] prizes;

        public Competition()
        {

        }

        public override string ToString()
        {
            // prizes are left out of this text. Standings are printed through ElementsToString,
            // and the duration is printed as a raw float of seconds.
            return
                string.Format("[Competition] owner:{0} ({1})\nbuildingUID: {2}\nstandings: {3}\nterm: {4}\nduration: {5}",
                              competitionOwnerName,
                              competitionOwnerId,
                              recordsBuildingUID,
                              standings.ElementsToString(),
                              competitionTerm.ToString(),
                              competitionDurationSeconds
                              );
        }
    }
}
