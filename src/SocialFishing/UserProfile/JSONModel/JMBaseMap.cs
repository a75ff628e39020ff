/*
 * Holds the two lists that make up a map layout: buildings and plants. The lists are either empty
 * or filled from a JSON object, where each array is read into a typed array and then turned into a
 * List.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMBaseMap {

        public List<JMBuilding> buildings;
        public List<JMPlant> plants;

        public JMBaseMap() {
            buildings = new List<JMBuilding>();
            plants = new List<JMPlant>();
        }


        /// <summary>
        /// Each entry goes through ReadStronglyTypedObject, so every JMBuilding or JMPlant takes
        /// its values from its own nested JSON object.
        /// </summary>
        public JMBaseMap(JObject obj) {
            buildings = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMBuilding>(JsonClassHelper.GetJToken<JArray>(obj, "buildings"), JsonClassHelper.ReadStronglyTypedObject<JMBuilding>, typeof(JMBuilding[])));
            plants = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMPlant>(JsonClassHelper.GetJToken<JArray>(obj, "plants"), JsonClassHelper.ReadStronglyTypedObject<JMPlant>, typeof(JMPlant[])));
        }
    }
}
