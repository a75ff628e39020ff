/*
 * Start reads SceneLoader.GameParams, wraps the location and equipped items, starts any
 * competition and fills MiniGameGUIDirector's static fields before entering ReadyToCast. Update
 * then advances the clocks and the mosquito drain and does the current state's work; EnterState
 * zeroes the state clock and tells the GUI director about the new state. A cast runs ReadyToCast,
 * then RequestingFish in global tournaments, Casting, WaitingForBite, Fighting, ReportingResult
 * for a global tournament fish, and ReviewingResult, and the GUI's result buttons lead through
 * NextCast back to ReadyToCast or to Finished. Per-cast data is reset in Cast and cleared in
 * NextCast.
 */
using System;
using System.Linq;
using UnityEngine;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.Common;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using log4net;

namespace Minigame
{
	/// <summary>
	/// Logic script of a fishing location scene: the state machine of a fishing session (cast, wait
	/// for a bite, fight, result) over CatchingLogic and the catch generation, the competition of
	/// SceneLoader.GameParams, and the write-back of every result to the profile. MiniGameGUIDirector
	/// reads it each frame and forwards the player's taps to it.
	/// </summary>
	public class MiniGameLogicDirector : MonoBehaviour
	{
		private static ILog LOG = LogManager.GetLogger(typeof(MiniGameLogicDirector));

		/// <summary>
		/// When set, seeds UnityEngine.Random as the scene starts, so that a session can be replayed;
		/// a fish's weight comes from the gamma distribution's own generator and is not replayed.
		/// </summary>
		public static int? RandomSeed;

		/// <summary>
		/// Matches the rod's cast animation in MiniGameGUIDirector (one second).
		/// </summary>
		private const float CastingSeconds = 1.0f;
		private const float MosquitoesPeriodSeconds = ProfileManagerConstants.StaminaDecreasePeriodWithMosquites;

		private enum State
		{
			None,
			ReadyToCast,
			RequestingFish,
			Casting,
			WaitingForBite,
			Fighting,
			ReportingResult,
			ReviewingResult,
			Finished
		}

		#region Session data
		/// <summary>
		/// Update does nothing in None, the state both before Start and after LoadManagementScene.
		/// </summary>
		private State m_state = State.None;
		/// <summary>
		/// Seconds since the last EnterState.
		/// </summary>
		private float m_stateTime;
		/// <summary>
		/// Seconds since the scene started, in every state but None; written to the play-time stats
		/// on leaving.
		/// </summary>
		private float m_sessionTime;
		private float m_mosquitoesTime;
		/// <summary>
		/// A countdown that starts at 0, so the first ReadyToCast frame with the sonar on draws a
		/// candidate at once; it pauses outside ReadyToCast.
		/// </summary>
		private float m_sonarTime;
		/// <summary>
		/// The aggression flag of the previous frame, so the GUI hears only when a fish turns
		/// aggressive.
		/// </summary>
		private bool m_wasAggressive;
		private bool m_leaving;

		private FishingLocationWrapper m_location;
		private InventoryWrapper m_inventory;

		private Catchable m_sonarCatchable;
		private Catchable m_catchable;
		private CatchingLogic m_catching;
		/// <summary>
		/// Kept from the cast because ApplyResult runs SpendBait, which may unequip the bait,
		/// before WriteFishCaught reads what was cast.
		/// </summary>
		private BaitWrapper m_castBait;
		private FishFood[] m_castChums;
		/// <summary>
		/// Set by WriteFishCaught and read by the result screen through IsFishRecordFish.
		/// </summary>
		private bool m_isRecordFish;
		/// <summary>
		/// Set when a catch completes a collection; OnDismissItemResult shows it before the next
		/// cast.
		/// </summary>
		private LootsCollection m_completedCollection;
		#endregion

		private static UserProfileManager Manager
		{
			get { return GameObjectGameSingleton<UserProfileManager>.GetInstance(); }
		}

		private static UPProfile Profile
		{
			get { return Manager.GetProfile().Profile; }
		}

		#region Scene

		private void Start()
		{
			if (RandomSeed.HasValue)
			{
				UnityEngine.Random.seed = RandomSeed.Value;
			}
			MiniGameParams gameParams = SceneLoader.GameParams;
			LOG.Info("Fishing in " + gameParams.Location.XmlModel.id);
			m_location = new FishingLocationWrapper(gameParams.Location);
			m_inventory = new InventoryWrapper(Profile.EquippedItems);
			// With no competitor profiles given, the tournament may start only when the server
			// answers, so CurrentTournament can be null for the first frames.
			StartCompetition(gameParams);

			// The GUI director needs its logic director before its container: the container's
			// setter subscribes LoadManagementScene.
			iGUICode_01_LohNess scene = iGUICode_01_LohNess.getInstance();
			MiniGameGUIDirector.LogicDirector = this;
			MiniGameGUIDirector.GUIContainer = new iGUI.FishingGUIContainer(scene.root1, scene.fishingScreen);
			MiniGameGUIDirector.MessagesContainer = new MessagesGUIContainer(MiniGameGUIDirector.GUIContainer);
			MiniGameGUIDirector.SetupLocationFeatures();
			// Entered only after the GUI director is wired, since EnterState calls straight into
			// it.
			EnterState(State.ReadyToCast);
		}

