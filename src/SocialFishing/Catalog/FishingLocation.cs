/*
 * Wraps one XML fishing location and, in SetCrossReferences, turns its links into fish and loot
 * weights, unlock condition variants, features, tournaments and a region, looked up through
 * CatalogManager.Shared. The constructor only reads XML (pin position and image path checks), so
 * locations can be built before other managers. SetCrossReferences must wait until the feature,
 * tournament, region and species managers are available. CreateCustomLocation reuses a prototype's
 * XML but replaces its weights, features and visual settings.
 */
using SocialFishing.Catalog.XMLModel;
using System;
using System.Linq;
using IxleNor;

namespace SocialFishing.Catalog {
	public class FishingLocation {
		public FishingLocation(XMLModel.FishingLocation xmlModel) {
			XmlModel = xmlModel;
			PinLocation = new Position(XmlModel.PinLocation);

			// Image and Preview must exist; only their Path may be null, and a set path must not
			// contain backslashes.
			Debug.Assert(
				XmlModel.Image.Path == null || !XmlModel.Image.Path.Contains("\\"),
				"Invalid image url");

			Debug.Assert(
				XmlModel.Preview.Path == null || !XmlModel.Preview.Path.Contains("\\"),
				"Invalid image url");
		}

		/// <summary>
		/// Cross-references come from the prototype XML first, and the overrides are assigned
		/// afterwards; in the reverse order SetCrossReferences would overwrite them. The result has
		/// no loot weights and no features, but keeps the prototype's unlock conditions,
		/// tournaments, region and pin location.
		/// </summary>
		public static FishingLocation CreateCustomLocation(FishingLocation prototypeLocation, 
			FishSpeciesProbabilityWeights fishWeights, 
			float[] waterColor,
			float[] cameraPosition) {
			FishingLocation customLocation = new FishingLocation(prototypeLocation.XmlModel);
			customLocation.SetCrossReferences();
			customLocation.LootCollectionProbabilities = new LootCollectionProbabilityWeights(
				new LootCollectionMultipliers());
			customLocation.LocationFeatures = new FishingLocationFeature[0];
			customLocation.FishSpeciesProbabilities = fishWeights;
			customLocation.WaterColorOverride = waterColor;
			customLocation.CameraPosition = cameraPosition;
			return customLocation;
		}

		/// <summary>
		/// Only CreateCustomLocation sets these two; a location built from the catalog leaves both
		/// null.
		/// </summary>
		public float[] WaterColorOverride { get; private set; }
		public float[] CameraPosition { get; private set; }
		public XMLModel.FishingLocation XmlModel { get; private set; }
		public UnlockConditionVariants UnlockConditionVariants { get; private set; }
		public Catalog.FishingLocationFeature[] LocationFeatures { get; private set; }
		public FishSpeciesProbabilityWeights FishSpeciesProbabilities { get; private set; }
		public LootCollectionProbabilityWeights LootCollectionProbabilities { get; private set; }
		public Tournament[] Tournaments { get; private set; }
		public Position PinLocation { get; private set; }
		public FishingLocationRegion Region { get; private set; }

		public void SetCrossReferences() {
			FishSpeciesProbabilities = new FishSpeciesProbabilityWeights(XmlModel.FishSpeciesList);
			LootCollectionProbabilities = new LootCollectionProbabilityWeights(XmlModel.LootsCollectionsList);
			UnlockConditionVariants = new UnlockConditionVariants(XmlModel.UnlockConditions.UnlockCondition);

			// A missing Features element or link list gives an empty array instead of null, so
			// ToString and callers can iterate without checks.
			LocationFeatures = XmlModel.Features == null || XmlModel.Features.FeatureLink == null
				? new Catalog.FishingLocationFeature[0]
				: System.Array.ConvertAll(
					XmlModel.Features.FeatureLink,
					item => CatalogManager.Shared.FishingLocationFeaturesManager.GetFishingLocationFeature(item.id));

			Tournaments = XmlModel.Tournaments == null || XmlModel.Tournaments.TournamentLink == null
				? new Tournament[0]
				: System.Array.ConvertAll(
					XmlModel.Tournaments.TournamentLink,
					item => CatalogManager.Shared.TournamentsManager.GetTournament(item.id));

			// Unlike features and tournaments, Region and its link are required; a null there
			// throws.
			Region = CatalogManager.Shared.FishingLocationRegionsManager.GetFishingLocationRegion(
				XmlModel.Region.RegionLink.id);
		}

		public override string ToString() {
			string str = XmlModel.id;
			str += "\nFishSpecies:";
			str += "\nFishSpeciesProbabilities: " + FishSpeciesProbabilities;
			str += "\nLootCollectionProbabilities: " + LootCollectionProbabilities;
			str += "\n\tUnlockConditionsVariants: " + UnlockConditionVariants;
			str += "\nLocationFeatures:";
			str = LocationFeatures.Aggregate(str, (current, feature) => current + ("\n\t" + feature));
			str += "\nTournaments:";
			str = Tournaments.Aggregate(str, (current, tournament) => current + ("\n\t" + tournament.XmlModel.Name));
			str += "\n\tRegion: " + Region;
			str += "\n\tPinLocation: " + PinLocation;
			return str;
		}
	}
}
