/*
 * Holds a single string, last, read from the "last" value of a JSON object by the JObject
 * constructor; the parameterless constructor leaves it unset.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
    public class JMBaitGenerationProperty
    {
        public string last;

        public JMBaitGenerationProperty()
        {

        }

        public JMBaitGenerationProperty(JObject obj)
        {
            last = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last"));
        }

    }

}
