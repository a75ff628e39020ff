/*
 * Ties a location id to its list of working fish food entries. The list is built either empty for
 * a given id or from JSON, where the array is read into a typed array and then copied into a List.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMFishingLocation {

        public string id;
        public List<JMWorkingFishFood> working_fish_food;

        /// <summary>
        /// Used when a location is created in code: only the id is known, and the food list starts
        /// empty rather than null.
        /// </summary>
        public JMFishingLocation(string id) {
            this.id = id;
            working_fish_food = new List<JMWorkingFishFood>();
        }

        public JMFishingLocation(JObject obj) {
            id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
            working_fish_food = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMWorkingFishFood>(JsonClassHelper.GetJToken<JArray>(obj, "working_fish_food"), JsonClassHelper.ReadStronglyTypedObject<JMWorkingFishFood>, typeof(JMWorkingFishFood[])));
        }
    }
}