		private void Update()
		{
			if (m_state == State.None)
			{
				return;
			}
			float deltaTime = Time.deltaTime;
			m_sessionTime += deltaTime;
			m_stateTime += deltaTime;
			// Mosquitoes drain stamina in every state, results and Finished included.
			UpdateMosquitoes(deltaTime);

			switch (m_state)
			{
				case State.ReadyToCast:
					UpdateSonar(deltaTime);
					CheckCompetitionTime();
					break;
				case State.Casting:
					// Worked example: at 0.6 s a frame of 0.5 s gives 1.1 s and WaitingForBite
					// begins; the extra 0.1 s is dropped because EnterState zeroes the clock.
					if (m_stateTime >= CastingSeconds)
					{
						EnterState(State.WaitingForBite);
					}
					break;
				case State.WaitingForBite:
				case State.Fighting:
					UpdateCatching(deltaTime);
					break;
			}
			// The GUI is redrawn every frame in every state other than None.
			MiniGameGUIDirector.Redraw();
		}

		private void OnDestroy()
		{
			MiniGameGUIDirector.OnDestroy();
		}

		private void EnterState(State state)
		{
			m_state = state;
			m_stateTime = 0.0f;
			// None and Finished have no callback here; in Finished the GUI is told by the
			// competition-end calls that follow EnterState.
			switch (state)
			{
				case State.ReadyToCast: MiniGameGUIDirector.OnEnterStateReadyToCast(); break;
				case State.RequestingFish: MiniGameGUIDirector.OnEnterStateRequestingFish(); break;
				case State.Casting: MiniGameGUIDirector.OnEnterStateCasting(); break;
				case State.WaitingForBite: MiniGameGUIDirector.OnEnterStateWaitingForBite(); break;
				case State.Fighting: MiniGameGUIDirector.OnEnterStateFighting(); break;
				case State.ReportingResult: MiniGameGUIDirector.OnEnterStateReportingResult(); break;
				case State.ReviewingResult: MiniGameGUIDirector.OnEnterStateReviewingResult(); break;
			}
		}

		#endregion

		#region Resources

		/// <summary>
		/// The current stamina is truncated toward zero by the int cast.
		/// </summary>
		public int Stamina { get { return (int)Profile.Stamina.Current; } }
		public int MaxStamina { get { return Manager.Resource.GetMaxStamina(); } }
		public int SecondsTillStaminaIncrease { get { return Manager.Resource.GetSecondsTillStaminaIncrease(); } }
		public int Energy { get { return (int)Profile.Energy.Current; } }
		public int MaxEnergy { get { return Manager.Resource.GetMaxEnergy(); } }
		public int SecondsTillEnergyIncrease { get { return Manager.Resource.GetSecondsTillEnergyIncrease(); } }
		public int Coins { get { return Profile.Coins; } }
		public int Money { get { return Profile.Money; } }
		public int Experience { get { return Profile.Experience; } }
		public int ExpToNextLevel { get { return Manager.Resource.GetExperienceToNextLevel(); } }
		public int Level { get { return Profile.Level; } }
		public UPWorkingFishFood[] WorkingFishFoods { get { return Manager.GetWorkingChumsForCurrentLocation(); } }

		#endregion

		#region Line, fish and tackle

		public float LineLength { get { return m_catching != null ? m_catching.LineLength : 0.0f; } }
		public float LineTension { get { return m_catching != null ? m_catching.LineTension : 0.0f; } }

		/// <summary>
		/// The weaker of rod power and line strength; 1 without tackle, so the bars divide safely.
		/// </summary>
		public float MaxSafeLineTension
		{
			// Worked example: a rod of power 8 with a reel of strength 5 gives 5.
			get { return CurrentRod != null && CurrentReel != null ? Mathf.Min(CurrentRod.Power, CurrentReel.Strenght) : 1.0f; }
		}

		public float FishStrenght { get { return m_catching != null ? m_catching.FishStrength : 0.0f; } }

		/// <summary>
		/// The fish's strength at the bite; 1 with nothing on the hook, so the bars divide safely.
		/// </summary>
		public float MaxFishStrenght { get { return m_catchable != null && m_catchable.Strenght > 0 ? m_catchable.Strenght : 1.0f; } }

		public bool IsFishAggressive { get { return m_catching != null && m_catching.IsFishAgressive; } }

		/// <summary>
		/// Degrees the fish has pulled the reel back since the GUI last read them.
		/// </summary>
		public float ReelOffDegree
		{
			get { return m_catching != null ? m_catching.ReelOffDegree : 0.0f; }
			set
			{
				// With no cast in progress the value written is dropped.
				if (m_catching != null)
				{
					m_catching.ReelOffDegree = value;
				}
			}
		}

		/// <summary>
		/// The sonar works with charge left, and never in global tournaments.
		/// </summary>
		public bool IsFishFinderTurnedOn
		{
			get { return CurrentGlobalTournament == null && m_inventory.FishFinder != null && m_inventory.FishFinder.Charge > 0; }
		}

		public int FishFinderMaxEnergy { get { return m_inventory.FishFinder != null ? m_inventory.FishFinder.ChargableType.MaxCharge : 0; } }
		public int FishFinderCurrentEnergy { get { return m_inventory.FishFinder != null ? m_inventory.FishFinder.Charge : 0; } }

