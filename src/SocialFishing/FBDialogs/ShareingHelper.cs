/*
 * Builds feed posts for game events and routes sharing failures to alerts. Each Share method
 * passes a fixed post key plus event values (names, level, weight, place) and the three callbacks
 * to FBFeedDialog.ShowFeedDialog, which reports posted, canceled or failed. Competition standings
 * are first turned into a dictionary keyed by 1-based place through
 * ConvertCompetitionStandingsToFBProperties. HandleErrorWithMessage serves the failure path: it
 * logs the error and shows one of two alerts depending on IsCertificateProblem.
 */
using System;
using IxleNor;
using SocialFishing.Catalog;
using SocialFishing.Common;
using System.Collections.Generic;
using SocialFishing.UserProfile;
using log4net;

namespace SocialFishing.FBDialogs
{
	public class ShareingHelper
	{
		static ILog LOG = LogManager.GetLogger(typeof(ShareingHelper));

		public static void ShareQuestReward(Quest quest, Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			// Quest, collection, lake and sponsor posts pass the catalog item's name or title as
			// their single value, with null in the slot before the callbacks, as most calls here
			// do.
			FBFeedDialog.ShowFeedDialog("post.questReward", quest.XmlModel.Name, null, 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareTournamentReward(Tournament tournament, int place, Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.tournamentReward", tournament.XmlModel.Name, place, null, 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareLotteryReward(Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			// The lottery post carries no values, only its key and the callbacks.
			FBFeedDialog.ShowFeedDialog("post.everyDayLottery",
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareNewLevel(int level, Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.newLevel", level, null, 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareBigFish(FishSpecies fishSpecies, string weightString, 
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.bigFish", fishSpecies.XmlModel.Name, 
				weightString, null, postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareLegendFish(FishSpecies fishSpecies, string weightString, 
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.legendFish", fishSpecies.XmlModel.Name, 
				weightString, null, postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareRecordCompetitionResult(string ownerName, string competitionName, float result, string place,
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			// The float result is formatted with one decimal and a unit, so 12.34 becomes "12.3
			// lbs"; the overload below takes an already formatted result string and uses the same
			// post key.
			FBFeedDialog.ShowFeedDialog("post.recordCompetition",
				ownerName, competitionName, string.Format("{0:F1} lbs", result), place, 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareOwnCompetitionStandings(string competitionName, RecordEntry[] standings, 
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			// -1 is passed as the marked place so no row is bolded, as long as no entry has Place
			// -1; the friend variant bolds the row whose Place equals ownPlace.
			FBFeedDialog.ShowFeedDialog("post.ownCompetitionStandings", competitionName, 
				ConvertCompetitionStandingsToFBProperties(standings, -1), 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareFriendCompetitionStandings(string friendName, string competitionName, RecordEntry[] standings,
			int ownPlace, Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.friendCompetitionStandings", friendName, competitionName, 
				ConvertCompetitionStandingsToFBProperties(standings, ownPlace), 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareRecordCompetitionResult(string ownerName, string recordName,
			string result, string place,
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.recordCompetition",
				ownerName, recordName, result, place, 
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareRecordFish(FishSpecies fishSpecies, string weightString, 
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.heavyFish", fishSpecies.XmlModel.Name, 
				weightString, null, postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareFishCollection(FishSpeciesCollection collection,
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.fishCollection", collection.XmlModel.Title, null,
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareLootsCollection(LootsCollection collection,
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.lootsCollection", collection.XmlModel.Title, null,
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareNewLake(Lake lake,
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.newLake", lake.XmlModel.Name, null,
				postedCallback, canceledCallback, failedCallback);
		}

		public static void ShareNewSponsor(Sponsor sponsor, 
			Action postedCallback, Action canceledCallback, Action<string> failedCallback)
		{
			FBFeedDialog.ShowFeedDialog("post.newSponsor", sponsor.XmlModel.Name, null,
				postedCallback, canceledCallback, failedCallback);
		}

		/// <summary>
		/// Returns false for null; otherwise the whole message is lowercased before the substring
		/// test, so any capitalization of the phrase counts.
		/// </summary>
		public static bool IsCertificateProblem(string errorMessage)
		{
			return errorMessage != null && 
				errorMessage.ToLower().Contains("the certificate for this server is invalid");
		}

		/// <summary>
		/// Both alerts get a wrapper that calls dismissed only when it is not null, so callers may
		/// pass null when nothing has to follow the alert.
		/// </summary>
		public static void HandleErrorWithMessage(string logTag, string error, MessagesGUIContainer messagesGUI, Action dismissed)
		{
			LOG.InfoFormat("{0} sharing error: {1}", logTag, error);
			if (ShareingHelper.IsCertificateProblem(error))
			{
				messagesGUI.ShowFBSharingFailedAlertCertProblem(() =>
					{
						if (dismissed != null)
						{
							dismissed();
						}
					});
			}
			else
			{
				messagesGUI.ShowFBSharingFailedAlert(() =>
				{
					if (dismissed != null)
					{
						dismissed();
					}
				});
			}
		}

		/// <summary>
		/// Keys are Place + 1 as text, so 0-based places become 1-based labels; each entry's own
		/// Place is used, not its array index. Dictionary.Add throws ArgumentException if two
		/// entries share a Place.
		/// </summary>
		static Dictionary<string, string> ConvertCompetitionStandingsToFBProperties(RecordEntry[] standings, int markedLine)
		{
			LOG.DebugFormat("ConvertCompetitionStandingsToFBProperties, markedLine {0}", markedLine);
			var ret = new Dictionary<string, string>();
			for (int i = 0; i < standings.Length; i++)
			{
				var recordEntry = standings[i];
				LOG.DebugFormat("ConvertCompetitionStandingsToFBProperties, converting: name - {0}, points - {1:F1}", 
					recordEntry.UserName, recordEntry.Result);

				// Example: Place 2, Result 7.24 and markedLine 2 give key "3" and the value "name
				// - 7.2 lbs" wrapped in <b> tags; any other row gets the same text without tags.
				if (recordEntry.Place == markedLine)
				{
					ret.Add((recordEntry.Place + 1).ToString(), 
						string.Format("<b>{0} - {1:F1} lbs</b>", recordEntry.UserName, recordEntry.Result));
				}

				else
				{
					ret.Add((recordEntry.Place + 1).ToString(), 
						string.Format("{0} - {1:F1} lbs", recordEntry.UserName, recordEntry.Result));
				}
			}

			return ret;
		}
	}
}
