/*
 * Static helpers that turn unlock-condition checks, costs and item data into text for shop buttons
 * and action sheets. The main path is FillActionSheetForBuyableEntity. It adds extra lock reasons,
 * then a no-money label and a get-more button when the current profile cannot pay, then one long
 * line for each failed unlock term. Unlock checks run against the profile held by the
 * UserProfileManager singleton and keep only the first variant's result. Both the short button
 * title and the sheet list failed terms in ascending numeric UCTermType order. Other helpers
 * format a collection period, pick a description from value ranges, flag already-owned property
 * items, fill a details sheet and list fish species for baits or lures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using Debug = IxleNor.Debug;

namespace SocialFishing.ShopAndInventory
{
	public class ShopAndInventoryHelper
	{
		public ShopAndInventoryHelper ()
		{
		}

		void debug ()
		{

		}

		public static void ExtractCost(Catalog.XMLModel.Cost cost, out int amount, out iGUI.Currency currency) {
			// A direct forward to UserProfileResourcesHelper.ExtractCost, which must assign both
			// out values.
			UserProfileResourcesHelper.ExtractCost (cost, out amount, out currency);
		}

		public static UnlockConditionCheckingResult CheckUnlockConditionVariantsNullable(UnlockConditionVariants locks){
			// A null lock set or one with no variants yields null, which the title and sheet
			// helpers treat as nothing to show. ConditionVariants itself must not be null.
			if (locks == null || locks.ConditionVariants.Length == 0)
				return null;
			UPProfile profile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;
			// The check covers every variant, but only the result at index zero is returned.
			return UnlockConditionChecker.CheckUnlockCondition(locks, profile)[0];
		}

		public static string GetLockedButtonTitle(UnlockConditionCheckingResult checkResult){
			// A null result gives an empty title, and so does a result whose terms all passed.
			if (checkResult == null)
				return string.Empty;

			var failedTerms = from term in checkResult.Terms
				where !term.Result
					orderby (int)term.Type
					select term;

			string buttonTitle = string.Empty;

			IUCTerm firstTerm = failedTerms.FirstOrDefault ();
			if (firstTerm != null) {
				buttonTitle = GetShortTextForTerm(firstTerm);
				// The deferred query is enumerated again here. If two terms failed, the title
				// becomes the first term's short text followed by "...".
				if(failedTerms.Count() > 1){
					buttonTitle += "...";
				}
			}
			return buttonTitle;
		}

		public static string GetShortTextForTerm(IUCTerm term){
			string buttonTitle = string.Empty;
			// Level and neighbour terms translate their required value, sponsor and item terms
			// show the first required entry's name or title, and quest terms use a fixed text.
			// Buy-for-money and unknown types hit the assert; if execution continues, they return
			// an empty string.
			switch (term.Type) {
			case UCTermType.UCTT_LEVEL:					
				UCTermLevel tLevel = term as UCTermLevel;
				Debug.Assert (tLevel != null);
				buttonTitle = Localization.Translate ("IDS_UNLOCK_CONDITION_LEVEL_SHORT", tLevel.RequiredValue);
				break;

			case UCTermType.UCTT_NEIGHBOURSNUMBER:
				UCTermNeighboursNumber tNeighbour = term as UCTermNeighboursNumber;
				Debug.Assert (tNeighbour != null);
				buttonTitle = Localization.Translate ("IDS_UNLOCK_CONDITION_NEIGHBOURSNUMBER_SHORT", tNeighbour.RequiredValue);
				break;
				
			case UCTermType.UCTT_SPONSORS:
				UCTermSponsors tSponsors = term as UCTermSponsors;
				Debug.Assert (tSponsors != null);
				Sponsor sponsor = tSponsors.RequiredSponsors.FirstOrDefault();
				Debug.Assert (sponsor != null);
				buttonTitle = sponsor.XmlModel.Name;
				break;
				
			case UCTermType.UCTT_ITEMS:
				UCTermItems tItems = term as UCTermItems;
				Debug.Assert (tItems != null);
				BaseInventoryItem item = tItems.RequiredItems.FirstOrDefault();
				Debug.Assert (item != null);
				buttonTitle = item.Title;
				break;
				
			case UCTermType.UCTT_QUEST:
				buttonTitle = Localization.Translate ("IDS_UNLOCK_CONDITION_QUEST_SHORT");
				break;

			case UCTermType.UCTT_BUYFORMONEY:
			default:
				Debug.Assert (false, "Unhandled unlock condition term", "term:{0}", term);
				break;
			}
			return buttonTitle;
		}
		public static string[] GetLongTextForTerm(IUCTerm term){
			List<string> textLines = new List<string>();
			// Unlike the short form, sponsor, item and quest terms give one line per required
			// entry, so one term can add several lines.
			switch (term.Type) {
			case UCTermType.UCTT_LEVEL:					
				UCTermLevel tLevel = term as UCTermLevel;
				Debug.Assert (tLevel != null);
				textLines.Add (Localization.Translate ("IDS_UNLOCK_CONDITION_LEVEL_LONG", tLevel.RequiredValue));
				break;

			case UCTermType.UCTT_NEIGHBOURSNUMBER:
				UCTermNeighboursNumber tNeighbour = term as UCTermNeighboursNumber;
				Debug.Assert (tNeighbour != null);
				// A required value of exactly 1 selects the singular key _LONG_1. Any other value,
				// such as 3, selects _LONG_2.
				textLines.Add (Localization.Translate (tNeighbour.RequiredValue == 1 ? "IDS_UNLOCK_CONDITION_NEIGHBOURSNUMBER_LONG_1" : "IDS_UNLOCK_CONDITION_NEIGHBOURSNUMBER_LONG_2", tNeighbour.RequiredValue));
				break;
				
			case UCTermType.UCTT_SPONSORS:
				UCTermSponsors tSponsors = term as UCTermSponsors;
				Debug.Assert (tSponsors != null);
				foreach (Sponsor s in tSponsors.RequiredSponsors) {
					textLines.Add (Localization.Translate ("IDS_UNLOCK_CONDITION_SPONSORS_LONG", s.XmlModel.Name));
				}
				break;
				
			case UCTermType.UCTT_ITEMS:
				UCTermItems tItems = term as UCTermItems;
				Debug.Assert (tItems != null);
				foreach (BaseInventoryItem i in tItems.RequiredItems) {
					textLines.Add (Localization.Translate ("IDS_UNLOCK_CONDITION_ITEM_LONG", i.Title));
				}
				break;
				
			case UCTermType.UCTT_QUEST:
				UCTermQuests tQuests = term as UCTermQuests;
				Debug.Assert (tQuests != null);
				foreach (Quest q in tQuests.RequiredQuests) {
					textLines.Add (Localization.Translate ("IDS_UNLOCK_CONDITION_QUEST_LONG", q.XmlModel.Name));
				}
				break;
		
			case UCTermType.UCTT_BUYFORMONEY:
			default:
				Debug.Assert (false, "Unhandled unlock condition term", "term:{0}", term);
				break;

			}
			return textLines.ToArray ();
		}


		public static void FillActionSheetForCheckResult(UnlockConditionCheckingResult checkResult, iGUISmartPrefab_ActionSheet sheet){
			if (checkResult == null)
				return;
			// Uses the same filter and order as GetLockedButtonTitle, so the sheet lists terms in
			// the order the button summarises them.
			var failedTerms = from term in checkResult.Terms
				where !term.Result
					orderby (int)term.Type
					select term;

			foreach (IUCTerm term in failedTerms) {
				string[] textLines = GetLongTextForTerm(term);
				foreach (string text in textLines) {
					sheet.AddLabel (text);	
				}					
			}
		}

		public static void FillActionSheetWithCostCheck(iGUISmartPrefab_ActionSheet sheet, Catalog.XMLModel.Cost buyCost, Action getShinersAction, Action getCoinsAction){
			int costAmount = 0;
			iGUI.Currency costCurrency = iGUI.Currency.Money;
			// The starting values are replaced by ExtractCost; they only satisfy definite
			// assignment.
			ExtractCost (buyCost, out costAmount, out costCurrency);			
			FillActionSheetWithCostCheck (sheet, costAmount, costCurrency, getShinersAction, getCoinsAction);
		}

		public static void FillActionSheetWithCostCheck(iGUISmartPrefab_ActionSheet sheet, int costAmount, iGUI.Currency costCurrency, Action getShinersAction, Action getCoinsAction){
			//check for money/coins
			bool canAffordCost = GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.HaveEnoughMoneyOrCoins(costAmount, costCurrency);
			
			// The sheet changes only when the profile cannot pay: a no-money label is added, then
			// possibly a button.
			if (!canAffordCost) {
				sheet.AddLabel (Localization.Translate ("IDS_UNLOCK_CONDITION_NO_MONEY"));
				FillActionSheetWithGetMoreMoneyOrCoinsButton(sheet, costAmount, costCurrency, getShinersAction, getCoinsAction);
			}
		}
		
		public static void FillActionSheetWithGetMoreMoneyOrCoinsButton(iGUISmartPrefab_ActionSheet sheet, int costAmount, iGUI.Currency costCurrency, Action getShinersAction, Action getCoinsAction) {
			// Money maps to the get-shiners button and Coins to the get-coins button; any other
			// currency adds no button. Each button dismisses the sheet before running its
			// callback, so a null callback just closes it.
			if (costCurrency == iGUI.Currency.Money) {
				sheet.AddButton (Localization.Translate ("IDS_BUTTON_GET_SHINERS"), string.Empty, costCurrency, true, () => {
					sheet.Dismiss ();					
					if(getShinersAction != null)
						getShinersAction();
				});
			} else if (costCurrency == iGUI.Currency.Coins) {
				sheet.AddButton (Localization.Translate ("IDS_BUTTON_GET_COINS"), string.Empty, costCurrency, true, () => {
					sheet.Dismiss ();
					if(getCoinsAction != null)
						getCoinsAction();
				});
			}
		}

		public static void FillActionSheetWithAdditionalLocks(iGUISmartPrefab_ActionSheet sheet, params AdditionalLockReason[] additionalLocks){
			// Because of params, callers may pass nothing or a null array, and either adds no
			// labels. Only LongDescription is shown here.
			if (additionalLocks != null) {
				foreach (AdditionalLockReason reason in additionalLocks) {
					sheet.AddLabel (reason.LongDescription);
				}
			}
		}

		public static void FillActionSheetWithLockConditionsCheck(iGUISmartPrefab_ActionSheet sheet, UnlockConditionVariants lockConditions){
			//check terms of lock conditions
			UnlockConditionCheckingResult checkResult = CheckUnlockConditionVariantsNullable(lockConditions);
			FillActionSheetForCheckResult(checkResult, sheet);
		}

		public static void FillActionSheetForBuyableEntity(iGUISmartPrefab_ActionSheet sheet, AdditionalLockReason[] additionalLocks, UnlockConditionVariants lockConditions, Catalog.XMLModel.Cost buyCost, Action getShinersAction, Action getCoinsAction){
			// Labels appear in call order: extra locks, then the cost check, then failed unlock
			// terms. The other overload differs only in taking an already extracted amount and
			// currency.
			FillActionSheetWithAdditionalLocks (sheet, additionalLocks);
			FillActionSheetWithCostCheck (sheet, buyCost, getShinersAction, getCoinsAction);
			FillActionSheetWithLockConditionsCheck (sheet, lockConditions);
		}

		public static void FillActionSheetForBuyableEntity(iGUISmartPrefab_ActionSheet sheet, AdditionalLockReason[] additionalLocks, UnlockConditionVariants lockConditions, int costAmount, iGUI.Currency costCurrency, Action getShinersAction, Action getCoinsAction){
			FillActionSheetWithAdditionalLocks (sheet, additionalLocks);
			FillActionSheetWithCostCheck (sheet, costAmount, costCurrency, getShinersAction, getCoinsAction);
			FillActionSheetWithLockConditionsCheck (sheet, lockConditions);
		}

		public static string GetCollectionPeriodString(float collectionPeriod){
			string stringPeriod = string.Empty;
			int countElements = 0;
			// The period is given in minutes, and fractional minutes become seconds; 0.5 gives 30
			// seconds.
			TimeSpan ts = TimeSpan.FromMinutes (collectionPeriod);
			if (ts.Days > 0) {
				stringPeriod += Localization.Translate ("IDS_ITEM_DESC_COLLECTION_PERIOD_DAYS", ts.Days);
				countElements++;
			}
			if (ts.Hours > 0) {
				stringPeriod += Localization.Translate ("IDS_ITEM_DESC_COLLECTION_PERIOD_HOURS", ts.Hours);
				countElements++;
			} 
			// At most two units are shown, and minutes and seconds fill only free slots. For 90.5
			// minutes (1h 30m 30s) the text is hours and minutes, with seconds dropped. For 2 days
			// 0 hours 5 minutes it is days then minutes. Zero or negative input adds nothing and
			// returns an empty string.
			if (countElements < 2 && ts.Minutes > 0) {
				stringPeriod += Localization.Translate ("IDS_ITEM_DESC_COLLECTION_PERIOD_MINUTES", ts.Minutes);
				countElements++;
			} 
			if (countElements < 2 && ts.Seconds > 0) {
				stringPeriod += Localization.Translate ("IDS_ITEM_DESC_COLLECTION_PERIOD_SECONDS", ts.Seconds);
				countElements++;
			} 
			// Strips whitespace at both ends of the joined pieces.
			stringPeriod = stringPeriod.Trim ();
			return stringPeriod;
		}

		/// <summary>
		/// Gets the description from range.
		/// </summary>
		/// <returns>The description of the range that holds the value.</returns>
		/// <param name="value">Value.</param>
		/// <param name="rangeBorders">Range borders.</param>
		/// <param name="rangeDescriptions">Range descriptions.</param>
		public static string GetValueDescriptionFromRange(float value, float[] rangeBorders, string[] rangeDescriptions){
			Debug.Assert (rangeBorders != null && rangeDescriptions != null, "Invalid arguments", "borders: {0} descriptions:{1}", rangeBorders, rangeDescriptions);
			// The extra description covers values above the last border.
			Debug.Assert (rangeDescriptions.Length == (rangeBorders.Length + 1), "Invalid descriptions count. Should be borders.Length + 1", "bounds: {0} descriptions:{1}", rangeBorders, rangeDescriptions);
			// Borders act as inclusive upper bounds, checked in array order, and the first border
			// not below value wins. With borders {10, 20} and descriptions {low, mid, high}, 10
			// gives low, 15 gives mid and 25 gives high.
			for(int i = 0; i < rangeBorders.Length; i++){
				if (value <= rangeBorders [i]) {
					return rangeDescriptions [i];
				}				
			}
			return rangeDescriptions [rangeDescriptions.Length - 1];
		}

		public static AdditionalLockReason[] GetAdditionalLocksForPropertyItem(BaseInventoryItem item){
			Debug.Assert (item is Transport || item is Support || item is Cloth, "Unhandled item type", "item:{0}", item);
			// When HaveItemOfType reports true, the item gets a single already-owned lock with
			// short and long texts. Otherwise it returns null, which
			// FillActionSheetWithAdditionalLocks accepts.
			if (GameObjectGameSingleton<UserProfileManager>.GetInstance ().Inventory.HaveItemOfType(item)) {
				return new AdditionalLockReason[]{new AdditionalLockReason(
							Localization.Translate("IDS_UNLOCK_CONDITION_ALREADY_OWNED_SHORT"),
							Localization.Translate("IDS_UNLOCK_CONDITION_ALREADY_OWNED_LONG")
					)};
			}
			return null;
		}
		
		public static void FillActionSheetWithDetailsAndShow(iGUISmartPrefab_ActionSheet sheet, iGUI.ItemParameterGUI[] details, Rect buttonRect){
			// Null or empty details dismiss the sheet instead of showing it.
			if (details == null || details.Length == 0) {
				sheet.Dismiss();
				return;
			}			
			// The element count is set to zero before one label is added per detail line, then the
			// sheet is sized before it is placed at buttonRect.
			sheet.SetElementsCount(0);
			foreach(iGUI.ItemParameterGUI line in details)
				sheet.AddLabel(line.Text);
			sheet.AutoSize();
			sheet.SetPosition(buttonRect);
		}

		public static iGUI.ItemParameterGUI[] GetFishDetailsForBaitsOrLures(FishSpeciesProbabilityWeights weights){
			List<iGUI.ItemParameterGUI> items = new List<iGUI.ItemParameterGUI>();			

			// Monster species are excluded. A multiplier at or above the best-for constant lists a
			// species only under best-for.
			var bestFor = from x in weights.Multipliers
				where !x.Key.XmlModel.IsMonster
					&& x.Value >= ProfileManagerConstants.BestForFishSpecieMultiplier
					select x;
			// The used-for band runs from the used-for constant up to, but not including, the
			// best-for constant.
			var usedFor = from x in weights.Multipliers
				where !x.Key.XmlModel.IsMonster
					&& x.Value >= ProfileManagerConstants.UsedForFishSpecieMultiplier && x.Value < ProfileManagerConstants.BestForFishSpecieMultiplier
					select x;

			// Each heading is added only when its group has at least one species, with the species
			// names following it.
			if(bestFor.Count() > 0){
				items.Add(new iGUI.ItemParameterGUI(Localization.Translate("IDS_ITEM_DETAILS_BAITS_LURES_BEST_FOR")));
				foreach(KeyValuePair<FishSpecies, float> p in bestFor){
					items.Add(new iGUI.ItemParameterGUI(p.Key.XmlModel.Name));
				}
			}

			if(usedFor.Count() > 0){
				items.Add(new iGUI.ItemParameterGUI(Localization.Translate("IDS_ITEM_DETAILS_BAITS_LURES_USED_FOR")));
				foreach(KeyValuePair<FishSpecies, float> p in usedFor){
					items.Add(new iGUI.ItemParameterGUI(p.Key.XmlModel.Name));
				}
			}	
			return items.ToArray();
		}
	}
}
