/*
 * Drives the fishing scene's on-screen side: it mirrors the logic director's state into the GUI
 * container every frame and turns GUI taps into calls on the logic director. Redraw is the
 * per-frame entry point; it returns early until the user profile is initialized and in a location,
 * then refreshes the bars, the rod model, tools, resources, chum timers and tournament mode. The
 * logic director calls the OnEnterState handlers as its state machine advances; these switch GUI
 * modes and start rod cast or retract animations, which RedrawRod then plays frame by frame. All
 * state is static and shared by every caller, including the rod object, the level last seen and
 * the result dialogs that later tap handlers close again.
 */
using System;
using UnityEngine;
using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.Common;
using iGUI;
using log4net;

namespace Minigame
{
	public static class MiniGameGUIDirector
	{
		/// <summary>
		/// Logger for this class; only ShowAddMoreCash writes to it.
		/// </summary>
		private static ILog LOG = LogManager.GetLogger(typeof(MiniGameGUIDirector));
		/// <summary>
		/// Level last seen by Redraw; -1 means none seen yet, so the first Redraw only records the
		/// level and shows no popup.
		/// </summary>
		private static int currentLevel = -1;
		/// <summary>
		/// Assigned through the GUIContainer setter, which also wires the GUI tap callbacks.
		/// </summary>
		private static iGUI.FishingGUIContainer m_GUIContainer;
		private static MessagesGUIContainer m_messagesGUIContainer;
		private static MiniGameLogicDirector m_logicDirector;

		/// <summary>
		/// Result and popup dialogs are kept in static fields so the tap handlers further down can
		/// hide the same dialog they were shown on.
		/// </summary>
		private static iGUI.SmartPrefab<iGUISmartPrefab_FishingResultFishPopup> fishingResultDialogFish;
		private static iGUI.SmartPrefab<iGUISmartPrefab_FishingResultItemPopup> fishingResultDialogItem;
		private static iGUI.SmartPrefab<iGUISmartPrefab_FishingBadResultPopup> fishingResultDialogBad;
		private static iGUI.SmartPrefab<iGUISmartPrefab_LevelupPopup> levelupDialog;
		private static iGUI.SmartPrefab<iGUISmartPrefab_ItemCollectionCompletePopup> collectionCompleteDialog;
		private static iGUI.SmartPrefab<iGUISmartPrefab_TournamentEndPopupBase> tournEndDialog;

		public static FishingGUIContainer GUIContainer {
			get {
				return m_GUIContainer;
			}
			// Each assignment registers the main GUI handlers again on the container being
			// assigned.
			set {
				m_GUIContainer = value;
				SetupCallbacksForMainGUI ();
			}
		}
		public static MiniGameLogicDirector LogicDirector {
			get {
				return m_logicDirector;
			}
			set {
				m_logicDirector = value;
			}
		}

		public static MessagesGUIContainer MessagesContainer {
			get {
				return m_messagesGUIContainer;
			}
			set {
				m_messagesGUIContainer = value;
			}

		}

		/// <summary>
		/// Rod model parented to the main camera; null means RedrawRod will load and create it on
		/// its next call.
		/// </summary>
		private static GameObject m_rod = null;
		/// <summary>
		/// casting and removing select which rod animation RedrawRod advances; casting is checked
		/// first if both are set.
		/// </summary>
		private static bool casting = false;
		private static bool removing = false;
		/// <summary>
		/// Cast progress from 0 (rod held back) to 1 (line landed); RodAnimation receives 1 minus
		/// this value.
		/// </summary>
		private static float castState = 0.0f;

		/// <summary>
		/// Pushes the current logic state into every GUI panel; meant to be called once per frame.
		/// </summary>
		public static void Redraw ()
		{
			// Until the profile is initialized and the player is in a location nothing is drawn,
			// so the rod is not created either.
			if (!GameObjectGameSingleton<UserProfileManager>.GetInstance ().IsInitialized () || !GameObjectGameSingleton<UserProfileManager>.GetInstance ().IsInLocation ()) {
				return;
			}

			RedrawFishingBars ();
			RedrawRod ();
			RedrawSonarBeltReel ();


			m_GUIContainer.resourcesPanel.Script.SetStamina (m_logicDirector.Stamina);
			m_GUIContainer.resourcesPanel.Script.SetMaxStamina (m_logicDirector.MaxStamina);
			m_GUIContainer.resourcesPanel.Script.SetSecondsTillStaminaIncrease (m_logicDirector.SecondsTillStaminaIncrease);

			m_GUIContainer.resourcesPanel.Script.SetEnergy (m_logicDirector.Energy);
			m_GUIContainer.resourcesPanel.Script.SetMaxEnergy (m_logicDirector.MaxEnergy);
			m_GUIContainer.resourcesPanel.Script.SetSecondsTillEnergyIncrease (m_logicDirector.SecondsTillEnergyIncrease);

			m_GUIContainer.resourcesPanel.Script.SetCoins (m_logicDirector.Coins);
			m_GUIContainer.resourcesPanel.Script.SetMoney (m_logicDirector.Money);

			m_GUIContainer.resourcesPanel.Script.SetExperience (m_logicDirector.Experience);
			m_GUIContainer.resourcesPanel.Script.SetExpToNextLevel (m_logicDirector.ExpToNextLevel);
			m_GUIContainer.resourcesPanel.Script.SetLevel (m_logicDirector.Level);
			
			UPWorkingFishFood[] workingFoods = m_logicDirector.WorkingFishFoods;
			m_GUIContainer.SetChumCount (workingFoods.Length);
			for (int i = 0; i < workingFoods.Length; i++) {
				m_GUIContainer.SetChumName (i, workingFoods [i].FishFood.Title);
				// Remaining chum time is activation time plus the food's duration in minutes,
				// minus now. Example: activated at 10:00 with duration 30, at 10:20 it shows 10
				// minutes; after expiry the value turns negative.
				m_GUIContainer.SetChumRemainingTime (i, (workingFoods [i].ActivationTime + TimeSpan.FromMinutes (workingFoods [i].FishFood.XmlModel.DurationTime)) - MainTimer.Now);
				m_GUIContainer.SetChumImageAsset (i, workingFoods[i].FishFood.Image);
			}

			// Level-up detection compares against the last level seen rather than counting steps,
			// so a jump from 5 to 7 between two redraws gives one popup and one unit of money. Any
			// change, even a decrease, counts.
			if (currentLevel == -1) {
				currentLevel = m_logicDirector.Level;
			} else {
				if (currentLevel != m_logicDirector.Level) {
					currentLevel = m_logicDirector.Level;
					GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.ChangeMoney (1);
					ShowLevelupPopup ();
				}
			}

			RedrawTournament ();
		}

