/*
 * Counts served clients and is satisfied once the count reaches the description's Number. A null
 * Object accepts any client type; otherwise the served client must have the same XmlModel id. The
 * reward passed with the event does not affect progress.
 */
using System;
using SocialFishing.Catalog;

namespace SocialFishing.Quests
{
	public class ServeClientsQuestConditionController : BaseCountableQuestConditionController
	{
		SocialFishing.Catalog.ServeClientsQC QuestConditionDescription;


		public ServeClientsQuestConditionController(SocialFishing.Catalog.ServeClientsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UserProfile.JSONModel.UPQuestConditionState state) : base(questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			this.Init();
		}

		public override void Reset ()
		{
			GameEventsManager.SharedInstance.ClientWasServed -= ClientWasServed;
		}

		~ServeClientsQuestConditionController()
		{
			this.Reset();
		}

		public void Init()
		{
			GameEventsManager.SharedInstance.ClientWasServed += ClientWasServed;
		}

		private void ClientWasServed(ClientType client, Reward reward)
		{
			// Serving more clients after the target is reached changes nothing.
			if (IsConditionTrue()) return;

            // A non-matching client type adds nothing to the count.
            if (QuestConditionDescription.Object == null || QuestConditionDescription.Object.XmlModel.id.Equals(client.XmlModel.id))
            {
                StateNumber += 1;
            }

			// ConditionReady fires on the serve that brings StateNumber up to Number.
			if (IsConditionTrue()) 
			{
				ConditionReady();
			}
		}

		public override Boolean IsConditionTrue()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}

		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue();
		}
	}
}
