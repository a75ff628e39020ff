/*
 * Represents a pending friend request with sender id, name, request time, request id and invited
 * flag. It is built from explicit values or from JSON.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMFriendRequest {

        public string userId;
        public string name;
        public string request_time;
        public string request_id;
        public bool is_invited;

        public JMFriendRequest(string userId, string name, string request_time, string request_id, bool is_invited) {
            this.userId = userId;
            this.name = name;
            this.request_time = request_time;
            this.request_id =  request_id;
            this.is_invited = is_invited;
        }

        public JMFriendRequest(JObject obj) {
            userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));
            name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "name"));
            request_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "request_time"));
            request_id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "request_id"));
            {
                // Unlike JMFriend, a missing is_invited defaults to true here with no id check, so
                // every request read without the key counts as invited.
                var jsonValue = JsonClassHelper.GetJToken<JValue>(obj, "is_invited");
                if (jsonValue != null)
                    is_invited = JsonClassHelper.ReadBoolean(jsonValue);
                else
                    is_invited = true;
            }
        }
    }
}