		/// <summary>
		/// Clears per-scene state so the next scene creates a fresh rod and its first Redraw
		/// records the level without a level-up popup.
		/// </summary>
		public static void OnDestroy ()
		{
			currentLevel = -1;
			m_rod = null;
		}

		private static void RedrawFishingBars ()
		{
			m_GUIContainer.fishingBarsPanel.Script.LineLength = (int)m_logicDirector.LineLength;
			// Tension is shown as a fraction of the safe maximum, capped at 1 but not limited
			// below. Example: 45 of 60 gives 0.75; 90 of 60 is capped to 1.
			float tention = m_logicDirector.LineTension / m_logicDirector.MaxSafeLineTension;
			if (tention > 1.0f) {
				tention = 1.0f;
			}
			m_GUIContainer.fishingBarsPanel.Script.LineTension = tention;
			// Fish strength uses the same ratio-and-cap scheme as tension.
			float fishStrenght = m_logicDirector.FishStrenght / m_logicDirector.MaxFishStrenght;
			if (fishStrenght > 1.0f) {
				fishStrenght = 1.0f;
			}
			m_GUIContainer.fishingBarsPanel.Script.FishStrenght = fishStrenght;
			m_GUIContainer.fishingBarsPanel.Script.IsAggressive = m_logicDirector.IsFishAggressive;
		}

		/// <summary>
		/// Relies on RedrawRod having already created the rod, because m_rod is dereferenced
		/// directly.
		/// </summary>
		public static void OnFishAggressive ()
		{
			m_rod.GetComponent<RodLineRenderer> ().MakeSplashForAggressive ();
		}

		private static void RedrawRod ()
		{
			// Lazily builds the rod from the "rod" resource on the first redraw after a scene
			// start or OnDestroy.
			if (m_rod == null) {
				GameObject mainCamera = GameObject.Find ("Main Camera");
				m_rod = GameObject.Instantiate (Resources.Load ("rod")) as GameObject;
				// The prefab's own position and rotation are read before reparenting and then
				// reapplied as local values, so they act as an offset from the camera.
				Vector3 rodPosition = m_rod.transform.position;
				Quaternion rodRotation = m_rod.transform.rotation;

				m_rod.transform.parent = mainCamera.transform;
				m_rod.transform.localPosition = rodPosition;
				m_rod.transform.localRotation = rodRotation;

				RodAnimation rodAnim = m_rod.GetComponent<RodAnimation> ();
				// A fresh rod starts in the held-back pose (animation value 1, progress 0) with no
				// animation running.
				rodAnim.castState = 1;
				castState = 0;
				casting = false;
				removing = false;
			}

			if (m_rod != null) {
				RodAnimation rodAnim = m_rod.GetComponent<RodAnimation> ();
				RodLineRenderer rodLine = m_rod.GetComponent<RodLineRenderer> ();
				if (casting) {
					// Progress moves at one unit per second, so a cast takes about one second.
					// Example: at 60 frames per second deltaTime is about 0.0167 and the cast ends
					// after roughly 60 frames.
					castState = castState + 1.0f * Time.deltaTime;
					if (castState >= 1.0f) {
						castState = 1.0f;
						casting = false;
						// The landing splash fires once, on the frame where progress reaches 1 and
						// casting is cleared.
						m_rod.GetComponent<RodLineRenderer> ().MakeSplashForLanding ();
					}
					rodAnim.castState = 1 - castState;
					rodAnim.tention = 0;
					rodLine.distance = m_logicDirector.LineLength;
					rodLine.tention = 0;
				} else if (removing) {
					// Retracting runs the same ramp backwards from wherever progress currently is,
					// ending at 0, which is the held-back pose.
					castState = castState - 1.0f * Time.deltaTime;
					if (castState <= 0.0f) {
						castState = 0.0f;
						removing = false;
					}
					rodAnim.castState = 1 - castState;
					rodAnim.tention = 0;
					rodLine.distance = m_logicDirector.LineLength;
					rodLine.tention = 0;
				} else {
					// With no animation running, the rod bend and line follow the capped tension
					// ratio, as the bars do.
					float tention = m_logicDirector.LineTension / m_logicDirector.MaxSafeLineTension;
					if (tention > 1.0f) {
						tention = 1.0f;
					}
					rodAnim.tention = tention;
					rodLine.distance = m_logicDirector.LineLength;
					rodLine.tention = tention;
				}
			}
		}