		public UPRod CurrentRod { get { return m_inventory.Rod; } }
		public UPReelAndLine CurrentReel { get { return m_inventory.ReelAndLine; } }
		public BaitWrapper Baits { get { return m_inventory.Bait; } }
		public int BaitsAmount { get { return Baits != null ? Baits.Amount : 0; } }
		/// <summary>
		/// Baits can change only between casts.
		/// </summary>
		public bool CanChangeBaits { get { return m_state == State.ReadyToCast; } }

		public FishingLocationFeatureDescription[] LocationFeatures { get { return m_location.FeatureDescriptions; } }

		#endregion

		#region Competitions

		public TournamentInstance CurrentTournament { get; private set; }
		public RecordCompetitionInstance CurrentRecordCompetition { get; private set; }
		public GlobalTornamentInstance CurrentGlobalTournament { get; private set; }

		private void StartCompetition(MiniGameParams gameParams)
		{
			// A session runs at most one competition, picked by the first set field in this order.
			if (gameParams.Tournament != null)
			{
				// The fee and cooldown are charged here: the tournament panel only checks them.
				if (!Manager.Tournaments.CompeteTournament(gameParams.Tournament))
				{
					LOG.Warn("Tournament fee was not charged: " + gameParams.Tournament.XmlModel.id);
				}
				GameEventsManager.SharedInstance.OnTournamentWasJoined(gameParams.Tournament);
				Tournament tournament = gameParams.Tournament;
				// Without given competitors, PlayersNumber − 1 random profiles are asked for with
				// levels from max(1, level − 1) to level + 1; at level 1 that is 1 to 2, at level
				// 10 it is 9 to 11.
				if (gameParams.CompetitorsProfiles != null)
				{
					StartTournament(tournament, gameParams.CompetitorsProfiles);
				}
				else
				{
					// The opponents are other players' profiles from the server, fished by bots; without
					// an answer the player fishes alone.
					GameObjectGameSingleton<ServicesInteractionManager>.GetInstance().GetRandomUserProfiles(tournament.XmlModel.PlayersNumber - 1,
						Math.Max(1, Profile.Level - 1), Profile.Level + 1, ProfileDeserializer.GetInstance().SerializeProfile2JSON(Manager.GetProfile()),
						result => StartTournament(tournament, result.Profiles.Where(user => user != null).Select(user => user.Profile).ToArray()),
						error => StartTournament(tournament, new UPProfile[0]));
				}
			}
			else if (gameParams.Competition != null)
			{
				// A record competition starts at once under the player's name.
				CurrentRecordCompetition = new RecordCompetitionInstance(gameParams.Competition, Profile.Name);
				CurrentRecordCompetition.StartFishing();
			}
			else if (gameParams.GlobalTournament != null)
			{
				GlobalTournament gt = gameParams.GlobalTournament;
				// A missing competitor list becomes an empty array; no server call is made here.
				CurrentGlobalTournament = new GlobalTornamentInstance(gt.name, gt.sessionId, gt.castsLeft, gt.fishesCount, gt.fishSpecies,
					gt.competitors != null ? gt.competitors.ToArray() : new GlobalTournamentCompetitor[0], gt.prizes, true);
			}
		}

		private void StartTournament(Tournament tournament, UPProfile[] competitors)
		{
			// Unity's bool is false once this object is destroyed, so a server answer that comes
			// after leaving the scene starts nothing.
			if (!this)
			{
				return;
			}
			CurrentTournament = new TournamentInstance(tournament, competitors);
			CurrentTournament.InitBots();
			CurrentTournament.StartFishing();
		}

		/// <summary>
		/// Timed competitions end between casts, once their time is up.
		/// </summary>
		private void CheckCompetitionTime()
		{
			// Checked only in ReadyToCast, so a fight in progress always ends before the
			// competition; a tournament is checked before a record competition.
			if (CurrentTournament != null && CurrentTournament.IsFishing && CurrentTournament.TimeToFinish <= TimeSpan.Zero)
			{
				EndTournament();
			}
			else if (CurrentRecordCompetition != null && CurrentRecordCompetition.IsFishing && CurrentRecordCompetition.TimeToFinish <= TimeSpan.Zero)
			{
				EndRecordCompetition();
			}
		}

		private void EndTournament()
		{
			Tournament tournament = CurrentTournament.Tournament;
			CurrentTournament.StopFishing();
			CurrentTournament.DestroyBots();
			int place = CurrentTournament.PlayerPlace;
			LOG.Info("Tournament " + tournament.XmlModel.id + " ended at place " + place);
			Manager.Tournaments.FinishTournamentAtPlace(tournament, place);
			GameEventsManager.SharedInstance.OnTournamentWasEnded(tournament, place);
			// Places are 0-based here, so place 0 is a win.
			if (place == 0)
			{
				GameEventsManager.SharedInstance.OnTournamentWasWon(tournament);
			}
			// The state becomes Finished before the GUI is told.
			EnterState(State.Finished);
			MiniGameGUIDirector.OnTournamentEnd();
		}

