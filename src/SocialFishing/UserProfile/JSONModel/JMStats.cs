/*
 * Aggregates the statistics sections: a JMStatsGeneral block, per-species entries, two lists of
 * JMStatsFishingPlace, one JMStatsFishingPlaces summary and the tournament entries. The empty
 * constructor creates every section, so a fresh instance has no null members. The JSON constructor
 * reads each section from the key of the same name and converts it into its model type.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStats
	{
		public JMStatsGeneral general;

		public List<JMStatsFishSpecies> species;

		public List<JMStatsFishingPlace> locations;

		public List<JMStatsFishingPlace> lakes;

		public JMStatsFishingPlaces friends_lakes;

		public List<JMStatsTournament> tournaments;

		public JMStats()
		{
			this.general = new JMStatsGeneral();
			this.species = new List<JMStatsFishSpecies>();
			this.locations = new List<JMStatsFishingPlace>();
			this.lakes = new List<JMStatsFishingPlace>();
			this.friends_lakes = new JMStatsFishingPlaces();
			this.tournaments = new List<JMStatsTournament>();
		}

		public JMStats(JObject obj)
		{
			// Single objects such as "general" are fetched as a JObject and converted directly.
			// Arrays are fetched as a JArray, each element is converted with
			// ReadStronglyTypedObject, and the resulting array is wrapped in a List.
			this.general = JsonClassHelper.ReadStronglyTypedObject<JMStatsGeneral>(JsonClassHelper.GetJToken<JObject>(obj, "general"));
			this.species = ContainerHelper.CreateList<JMStatsFishSpecies>(JsonClassHelper.ReadArray<JMStatsFishSpecies>(JsonClassHelper.GetJToken<JArray>(obj, "species"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMStatsFishSpecies>(o), typeof(JMStatsFishSpecies[])));
			// locations and lakes share the element type JMStatsFishingPlace but come from
			// separate keys, so the two lists are filled independently of each other.
			this.locations = ContainerHelper.CreateList<JMStatsFishingPlace>(JsonClassHelper.ReadArray<JMStatsFishingPlace>(JsonClassHelper.GetJToken<JArray>(obj, "locations"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMStatsFishingPlace>(o), typeof(JMStatsFishingPlace[])));
			this.lakes = ContainerHelper.CreateList<JMStatsFishingPlace>(JsonClassHelper.ReadArray<JMStatsFishingPlace>(JsonClassHelper.GetJToken<JArray>(obj, "lakes"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMStatsFishingPlace>(o), typeof(JMStatsFishingPlace[])));
			// friends_lakes is one JMStatsFishingPlaces object rather than a list, so it carries
			// totals with no per-place id.
			this.friends_lakes = JsonClassHelper.ReadStronglyTypedObject<JMStatsFishingPlaces>(JsonClassHelper.GetJToken<JObject>(obj, "friends_lakes"));
			this.tournaments = ContainerHelper.CreateList<JMStatsTournament>(JsonClassHelper.ReadArray<JMStatsTournament>(JsonClassHelper.GetJToken<JArray>(obj, "tournaments"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMStatsTournament>(o), typeof(JMStatsTournament[])));
		}
	}
}