		/// <summary>
		/// Does not reset castState, so a retract that starts partway through a cast reverses from
		/// the current progress.
		/// </summary>
		private static void RemoveRod ()
		{
			removing = true;
		}
		/// <summary>
		/// Restarts progress at 0 so every cast plays the full animation.
		/// </summary>
		private static void CastRod ()
		{
			casting = true;
			castState = 0.0f;
		}

		private static void RedrawSonarBeltReel ()
		{
			m_GUIContainer.toolsPanel.Script.SetFishFinderTurnedOn (m_logicDirector.IsFishFinderTurnedOn);
			if (m_logicDirector.IsFishFinderTurnedOn) {
				m_GUIContainer.toolsPanel.Script.SetFishFinderMaxEnergy (m_logicDirector.FishFinderMaxEnergy);
				m_GUIContainer.toolsPanel.Script.SetFishFinderCurrentEnergy (m_logicDirector.FishFinderCurrentEnergy);
				// The strike button sits at x=100 while the fish finder is on and at x=0 while it
				// is off.
				var strPos = m_GUIContainer.buttonStrike.GuiElement.positionAndSize;
				strPos.x = 100;
				m_GUIContainer.buttonStrike.GuiElement.setPositionAndSize (strPos);
			} else {
				var strPos = m_GUIContainer.buttonStrike.GuiElement.positionAndSize;
				strPos.x = 0;
				m_GUIContainer.buttonStrike.GuiElement.setPositionAndSize (strPos);
			}
			// Strike is disabled while a cast or retract animation runs, so a new cast cannot
			// begin mid-animation.
			m_GUIContainer.buttonStrike.Script.SetEnabled (!(casting || removing));

			// The reel-back amount is consumed here: it is applied once and then zeroed so the
			// next frame does not apply it again.
			if (m_logicDirector.ReelOffDegree != 0.0f) {
				m_GUIContainer.reelKnob.Script.ReelBack (m_logicDirector.ReelOffDegree);
			}
			m_logicDirector.ReelOffDegree = 0.0f;

			// The fishery items panel is optional; the rod, reel and bait images are cleared to
			// null when the matching item is absent.
			if (m_GUIContainer.fisheryItemsPanel != null) {
				m_GUIContainer.fisheryItemsPanel.Script.SetBaitsCount (m_logicDirector.BaitsAmount);
				if (m_logicDirector.CurrentRod != null) {
					m_GUIContainer.fisheryItemsPanel.Script.SetRodImage (m_logicDirector.CurrentRod.BaseItemType.Image);
				} else {
					m_GUIContainer.fisheryItemsPanel.Script.SetRodImage (null);
				}
				if (m_logicDirector.CurrentReel != null) {
					m_GUIContainer.fisheryItemsPanel.Script.SetReelImage (m_logicDirector.CurrentReel.BaseItemType.Image);
				} else {
					m_GUIContainer.fisheryItemsPanel.Script.SetReelImage (null);
				}
				if (m_logicDirector.Baits != null) {
					m_GUIContainer.fisheryItemsPanel.Script.SetBaitImage (m_logicDirector.Baits.Image);
				} else {
					m_GUIContainer.fisheryItemsPanel.Script.SetBaitImage (null);
				}
				m_GUIContainer.fisheryItemsPanel.Script.SetBaitChangeEnabled (m_logicDirector.CanChangeBaits);
			}
		}

		/// <summary>
		/// Tournament mode uses the first active competition in a fixed priority: regular
		/// tournament, then record competition, then global tournament; with none active the mode
		/// is turned off.
		/// </summary>
		private static void RedrawTournament ()
		{
			TournamentInstance tournament = m_logicDirector.CurrentTournament;
			if (tournament != null) {
				m_GUIContainer.SetTournamentMode (true, tournament);
			} else {
				RecordCompetitionInstance recordCompetition = m_logicDirector.CurrentRecordCompetition;
				if (recordCompetition != null) {
					m_GUIContainer.SetTournamentMode (true, recordCompetition);
				} else {
					GlobalTornamentInstance globalTournament = m_logicDirector.CurrentGlobalTournament;
					if (globalTournament != null) {
						m_GUIContainer.SetTournamentMode (true, globalTournament);
					} else {
						m_GUIContainer.SetTournamentMode (false);
					}
				}
			}
		}

		/// <summary>
		/// Entering ready-to-cast also retracts the rod, which starts the return animation after a
		/// result.
		/// </summary>
		public static void OnEnterStateReadyToCast ()
		{
			m_GUIContainer.SwitchToWaitingState ();
			RemoveRod ();
		}

		public static void OnEnterStateRequestingFish ()
		{
			m_GUIContainer.SwitchToCastingState ();
		}

		/// <summary>
		/// Hides the quests panel and starts the one-second cast animation that RedrawRod plays.
		/// </summary>
		public static void OnEnterStateCasting ()
		{
			m_GUIContainer.SwitchToCastingState ();
			GUIContainer.questsPanel.Script.Visibility = false;
			CastRod ();
		}

		public static void OnEnterStateWaitingForBite ()
		{
			m_GUIContainer.SwitchToWaitingForBiteState ();
		}

		/// <summary>
		/// Plays the bite splash; like OnFishAggressive it needs the rod created by an earlier
		/// Redraw.
		/// </summary>
		public static void OnEnterStateFighting ()
		{
			m_GUIContainer.SwitchToFightingState ();
			m_rod.GetComponent<RodLineRenderer> ().MakeSplashForBite ();
		}