		private void EndRecordCompetition()
		{
			RecordCompetitionInstance competition = CurrentRecordCompetition;
			Competition data = competition.Competition;
			competition.StopFishing();
			int place = competition.PlayerPlace;
			float points = competition.Player.Points;
			UPUser user = Manager.GetProfile();
			// True only when the new points improve the player's entry in the owner's table.
			bool improved = Manager.Records.TryAddMyRecord(data.competitionOwnerId, data.recordsBuildingUID, points, place, MainTimer.Now, true);
			if (improved)
			{
				// The table's owner keeps the table: tell them, as RecordsLogicHelper does.
				UPRecordSetEvent recordSet = new UPRecordSetEvent(data.competitionOwnerId, data.recordsBuildingUID, user.UserId, user.Profile.Name, points, MainTimer.Now);
				// The answer is only logged; a failed post does not change the result shown.
				GameObjectGameSingleton<UserSessionManager>.GetInstance().PostCustomEvent(data.competitionOwnerId, recordSet,
					(USPostCustomEventResult result) => { LOG.Info("PostCustomEvent UPRecordSetEvent success"); },
					(USPostCustomEventError error) => { LOG.Warn("PostCustomEvent failed: " + error.ErrorDescription); });
			}
			// Quests read this place 1-based.
			GameEventsManager.SharedInstance.OnRecordCompetitionResultReceived(FriendVisitingManager.GetInstance().FriendUser, place + 1);
			EnterState(State.Finished);
			MiniGameGUIDirector.OnRecordCompetitionEnd(improved);
		}

		private void EndGlobalTournament()
		{
			CurrentGlobalTournament.IsFishing = false;
			EnterState(State.Finished);
			MiniGameGUIDirector.OnGlobalTournamentEnd();
		}

		private void OnGlobalTournamentError()
		{
			MiniGameGUIDirector.HideThrobber();
			// A critical error offers LoadManagementScene as the way out.
			MiniGameGUIDirector.OnCriticalErrorInGTAPI(LoadManagementScene);
		}

		#endregion

		#region Casting and fighting

		/// <summary>
		/// The strike button: cast when ready, pull the line out before a bite, release the fish
		/// while fighting.
		/// </summary>
		public void OnCast()
		{
			// In all other states the strike button does nothing.
			switch (m_state)
			{
				case State.ReadyToCast:
					TryCast();
					break;
				case State.WaitingForBite:
					// Pulling out before a bite spends no bait, since only ApplyResult spends it,
					// but the stamina and any sonar charge from the cast stay spent.
					m_catching = null;
					m_catchable = null;
					EnterState(State.ReadyToCast);
					break;
				case State.Fighting:
					// CatchingLogic decides what the release does; its result arrives through
					// UpdateCatching.
					m_catching.FishReleasedByPlayer();
					break;
			}
		}

		/// <summary>
		/// Turns count only while the knob is held; the turns the knob makes when the fish pulls the
		/// line out are not the player's.
		/// </summary>
		public void OnReelTurn(float angle)
		{
			// OnReelTap and OnRealRelease set IsLineReleased, and only turns made while it is
			// false reach CatchingLogic.
			if (m_catching != null && !m_catching.IsLineReleased)
			{
				m_catching.RealTurned(angle);
			}
		}

		public void OnReelTap()
		{
			if (m_catching != null)
			{
				m_catching.IsLineReleased = false;
			}
		}

		public void OnRealRelease()
		{
			if (m_catching != null)
			{
				m_catching.IsLineReleased = true;
			}
		}

		private void TryCast()
		{
			// Rod, reel, bait and stamina are checked in that order, and only the first one
			// lacking is reported.
			if (CurrentRod == null)
			{
				MiniGameGUIDirector.OnCastWithIncompleteSet(MiniGameGUIDirector.OnCastWithIncompleteSetReason.Rod);
				return;
			}
			if (CurrentReel == null)
			{
				MiniGameGUIDirector.OnCastWithIncompleteSet(MiniGameGUIDirector.OnCastWithIncompleteSetReason.Reel);
				return;
			}
			if (BaitsAmount <= 0)
			{
				MiniGameGUIDirector.OnCastWithIncompleteSet(MiniGameGUIDirector.OnCastWithIncompleteSetReason.Bait);
				return;
			}
			// A hot location adds its extra to the base cost of every cast.
			int staminaCost = ProfileManagerConstants.StaminaBaseDecreaseWithCast + (m_location.IsHot ? ProfileManagerConstants.StaminaDecreaseWithCastInHot : 0);
			// While unlimited stamina lasts the check is skipped, though Cast still calls
			// ChangeStamina with the cost.
			if (Manager.Resource.GetSecondsTillStaminaUnlimEnds() <= 0 && Profile.Stamina.Current < staminaCost)
			{
				MiniGameGUIDirector.ShowAddMoreStamina();
				return;
			}

			if (CurrentGlobalTournament == null)
			{
				Cast(GenerateCatchable(), staminaCost);
				return;
			}
			// Here the sonar is already off (IsFishFinderTurnedOn is false in global tournaments),
			// yet having a fish finder equipped still blocks the cast.
			if (m_inventory.FishFinder != null)
			{
				MiniGameGUIDirector.OnUsingFishFinderInGT();
				return;
			}
			// In global tournaments the server draws the catch.
			EnterState(State.RequestingFish);
			MiniGameGUIDirector.ShowThrobber();
			// The first callback casts the catch the server drew, the second ends the tournament,
			// and the third is the critical-error path.
			CurrentGlobalTournament.RequestCatchable(delegate(Catchable catchable) {
				MiniGameGUIDirector.HideThrobber();
				Cast(catchable, staminaCost);
			}, delegate {
				MiniGameGUIDirector.HideThrobber();
				EndGlobalTournament();
			}, delegate {
				OnGlobalTournamentError();
			});
		}

