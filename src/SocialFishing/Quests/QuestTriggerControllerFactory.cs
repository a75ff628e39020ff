/*
 * Maps a quest trigger description object to the matching controller by its exact runtime type. It
 * hands over the callback and, for the controllers that check the profile, the user profile.
 * Controllers built here subscribe to their events during construction. Profile-based ones may
 * call the callback before this method returns.
 */
using System;
using SocialFishing.Catalog;
namespace SocialFishing.Quests
{
    public class QuestTriggerControllerFactory
    {
        /// <summary>
        /// Holds no state; the factory method is static, so no instance is needed to call it.
        /// </summary>
        public QuestTriggerControllerFactory()
        {
        }
        /// <summary>
        /// triggerDescription must not be null, since GetType is called on it and would throw a
        /// NullReferenceException. userProfile is passed only to the branches that take it; for the
        /// other descriptions its value is not used.
        /// </summary>
        public static IQuestTriggerController CreateQuestTriggerController(Action<IQuestTriggerController> triggerReady, object triggerDescription, UserProfile.UPProfile userProfile)
        {
            // Stays null when no branch matches, and is returned that way.
            IQuestTriggerController triggerController = null;

            // GetType equality is exact, so a subclass of a description type matches no branch.
            // Because the branches cannot overlap, their order does not change the result.
            if (triggerDescription.GetType() == typeof(CompletedQuestQT))
                triggerController = new QuestCompletedQuestTriggerController(triggerReady, (CompletedQuestQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(LevelQT))
                triggerController = new LevelQuestTriggerController(triggerReady, (LevelQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(InventoryQT))
                triggerController = new InventoryQuestTriggerController(triggerReady, (InventoryQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(NeighboursCountQT))
                triggerController = new NeighboursCountQuestTriggerController(triggerReady, (NeighboursCountQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(ClientTypeAppearQT))
                triggerController = new ClientTypeAppearQuestTriggerController(triggerReady, (ClientTypeAppearQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(SomethingBrokenQT))
                triggerController = new SomethingBrokenQuestTriggerController(triggerReady, (SomethingBrokenQT)triggerDescription, userProfile);
            else if (triggerDescription.GetType() == typeof(CountryMapOpenedQT))
                triggerController = new CountryMapOpenedQuestTriggerController(triggerReady, (CountryMapOpenedQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(SiteViewOpenedQT))
                triggerController = new SiteViewOpenedQuestTriggerController(triggerReady, (SiteViewOpenedQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(WorldMapOpenedQT))
                triggerController = new WorldMapOpenedQuestTriggerController(triggerReady, (WorldMapOpenedQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(LootCaughtQT))
                triggerController = new LootCaughtQuestTriggerController(triggerReady, (LootCaughtQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(MonsterCaughtQT))
                triggerController = new MonsterCaughtQuestTriggerController(triggerReady, (MonsterCaughtQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(TrophyCaughtQT))
                triggerController = new TrophyCaughtQuestTriggerController(triggerReady, (TrophyCaughtQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(NeighborVisitedQT))
                triggerController = new NeighborVisitedQuestTriggerController(triggerReady, (NeighborVisitedQT) triggerDescription);
            else if (triggerDescription.GetType() == typeof(FirstSponsorAppearsQT))
                triggerController = new FirstSponsorAppearsQuestTriggerController(triggerReady, (FirstSponsorAppearsQT) triggerDescription, userProfile);
            else
                IxleNor.Debug.Assert(false, "Unexpected Quest Trigger Type " + triggerDescription.GetType());
            // For an unmatched type, IxleNor.Debug.Assert is called with false and null reaches
            // the caller here.
            return triggerController;
        }
    }
}
