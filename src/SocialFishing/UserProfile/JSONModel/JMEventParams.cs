/*
 * Gathers the parameters that different events may carry into one flat object whose fields are
 * reference or nullable types, so an unread key shows up as null. The JSON constructor reads each
 * key through the optional readers and applies its own parsing for action_enabled, castsLeft and
 * shinersReward. It also copies every string-valued property into a name/value list for lookup by
 * key. The parameterless constructor only prepares that list.
 */
using System;
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using IxleNor.Common;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMEventParams {

        public string error;
        public string time;
        public string uuid;
        public string itemId;
        /// <summary>
        /// Nullable value types mark optional numbers and flags, so null stays distinct from 0 or
        /// false.
        /// </summary>
        public int? quantity;
        public string message;
        public string user_id;
        public string request_id;
        public string user_name;
        public bool? accepted;
        public string owner_id;
        public string building_uid;
        public float? result;
        /// <summary>
        /// NonSerialized excludes this list from serializers that honor the attribute. The JSON
        /// constructor rebuilds it from the raw properties.
        /// </summary>
        [NonSerialized]
        public List<Pair<string,string>> dictionary;
        public bool? action_enabled;
        public string action_description;
        public string action_title;
        public string action_image_url;
        public string action_url;
        public string action_start_time;
        public string action_end_time;
        public string new_version;
        public string new_changes;
        public string action_id;
        public List<JMGlobalTournament> tournaments;
        public string tournament;
        public string tournamentId;
        public string sessionId;
        public string code;
        public float? weight;
        public float? strength;
        public int? castsLeft;
        public string fishId;
        public string startTime;
        public string uniqueFishNumber;
        public string action_country;
        public string action_not_country;
        public string action_platform;
        public string action_not_platform;
        public int? shinersReward;
        public string appName;
        public string appIconUrl;

        /// <summary>
        /// Starts the list empty so code that walks dictionary never meets null; every other field
        /// stays at its null default.
        /// </summary>
        public JMEventParams() {
            dictionary = new List<Pair<string, string>>();
        }

        public JMEventParams(JObject obj) {
            error = JsonClassHelper.ReadOptionalString(obj, "error");
            time = JsonClassHelper.ReadOptionalString(obj, "time");
            uuid = JsonClassHelper.ReadOptionalString(obj, "uuid");
            itemId = JsonClassHelper.ReadOptionalString(obj, "itemId");
            quantity = JsonClassHelper.ReadOptionalInt(obj, "quantity");
            message = JsonClassHelper.ReadOptionalString(obj, "message");
            user_id = JsonClassHelper.ReadOptionalString(obj, "user_id");
            request_id = JsonClassHelper.ReadOptionalString(obj, "request_id");
            user_name = JsonClassHelper.ReadOptionalString(obj, "user_name");
            accepted = JsonClassHelper.ReadOptionalBoolean(obj, "accepted");
            owner_id = JsonClassHelper.ReadOptionalString(obj, "owner_id");
            building_uid = JsonClassHelper.ReadOptionalString(obj, "building_uid");
            result = JsonClassHelper.ReadOptionalFloat(obj, "result");

            // action_enabled is read as text and matched case-insensitively: "True" or "true"
            // gives true, "FALSE" gives false, and any other text such as "yes" gives null. If the
            // key is absent, the field simply keeps its null default.
            var value = JsonClassHelper.GetJToken<JValue>(obj, "action_enabled");
            if (value != null) {
                string actionEnabledText = JsonClassHelper.ReadString(value);

                if (actionEnabledText != null && actionEnabledText.ToLower().Equals("true")) {
                    action_enabled = true;
                } else if (actionEnabledText != null && actionEnabledText.ToLower().Equals("false")) {
                    action_enabled = false;
                } else {
                    action_enabled = null;
                }
            }

            action_description = JsonClassHelper.ReadOptionalString(obj, "action_description");
            action_title = JsonClassHelper.ReadOptionalString(obj, "action_title");
            action_image_url = JsonClassHelper.ReadOptionalString(obj, "action_image_url");
            action_start_time = JsonClassHelper.ReadOptionalString(obj, "action_start_time");
            action_end_time = JsonClassHelper.ReadOptionalString(obj, "action_end_time");
            action_url = JsonClassHelper.ReadOptionalString(obj, "action_url");
            new_version = JsonClassHelper.ReadOptionalString(obj, "new_version");
            new_changes = JsonClassHelper.ReadOptionalString(obj, "new_changes");
            action_id = JsonClassHelper.ReadOptionalString(obj, "action_id");

            // Copies each property whose value is a JSON string, with its name, in the order the
            // object lists them; numbers, booleans, arrays and objects are skipped. For
            // {"message":"hi","quantity":3} the list gets only (message, hi).
            dictionary = new List<Pair<string, string>>();
            foreach (var prop in obj.Properties()) {
                if (prop.Type == JTokenType.Property && prop.Value.Type == JTokenType.String) {
                    dictionary.Add(new Pair<string, string>(prop.Name, JsonClassHelper.ReadString(prop.Value)));
                }
            }

            tournaments = JsonClassHelper.ReadOptionalListOfStronglyTypedObject<JMGlobalTournament>(obj, "tournaments");
            tournament = JsonClassHelper.ReadOptionalString(obj, "tournament");
            tournamentId = JsonClassHelper.ReadOptionalString(obj, "tournamentId");

            sessionId = JsonClassHelper.ReadOptionalString(obj, "sessionId");
            code = JsonClassHelper.ReadOptionalString(obj, "code");
            weight = JsonClassHelper.ReadOptionalFloat(obj, "weight");
            strength = JsonClassHelper.ReadOptionalFloat(obj, "strength");
            code = JsonClassHelper.ReadOptionalString(obj, "code");

            fishId = JsonClassHelper.ReadOptionalString(obj, "fishId");
            startTime = JsonClassHelper.ReadOptionalString(obj, "startTime");

            uniqueFishNumber = JsonClassHelper.ReadOptionalString(obj, "uniqueFishNumber");
            action_country = JsonClassHelper.ReadOptionalString(obj, "action_country");
            action_not_country = JsonClassHelper.ReadOptionalString(obj, "action_not_country");
            action_platform = JsonClassHelper.ReadOptionalString(obj, "action_platform");
            action_not_platform = JsonClassHelper.ReadOptionalString(obj, "action_not_platform");

            {//could be float
                // Reading castsLeft as a float lets a fractional JSON number through. The int cast
                // then truncates toward zero, so 2.9 becomes 2, and an absent key leaves the field
                // null.
                var castsLeftValue = JsonClassHelper.ReadOptionalFloat(obj, "castsLeft");
                if (castsLeftValue != null) {
                    castsLeft = (int)castsLeftValue.Value;
                }
            }

            {
                // shinersReward arrives as text. Null or empty text leaves the field null;
                // otherwise Convert.ToInt32 parses it, so "15" gives 15. Text that isn't a whole
                // number makes Convert.ToInt32 throw, and the exception leaves the constructor.
                string shinersRewardText = JsonClassHelper.ReadOptionalString(obj, "shinersReward");
                if (shinersRewardText != null && !shinersRewardText.Equals(string.Empty)) {
                    shinersReward = Convert.ToInt32(shinersRewardText);
                }
            }

            {
                appName = JsonClassHelper.ReadOptionalString(obj, "appName");
                appIconUrl = JsonClassHelper.ReadOptionalString(obj, "appIconUrl");
            }
        }
    }
}
