/*
 * Holds the friend whose profile is being visited and answers questions about that friend's lakes,
 * including building a custom fishing location from a lake's fish population. One shared instance
 * is reached through GetInstance. SetFriendProfile must run with a non-null user before the lake
 * methods, because they read FriendProfile directly. Reset ends the visit.
 * GenerateFishingLocationForLake turns population amounts into species weights and copies the
 * lake's optional water colour and camera overrides into arrays for
 * FishingLocation.CreateCustomLocation.
 */
using System.Linq;
using SocialFishing.Catalog;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

namespace SocialFishing.UserProfile
{
	public class FriendVisitingManager
	{
		/// <summary>
		/// Created on the first GetInstance call and reused afterwards; the private constructor
		/// leaves GetInstance as the only way to obtain it.
		/// </summary>
		private static FriendVisitingManager s_instance;

		private FriendVisitingManager()
		{
		}

		public static FriendVisitingManager GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new FriendVisitingManager();
			}

			return s_instance;
		}

		public UPUser FriendUser { get; private set; }
		public UPProfile FriendProfile { get; private set; }

		public bool IsVisiting
		{
			get
			{
				// Visiting depends only on FriendUser; SetFriendProfile and Reset keep
				// FriendProfile in step with it.
				return FriendUser != null;
			}
		}

		public void SetFriendProfile(UPUser friendUser)
		{
			FriendUser = friendUser;
			if (FriendUser != null)
			{
				FriendProfile = friendUser.Profile;
			}
			else
			{
				FriendProfile = null;
			}
		}

		public void Reset()
		{
			FriendUser = null;
			FriendProfile = null;
		}

		public UPLake GetLakeState(Lake lakeInfo)
		{
			// Returns null when the friend owns no lake whose description equals lakeInfo, which
			// is what IsLakeOwned checks for.
			return FriendProfile.Lakes.Objects.FirstOrDefault(x => x.LakeDescription == lakeInfo);
		}

		public bool IsLakeOwned(Lake lakeInfo)
		{
			return GetLakeState(lakeInfo) != null;
		}

		public bool HasLakeCompleteCollection(UPLake lake)
		{
			// Stops at the first complete collection; a lake with no collections yields false.
			foreach (var fishCollectionEntry in lake.LakeDescription.FishCollections)
			{
				var isComplete = UserProfileLakesManager.IsLakeFishCollectionComplete(lake, fishCollectionEntry);
				if (isComplete == true)
					return true;
			}
			return false;
		}

		public FishingLocation GenerateFishingLocationForLake(UPLake lake)
		{
			IxleNor.Debug.Assert((lake != null), "lake is null");
			IxleNor.Debug.Assert(FriendProfile.Lakes.Objects.Contains(lake), "#17205 Can fish in lakes only in visitor mode " + lake.LakeDescription.XmlModel.Name + "\"\n" + ProfileDeserializer.GetInstance().SerializeProfile2JSON(FriendProfile));

			FishingLocation result = null;

			var speciesProbabilityWeights = new FishSpeciesProbabilityWeights();
			foreach (var fishPopulation in lake.FishPopulation.Objects)
			{
				// Amounts map to weights none 0, small 10, normal 20, abundant 50, so an abundant
				// species weighs five times a small one. An unhandled amount asserts and keeps
				// weight 0.
				float multipier = 0.0f;
				switch (fishPopulation.Amount)
				{
				case FishSpeciesAmount.none:
					multipier = 0.0f;
					break;
				case FishSpeciesAmount.small:
					multipier =  10.0f;
					break;
				case FishSpeciesAmount.normal:
					multipier = 20.0f;
					break;
				case FishSpeciesAmount.abundant:
					multipier = 50.0f;
					break;
				default:
					IxleNor.Debug.Assert(false, "unhandled fish population amount");
					break;
				}
			
				speciesProbabilityWeights.Multipliers.Add(fishPopulation.Species, multipier);
			}

			// Each array stays null when the lake's XML model has no matching override, and is
			// passed to CreateCustomLocation as null.
			float[] waterColor = null;
			float[] cameraPosition = null;
			if (lake.LakeDescription.XmlModel.WaterColorOverride != null)
			{
				var waterColorOverride = lake.LakeDescription.XmlModel.WaterColorOverride;
				waterColor = new[] { waterColorOverride.Red, waterColorOverride.Green, waterColorOverride.Blue, waterColorOverride.Alpha };
			}
			if (lake.LakeDescription.XmlModel.CameraPositionOverride != null)
			{
				var cameraPositionOverride = lake.LakeDescription.XmlModel.CameraPositionOverride;
				cameraPosition = new[] { cameraPositionOverride.X, cameraPositionOverride.Y, cameraPositionOverride.Z };
			}
		
			var fishingLocation = lake.LakeDescription.FishingLocation;
			result = FishingLocation.CreateCustomLocation(fishingLocation, speciesProbabilityWeights, waterColor, cameraPosition);

			return result;
		}
	}
}