		/// <summary>
		/// Shows the result dialog that matches the outcome and retracts the rod at the same time.
		/// </summary>
		public static void OnEnterStateReviewingResult ()
		{
			m_GUIContainer.SwitchReviewingResultState ();
			ShowFishingResultDialog ();
			RemoveRod ();
		}

		/// <summary>
		/// Uses the same container state as reviewing but shows no dialog and leaves the rod alone.
		/// </summary>
		public static void OnEnterStateReportingResult ()
		{
			m_GUIContainer.SwitchReviewingResultState ();
		}

		public enum OnCastWithIncompleteSetReason {
			Rod,
			Reel,
			Bait
		}

		/// <summary>
		/// Shows a one-button warning naming the missing part; the OK button and the dialog's
		/// Dismissed event both hide it.
		/// </summary>
		public static void OnCastWithIncompleteSet (OnCastWithIncompleteSetReason reason)
		{
			var warning = m_GUIContainer.ShowWarningDialog ();
			warning.Script.SetButtonsCount (1);
			warning.Script.SetButton (0, Localization.Translate ("IDS_OK"), delegate() {
				m_GUIContainer.HideDialog (warning.Script);
			});
			if (reason == OnCastWithIncompleteSetReason.Rod) {
				warning.Script.SetTextMessage(Localization.Translate("IDS_SETUP_NO_ROD"));
			}
			if (reason == OnCastWithIncompleteSetReason.Reel) {
				warning.Script.SetTextMessage(Localization.Translate("IDS_SETUP_NO_REEL"));
			}
			if (reason == OnCastWithIncompleteSetReason.Bait) {
				warning.Script.SetTextMessage(Localization.Translate("IDS_SETUP_NO_BAIT"));
			}
			warning.Script.Dismissed += OnDismissWarningResult;
		}

		public static void OnUsingFishFinderInGT ()
		{
			var warning = m_GUIContainer.ShowWarningDialog ();
			warning.Script.SetTextMessage (Localization.Translate ("IDS_GLOBAL_TOURNAMENTS_SONAR_NOT_ALLOWED"));
			warning.Script.SetButtonsCount (1);
			warning.Script.SetButton (0, Localization.Translate ("IDS_OK"), delegate() {
				m_GUIContainer.HideDialog (warning.Script);
			});
			warning.Script.Dismissed += OnDismissWarningResult;
		}

		/// <summary>
		/// dismissAction runs only from the Quit button, not when the dialog is dismissed through
		/// its Dismissed event.
		/// </summary>
		public static void OnCriticalErrorInGTAPI (Action dismissAction)
		{
			var warning = m_GUIContainer.ShowWarningDialog ();
			warning.Script.SetTextMessage (Localization.Translate ("IDS_GLOBAL_TOURNAMENTS_INTERNAL_ERROR"));
			warning.Script.SetButtonsCount (1);
			warning.Script.SetButton (0, Localization.Translate ("IDS_QUIT"), delegate() {
				m_GUIContainer.HideDialog (warning.Script);
				if (dismissAction != null) {
					dismissAction ();
				}
			});
			warning.Script.Dismissed += OnDismissWarningResult;
		}

		/// <summary>
		/// A null catchable and a crap catchable both clear the finder; fish show their asset, loot
		/// shows a loot marker, and any other type leaves the display unchanged.
		/// </summary>
		public static void OnChangeSonarCatchable (Catchable catchable)
		{
			if (catchable == null) {
				m_GUIContainer.toolsPanel.Script.SetFishFinderVisibleNone ();
			} else if (catchable is FishInstance) {
				m_GUIContainer.toolsPanel.Script.SetFishFinderVisibleFish (catchable.CatchableAsset);
			} else if (catchable is LootInstance) {
				m_GUIContainer.toolsPanel.Script.SetFishFinderVisibleLoot ();
			} else if (catchable is CrapInstance) {
				m_GUIContainer.toolsPanel.Script.SetFishFinderVisibleNone ();
			}
		}

