/*
 * Reads a lake from a JObject on top of JMBaseMap, whose constructor gets the same object first.
 * The string constructor builds an empty lake with an id and two empty lists instead. The JSON
 * constructor reads id, then last_fish_stock with an explicit absent case, then the two lists.
 * Each list is built by reading an array element by element and converting it to a List through
 * ContainerHelper.
 */
using System.Collections.Generic;
using IxleNor;
using log4net;

namespace SocialFishing.UserProfile.JSONModel
{
    public class JMLake : JMBaseMap
    {
        /// <summary>
        /// One static log4net logger is shared by all JMLake instances.
        /// </summary>
        private static ILog LOG = LogManager.GetLogger(typeof(JMLake));

        public string id;
        public string last_fish_stock;
        public List<JMFishPopulation> fish_population;
        public List<JMWorkingFishFood> working_fish_food;

        /// <summary>
        /// Starts both lists empty, so callers can add to them without null checks; last_fish_stock
        /// stays null.
        /// </summary>
        public JMLake(string id)
        {
            this.id = id;
            this.fish_population = new List<JMFishPopulation>();
            this.working_fish_food = new List<JMWorkingFishFood>();
        }

        public JMLake(Newtonsoft.Json.Linq.JObject obj)
            : base(obj)
        {
            // id must be read before last_fish_stock, because the log message below uses this id.
            this.id = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "id"));
            Newtonsoft.Json.Linq.JToken val = JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "last_fish_stock");
            // An absent last_fish_stock is an expected case: it is logged at Info level and stored
            // as null instead of being read.
            if (val != null)
            {
                this.last_fish_stock = JsonCSharpClassGenerator.JsonClassHelper.ReadString(val);
            }
            else
            {
                // Inside this constructor, id refers to the field just read from the JSON, so the
                // message names the lake's own id.
                LOG.Info("last_fish_stock field is absent in the lake: " + id);
                this.last_fish_stock = null;
            }
            // GetJToken<JArray> fetches the array, ReadArray converts each element with
            // ReadStronglyTypedObject<JMFishPopulation> into an array, and
            // ContainerHelper.CreateList returns it as a List.
            this.fish_population = ContainerHelper.CreateList<JMFishPopulation>(JsonCSharpClassGenerator.JsonClassHelper.ReadArray<JMFishPopulation>(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "fish_population"), JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<JMFishPopulation>, typeof(JMFishPopulation[])));
            // working_fish_food is read the same way as fish_population, with its own element type
            // and key.
            this.working_fish_food = ContainerHelper.CreateList<JMWorkingFishFood>(JsonCSharpClassGenerator.JsonClassHelper.ReadArray<JMWorkingFishFood>(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JArray>(obj, "working_fish_food"), JsonCSharpClassGenerator.JsonClassHelper.ReadStronglyTypedObject<JMWorkingFishFood>, typeof(JMWorkingFishFood[])));
        }
    }
}