		private FishFood[] CurrentChums()
		{
			return WorkingFishFoods.Select(x => x.FishFood).ToArray();
		}

		private Catchable GenerateCatchable(FishSpecies speciesInFinder, bool isLootInFinder)
		{
			// Passes the location, tackle, working chums and level to CatchableGenerationLogic;
			// the last argument is always false here.
			return CatchableGenerationLogic.GenerateCatchableToCatch(m_location, m_inventory, CurrentChums(), Level, speciesInFinder, isLootInFinder, false);
		}

		/// <summary>
		/// What the sonar shows gets its bonus; each cast with the sonar on uses one charge.
		/// </summary>
		private Catchable GenerateCatchable()
		{
			if (!IsFishFinderTurnedOn)
			{
				return GenerateCatchable(null, false);
			}
			// A fish on the sonar passes its species, loot on the sonar passes the loot flag, and
			// anything else, or no candidate yet, passes neither.
			FishInstance fishInFinder = m_sonarCatchable as FishInstance;
			Catchable catchable = GenerateCatchable(fishInFinder != null ? fishInFinder.SpecieOfFish : null, m_sonarCatchable is LootInstance);
			// The charge is spent after the catch is drawn, on every cast made with the sonar on.
			m_inventory.FishFinder.Charge -= 1;
			return catchable;
		}

		private void Cast(Catchable catchable, int staminaCost)
		{
			// Clears everything left from the last cast; GameResult stays NotDecided until
			// CatchingLogic finishes.
			m_catchable = catchable;
			m_castBait = m_inventory.Bait;
			m_castChums = CurrentChums();
			m_isRecordFish = false;
			m_completedCollection = null;
			m_wasAggressive = false;
			GameResult = CatchingLogic.FishingResult.NotDecided;
			// Stamina is taken at the cast and never given back, even if the line is pulled out
			// before a bite.
			Manager.Resource.ChangeStamina(-staminaCost);
			m_catching = new CatchingLogic(catchable, m_inventory, m_location);
			EnterState(State.Casting);
		}

		/// <summary>
		/// The sonar shows a new candidate catch every FishFinderChangePeriod seconds.
		/// </summary>
		private void UpdateSonar(float deltaTime)
		{
			if (!IsFishFinderTurnedOn)
			{
				// The candidate is cleared, and the GUI told, once when the sonar goes off.
				if (m_sonarCatchable != null)
				{
					m_sonarCatchable = null;
					MiniGameGUIDirector.OnChangeSonarCatchable(null);
				}
				return;
			}
			m_sonarTime -= deltaTime;
			// Worked example: with a period of 5 s and 0.02 s frames, a new candidate comes about
			// every 250 frames.
			if (m_sonarTime <= 0.0f)
			{
				m_sonarTime = CatchableGenerationConstants.FishFinderChangePeriod;
				m_sonarCatchable = GenerateCatchable(null, false);
				MiniGameGUIDirector.OnChangeSonarCatchable(m_sonarCatchable);
			}
		}

		private void UpdateMosquitoes(float deltaTime)
		{
			if (!m_location.IsMosquitos)
			{
				return;
			}
			m_mosquitoesTime += deltaTime;
			if (m_mosquitoesTime >= MosquitoesPeriodSeconds)
			{
				// Subtracting the period keeps the remainder: with a 10 s period, 10.3 s drains 1
				// stamina and carries 0.3 s. At most 1 stamina goes per frame.
				m_mosquitoesTime -= MosquitoesPeriodSeconds;
				Manager.Resource.ChangeStamina(-1);
			}
		}

		private void UpdateCatching(float deltaTime)
		{
			m_catching.Update(deltaTime);
			// Any state other than WaitForBite starts the fight; if CatchingLogic reaches Done in
			// the same frame, Fighting is entered and the result applied in that frame.
			if (m_state == State.WaitingForBite && m_catching.GameState != CatchingLogic.FishingState.WaitForBite)
			{
				EnterState(State.Fighting);
			}
			if (m_catching.IsFishAgressive && !m_wasAggressive)
			{
				MiniGameGUIDirector.OnFishAggressive();
			}
			// Remembered each frame so OnFishAggressive fires once each time the fish turns
			// aggressive.
			m_wasAggressive = m_catching.IsFishAgressive;
			if (m_catching.GameState == CatchingLogic.FishingState.Done)
			{
				// OnCatchingDone moves to a state that Update does not send here, so the result is
				// handled once.
				OnCatchingDone();
			}
		}

