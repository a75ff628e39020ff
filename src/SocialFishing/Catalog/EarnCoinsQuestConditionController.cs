/*
 * Adds up coins the player gains toward a quest goal by comparing the profile's coin total on each
 * profile update with the total seen last time. The baseline comes from the profile in the
 * constructor, and the count is capped at the description's Number.
 */
using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using SocialFishing.Quests;

namespace SocialFishing.Catalog
{
	public class EarnCoinsQuestConditionController : BaseCountableQuestConditionController 
	{
		private EarnCoinsQC QuestConditionDescription;
		
		private int m_lastCoinsCount;
		
		#region Constructor
		
		public override void Reset ()
		{
			GameEventsManager.SharedInstance.UserProfileWasUpdated -= UserProfileWasUpdated;
		}
		
		~EarnCoinsQuestConditionController ()
		{
			Reset ();
		}
		
		public EarnCoinsQuestConditionController (EarnCoinsQC questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state, UPProfile userProfile)
		: base (questConditionDescription, conditionReady, conditionUpdated, state)
		{
			QuestConditionDescription = questConditionDescription;
			Init ();
			m_lastCoinsCount	= userProfile.Coins;
		}
		
		public void	Init ()
		{
			GameEventsManager.SharedInstance.UserProfileWasUpdated += UserProfileWasUpdated;
		}
		
		#endregion
		
		
		/// <summary>
		/// Called when [user profile was updated].
		/// </summary>
		/// <param name="userProfile">User profile.</param>
		private void UserProfileWasUpdated(UPProfile userProfile)
		{
			if (IsConditionTrue ()) {
				return;
			}
			// Drops in coins add nothing but still move the baseline; for example going from 100
			// to 90 adds 0, then 90 to 125 adds 35.
			StateNumber	+= Math.Max(userProfile.Coins - m_lastCoinsCount, 0);
			m_lastCoinsCount	= userProfile.Coins;
			// Capping keeps the stored number at the goal; with Number 50 and a count of 65 it is
			// set back to 50 and the condition becomes ready.
			if (StateNumber > QuestConditionDescription.Number) {
				StateNumber	= QuestConditionDescription.Number;
			}
			if (IsConditionTrue ()) {
				ConditionReady ();
			}
		}
		
		public override bool IsConditionTrue ()
		{
			return StateNumber >= QuestConditionDescription.Number;
		}
		
		public override string ToString()
		{
			return QuestConditionDescription + "/" + StateNumber + "/" + IsConditionTrue ();
		}
	}
}
