/*
 * Latches true once the profile level reaches the level in the description, and reports it once.
 * The constructor checks the given profile straight away, so a level reached earlier fires during
 * construction.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{	   
    public class LevelQuestTriggerController : BaseQuestTriggerController<LevelQT>
    {
        public LevelQuestTriggerController(Action<SocialFishing.Quests.IQuestTriggerController> triggerReady, LevelQT questTriggerDescription, UPProfile userProfile)
            : base(triggerReady, questTriggerDescription)
        {
            UserProfileWasUpdated(userProfile);
        }
        public override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }
        ~LevelQuestTriggerController()
        {
            Reset();
        }
        protected override void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }
        void UserProfileWasUpdated(UserProfile.UPProfile userProfile)
        {
            if (IsConditionTrue())
                return;
            // The comparison is inclusive: a required level of 5 is met by a profile at level 5 or
            // above. A lower level leaves the flag false until a later update.
            if (userProfile.Level >= QuestTriggerDescription.Level)
                m_state = true;
            if (IsConditionTrue())
                TriggerReady();
        }
    }
}
