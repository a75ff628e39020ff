/*
 * Holds a friend's id, name, level, attraction and three per-type action counts, plus whether the
 * friend counts as invited. When the JSON omits is_invited, the value depends on the catalog
 * constants, so CatalogManager.Shared must be ready before this constructor runs on such data.
 */
using System;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using SocialFishing.Catalog;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMFriend {

        public string userId;
        public int level;
        public int attraction;
        public string name;
        public int gift_actions;
        public int help_actions;
        public int visitor_actions;
        public bool is_invited;

        public JMFriend() {
        }

        public JMFriend(JObject obj) {
            userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));
            level = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "level"));
            attraction = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "attraction"));
            name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "name"));
            gift_actions = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "gift_actions"));
            help_actions = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "help_actions"));
            visitor_actions = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "visitor_actions"));
            {
                // An explicit is_invited value wins. Without one, any userId other than the
                // catalog's "const.standard_friend_token" string counts as invited, and the id
                // equal to it counts as not invited. userId must be non-null here, since Equals is
                // called on it.
                var jsonValue = JsonClassHelper.GetJToken<JValue>(obj, "is_invited");
                if (jsonValue != null)
                    is_invited = JsonClassHelper.ReadBoolean(jsonValue);
                else if (!userId.Equals(CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token")))
                    is_invited = true;
                else
                    is_invited = false;
            }
        }
    }
}
