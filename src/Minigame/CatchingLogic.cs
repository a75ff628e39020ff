/*
 * Simulates one catch as a per-frame state machine that moves from waiting for a bite, to a fight,
 * to Done with a result. The caller feeds reel rotation through RealTurned and sets IsLineReleased
 * between frames, then calls Update with the frame time. Update consumes the accumulated rotation
 * and changes line length, fish strength, aggressiveness and line tension. During the fight it
 * also rolls random chances for a catch, a lost fish or broken gear. After each Update the caller
 * reads GameState and GameResult to see whether the catch has ended; CatchingConstants supplies
 * most of the tuning numbers.
 */
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using UnityEngine;

namespace Minigame
{	
	/// <summary>
	/// Tuning numbers for the catch simulation; abstract with a protected constructor, so it cannot
	/// be instantiated directly and only serves as a holder of constants.
	/// </summary>
	public abstract class CatchingConstants
	{
		protected CatchingConstants()
		{
		}

		/// <summary>
		/// Weights in the calm-to-aggressive chance: the reeling weight sets how much slow reeling
		/// lowers it, and the action weight sets how much rod action below MaxRodAction raises it.
		/// </summary>
		public const float AggressivenessFromReeling = 0.8f;
		public const float AggressivenessFromAction = 0.4f;
		
		/// <summary>
		/// Scales the per-second chance that an aggressive fish calms down.
		/// </summary>
		public const float CalmTimeCoefficient = 0.2f;
		
		/// <summary>
		/// Per second, an aggressive fish loses 5% of its current strength, and reeling at
		/// MaxReelingSpeed takes a further 0.1 strength.
		/// </summary>
		public const float AggressiveStateFatigue = 0.05f;
		public const float FatigueFromReeling = 0.1f;
		
		public const float AggressiveForce = 1.0f;

		/// <summary>
		/// Extra pulling force while reeling, per unit of fish weight at full reeling speed.
		/// </summary>
		public const float ReelingWaterFriction = 2.0f;

		public const float MaxRodAction = 3.0f;
		public const float MaxReelDrag = 2.0f;

		/// <summary>
		/// Reeling speed, in line units per second, that normalizes the aggression and fatigue
		/// formulas and caps the line paid out per frame.
		/// </summary>
		public const float MaxReelingSpeed = 30.0f;
		
		/// <summary>
		/// Larger values lower the per-second break or escape chance once tension exceeds rod power
		/// or line strength.
		/// </summary>
		public const float RodBreakCoefficient = 10.0f;
		public const float LineBreakCoefficient = 5.0f;
		public const float FishOffHookCoefficient = 5.0f;

		/// <summary>
		/// A line shorter than this ends the fight as a catch.
		/// </summary>
		public const float LandingLength = 1.0f;

		public const float ReelingTurnSpeedCoefficient = 0.25f;

		/// <summary>
		/// Line length retrieved per full reel turn while waiting for a bite.
		/// </summary>
		public const float LineRetrive = 48.0f;

		/// <summary>
		/// The cast length varies by up to 20% either way around ten times the rod length.
		/// </summary>
		public const float CastRandomValue = 0.2f;

		/// <summary>
		/// Converts the net fish force per unit of weight into line speed while the line is
		/// released.
		/// </summary>
		public const float ForceSpeedCoefficient = 30.0f;

		/// <summary>
		/// Scales the fatigue a fish suffers from running line out against the drag.
		/// </summary>
		public const float LengthStrengthCoefficient = 0.003f;

		/// <summary>
		/// Well-fed fish double the bite wait, and a fish finder then halves it again.
		/// </summary>
		public const float WellFedFishWaitTimeCoef = 2.0f;
		public const float WellFedFishWaitSonarCoef = 0.5f;

		/// <summary>
		/// Reel-and-line strength times this gives the drag that opposes a running fish and caps
		/// tension while the line is released.
		/// </summary>
		public const float ReelDragToLineStrenghtCoef = 0.1f;

		public const float BiteWaitTimeBase = 2.0f;
		public const float BiteWaitTimeWeightCoef = 0.5f;

        public const float FishEscapeLineStrenghtCoef = 3.0f;

    }
	
