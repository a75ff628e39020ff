/*
 * Evaluates a catalog unlock condition against a user profile and records how far the player has
 * got on each term. UnlockConditionCheckingResult walks the condition's terms, builds one term
 * object per recognised type and ANDs their results. Level and neighbour counts derive from
 * UCNativeTerm, while sponsor, quest and item terms split their catalog objects through
 * UCObjectBasedTermHelper into owned and still-missing lists. UnlockConditionChecker is the entry
 * point and examines only the first condition variant.
 */
using System;
using System.Collections.Generic;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using IxleNor;

namespace SocialFishing
{
	public interface IUCTerm
	{
		UCTermType Type{ get; }
		bool Result { get; }
	}

	/// <summary>
	/// Progress as a count pair; object-based terms report the total number of objects as
	/// RequiredValue and the owned ones as CurrentValue.
	/// </summary>
	internal interface IUCCountableTerm
	{
		int RequiredValue { get; }

		int CurrentValue { get; }
	}

	public abstract class UCNativeTerm : IUCCountableTerm, IUCTerm
	{
		public UCNativeTerm(int requiredValue, int currentValue)
		{
			RequiredValue = requiredValue;
			// Clamps progress so it never exceeds the requirement: required 10 with level 15
			// stores 10, while level 7 stores 7 and leaves Result false.
			CurrentValue = currentValue > requiredValue ? requiredValue : currentValue;
		}

		public abstract UCTermType Type{ get; }

		public bool Result { 
			get {
				return CurrentValue >= RequiredValue;
			}
		}

		public int RequiredValue{ get; protected set; }

		public int CurrentValue{ get; protected set; }
	}

	internal interface IUCObjectBasedTerm
	{
		UCTermType Type { get; }
		bool Result { get; }
		int RequiredValue { get; }
		int CurrentValue { get; }
		object[] RequiredObjects { get; }
		object[] CurrentObjects { get; }
	}

	public class UCObjectBasedTermHelper<TObject>
	{
		/// <summary>
		/// Partitions the condition objects once, by the ownership check: owned ones go to
		/// m_currentObjects and the rest to m_requiredObjects, so m_requiredObjects means still
		/// missing rather than all required. Three sponsors with one owned gives two missing and
		/// one current. Later profile changes are not reflected, since nothing repartitions.
		/// </summary>
		public UCObjectBasedTermHelper(TObject[] conditionObjects, Func<TObject, bool> objectOwnershipChecker)
		{
			m_requiredObjects = new List<TObject>();
			m_currentObjects = new List<TObject>();
			foreach (var conditionObject in conditionObjects) 
			{
				if(objectOwnershipChecker(conditionObject))
					m_currentObjects.Add(conditionObject);
				else
					m_requiredObjects.Add(conditionObject);
			}
		}

		public List<TObject> m_requiredObjects; 

		public List<TObject> m_currentObjects; 
	}

	internal class UCTermLevel : UCNativeTerm
	{
		public UCTermLevel(int requiredValue, UPProfile profile)
			: base(requiredValue, profile.Level)
		{
		}

		public override UCTermType Type
		{
			get
			{
				return UCTermType.UCTT_LEVEL;
			}
		}
	} 

	internal class UCTermNeighboursNumber : UCNativeTerm
	{
		public UCTermNeighboursNumber(int requiredValue, UPProfile profile)
			: base(requiredValue, profile.Friends.Objects.Length) 
		{ 
		}

		public override UCTermType Type
		{
			get
			{
				return UCTermType.UCTT_NEIGHBOURSNUMBER;
			}
		}
	}

	internal class UCTermSponsors : IUCObjectBasedTerm, IUCCountableTerm, IUCTerm
	{
		private readonly UCObjectBasedTermHelper<Sponsor> m_helper;

		public UCTermSponsors(Sponsor[] sponsors, UPProfile profile)
		{
			// A sponsor counts as owned when its catalog id is present in the profile's sponsors.
			m_helper = new UCObjectBasedTermHelper<Sponsor> (sponsors, sponsor => profile.Sponsors.IsObjectExists(sponsor.XmlModel.id) );
		}

		public UCTermType Type
		{
			get { 
				return UCTermType.UCTT_SPONSORS;
			}
		}

		public bool Result
		{ 
			get 
			{ 
				// Met only when nothing is missing; an empty sponsor list therefore counts as met,
				// with a RequiredValue of 0.
				return m_helper.m_requiredObjects.Count == 0; 
			}
		}

		public int RequiredValue
		{ 
			get 
			{ 
				// Owned plus missing is the total in the condition: with 3 sponsors and 1 owned
				// this is 3, while CurrentValue is 1.
				return m_helper.m_requiredObjects.Count + m_helper.m_currentObjects.Count; 
			} 
		}

		public int CurrentValue
		{ 
			get 
			{ 
				return m_helper.m_currentObjects.Count; 
			} 
		}

		public object[] RequiredObjects
		{
			get
			{
				// ToArray builds a new Sponsor[] on each call, which array covariance lets it
				// return as object[].
				return m_helper.m_requiredObjects.ToArray (); 
			}
		}

		public object[] CurrentObjects
		{
			get
			{
				return m_helper.m_currentObjects.ToArray (); 
			}
		}

		public Sponsor[] RequiredSponsors{
			get{ 
				// The cast back succeeds because the underlying array really is a Sponsor[]; each
				// access copies the list again.
				return (Sponsor[])RequiredObjects;
			}
		}

		public Sponsor[] CurrentSponsors{
			get{ 
				return (Sponsor[])CurrentObjects;
			}
		}
	}

