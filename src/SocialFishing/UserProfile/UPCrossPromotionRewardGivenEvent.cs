/*
 * Wraps a cross-promotion reward event, holding the reward amount and the promoted app's name and
 * icon address. The constructor reads the reward through Value, which throws when the reward is
 * missing, so the static check has to pass before an instance is built.
 */
using log4net;
using System;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    public class UPCrossPromotionRewardGivenEvent : UPEvent
    {
        private static ILog LOG = LogManager.GetLogger(typeof(UPCrossPromotionRewardGivenEvent));

        public UPCrossPromotionRewardGivenEvent(JMEvent eventRaw) : base(eventRaw)
        {
            ShinersReward = eventRaw.@params.shinersReward.Value;
            AppName = eventRaw.@params.appName;
            AppIconUrl = eventRaw.@params.appIconUrl;
        }

        /// <summary>
        /// Checks the reward, then the name, then the icon address, and logs and returns false at
        /// the first one missing.
        /// </summary>
        public static bool AreEventParametersCorrect(JMEvent eventRaw)
        {
            if (!eventRaw.@params.shinersReward.HasValue)
            {
                LOG.Error("shinersReward must be set");
                return false;
            }
            if (eventRaw.@params.appName == null)
            {
                LOG.Error("appName must be set");
                return false;
            }
            if (eventRaw.@params.appIconUrl == null)
            {
                LOG.Error("appIconUrl must be set");
                return false;
            }
            return true;
        }

        public Int32 ShinersReward
        {
            get;
            private set;
        }

        public String AppName
        {
            get;
            private set;
        }

        public String AppIconUrl
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // Unlike the other events, this leaves out the base text and shows only the name and
            // reward.
            return string.Format("{0} : {1}", AppName, ShinersReward);
        }
    }
}
