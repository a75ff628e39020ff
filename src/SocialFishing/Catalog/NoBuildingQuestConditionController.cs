/*
 * Tracks whether the profile is free of a given building type, and the condition holds while none
 * of that type stands on any lake or on the field. The constructor subscribes to
 * GameEventsManager's profile-updated event and then checks the profile it was given, so a profile
 * that already lacks the building satisfies the condition at once. StateNumber works as a flag
 * here: 1 means the building is absent, 0 means it is present. Once the flag reaches 1 further
 * updates are ignored, so building one later does not undo it; Reset unsubscribes and the
 * finalizer calls Reset.
 */
using System;
using SocialFishing.Quests;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;

namespace SocialFishing.Catalog
{
    public class NoBuildingQuestConditionController : BaseQuestConditionController
    {
        /// <summary>
        /// Kept typed as NoBuildingQC so CheckBaseMap can read the building type from Object.
        /// </summary>
        NoBuildingQC QuestConditionDescription;

        public NoBuildingQuestConditionController(NoBuildingQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile) : base(questConditionDescription, conditionReady, conditionUpdated, state)
        {
            QuestConditionDescription = questConditionDescription;

            // Subscribing before the first check means later profile updates are also seen after
            // this initial evaluation.
            this.Init();
          
            this.UserProfileWasUpdated(userProfile);
        }

        public  override void Reset()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
        }

        ~NoBuildingQuestConditionController()
        {
            this.Reset();
        }

        public void Init()
        {
            GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
        }

        private void UserProfileWasUpdated(UPProfile userProfile)
        {
            // A satisfied condition is never re-checked, so it stays true even if the building
            // appears later.
            if (IsConditionTrue()) return;

            // Starts as absent and drops to 0 on the first matching building found.
            Int32 absent = 1;

            foreach (UPLake lake in userProfile.Lakes.Objects)
            {
                if (this.CheckBaseMap(lake))
                {
                    absent = 0;
                    break;
                }
            }

            // The field is only searched when no lake already had the building.
            if (absent == 1 && this.CheckBaseMap(userProfile.Field))
            {
                absent = 0;
            }

            // Written even when 0, so a present building leaves the condition false.
            StateNumber = absent;

            // Because of the early return above, ConditionReady fires only on the update that
            // first turns the flag to 1.
            if (IsConditionTrue())
            {
                ConditionReady();
            }
        }

        /// <summary>
        /// Returns true if any building on the map has the same XmlModel id as the described
        /// building type; an empty building list gives false.
        /// </summary>
        private bool CheckBaseMap(UPBaseMap map)
        {
            foreach (UPBuilding building in map.Buildings.Objects)
            {
                if (building.Type.XmlModel.id.Equals(QuestConditionDescription.Object.XmlModel.id))
                {
                    return true;
                }
            }
            return false;
        }

        public override Boolean IsConditionTrue()
        {
            return StateNumber > 0;
        }

        public override string ToString()
        {
            return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
        }
    }
}