	internal class UCTermQuests : IUCObjectBasedTerm, IUCCountableTerm, IUCTerm
	{
		private readonly UCObjectBasedTermHelper<Quest> m_helper;

		public UCTermQuests(Quest[] quests, UPProfile profile)
		{
			// A quest counts as done when its id is in the profile's completed quests.
			m_helper = new UCObjectBasedTermHelper<Quest> (quests, quest => profile.QuestsCompleted.IsObjectExists(quest.XmlModel.id));
		}

		public UCTermType Type
		{
			get { 
				return UCTermType.UCTT_QUEST;
			}
		}

		public bool Result
		{ 
			get 
			{ 
				return m_helper.m_requiredObjects.Count == 0; 
			}
		}

		public int RequiredValue
		{ 
			get 
			{ 
				return m_helper.m_requiredObjects.Count + m_helper.m_currentObjects.Count; 
			} 
		}

		public int CurrentValue
		{ 
			get 
			{ 
				return m_helper.m_currentObjects.Count; 
			} 
		}

		public object[] RequiredObjects
		{
			get
			{
				return m_helper.m_requiredObjects.ToArray (); 
			}
		}

		public object[] CurrentObjects
		{
			get
			{
				return m_helper.m_currentObjects.ToArray (); 
			}
		}

		public Quest[] RequiredQuests{
			get{ 
				return (Quest[])RequiredObjects;
			}
		}

		public Quest[] CurrentQuests{
			get{ 
				return (Quest[])CurrentObjects;
			}
		}
	}

	internal class UCTermItems : IUCObjectBasedTerm, IUCCountableTerm, IUCTerm
	{
		public UCTermItems(BaseInventoryItem[] items, UPProfile profile)
		{
			// An item counts as owned when any profile item's BaseItemType has the same ID; only
			// existence is checked, so a single copy meets it.
			m_helper = new UCObjectBasedTermHelper<BaseInventoryItem> (items, itemType => Array.Find(profile.Items.Objects, item => item.BaseItemType.ID.Equals(itemType.ID)) != null);
		}

		public UCTermType Type
		{
			get { 
				return UCTermType.UCTT_ITEMS;
			}
		}

		public bool Result
		{ 
			get 
			{ 
				return m_helper.m_requiredObjects.Count == 0; 
			}
		}

		public int RequiredValue
		{ 
			get 
			{ 
				return m_helper.m_requiredObjects.Count + m_helper.m_currentObjects.Count; 
			} 
		}

		public int CurrentValue
		{ 
			get 
			{ 
				return m_helper.m_currentObjects.Count; 
			} 
		}

		public object[] RequiredObjects
		{
			get
			{
				return m_helper.m_requiredObjects.ToArray (); 
			}
		}

		public object[] CurrentObjects
		{
			get
			{
				return m_helper.m_currentObjects.ToArray (); 
			}
		}

		public BaseInventoryItem[] RequiredItems{
			get{ 
				return (BaseInventoryItem[])RequiredObjects;
			}
		}

		public BaseInventoryItem[] CurrentItems{
			get{ 
				return (BaseInventoryItem[])CurrentObjects;
			}
		}

		private readonly UCObjectBasedTermHelper<BaseInventoryItem> m_helper;
	}

	public class UnlockConditionCheckingResult
	{
		public UnlockConditionCheckingResult(UnlockCondition unlockCondition, UPProfile profile)
		{
			// Result starts true and is ANDed with each term, so a condition with no terms passes;
			// &= does not short-circuit, so every recognised term is still built and added to
			// Terms.
			Terms = new List<IUCTerm> ();
			Result = true;

            foreach (object condition in unlockCondition.Conditions) 
			{
                if (condition is Level) 
				{
                    var term = new UCTermLevel (((Level)condition).Value, profile);
					Result &= term.Result;
                    Terms.Add (term);
                } else if (condition is NeighboursNumber) 
				{
					var term = new UCTermNeighboursNumber (((NeighboursNumber)condition).Value, profile);
					Result &= term.Result;
					Terms.Add (term); 
                } else if (condition is SponsortsCondition) 
				{
					var term = new UCTermSponsors (((SponsortsCondition)condition).Sponsors, profile);
					Result &= term.Result;				
					Terms.Add (term);
                } else if (condition is ItemsCondition)
				{
					var term = new UCTermItems (((ItemsCondition)condition).Items, profile);
					Result &= term.Result;				
					Terms.Add (term);
                } else if (condition is QuestCondition) 
				{
					var term = new UCTermQuests (((QuestCondition)condition).Quests, profile);
					Result &= term.Result;				
					Terms.Add (term);
                } else if (condition is BuyForMoney) 
				{
					//not client-side condition
					continue;
                } else 
				{
					// An unknown condition type only trips the assertion; it adds no term and
					// leaves Result unchanged.
					Debug.Assert (false, "Unexpected UnlockCondition term type: " + condition.GetType ());
                }
            }
        }

        public bool Result { get; private set; }

		public List<IUCTerm> Terms { get; private set; }
	}

	internal class UnlockConditionChecker
	{

		public UnlockConditionChecker()
		{
		}

		/// <summary>
		/// Checks how the first variant is completed
		/// </summary>
		public static UnlockConditionCheckingResult[] CheckUnlockCondition(UnlockConditionVariants variants, UPProfile profile)
		{
            // Requires at least one variant: only ConditionVariants[0] is checked, later variants
            // are ignored, and the returned array always holds one element.
            return new UnlockConditionCheckingResult[] {
                new UnlockConditionCheckingResult(variants.ConditionVariants[0], profile)
            };
		}
	}
}
