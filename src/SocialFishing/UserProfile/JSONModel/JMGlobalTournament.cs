/*
 * Turns one tournament JObject into a flat set of public fields, all filled once in the
 * constructor through JsonCSharpClassGenerator.JsonClassHelper. Each scalar is fetched by its JSON
 * key with GetJToken<JValue> and then converted with the matching ReadString, ReadInteger or
 * ReadBoolean call. String lists use ReadOptionalListOfStrings. Prize and session lists use the
 * strongly typed list readers, typed with JMGlobalTournamentPrize and JMGlobalTournamentSession.
 * No method other than the constructor exists, so callers read and change the fields directly.
 */
using System.Collections.Generic;

namespace SocialFishing.UserProfile.JSONModel
{
    public class JMGlobalTournament
    {
        public string tournamentId;
        /// <summary>
        /// minLevel and maxLevel are read independently, and nothing here checks that minLevel is
        /// at most maxLevel.
        /// </summary>
        public int minLevel;
        public int maxLevel;
        /// <summary>
        /// sexes, ageGroups, countries and fishes all come through the Optional string-list reader,
        /// keyed by the field's own name.
        /// </summary>
        public List<string> sexes;
        public List<string> ageGroups;
        public List<string> countries;
        public List<string> fishes;
        public int castsCount;
        /// <summary>
        /// winConditionFish and winConditionFishesAmount are read as a separate string and integer
        /// and are not checked against each other here.
        /// </summary>
        public string winConditionFish;
        public int winConditionFishesAmount;
        /// <summary>
        /// Both entry fees are read as plain integers from their own keys, so a tournament can
        /// carry a coin fee, a shiner fee, both or neither.
        /// </summary>
        public int coinsEntryFee;
        public int shinersEntryFee;
        /// <summary>
        /// tourPrize is read with ReadListOfStronglyTypedObject, while topSessions and
        /// activeSessions use the Optional variant of the same reader.
        /// </summary>
        public List<JMGlobalTournamentPrize> tourPrize;
        public string tourName;
        public string tourDescription;
        public string locationId;
        public string imageURL;
        public string moreInfoURL;
        /// <summary>
        /// startDate and endDate stay as the raw JSON strings, so any date parsing or comparison
        /// has to happen in code that reads these fields.
        /// </summary>
        public string startDate;
        public string endDate;
        public string adminEmail;
        public bool finished;
        /// <summary>
        /// topSessions and activeSessions share the session type but are read from two different
        /// keys, so a session can appear in both lists.
        /// </summary>
        public List<JMGlobalTournamentSession> topSessions;
        public List<JMGlobalTournamentSession> activeSessions;

        /// <summary>
        /// Each field is assigned from its own key with no dependency on another field, so the
        /// order of the assignments below does not affect the result.
        /// </summary>
        public JMGlobalTournament(Newtonsoft.Json.Linq.JObject obj)
        {
            tournamentId = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "tournamentId"));
            minLevel = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "minLevel"));
            maxLevel = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "maxLevel"));
            sexes = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStrings(obj, "sexes");
            ageGroups = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStrings(obj, "ageGroups");
            countries = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStrings(obj, "countries");
            fishes = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStrings(obj, "fishes");
            castsCount = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "castsCount"));
            winConditionFish = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "winConditionFish"));
            winConditionFishesAmount = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "winConditionFishesAmount"));
            coinsEntryFee = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "coinsEntryFee"));
            shinersEntryFee = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "shinersEntryFee"));
            tourPrize = JsonCSharpClassGenerator.JsonClassHelper.ReadListOfStronglyTypedObject<JMGlobalTournamentPrize>(obj, "tourPrize");
            tourName = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "tourName"));
            tourDescription = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "tourDescription"));
            locationId = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "locationId"));
            imageURL = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "imageURL"));
            moreInfoURL = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "moreInfoURL"));
            startDate = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "startDate"));
            endDate = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "endDate"));
            adminEmail = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "adminEmail"));
            finished = JsonCSharpClassGenerator.JsonClassHelper.ReadBoolean(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "finished"));
            topSessions = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStronglyTypedObject<JMGlobalTournamentSession>(obj, "topSessions");
            activeSessions = JsonCSharpClassGenerator.JsonClassHelper.ReadOptionalListOfStronglyTypedObject<JMGlobalTournamentSession>(obj, "activeSessions");
        }
    }
}
