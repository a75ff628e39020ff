/*
 * Turns a raw server event into a promo action. The constructor copies the action's text, title,
 * image link and target link as given, and converts the two time strings into nullable dates
 * through the shared string converter. ToString appends the title and both times to the base event
 * text, and a null time prints as nothing between its slashes.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// A promo action taken from the event parameters. Start and end times are null when the
    /// server leaves them out or empty.
    /// </summary>
    public class UPPromoEvent : UPEvent
    {
        public UPPromoEvent(JMEvent eventRaw) : base(eventRaw)
        {
            Text = eventRaw.@params.action_description;
            Title = eventRaw.@params.action_title;
            ImageUrl = eventRaw.@params.action_image_url;
            Url = eventRaw.@params.action_url;
            StartTime = ParseTime(eventRaw.@params.action_start_time);
            EndTime = ParseTime(eventRaw.@params.action_end_time);
        }

        private static DateTime? ParseTime(string time)
        {
            // This check comes first so that the shared converter is only ever called with a
            // non-empty string.
            if (string.IsNullOrEmpty(time))
                return null;
            return StringConverter.GetInstance().String2DateTime(time);
        }

        public String Text { get; private set; }

        public String Title { get; private set; }

        public String ImageUrl { get; private set; }

        public String Url { get; private set; }

        public DateTime? StartTime { get; private set; }

        public DateTime? EndTime { get; private set; }

        public override string ToString()
        {
            // An event with neither time ends in two bare slashes, for example "base/Title//".
            return base.ToString() + "/" + Title + "/" + StartTime + "/" + EndTime;
        }
    }
}
