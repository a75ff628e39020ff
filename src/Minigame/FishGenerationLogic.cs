/*
 * Creates the fish for a cast in two steps: a weighted random pick of a species, then a random
 * instance of that species. The pick starts from the location's species weights and adjusts each
 * one by the fish finder bonus, bait, active chums, how well the rod length fits, and an
 * already-caught unique check. It then optionally adds a crap entry with no model. The instance
 * gets a gamma-distributed weight clamped to the species range, a strength derived from that
 * weight, and a hard roe flag. A single static gamma distribution is shared, and its parameters
 * are set before each draw.
 */
using SocialFishing.UserProfile;
using SocialFishing.Catalog;
using UnityEngine;
using Troschuetz.Random;

namespace Minigame
{
	public static class FishGenerationLogic
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(FishGenerationLogic));

		/// <summary>
		/// Shared by all calls; CalculateFishWeight overwrites Alpha and Theta before each draw, so
		/// the parameters always belong to the last species drawn.
		/// </summary>
		private static GammaDistribution m_distribution = new GammaDistribution();
		
		////////////////////////////////////////////////////////////////////////////////
		public static Catchable GenerateFishToCatch(FishingLocationWrapper location
			, UPFishFinder fishFinder
				, FishSpecies specVisibleInFinder
				, BaitWrapper bait
				, FishFood[] workingChums
				, UPRod rod
				, int playerLevel
				, bool extraStrong)
		{
			// Selection must finish first because the instance's weight and strength depend on the
			// chosen species.
			FishSpecies selectedSpec = SelectSpecie( location, fishFinder, specVisibleInFinder, bait, workingChums, rod, playerLevel );
			return GeneateFishInstance( selectedSpec, location, playerLevel, rod, extraStrong );
		}

		////////////////////////////////////////////////////////////////////////////////
		private static Catchable GeneateFishInstance ( FishSpecies selectedSpec,
		                                               FishingLocationWrapper location,
		                                               int playerLevel,
		                                               UPRod rod,
		                                               bool extraStrong )
		{
			IxleNor.Debug.Assert( selectedSpec != null, "selectedSpec != null" );
			IxleNor.Debug.Assert( location != null, "location != null" );
			IxleNor.Debug.Assert( (rod != null) || (!extraStrong), "(rod != null) || (!extraStrong)" );
			
			// A species without a model becomes a CrapInstance, which skips the weight, strength
			// and hard roe steps.
			if ( selectedSpec.XmlModel == null )
			{
				return new CrapInstance();
			}
			
			float weight = CalculateFishWeight( selectedSpec, playerLevel );
			// Extra-strong fish ignore the drawn weight: a rod power of 2 gives weight 6, and the
			// strength is later doubled.
			if (extraStrong) {
				weight = rod.Power * 3;
			}
			float strenght = CalculateFishStrenght( weight, selectedSpec, location );
			if (extraStrong) {
				strenght *= 2;
			}
			bool hardRoe = CalculateHardRoe( weight, selectedSpec, playerLevel );
			
			return new FishInstance( selectedSpec, weight, strenght, hardRoe );
		}

		////////////////////////////////////////////////////////////////////////////////
		private static bool CalculateHardRoe ( float weight, FishSpecies selectedSpec, int playerLevel )
		{
			// Below the level threshold no hard roe is generated and no random number is drawn.
			if ( playerLevel < CatchableGenerationConstants.DoNotGenerateHardRoeUntil )
			{
				return false;
			}

			// Shape times scale is the gamma mean, so only fish heavier than the species mean can
			// have hard roe, and then only with HardRoeChance.
			return 	weight > selectedSpec.XmlModel.WeightDistribution.Shape * selectedSpec.XmlModel.WeightDistribution.Scale &&
					selectedSpec.XmlModel.HardRoeChance > UnityEngine.Random.value;
		}

		////////////////////////////////////////////////////////////////////////////////
		private static float CalculateFishStrenght ( float weight,
		                                             FishSpecies selectedSpec,
		                                             FishingLocationWrapper location )
		{
			// Strength grows linearly with weight, scaled by the species strength and a random
			// factor; strong-fish locations multiply it further.
			float strenght = weight * selectedSpec.XmlModel.Strength * UnityEngine.Random.Range( CatchableGenerationConstants.FishStrenghtMinCoef, CatchableGenerationConstants.FishStrenghtMaxCoef );
			
			if ( location.IsStrongFish )
			{
				strenght *= CatchableGenerationConstants.StrongFishMult;
			}

			return strenght;
		}

		////////////////////////////////////////////////////////////////////////////////
		private static float CalculateFishWeight ( FishSpecies selectedSpec, int playerLevel )
		{
			m_distribution.Alpha = selectedSpec.XmlModel.WeightDistribution.Shape;
			m_distribution.Theta = selectedSpec.XmlModel.WeightDistribution.Scale;
			
			// The drawn weight is clamped to [MinWeight, MaxWeight] before the level-one halving,
			// so level-one fish can weigh less than MinWeight.
			float weight = (float)m_distribution.NextDouble();
			if ( weight < selectedSpec.XmlModel.WeightDistribution.MinWeight )
			{
				weight = selectedSpec.XmlModel.WeightDistribution.MinWeight;
			}
			
			if ( weight > selectedSpec.XmlModel.WeightDistribution.MaxWeight )
			{
				weight = selectedSpec.XmlModel.WeightDistribution.MaxWeight;
			}

			//for level one we need to reduce the weights
			if ( playerLevel == 1 )
			{
				weight /= 2;
			}
			return weight;
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private static FishSpecies SelectSpecie( FishingLocationWrapper location,
                                          UPFishFinder fishFinder,
                                          FishSpecies specVisibleInFinder,
                                          BaitWrapper bait,
                                          FishFood[] workingChums,
                                          UPRod rod,
			int playerLevel)
		{
			var species = location.SpecieProbabilityWeights;
			var speciesProbailityMuls = new System.Collections.Generic.Dictionary<FishSpecies, float>();
			foreach ( var speciesWeight in species )
			{
				float weightMult = speciesWeight.Value;
				// The fish finder bonus is added before the multipliers, so bait, chums and rod
				// fit scale it too.
				if (speciesWeight.Key.Equals(specVisibleInFinder) && fishFinder != null) {
					weightMult += fishFinder.ProbabilityBonus;
				}
				
				// With no bait, or a species missing from the bait's table, the default
				// coefficient is used.
				float baitMult = bait != null && bait.FishSpeciesProbabilityWeightsMult.ContainsKey( speciesWeight.Key ) ? bait.FishSpeciesProbabilityWeightsMult[ speciesWeight.Key ] : CatchableGenerationConstants.DefaultBaitWeightCoef;
				weightMult *= baitMult;

				if ( workingChums != null ) 
				{
					// Each active chum multiplies in turn, so two chums at 2 give a factor of 4.
					foreach ( FishFood food in workingChums )
					{
						float chumMult = food.AffectedFishSpecies.Multipliers.ContainsKey( speciesWeight.Key ) ? food.AffectedFishSpecies.Multipliers[ speciesWeight.Key ] : CatchableGenerationConstants.DefaultChumWeightCoef;
						weightMult *= chumMult;
					}
				}
				
				float rodCoef = CalculateRodCoef( speciesWeight.Key, species.Keys, rod );
				weightMult *= rodCoef;

				// Unique species already recorded in the player's stats get weight zero,
				// overriding all the other multipliers.
				if ( speciesWeight.Key.IsUnique && UserProfileManager.GetInstance().GetProfile().Profile.Stats.FishSpecies.IsObjectExists(speciesWeight.Key.XmlModel.id) )
				{
					weightMult = 0.0f;
				}

				speciesProbailityMuls[speciesWeight.Key] = weightMult;
			}

			// The crap entry joins only above the level threshold, and its fixed weight is not
			// affected by any multiplier.
			if (playerLevel > CatchableGenerationConstants.DoNotGenerateCrapUntil) {
				FishSpecies _boot = new FishSpecies(null);
				speciesProbailityMuls.Add (_boot, CatchableGenerationConstants.CrapWeight);
			}
			return SelectFromDictionary<FishSpecies>.SelectRandomKey(speciesProbailityMuls);
		}
		
		////////////////////////////////////////////////////////////////////////////////
		private static float CalculateRodCoef( FishSpecies spec, System.Collections.Generic.Dictionary<FishSpecies, float>.KeyCollection species, UPRod rod )
		{
			// Without a rod, every species gets a neutral factor of 1.
			if ( rod == null )
			{
				return 1;
			}

			// Sorting with the comparator orders the species by mean weight, so a species' index
			// becomes its rank; the list is rebuilt for every species scored.
			var speciesByMeanWeight = new System.Collections.Generic.List<FishSpecies>( species );
			speciesByMeanWeight.Sort (new SpecieWeightMeanComparator());

			float speciesRank;
			// A lone species gets rank 1.
			if (speciesByMeanWeight.Count <= 1) {
				speciesRank = 1.0f;
			} else {
				// Rank is normalised to [0, 1]; with 5 species, the third has speciesRank 0.5.
				speciesRank = (float)(speciesByMeanWeight.IndexOf(spec))/
					(float)(speciesByMeanWeight.Count - 1);
			}
            //Normalized Rod Length from 4 to 14 feet
			float rodLengthRank = (rod.Length - CatchableGenerationConstants.MinRodLength)/(CatchableGenerationConstants.MaxRodLength - CatchableGenerationConstants.MinRodLength);

            // Sharpness of the falloff as species position and rod length move apart
			float falloff = CatchableGenerationConstants.RodCoefWeightSFactor;
			// Gaussian falloff: for a 9 ft rod (rodLengthRank 0.5) and speciesRank 0.5 the factor is 1,
			// and for speciesRank 0 it is exp(-1.25), about 0.29.
			return Mathf.Exp(-falloff * Mathf.Pow(speciesRank - rodLengthRank, 2));
		}
    }

}