		private void OnCatchingDone()
		{
			GameResult = m_catching.GameResult;
			LOG.Info("Fishing result: " + GameResult + ", catchable: " + m_catchable.GetType().Name + " " + m_catchable.Weight);
			FishInstance fish = m_catchable as FishInstance;
			// Only a fish caught in a global tournament waits for the server; loot, crap and every
			// lost or released catch are applied at once.
			if (CurrentGlobalTournament == null || fish == null || GameResult != CatchingLogic.FishingResult.FishCought)
			{
				ApplyResult();
				return;
			}
			// A fish of a global tournament counts once the server has it.
			EnterState(State.ReportingResult);
			MiniGameGUIDirector.ShowThrobber();
			// On success the fish goes to the bag and the result is applied; the second callback
			// ends the tournament with this result left unapplied.
			CurrentGlobalTournament.ReportCatch(delegate {
				MiniGameGUIDirector.HideThrobber();
				CurrentGlobalTournament.AddFishToPlayerBag(fish);
				ApplyResult();
			}, delegate {
				MiniGameGUIDirector.HideThrobber();
				EndGlobalTournament();
			}, delegate {
				OnGlobalTournamentError();
			});
		}

		#endregion

		#region Result

		public CatchingLogic.FishingResult GameResult { get; private set; }

		public bool IsCatchableLoot { get { return m_catchable is LootInstance; } }
		public bool IsCatchableFish { get { return m_catchable is FishInstance; } }
		public bool IsCatchableCrap { get { return m_catchable is CrapInstance; } }

		private FishInstance Fish { get { return m_catchable as FishInstance; } }
		private LootInstance Loot { get { return m_catchable as LootInstance; } }

		public string CatchableName
		{
			get
			{
				if (Fish != null)
				{
					return Fish.SpecieOfFish.XmlModel.Name;
				}
				// Crap and an empty hook give an empty name.
				return Loot != null ? Loot.LootItem.XmlModel.Title : string.Empty;
			}
		}

		/// <summary>
		/// These read m_catchable directly and need a catch: NextCast and the pull-out branch of
		/// OnCast set it to null.
		/// </summary>
		public float CatchableWeight { get { return m_catchable.Weight; } }
		public int CatchableExperience { get { return m_catchable.Experience; } }
		public SocialFishing.Catalog.XMLModel.Asset CatchableAsset { get { return m_catchable.CatchableAsset; } }

		public string CollectionNameForCurrentCatchable
		{
			get { return Loot != null ? Manager.Inventory.GetCollectionOfLoot(Loot.LootItem).XmlModel.Title : null; }
		}

		/// <summary>
		/// Loot is kept only by a player with a building that unlocks loot collections.
		/// </summary>
		public bool IsLootContainerBuildingBuilt
		{
			get { return UserProfileBuildingsManager.GetAllBuildingsFromProfile(Profile).Any(x => x.Type.GetAbility<LootCollectionUnlock>() != null); }
		}

		/// <summary>
		/// The Fish properties need the catch to be a fish; for anything else Fish is null.
		/// </summary>
		public bool FishHardRoe { get { return Fish.HasHardRoe; } }
		public bool FishIsMonster { get { return Fish.IsMonster; } }
		public bool IsFishRecordFish { get { return m_isRecordFish; } }
		public bool FishIsTrothy { get { return Fish.IsTrothy; } }
		public bool FishIsLegend { get { return Fish.SpecieOfFish.IsUnique; } }
		public int FishExpBonus { get { return Fish.ExpBonus; } }
		public int FishPrice { get { return Fish.Price; } }
		public FishSpecies FishSpecies { get { return Fish.SpecieOfFish; } }

		/// <summary>
		/// Writes the outcome of a cast to the profile, in one save, and shows it.
		/// </summary>
		private void ApplyResult()
		{
			// Bait, rod, catch and events all go into one save, and ReviewingResult is entered
			// only after EndUpdate.
			Manager.BeginUpdate();
			SpendBait();
			if (GameResult == CatchingLogic.FishingResult.RodIsBroken)
			{
				Manager.Inventory.BreakItem(CurrentRod);
			}
			if (GameResult == CatchingLogic.FishingResult.FishCought)
			{
				if (Fish != null)
				{
					WriteFishCaught(Fish);
				}
				else if (Loot != null)
				{
					WriteLootCaught(Loot);
				}
			}
			else if (GameResult != CatchingLogic.FishingResult.FishRelesed)
			{
				GameEventsManager.SharedInstance.OnFishWasEscaped();
			}
			Manager.EndUpdate();
			EnterState(State.ReviewingResult);
		}

		/// <summary>
		/// A bait is eaten on every cast but a broken rod; a lure is lost only with the fish.
		/// </summary>
		private void SpendBait()
		{
			// Worked example: a bait stack of 3 drops to 2 on a catch or a release; a lure's count
			// drops on any result except a catch or a broken rod.
			if (m_castBait == null || GameResult == CatchingLogic.FishingResult.RodIsBroken
				|| (GameResult == CatchingLogic.FishingResult.FishCought && !m_castBait.IsBait))
			{
				return;
			}
			UPBaseItem item = m_castBait.IsBait ? (UPBaseItem)m_castBait.Baits : m_castBait.Lure;
			IUPCountableItem countable = (IUPCountableItem)item;
			countable.Amount -= 1;
			// When a stack reaches 0 the item is unequipped and removed from the profile.
			if (countable.Amount <= 0)
			{
				Manager.Inventory.UnequipItem((IUPEquippableItem)item);
				Profile.Items.RemoveObject(item);
			}
		}

