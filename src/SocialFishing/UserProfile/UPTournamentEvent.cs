/*
 * Turns a tournament event's pair list into an array of user profile ids, taking the first element
 * of each pair in list order.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;


namespace SocialFishing.UserProfile
{
    public class UPTournamentEvent : UPEvent
    {
        public UPTournamentEvent(JMEvent eventRaw) : base(eventRaw)
        {
            // A missing or empty list yields an empty array, so UserProfileIDs is never null and
            // ToString can read Length.
            if ((eventRaw.@params.dictionary == null) || (eventRaw.@params.dictionary.Count == 0))
            {
                UserProfileIDs = new String[] { };
            }
            else
            {
                UserProfileIDs = eventRaw.@params.dictionary.ConvertAll<String>((input) => input.First).ToArray();
            }
        }

        public String[] UserProfileIDs
        {
            get ;
            private set ;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + UserProfileIDs.Length;
        }
    }
 }