		public static void OnLootCollectionCompleted (SocialFishing.Catalog.LootsCollection collection)
		{
			collectionCompleteDialog = m_GUIContainer.ShowItemCollectionCompleteDialog ();
			collectionCompleteDialog.Script.SetItemCollection (collection);
			collectionCompleteDialog.Script.AddDismissTapCallback (OnDismissLootCollectionReward);
			// While a share runs the dialog is made passive to block more taps: success closes it,
			// cancel re-enables it, and an error re-enables it once the error message has been
			// handled.
			collectionCompleteDialog.Script.AddShareTapCallback (delegate(iGUIElement caller) {
				if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
					m_messagesGUIContainer.ShowFacebookRequiredDialog ();
				} else {
					collectionCompleteDialog.Script.GetRootElement ().passive = true;
					global::SocialFishing.FBDialogs.ShareingHelper.ShareLootsCollection (collection, delegate() {
						m_GUIContainer.HideDialog (collectionCompleteDialog.Script);
					}, delegate() {
						collectionCompleteDialog.Script.GetRootElement ().passive = false;
					}, delegate(string error) {
						global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareLootsCollection", error, m_messagesGUIContainer, delegate() {
							collectionCompleteDialog.Script.GetRootElement ().passive = false;
						});
					});
				}
			});
		}

		/// <summary>
		/// Both dismiss and share end by loading the management scene, except while a share is in
		/// progress or after a share is cancelled.
		/// </summary>
		public static void OnTournamentEnd ()
		{
			tournEndDialog = m_GUIContainer.ShowTournamentEndDialog ();
			tournEndDialog.Script.SetTournament (m_logicDirector.CurrentTournament);
			tournEndDialog.Script.AddDismissTapCallback (delegate(iGUIElement caller) {
				LogicDirector.LoadManagementScene();
			});
			tournEndDialog.Script.AddShareTapCallback (delegate(iGUIElement caller) {
				// Sharing is only offered for places 0 to 2; the code adds one before sharing, so
				// these are shared as places 1 to 3. Other places just return to management.
				if (m_logicDirector.CurrentTournament.PlayerPlace <= 2) {
					if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
						m_messagesGUIContainer.ShowFacebookRequiredDialog ();
					} else {
						tournEndDialog.Script.GetRootElement ().passive = true;
						global::SocialFishing.Catalog.Tournament tournament = m_logicDirector.CurrentTournament.Tournament;
						int sharedPlace = m_logicDirector.CurrentTournament.PlayerPlace + 1;
						global::SocialFishing.FBDialogs.ShareingHelper.ShareTournamentReward (tournament, sharedPlace, delegate() {
							LogicDirector.LoadManagementScene();
						}, delegate() {
							tournEndDialog.Script.GetRootElement ().passive = false;
						}, delegate(string error) {
							global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareTournamentReward", error, m_messagesGUIContainer, delegate() {
								tournEndDialog.Script.GetRootElement ().passive = false;
							});
						});
					}
				} else {
					LogicDirector.LoadManagementScene();
				}
			});
		}

		public static void OnRecordCompetitionEnd (bool improvedResult)
		{
			tournEndDialog = m_GUIContainer.ShowTournamentEndDialog ();
			tournEndDialog.Script.SetRecordCompetition (m_logicDirector.CurrentRecordCompetition, improvedResult);
			tournEndDialog.Script.AddDismissTapCallback (delegate(iGUIElement caller) {
				LogicDirector.LoadManagementScene();
			});
			tournEndDialog.Script.AddShareTapCallback (delegate(iGUIElement caller) {
				// Sharing a record competition also requires that the player improved their
				// result; otherwise the share tap only returns to management.
				if (m_logicDirector.CurrentRecordCompetition.PlayerPlace <= 2 && improvedResult) {
					if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
						m_messagesGUIContainer.ShowFacebookRequiredDialog ();
					} else {
						tournEndDialog.Script.GetRootElement ().passive = true;
						global::SocialFishing.FBDialogs.ShareingHelper.ShareRecordCompetitionResult (m_logicDirector.CurrentRecordCompetition.Competition.competitionOwnerName, MiscLogicHelper.GetRecordCompetitionName (m_logicDirector.CurrentRecordCompetition.Competition.competitionTerm), m_logicDirector.CurrentRecordCompetition.Player.Points, (m_logicDirector.CurrentRecordCompetition.PlayerPlace + 1).ToString (), delegate() {
							LogicDirector.LoadManagementScene();
						}, delegate() {
							tournEndDialog.Script.GetRootElement ().passive = false;
						}, delegate(string error) {
							global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareRecordCompetitionResult", error, m_messagesGUIContainer, delegate() {
								tournEndDialog.Script.GetRootElement ().passive = false;
							});
						});
					}
				} else {
					LogicDirector.LoadManagementScene();
				}
			});
		}

		public static void OnGlobalTournamentEnd ()
		{
			tournEndDialog = m_GUIContainer.ShowTournamentEndDialog ();
			tournEndDialog.Script.SetGlobalTournament (m_logicDirector.CurrentGlobalTournament);
			tournEndDialog.Script.AddDismissTapCallback (delegate(iGUIElement caller) {
				LogicDirector.LoadManagementScene();
			});
			// Global tournaments have no share flow; the share tap behaves like dismiss.
			tournEndDialog.Script.AddShareTapCallback (delegate(iGUIElement caller) {
				LogicDirector.LoadManagementScene();
			});
		}

		/// <summary>
		/// When a catch succeeds the catchable type is checked as loot, then fish, then crap. Every
		/// other game result goes to the bad-result dialog.
		/// </summary>
		private static void ShowFishingResultDialog ()
		{
			if (m_logicDirector.GameResult == CatchingLogic.FishingResult.FishCought) {
				if (m_logicDirector.IsCatchableLoot) {
					ShowFishingResultDialogItem ();
				} else if (m_logicDirector.IsCatchableFish) {
					ShowFishingResultDialogFish ();
				} else if (m_logicDirector.IsCatchableCrap) {
					ShowFishingResultDialogBad ();
				} else {
					IxleNor.Debug.Assert (false, "Imposable execution path");
				}
			} else {
				ShowFishingResultDialogBad ();
			}
		}

		private static void ShowFishingResultDialogFish ()
		{
			fishingResultDialogFish = m_GUIContainer.ShowFishingResultFishDialog ();
			fishingResultDialogFish.Script.SetFishParams (
				m_logicDirector.CatchableName,
				m_logicDirector.CatchableWeight,
				m_logicDirector.FishHardRoe, m_logicDirector.FishIsMonster, m_logicDirector.IsFishRecordFish, m_logicDirector.FishIsTrothy, m_logicDirector.FishIsLegend,
				m_logicDirector.CatchableExperience,
				m_logicDirector.FishExpBonus,
				m_logicDirector.FishPrice,
				m_logicDirector.CatchableAsset
			);
			fishingResultDialogFish.Script.AddTakeFishTapCallback (OnTakeFish);
			fishingResultDialogFish.Script.AddSellFishTapCallback (OnSellFish);
			fishingResultDialogFish.Script.AddReleaseFishTapCallback (OnReleaseFish);
			fishingResultDialogFish.Script.AddShareTapCallback(OnShareFish);
		}
		private static void ShowFishingResultDialogItem ()
		{
			fishingResultDialogItem = m_GUIContainer.ShowFishingResultItemDialog ();
			// The third argument is true when the loot container building is not yet built.
			fishingResultDialogItem.Script.SetItemParams (
				m_logicDirector.CatchableName, m_logicDirector.CollectionNameForCurrentCatchable, !m_logicDirector.IsLootContainerBuildingBuilt, m_logicDirector.CatchableExperience, 
				m_logicDirector.CatchableAsset);
			fishingResultDialogItem.Script.AddDismissTapCallback (OnDismissItemResult);
		}
		/// <summary>
		/// Maps each failure result to its dialog text. A successful catch that turned out to be
		/// crap reaches this method with FishCought, passes every result check and ends in the crap
		/// branch.
		/// </summary>
		private static void ShowFishingResultDialogBad ()
		{
			fishingResultDialogBad = m_GUIContainer.ShowFishingResultBadDialog ();
			if (m_logicDirector.GameResult == CatchingLogic.FishingResult.FishLost) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.FISH_ESCAPED_BAIT_LOST);
			} else if (m_logicDirector.GameResult == CatchingLogic.FishingResult.FishTooBig) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.FISH_TOO_BIG_BAIT_LOST);
			} else if (m_logicDirector.GameResult == CatchingLogic.FishingResult.LineIsBroken) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.LINE_BROKEN_BAIT_LOST);
			} else if (m_logicDirector.GameResult == CatchingLogic.FishingResult.RodIsBroken) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.ROD_BROKEN);
			} else if (m_logicDirector.GameResult == CatchingLogic.FishingResult.FishRelesed) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.FISH_RELEASED_BAIT_LOST);
			} else if (m_logicDirector.IsCatchableCrap) {
				fishingResultDialogBad.Script.SetResult (iGUISmartPrefab_FishingBadResultPopup.BadResultType.CRAP_COUGHT);
			} else {
				IxleNor.Debug.Assert (false, "Imposable bad fishing result state." + m_logicDirector.GameResult + " " + m_logicDirector.IsCatchableCrap);
			}
			fishingResultDialogBad.Script.AddDismissTapCallback (OnDismissBadResult);
		}

		/// <summary>
		/// Uses the current logic level and the user profile to list what the new level unlocked.
		/// </summary>
		private static void ShowLevelupPopup()
		{
			levelupDialog = m_GUIContainer.ShowLevelupDialog();
			levelupDialog.Script.SetNewLevelValue(m_logicDirector.Level);
			levelupDialog.Script.SetUnlockedItems(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile);
			levelupDialog.Script.Dismissed += OnDismissLevelup;
			levelupDialog.Script.ShareButtonClicked += OnShareLevelUp;
		}

		public static void ShowThrobber() 
		{
			iGUILoadingHelper.showLoading(iGUILoading.Animated, 0.1f);
			// Clears the indicator label so the throbber shows without text.
			iGUILoadingHelper.indicator.label.text = string.Empty;
		}

		public static void HideThrobber() 
		{
			iGUILoadingHelper.hideLoading();
		}

		/// <summary>
		/// Called from the GUIContainer setter, so the container's panels must exist before it is
		/// assigned.
		/// </summary>
		private static void SetupCallbacksForMainGUI ()
		{
			m_GUIContainer.buttonStrike.Script.AddTapCallback (OnCast);
			m_GUIContainer.reelKnob.Script.AddReelCallback (OnReel);
			m_GUIContainer.reelKnob.Script.AddReelPressCallback (OnReelTap);
			m_GUIContainer.reelKnob.Script.AddReelReleaseCallback (OnReelRelease);
			if (m_GUIContainer.fisheryItemsPanel != null) {
				m_GUIContainer.fisheryItemsPanel.Script.AddChangeLureCallbacks (OnBeltBaitNext, OnBeltBaitPrev);
			}

			// This method group binds to the logic director instance present now, so LogicDirector
			// has to be set before GUIContainer; a later replacement of the logic director does
			// not update this handler.
			m_GUIContainer.toolsPanel.Script.ReturnClicked += LogicDirector.LoadManagementScene;
			m_GUIContainer.toolsPanel.Script.InventoryClicked += delegate() {
				ShowInventory ();
			};
			m_GUIContainer.toolsPanel.Script.ShopClicked += delegate() {
				ShowShop ();
			};
			m_GUIContainer.toolsPanel.Script.MainMenuClicked += ShowMainMenu;

			m_GUIContainer.resourcesPanel.Script.MoreCashButtonClicked += ShowAddMoreCash;
			m_GUIContainer.resourcesPanel.Script.MoreCoinsButtonClicked += ShowAddMoreCoins;
			m_GUIContainer.resourcesPanel.Script.MoreEnergyButtonClicked += ShowAddMoreEnergy;
			m_GUIContainer.resourcesPanel.Script.MoreStaminaButtonClicked += ShowAddMoreStamina;
		}

		public static iGUISmartPrefab_InventoryPopup ShowInventory ()
		{
			return m_GUIContainer.ShowInventory (m_messagesGUIContainer);
		}
		/// <summary>
		/// Opens the shop limited to five categories: tackle, baits and lures, consumables,
		/// property and resources.
		/// </summary>
		public static iGUISmartPrefab_ShopPopup ShowShop ()
		{
			iGUISmartPrefab_ShopPopup shop = m_GUIContainer.ShowShop ();
			iGUISmartPrefab_ShopPopup.Category[] visibleCategories = new iGUISmartPrefab_ShopPopup.Category[] {
				iGUISmartPrefab_ShopPopup.Category.Tackle,
				iGUISmartPrefab_ShopPopup.Category.BaitsLures,
				iGUISmartPrefab_ShopPopup.Category.Consumables,
				iGUISmartPrefab_ShopPopup.Category.Property,
				iGUISmartPrefab_ShopPopup.Category.Resources,
			};
			shop.SetVisibleCategories(visibleCategories);
			return shop;
		}
		public static void ShowMainMenu ()
		{
			var menuPopup = m_GUIContainer.ShowMainMenu ();
			// Every menu action hides the popup and clears the captured local, so the handlers do
			// not act on the popup again after it is closed.
			menuPopup.Script.Dismissed += delegate(IDismissableDialog caller) {m_GUIContainer.HideDialog(menuPopup.Script); menuPopup = null;};
			menuPopup.Script.BuyClicked += delegate() {
				// The resource and tool panels stay passive until the purchase flow reports back
				// through its callback.
				m_GUIContainer.resourcesPanel.GuiElement.passive = true;
				m_GUIContainer.toolsPanel.GuiElement.passive = true;
				m_logicDirector.OnBuyMoney (delegate() {
					m_GUIContainer.resourcesPanel.GuiElement.passive = false;
					m_GUIContainer.toolsPanel.GuiElement.passive = false;
				});
				m_GUIContainer.HideDialog(menuPopup.Script);
				menuPopup = null;
			};
			menuPopup.Script.HelpClicked += delegate() {
				m_logicDirector.OnHelp ();
				m_GUIContainer.HideDialog(menuPopup.Script);
				menuPopup = null;
			};
		}
		
		/// <summary>
		/// Does nothing until both the container and the logic director are set; otherwise it adds
		/// one entry for each location feature.
		/// </summary>
		public static void SetupLocationFeatures ()
		{
			if (m_GUIContainer == null) {
						return;
			}
			if (m_logicDirector == null) {
						return;
			}
			FishingLocationFeatureDescription[] features = m_logicDirector.LocationFeatures;
			foreach (FishingLocationFeatureDescription feature in features) {
				m_GUIContainer.AddLocationFeature (feature.Name, feature.Description, feature.Image);
			}
		}
		
		/// <summary>
		/// The tap handlers below forward GUI input to the logic director unchanged.
		/// </summary>
		private static void OnCast (iGUIElement caller)
		{
			m_logicDirector.OnCast ();
		}
		private static void OnReel (float angle)
		{
			m_logicDirector.OnReelTurn (angle);
		}
		private static void OnReelTap ()
		{
			m_logicDirector.OnReelTap ();
		}
		private static void OnReelRelease ()
		{
			m_logicDirector.OnRealRelease ();
		}

		/// <summary>
		/// Take, sell and release each hide the fish dialog before the logic director handles the
		/// choice.
		/// </summary>
		private static void OnTakeFish (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (fishingResultDialogFish.Script);
			m_logicDirector.OnTakeFish ();
		}
		private static void OnSellFish (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (fishingResultDialogFish.Script);
			m_logicDirector.OnSellFish ();
		}
		private static void OnReleaseFish (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (fishingResultDialogFish.Script);
			m_logicDirector.OnReleaseFish ();
		}

		/// <summary>
		/// Only one share is attempted, chosen in the order legend, record, then trophy. Success
		/// and cancel both re-enable the dialog and leave it open for the take, sell or release
		/// choice.
		/// </summary>
		private static void OnShareFish (iGUIElement caller)
		{
			if (m_logicDirector.FishIsLegend) {
				if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
					m_messagesGUIContainer.ShowFacebookRequiredDialog ();
				} else {
					fishingResultDialogFish.Script.GetRootElement ().passive = true;
					global::SocialFishing.Catalog.FishSpecies species = m_logicDirector.FishSpecies;
					string weightText = SocialFishing.iGUISocialFishingHelper.FormatWeightString (m_logicDirector.CatchableWeight);
					global::SocialFishing.FBDialogs.ShareingHelper.ShareLegendFish (species, weightText, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate(string error) {
						global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareLegendFish", error, m_messagesGUIContainer, delegate() {
							fishingResultDialogFish.Script.GetRootElement ().passive = false;
						});
					});
				}
			} else if (m_logicDirector.IsFishRecordFish) {
				if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
					m_messagesGUIContainer.ShowFacebookRequiredDialog ();
				} else {
					fishingResultDialogFish.Script.GetRootElement ().passive = true;
					global::SocialFishing.Catalog.FishSpecies species = m_logicDirector.FishSpecies;
					string weightText = SocialFishing.iGUISocialFishingHelper.FormatWeightString (m_logicDirector.CatchableWeight);
					global::SocialFishing.FBDialogs.ShareingHelper.ShareRecordFish (species, weightText, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate(string error) {
						global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareRecordFish", error, m_messagesGUIContainer, delegate() {
							fishingResultDialogFish.Script.GetRootElement ().passive = false;
						});
					});
				}
			} else if (m_logicDirector.FishIsTrothy) {
				if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
					m_messagesGUIContainer.ShowFacebookRequiredDialog ();
				} else {
					fishingResultDialogFish.Script.GetRootElement ().passive = true;
					global::SocialFishing.Catalog.FishSpecies species = m_logicDirector.FishSpecies;
					string weightText = SocialFishing.iGUISocialFishingHelper.FormatWeightString (m_logicDirector.CatchableWeight);
					global::SocialFishing.FBDialogs.ShareingHelper.ShareBigFish (species, weightText, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate() {
						fishingResultDialogFish.Script.GetRootElement ().passive = false;
					}, delegate(string error) {
						global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareBigFish", error, m_messagesGUIContainer, delegate() {
							fishingResultDialogFish.Script.GetRootElement ().passive = false;
						});
					});
				}
			} else {
				IxleNor.Debug.Assert (false, "Share was taped on fishing result but there is no reason for sharing");
			}
		}

		/// <summary>
		/// Closes the item dialog and then lets the logic director move on from the result.
		/// </summary>
		private static void OnDismissItemResult (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (fishingResultDialogItem.Script);
			m_logicDirector.OnDismissItemResult ();
		}
		private static void OnDismissBadResult (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (fishingResultDialogBad.Script);
			m_logicDirector.OnDismissBadResult ();
		}
		private static void OnDismissLevelup (IDismissableDialog caller)
		{
			m_GUIContainer.HideDialog (levelupDialog.Script);
		}
		/// <summary>
		/// Guests get the login-required dialog instead of a share. A successful share grants the
		/// sharing reward and closes the level-up dialog; cancel or an error only re-enables it.
		/// </summary>
		private static void OnShareLevelUp (SmartObjectBase caller)
		{
			if (GameObjectGameSingleton<UserSessionManager>.GetInstance ().IsUserAGuest ()) {
				m_messagesGUIContainer.ShowFacebookRequiredDialog ();
			} else {
				levelupDialog.Script.GetRootElement ().passive = true;
				int level = m_logicDirector.Level;
				global::SocialFishing.FBDialogs.ShareingHelper.ShareNewLevel (level, delegate() {
					GameObjectGameSingleton<UserProfileManager>.GetInstance ().Resource.ReceiveSharingReward ();
					levelupDialog.Script.GetRootElement ().passive = false;
					m_GUIContainer.HideDialog (levelupDialog.Script);
				}, delegate() {
					levelupDialog.Script.GetRootElement ().passive = false;
				}, delegate(string error) {
					global::SocialFishing.FBDialogs.ShareingHelper.HandleErrorWithMessage ("ShareNewLevel", error, m_messagesGUIContainer, delegate() {
						levelupDialog.Script.GetRootElement ().passive = false;
					});
				});
			}
		}

		/// <summary>
		/// Shared Dismissed handler for every warning dialog; it hides whichever dialog raised the
		/// event.
		/// </summary>
		private static void OnDismissWarningResult (IDismissableDialog sender)
		{
			m_GUIContainer.HideDialog (sender);
		}

		private static void OnDismissLootCollectionReward (iGUIElement caller)
		{
			m_GUIContainer.HideDialog (collectionCompleteDialog.Script);
		}

		private static void OnBeltBaitNext (iGUIElement caller)
		{
			m_logicDirector.OnBeltBaitNext ();
		}
		private static void OnBeltBaitPrev (iGUIElement caller)
		{
			m_logicDirector.OnBeltBaitPrev ();
		}

		/// <summary>
		/// Blocks the resource and tool panels while the money purchase runs, and unblocks them in
		/// the completion callback.
		/// </summary>
		public static void ShowAddMoreCash ()
		{
			LOG.Debug ("ShowAddMoreCash");
			m_GUIContainer.resourcesPanel.GuiElement.passive = true;
			m_GUIContainer.toolsPanel.GuiElement.passive = true;
			LogicDirector.OnBuyMoney (delegate() {
				m_GUIContainer.resourcesPanel.GuiElement.passive = false;
				m_GUIContainer.toolsPanel.GuiElement.passive = false;
			});
		}
		/// <summary>
		/// Coins come from the shop's resources section.
		/// </summary>
		public static void ShowAddMoreCoins ()
		{
			iGUISmartPrefab_ShopPopup shop = ShowShop ();
			shop.ShowResources ();
		}

		public static void ShowAddMoreEnergy ()
		{
			// Energy checks for the Food class and stamina checks for Drink. If the player owns
			// such an item, the inventory opens on consumables; otherwise the shop does.
			bool haveFoods = GameObjectGameSingleton<UserProfileManager>.GetInstance ().Inventory.HaveItemOfClass<SocialFishing.Catalog.Food> ();
			if (haveFoods) {
				iGUISmartPrefab_InventoryPopup inv = ShowInventory ();
				inv.ShowConsumables ();
			} else {
				iGUISmartPrefab_ShopPopup shop = ShowShop ();
				shop.ShowConsumables ();
			}
		}

		public static void ShowAddMoreStamina ()
		{
			// Same inventory-or-shop choice as for energy, but it checks for an owned Drink item.
			bool haveDrinks = GameObjectGameSingleton<UserProfileManager>.GetInstance ().Inventory.HaveItemOfClass<SocialFishing.Catalog.Drink> ();
			if (haveDrinks) {
				iGUISmartPrefab_InventoryPopup inv = ShowInventory ();
				inv.ShowConsumables ();
			} else {
				iGUISmartPrefab_ShopPopup shop = ShowShop ();
				shop.ShowConsumables ();
			}

		}
	}
}