		private void WriteFishCaught(FishInstance fish)
		{
			FishSpecies species = fish.SpecieOfFish;
			UPStats stats = Profile.Stats;
			UPStatsFishSpecies speciesStats = stats.FishSpecies.GetObjectByIdentifier(species.XmlModel.id);
			// A species with no stats yet gives no record, so a first catch is never a record;
			// with a best of 2.4, a fish of 2.6 is one.
			m_isRecordFish = speciesStats != null && fish.Weight > speciesStats.MaxWeight;
			if (speciesStats == null)
			{
				// New stats start at this fish's weight; the increment below then makes Total 1.
				speciesStats = new UPStatsFishSpecies(species, fish.Weight);
				stats.FishSpecies.AddObject(speciesStats);
			}
			speciesStats.Total += 1;
			speciesStats.MaxWeight = Mathf.Max(speciesStats.MaxWeight, fish.Weight);
			// On a friend's lake the friends-lakes totals count the fish instead of the
			// location's.
			if (FriendVisitingManager.GetInstance().IsVisiting)
			{
				stats.FriendsLakes.Total += 1;
				stats.FriendsLakes.MaxWeight = Mathf.Max(stats.FriendsLakes.MaxWeight, fish.Weight);
			}
			else
			{
				UPStatsFishingLocation locationStats = LocationStats();
				locationStats.Total += 1;
				locationStats.MaxWeight = Mathf.Max(locationStats.MaxWeight, fish.Weight);
			}
			stats.General.TotalWeight += fish.Weight;
			// Each flag adds 1 when set and 0 when not.
			stats.General.TotalHardRoeFishes += fish.HasHardRoe ? 1 : 0;
			stats.General.TrophyFishes += fish.IsTrothy ? 1 : 0;
			stats.General.MonsterFishes += fish.IsMonster ? 1 : 0;

			Manager.Resource.AddExperience(fish.Experience);
			// A fish counts in every competition bag that exists, tournament and record
			// competition alike.
			if (CurrentTournament != null)
			{
				CurrentTournament.Player.Bag.AddFish(fish);
			}
			if (CurrentRecordCompetition != null)
			{
				CurrentRecordCompetition.AddFishToPlayerBag(fish);
			}
			// Uses m_castBait, which was saved at the cast, as SpendBait may already have removed
			// the equipped item; either of lure and baits may be null. Rod and reel were checked
			// at the cast.
			GameEventsManager.SharedInstance.OnFishWasCaught(species, fish.IsTrothy, fish.HasHardRoe, fish.Weight, m_location.Location,
				m_castBait.Lure != null ? (Lure)m_castBait.Lure.BaseItemType : null,
				m_castBait.Baits != null ? (SocialFishing.Catalog.Baits)m_castBait.Baits.BaseItemType : null,
				m_castChums, (ReelAndLine)CurrentReel.BaseItemType, (Rod)CurrentRod.BaseItemType);
		}

		private void WriteLootCaught(LootInstance loot)
		{
			Manager.Resource.AddExperience(loot.Experience);
			Profile.Stats.General.Loots += 1;
			GameEventsManager.SharedInstance.OnLootWasCaught(m_location.Location);
			// Without a loot building the experience, stat and event still count, but the item is
			// not kept.
			if (!IsLootContainerBuildingBuilt)
			{
				return;
			}
			UPLoot owned = Profile.Loots.GetObjectByIdentifier(loot.LootItem.XmlModel.id);
			if (owned == null)
			{
				owned = new UPLoot(loot.LootItem);
				// A new entry starts at 0 so that the increment below gives 1.
				owned.Count = 0;
				Profile.Loots.AddObject(owned);
			}
			owned.Count += 1;
			// A collection completes each time its rarest item reaches a new count.
			LootsCollection collection = Manager.Inventory.GetCollectionOfLoot(loot.LootItem);
			// Compared against the count of the item just caught. With A 2, B 2 and C 1, catching
			// C brings it to 2 and every count is at least 2, so the collection completes; with A
			// 4, B 3 and C 2, catching A gives 5 and nothing completes.
			if (collection != null && collection.Loots.All(x => LootCount(x) >= owned.Count))
			{
				Profile.Stats.General.CompletedLoots += 1;
				// The reward is paid inside ApplyResult's save, and the collection is kept for
				// OnDismissItemResult.
				Manager.Inventory.ReceiveReward(collection.Reward);
				GameEventsManager.SharedInstance.OnLootsCollectionWasCompleted(collection);
				m_completedCollection = collection;
			}
		}

		private int LootCount(SocialFishing.Catalog.Loot loot)
		{
			UPLoot owned = Profile.Loots.GetObjectByIdentifier(loot.XmlModel.id);
			return owned != null ? owned.Count : 0;
		}

		private UPStatsFishingLocation LocationStats()
		{
			UPStatsFishingLocation locationStats = Profile.Stats.FishingLocations.GetObjectByIdentifier(m_location.Location.XmlModel.id);
			if (locationStats == null)
			{
				locationStats = new UPStatsFishingLocation(m_location.Location);
				Profile.Stats.FishingLocations.AddObject(locationStats);
			}
			return locationStats;
		}

		private UPFish CreateFish(FishInstance fish)
		{
			// The profile's fish keeps the species, roe and weight of the caught fish.
			UPFish upFish = new UPFish(fish.SpecieOfFish);
			upFish.Roe = fish.HasHardRoe;
			upFish.Weight = fish.Weight;
			return upFish;
		}

		public void OnTakeFish()
		{
			Profile.Fishes.AddObject(CreateFish(Fish));
			// The kept fish is saved before the next cast.
			Manager.UpdateProfile();
			NextCast();
		}