	/// <summary>
	/// One instance drives a single catch from cast to result; it keeps the catchable, inventory
	/// and location it was built with and reads them on every update.
	/// </summary>
	public class CatchingLogic
	{
        private static log4net.ILog LOG = log4net.LogManager.GetLogger( typeof( CatchingLogic ) );

		/// <summary>
		/// Phases run in order: WaitForBite until the bite timer runs out, then PlayingWithFish
		/// until CheckEndOfPlaying or FishReleasedByPlayer sets Done; no code leaves Done.
		/// </summary>
		public enum FishingState
		{
			WaitForBite,
			PlayingWithFish,
			Done
		}
		
		/// <summary>
		/// Stays NotDecided until the state becomes Done; each other value is set together with
		/// Done.
		/// </summary>
		public enum FishingResult
		{
			NotDecided,
			FishLost,
			FishCought,
			RodIsBroken,
			LineIsBroken,
			FishTooBig,
			FishRelesed
		}

		private FishingState m_gameState;
		private FishingResult m_gameResult;

		/// <summary>
		/// Seconds left before the fish bites; it counts down in UpdateWaitForBite and can be
		/// overwritten through TimeTillBite.
		/// </summary>
		private float m_timeTillBite;
		
		/// <summary>
		/// Line out, in the same units as LineCapacity and LandingLength; clamped at zero.
		/// </summary>
		private float m_currentLineLength;
		
		/// <summary>
		/// Tension lags toward m_pullingForce, while fish strength starts at the catchable's
		/// strength and only falls through fatigue.
		/// </summary>
		private float m_lineTension;
		private float m_currentFishStrength;
		
		private bool m_isFishAgressive;
		
		/// <summary>
		/// True means line runs out freely against the drag and reel rotation is ignored; false
		/// means the player is reeling.
		/// </summary>
		private bool m_isLineReleased;
		
		/// <summary>
		/// Accumulates RealTurned calls and is reset only while the line is not released, so turns
		/// made while it is released carry over.
		/// </summary>
		private float m_reelDegreeDelta;     //since last frame
		private float m_pullingForce;
		/// <summary>
		/// Grows by the reel turns that a running fish pulls out; the caller can overwrite it
		/// through ReelOffDegree.
		/// </summary>
		private float m_reelOffDegree;       //away from maximum length

		private Catchable m_catchable;

		private InventoryWrapper m_inventory;
		private FishingLocationWrapper m_location;
		
		/// <summary>
		/// The bite time is computed first from the catchable, location and inventory. Example: a
		/// rod length of 9 gives a starting line of 90, scaled by a random factor in [0.8, 1.2], so
		/// 72 to 108. The line starts released, with zero tension and a calm fish.
		/// </summary>
		public CatchingLogic( Catchable catchable, InventoryWrapper inventory, FishingLocationWrapper location )
		{
            m_gameState = FishingState.WaitForBite;
			m_gameResult = FishingResult.NotDecided;

			m_catchable = catchable;

			m_inventory = inventory;
			m_location = location;
			
			CaclulateWaitForBityTime();

			m_currentFishStrength = m_catchable.Strenght;

			const float randomRange = CatchingConstants.CastRandomValue;
			m_currentLineLength = m_inventory.Rod.Length * 10 * UnityEngine.Random.Range( 1.0f - randomRange, 1.0f + randomRange );

			m_isLineReleased = true;
			m_lineTension = 0.0f;
			
			m_isFishAgressive = false;
			
			m_reelDegreeDelta = 0.0f;

			m_reelOffDegree = 0.0f;
		}
		
		////////////////////////////////////////////////////////////////////////////////
		public float TimeTillBite { 	get{return m_timeTillBite;} 	set {m_timeTillBite = value;} }
		public bool IsLineReleased {	get { return m_isLineReleased; } set { m_isLineReleased = value; } }

		public float ReelOffDegree {	get { return m_reelOffDegree; } set { m_reelOffDegree = value; } }

		public float LineLength { get { return m_currentLineLength; } }
		public float LineTension { get { return m_lineTension; } }

		public float FishStrength {	get{return m_currentFishStrength;} }
		
		public FishingState GameState {	get{return m_gameState;} }
		
		public FishingResult GameResult { get { return m_gameResult; } }

