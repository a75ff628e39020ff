using System;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using IxleNor;


namespace SocialFishing.Quests
{
	/// <summary>
	/// Shared base for every quest goal. It holds the saved state, the goal description and the two
	/// callbacks; subclasses count game events into StateNumber and decide when the goal is met.
	/// </summary>
	public abstract class BaseQuestConditionController : IQuestConditionController 
	{

		/// <summary>
		/// State of a quest condition.
		/// </summary>
		private UPQuestConditionState	m_state;
		
		
		/// <summary>
		/// Condition ready callback.
		/// </summary>
		private Action<IQuestConditionController>	m_conditionReady;

		/// <summary>
		/// Condition updated callback.
		/// </summary>
		private Action<IQuestConditionController>	m_conditionUpdated;

		/// <summary>
		/// The QuestConditionDescription.
		/// </summary>
		private IQuestCondition	m_questConditionDescription;
		
		#region Constructor
		
		public abstract void Reset ();
		
		public abstract bool IsConditionTrue ();
		
		protected BaseQuestConditionController (IQuestCondition	questConditionDescription, Action<IQuestConditionController> conditionReady, Action<IQuestConditionController> conditionUpdated, UPQuestConditionState state)
		{
			m_state			= state;
			m_conditionReady	= conditionReady;
			m_conditionUpdated	= conditionUpdated;
			m_questConditionDescription = questConditionDescription;
		}
		
		#endregion

		/// <summary>
		/// Gets or sets the state number.
		/// </summary>
		/// <value>The state number.</value>
		protected int	StateNumber {
			get {
				return m_state.Number;
			}
			set {
				// Writing the value it already holds does nothing, so repeated writes of the same
				// number raise no callback.
				if (m_state.Number != value) {
					m_state.Number	= value;
					// The update callback fires only while the goal is still unmet. The step that
					// meets it is reported by the subclass through ConditionReady instead.
					if (!IsConditionTrue()) {
						m_conditionUpdated (this);
					}
				}
			}
		}
		
		/// <summary>
		/// Marks the condition as ready.
		/// </summary>
		protected void ConditionReady ()
		{
			// Ready may only be reported once IsConditionTrue holds; subclasses check it right
			// before calling.
			Debug.Assert (IsConditionTrue (), "Quest condition can not be set as ready when conditon is false.");
			if (m_conditionReady != null) {
				m_conditionReady (this);
			}
		}

		/// <summary>
		/// Skip quest condition if player gave x ammount counted in coins
		/// </summary>
		public void SkipForMoney() {
			Debug.Assert(!(m_questConditionDescription is ICountableQuestCondition));
			// Writes the stored number directly, bypassing StateNumber, so no update callback
			// fires. The assert limits this to goals whose description is not countable.
			m_state.Number = 1;
			ConditionReady();
		}
	}
	
}