		/// <summary>
		/// A legend fish sells for premium currency at its catalog price, any other by the coins
		/// formula.
		/// </summary>
		public void OnSellFish()
		{
			UPFish upFish = CreateFish(Fish);
			// A shiner-priced fish adds FishPrice in Money through AppendCost in one save; any
			// other goes through Inventory.SellItem.
			if (Fish.IsShinerPrice)
			{
				Manager.BeginUpdate();
				UserProfileResourcesHelper.AppendCost(Profile, FishPrice, iGUI.Currency.Money);
				GameEventsManager.SharedInstance.OnFishWereSold(upFish, FishPrice, iGUI.Currency.Money);
				Manager.EndUpdate();
			}
			else
			{
				Manager.Inventory.SellItem(upFish);
			}
			NextCast();
		}

		public void OnReleaseFish()
		{
			// A released fish gives its experience bonus on top of the experience already given
			// when it was caught.
			Manager.Resource.AddExperience(FishExpBonus);
			NextCast();
		}

		public void OnDismissItemResult()
		{
			if (m_completedCollection != null)
			{
				// The collection popup is asked for, and NextCast follows at once in the same
				// call.
				MiniGameGUIDirector.OnLootCollectionCompleted(m_completedCollection);
			}
			NextCast();
		}

		public void OnDismissBadResult()
		{
			NextCast();
		}

		private void NextCast()
		{
			m_catching = null;
			m_catchable = null;
			// A global tournament with no casts left ends here instead of returning to
			// ReadyToCast.
			if (CurrentGlobalTournament != null && CurrentGlobalTournament.CastsLeft <= 0)
			{
				EndGlobalTournament();
				return;
			}
			EnterState(State.ReadyToCast);
		}

		#endregion

		#region Belt and menu

		public void OnBeltBaitNext()
		{
			ChangeBait(1);
		}

		public void OnBeltBaitPrev()
		{
			ChangeBait(-1);
		}

		/// <summary>
		/// Equips the next (or previous) of the owned baits and lures, round the belt.
		/// </summary>
		private void ChangeBait(int step)
		{
			BaitWrapper[] owned = new ProfileWrapper().OwnedBaits;
			if (!CanChangeBaits || owned.Length == 0)
			{
				return;
			}
			BaitWrapper current = m_inventory.Bait;
			int index = Array.FindIndex(owned, x => x.Equals(current));
			if (index < 0)
			{
				// A bait that is not owned starts the belt at either end: step +1 gives index 0,
				// and step −1 gives the last one.
				index = step > 0 ? -1 : 0;
			}
			// Worked example: with 3 owned, (2 + 1 + 3) % 3 gives 0 and (0 − 1 + 3) % 3 gives 2,
			// so the belt wraps both ways.
			m_inventory.SetBait(owned[(index + step + owned.Length) % owned.Length]);
			Manager.UpdateProfile();
		}

		/// <summary>
		/// Opens the shop on its resources; the GUI is given back at once.
		/// </summary>
		public void OnBuyMoney(Action done)
		{
			MiniGameGUIDirector.ShowShop().ShowResources();
			// done is called right away and does not wait for the shop to close.
			done();
		}

		/// <summary>
		/// Help here is what the location's features do.
		/// </summary>
		public void OnHelp()
		{
			var help = MiniGameGUIDirector.GUIContainer.ShowWarningDialog();
			// Each feature takes one line, as Name: Description.
			help.Script.SetTextMessage(string.Join("\n", LocationFeatures.Select(x => x.Name + ": " + x.Description).ToArray()));
			help.Script.SetButtonsCount(1);
			help.Script.SetButton(0, Localization.Translate("IDS_OK"), delegate() {
				MiniGameGUIDirector.GUIContainer.HideDialog(help.Script);
			});
		}

		/// <summary>
		/// Leaves for the fishery (the friend's, when visiting): an unfinished tournament is left
		/// without a place; the time played is written to the stats.
		/// </summary>
		public void LoadManagementScene()
		{
			// A second call, from a button or an error callback, would write the play time again
			// and load again, so only the first goes on.
			if (m_leaving)
			{
				return;
			}
			m_leaving = true;
			// A running tournament is stopped without FinishTournamentAtPlace, so it records no
			// place.
			if (CurrentTournament != null && CurrentTournament.IsFishing)
			{
				CurrentTournament.StopFishing();
				CurrentTournament.DestroyBots();
			}
			if (CurrentRecordCompetition != null)
			{
				CurrentRecordCompetition.StopFishing();
			}
			FriendVisitingManager visiting = FriendVisitingManager.GetInstance();
			if (visiting.IsVisiting)
			{
				// Seconds are truncated: 95.8 s adds 95.
				Profile.Stats.FriendsLakes.PlayedTime += (long)m_sessionTime;
			}
			else
			{
				LocationStats().PlayedTime += (long)m_sessionTime;
			}
			Manager.UpdateProfile();
			// None stops Update while the next scene loads.
			m_state = State.None;
			if (visiting.IsVisiting)
			{
				SceneLoader.LoadManagementSceneVisitorMode(visiting.FriendUser);
			}
			else
			{
				SceneLoader.LoadManagementSceneOwnerMode();
			}
		}

		#endregion
	}
}