		public bool IsFishAgressive { get { return m_isFishAgressive; } }

		////////////////////////////////////////////////////////////////////////////////
		public void Update( float deltaTime )
		{
			// Only the current phase's handler runs, so a state change made during this call takes
			// effect on the next call.
			switch( m_gameState )
			{
				case FishingState.WaitForBite:
				{
					UpdateWaitForBite( deltaTime );
					break;
				}


				case FishingState.PlayingWithFish:
				{
					UpdatePlayingWithFish( deltaTime );
					break;
				}
			
				case FishingState.Done:
				{
					UpdateDone( deltaTime );
					break;
				}
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		public void RealTurned( float reelDegreeDelta )
		{
			// Values above 180 degrees are logged but still added.
			if ( reelDegreeDelta > 180.0f )
			{
                LOG.Error ("Too big reel value " + reelDegreeDelta);
            }
			// The delta accumulates until an update with the line not released consumes it; a
			// positive delta shortens the line.
			m_reelDegreeDelta += reelDegreeDelta;
		}

		////////////////////////////////////////////////////////////////////////////////
		public void FishReleasedByPlayer()
		{
			// Ends the catch immediately in any phase; every later Update goes to the empty Done
			// handler.
			m_gameState = FishingState.Done;
			m_gameResult = FishingResult.FishRelesed;
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private void UpdateWaitForBite( float deltaTime )
		{
			float lineRetrive;
			// While the line is released, reel rotation is ignored and is not cleared.
			if ( m_isLineReleased )
			{
				lineRetrive = 0.0f;
			}
			else
			{
				// Example: a 180-degree turn gives -24, shortening the line by 24 units. The cap
				// applies only to positive results, which come from a negative delta.
				lineRetrive = -CatchingConstants.LineRetrive * m_reelDegreeDelta / 360.0f;
                float maxAllowedTurn = CatchingConstants.MaxReelingSpeed * Time.deltaTime;
                if ( lineRetrive > maxAllowedTurn )
				{
					lineRetrive = maxAllowedTurn;
				}
			
			    // Clearing the delta here makes each turn count only once.
			    m_reelDegreeDelta = 0.0f;
			}

			m_currentLineLength += lineRetrive;

			// The clamp stops the line from going negative when it is reeled past zero.
			if ( m_currentLineLength < 0.0f )
			{
				m_currentLineLength = 0.0f;
			}

			// The bite fires on the first update after the timer drops below zero, and the fight
			// starts on the next Update.
			m_timeTillBite -= deltaTime;
			if ( m_timeTillBite < 0.0f )
			{
				m_gameState = FishingState.PlayingWithFish;
			}
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private void CaclulateWaitForBityTime()
		{
			m_timeTillBite = CalculateBiteTimeForFishAndLocation (m_catchable, m_location, m_inventory);
		}

		/// <summary>
		/// Can be called without an instance. Example: weight 4 gives 2 + 2*0.5 = 3 s; a well-fed
		/// location doubles that to 6, and a fish finder brings it back to 3. Inventory may be
		/// null, but catchable and location are dereferenced directly.
		/// </summary>
		public static float CalculateBiteTimeForFishAndLocation (Catchable catchable, FishingLocationWrapper location, InventoryWrapper inventory) {
			float waitTimeSec = CatchingConstants.BiteWaitTimeBase + Mathf.Sqrt( catchable.Weight ) * CatchingConstants.BiteWaitTimeWeightCoef;

			if ( location.IsWellFedFish )
			{
				waitTimeSec *= CatchingConstants.WellFedFishWaitTimeCoef;
				if ( inventory != null && inventory.FishFinder != null )
				{
					waitTimeSec *= CatchingConstants.WellFedFishWaitSonarCoef;
				}
			}
			return waitTimeSec;
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private void UpdatePlayingWithFish( float deltaTime )
		{
			// Drag that opposes the fish; for example, a reel strength of 2 gives 0.2.
			float reelDragAffect = m_inventory.ReelAndLine.Strenght * CatchingConstants.ReelDragToLineStrenghtCoef;
			
			float lineRetrive;
			float fishSpeed;
			float agressiveForceAffect;
			float lineOut;
			
			// With the line released, the fish pulls line out at a speed set by its strength
			// (doubled while aggressive) minus the drag, divided by its weight. Example: strength
			// 5, calm, drag 0.2 and weight 5 give (5-0.2)*30/5 = 28.8 units/s.
			if( m_isLineReleased )
			{
				agressiveForceAffect = ( m_isFishAgressive == true ) ? CatchingConstants.AggressiveForce : 0.0f;
				fishSpeed = m_currentFishStrength * ( 1.0f +  agressiveForceAffect ) - reelDragAffect;
				if ( fishSpeed < 0 )
				{
					fishSpeed = 0.0f;
				}

				fishSpeed = CatchingConstants.ForceSpeedCoefficient * fishSpeed / m_catchable.Weight;

				lineOut = fishSpeed * deltaTime;
				
				lineRetrive = lineOut;
				
				// The line paid out becomes reel turns at Retrive*0.25 units per turn, and those
				// turns are added to m_reelOffDegree.
				float reelTurns = lineOut / ( m_inventory.ReelAndLine.Retrive * CatchingConstants.ReelingTurnSpeedCoefficient );
				m_reelOffDegree += reelTurns * 360.0f;
			}
			else
			{
				// While reeling, one full turn retrieves Retrive*0.25 units; for example, Retrive
				// 8 gives 2 units per turn.
				lineRetrive = -m_inventory.ReelAndLine.Retrive * CatchingConstants.ReelingTurnSpeedCoefficient * m_reelDegreeDelta / 360.0f;
                float maxAllowedTurn = CatchingConstants.MaxReelingSpeed * Time.deltaTime;
                if ( lineRetrive > maxAllowedTurn )
				{
					lineRetrive = maxAllowedTurn;
				}
			
			    m_reelDegreeDelta = 0.0f;
			}
			
			m_currentLineLength += lineRetrive;
			if ( m_currentLineLength < 0.0f )
			{
				m_currentLineLength = 0.0f;
			}
			
			// Line units moved per second this frame; it feeds the aggression, fatigue and
			// pulling-force formulas.
			float reelingSpeed = Mathf.Abs( lineRetrive ) / deltaTime;

			float agressiveProbability;
			
			// A calm fish turns aggressive more often when it is strong relative to its start,
			// when reeled fast, and with a low-action rod. The reeling factor is 1 at full reeling
			// speed and 0.2 at a standstill; a rod action of 1.5 gives an action factor of 1.2.
			if ( m_isFishAgressive == false )
			{
				agressiveProbability =
					m_catchable.Aggressiveness
					* ( m_currentFishStrength / m_catchable.Strenght )
					* ( 1.0f - CatchingConstants.AggressivenessFromReeling * ( CatchingConstants.MaxReelingSpeed - reelingSpeed ) / CatchingConstants.MaxReelingSpeed )
					* ( 1.0f - CatchingConstants.AggressivenessFromAction * ( m_inventory.Rod.Action - CatchingConstants.MaxRodAction ) / CatchingConstants.MaxRodAction );
			}
			else
			{
				// An aggressive fish calms down faster when tired: at half its starting strength
				// with aggressiveness 0.5, the rate is 0.2*0.5*2 = 0.2 per second.
				agressiveProbability =
					CatchingConstants.CalmTimeCoefficient
					* ( 1.0f - m_catchable.Aggressiveness )
					* ( m_catchable.Strenght / m_currentFishStrength );
			}
			
            // Probability times deltaTime approximates a per-second rate for each frame's roll; a
            // hit flips the mood in either direction.
            if (UnityEngine.Random.value < agressiveProbability * deltaTime)
			{
				m_isFishAgressive ^= true;
			}
			
			// Both branches drain 5% of the current strength per second while the fish is
			// aggressive. The released branch adds drag*speed*0.003, and the reeling branch adds
			// 0.1 scaled by reeling speed over 30.
			if( m_isLineReleased )
			{
				//loosing fish fatigue
				m_currentFishStrength -= deltaTime * ( ( ( m_isFishAgressive == false ) ? 0.0f : m_currentFishStrength * CatchingConstants.AggressiveStateFatigue ) + reelDragAffect * reelingSpeed * CatchingConstants.LengthStrengthCoefficient );
			}
			else
			{
				//reeling fatigue
				m_currentFishStrength -= deltaTime * ( ( ( m_isFishAgressive == false ) ? 0.0f : m_currentFishStrength * CatchingConstants.AggressiveStateFatigue ) + CatchingConstants.FatigueFromReeling * ( reelingSpeed / CatchingConstants.MaxReelingSpeed ) );
			}
			
			// Strength is clamped at zero so an exhausted fish pulls with no force.
			if ( m_currentFishStrength < 0 )
			{
				m_currentFishStrength = 0.0f;
			}
			
			float aggressiveForce = ( m_isFishAgressive == false ) ? 0.0f : CatchingConstants.AggressiveForce;
			// Released: the tension target is the fish force capped at the drag. Reeling: it is
			// the fish force plus water friction; for example, weight 5 at speed 15 adds 2*5*0.5 =
			// 5.
			if ( m_isLineReleased )
			{
				m_pullingForce = System.Math.Min( m_currentFishStrength * ( 1.0f +  aggressiveForce ), reelDragAffect );
			}
			else
			{
				m_pullingForce = m_currentFishStrength * ( 1.0f +  aggressiveForce ) + CatchingConstants.ReelingWaterFriction * m_catchable.Weight * reelingSpeed / CatchingConstants.MaxReelingSpeed;
			}
			// Tension closes deltaTime/Action of the gap to the pulling force each frame, so
			// higher action responds more slowly. Example: tension 0, force 2, action 2 and dt 0.1
			// give 0.1.
			m_lineTension += ( m_pullingForce - m_lineTension ) / m_inventory.Rod.Action * deltaTime;

			// The end checks run after this frame's tension update.
			CheckEndOfPlaying( deltaTime );
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private void CheckEndOfPlaying( float deltaTime )
		{
			// The checks run in order, and each one that fires overwrites the result, so a later
			// hit in the same frame wins; for example, a random line break replaces FishCought.
			// Example: a line strength of 2 ends any catch whose weight is above 6.
			if( m_catchable.Weight > m_inventory.ReelAndLine.Strenght * 3.0f )
			{
				m_gameState = FishingState.Done;
				m_gameResult = FishingResult.FishTooBig;
			}
			
			if( m_currentLineLength > m_inventory.ReelAndLine.LineCapacity )
			{
				m_gameState = FishingState.Done;
				m_gameResult = FishingResult.FishLost;
			}

			if ( m_currentLineLength < CatchingConstants.LandingLength )
			{
				m_gameState = FishingState.Done;
				m_gameResult = FishingResult.FishCought;
			}

			
			// This is negative while tension is below rod power, so the roll cannot succeed. Above
			// that, the per-second chance grows linearly; for example, tension 4 with power 2
			// gives 2/20 = 0.1.
			float rodBreakProbability = ( m_lineTension - m_inventory.Rod.Power ) / ( m_inventory.Rod.Power * CatchingConstants.RodBreakCoefficient );
            if ( UnityEngine.Random.value < rodBreakProbability * deltaTime )
			{
				m_gameState = FishingState.Done;
				m_gameResult = FishingResult.RodIsBroken;
			}

			
			// Same shape, measured against line strength with coefficient 5: tension 3 with
			// strength 2 gives 0.1 per second.
			float lineBreakProbability = ( m_lineTension - m_inventory.ReelAndLine.Strenght ) / ( m_inventory.ReelAndLine.Strenght * CatchingConstants.LineBreakCoefficient );
            if ( UnityEngine.Random.value < lineBreakProbability * deltaTime )
			{
				m_gameState = FishingState.Done;
				m_gameResult = FishingResult.LineIsBroken;
			}

			float lineStrength = m_inventory.ReelAndLine.Strenght;

			// Uses the same excess over line strength as the line-break check, but rolls
			// separately.
			float fishEscapeProbability = ( m_lineTension - lineStrength ) / ( m_inventory.ReelAndLine.Strenght * CatchingConstants.FishOffHookCoefficient );
            if (UnityEngine.Random.value < fishEscapeProbability * deltaTime)
            {
                m_gameState = FishingState.Done;
                m_gameResult = FishingResult.FishLost;
            }
        }

		////////////////////////////////////////////////////////////////////////////////
		private void UpdateDone( float deltaTime )
		{
		}
    }
}
