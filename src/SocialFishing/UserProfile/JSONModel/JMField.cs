/*
 * A map type that adds nothing to JMBaseMap; both constructors pass straight through, so it
 * carries only the buildings and plants lists.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel  {
    public class JMField : JMBaseMap {

        public JMField() {
        }

        public JMField(JObject obj)
            : base(obj) {
        }
    }
}
