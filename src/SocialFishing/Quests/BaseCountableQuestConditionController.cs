/*
 * Shared base for quest conditions whose progress is a number kept in a UPQuestConditionState.
 * Subclasses raise the count through StateNumber and call ConditionReady when their own
 * IsConditionTrue holds.
 */
using System;
using IxleNor;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.Quests
{
	public abstract class BaseCountableQuestConditionController : ICountableQuestConditionController {
		
		private Action<IQuestConditionController> m_conditionReady;
		private Action<IQuestConditionController> m_conditionUpdated;
		private ICountableQuestCondition m_questConditionDescription;
		
		protected UPQuestConditionState m_state;
		
		protected BaseCountableQuestConditionController (ICountableQuestCondition questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		{
			m_state = state;
			m_conditionReady = conditionReady;
			m_conditionUpdated = conditionUpdated;
			m_questConditionDescription = questConditionDescription;
		}
		
		protected int StateNumber {
			get { 
				return m_state.Number; 
			}
			// Only a real change is written. The updated callback fires only while the condition
			// is still false, so the step that completes it is reported through ConditionReady
			// alone.
			set { 
				if(m_state.Number != value) {
					m_state.Number = value;
					if(!IsConditionTrue()) {
						m_conditionUpdated(this);								
					}
				}
			}
		}
		
		protected void ConditionReady ()
		{
			Debug.Assert(IsConditionTrue(), "Quest condition can not be set as ready when conditon is false.");
			if(m_conditionReady != null)
				m_conditionReady (this);
		}

		public int GetCount ()
		{
			return m_state.Number;
		}

		public void SkipForMoney ()
		{
			// Writes the target count straight into the state, bypassing StateNumber, so no update
			// callback runs before ready is reported.
			m_state.Number = m_questConditionDescription.GetCount();
			ConditionReady();
		}

		#region IQuestConditionController implementation
		public abstract void Reset();
		public abstract bool IsConditionTrue ();
		#endregion
	}
}
