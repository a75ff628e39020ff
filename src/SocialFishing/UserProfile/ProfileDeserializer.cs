/*
 * Converts user and profile JSON into UP* objects and back, and brings older stored profiles up to
 * the current format through a chain of upgraders. The constructor registers one upgrader per
 * source format version. DeserializeProfileRawFromObject finds the upgrader whose source matches
 * the profile's format_version, builds that version's model from the JSON, then converts and
 * advances the version step by step until it equals UPProfile.s_formatVersion. Callers are
 * expected to check IsProfileVersionSupported before deserializing raw profiles. Other methods
 * pull the account object, userId, initial events and the list of profile-bearing accounts out of
 * server responses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using IxleNor.Common;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using SocialFishing.UserProfile.JSONModel_1_0;
using SocialFishing.UserProfile.JSONModel_1_1;
using SocialFishing.UserProfile.JSONModel_1_2;
using SocialFishing.UserProfile.JSONModel_1_3;
using SocialFishing.UserProfile.JSONModel;

using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
    /// <summary>
    /// Used mostly through GetInstance, but the constructor is public, so separate instances with
    /// their own upgrader lists can also exist.
    /// </summary>
    public class ProfileDeserializer
    {
        /// <summary>
        /// Upgraders in registration order; lookups use Find and Exists on source version, so only
        /// the first upgrader registered for a given source version is ever used.
        /// </summary>
        private List<IProfileFormatUpgrader> m_upgraders;

        private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof (ProfileDeserializer));

        // ===========================================================
        // Singleton implementation
        // ===========================================================
        private static ProfileDeserializer s_instance = null;

        /// <summary>
        /// Creates the shared instance on first call, without locking, and returns the same object
        /// on every later call.
        /// </summary>
        public static ProfileDeserializer GetInstance() {
            if (s_instance == null)
            {
	            s_instance = new ProfileDeserializer();
            }
            return s_instance;
        }

        public ProfileDeserializer() {

            // Each upgrader gets a source version, a target version, a converter taking the source
            // model and the account object, and a factory that parses JSON into the source model.
            // Model types change up to 1.4, where JMProfile is reached. From then on both sides
            // are JMProfile, and most converters return their input unchanged. The 1.7, 1.13 and
            // 1.14 steps edit the profile in place. The 1.15 to 1.15 entry lets 1.15 pass
            // IsProfileVersionSupported as a source version.
            m_upgraders = new List<IProfileFormatUpgrader>();

            /*
             * Supported version support declaration and conversion implementation
             * */

            // Upgrading from 1.0 to 1.1
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile_1_0, JMProfile_1_1>(new UPVersion("1.0"), new UPVersion("1.1"), (profile_1_0, accoutObject) => { return new JMProfile_1_1(profile_1_0); }, json => new JMProfile_1_0(json)));

            // Upgrading from 1.1 to 1.2
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile_1_1, JMProfile_1_2>(new UPVersion("1.1"), new UPVersion("1.2"), (profile_1_1, accoutObject) => { return new JMProfile_1_2(profile_1_1); }, json => new JMProfile_1_1(json)));

            // Upgrading from 1.2 to 1.3
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile_1_2, JMProfile_1_3>(new UPVersion("1.2"), new UPVersion("1.3"), (profile_1_2, accoutObject) => { return new JMProfile_1_3(profile_1_2); }, json => new JMProfile_1_2(json)));

            // Upgrading from 1.3 to 1.4
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile_1_3, JMProfile>(new UPVersion("1.3"), new UPVersion("1.4"), (profile_1_3, accoutObject) => { return new JMProfile(profile_1_3); }, json => new JMProfile_1_3(json)));

            // Upgrading from 1.4 to 1.5
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.4"), new UPVersion("1.5"), (profile_1_4, accoutObject) => { return profile_1_4; }, json => new JMProfile(json)));

            // Upgrading from 1.5 to 1.6
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.5"), new UPVersion("1.6"), (profile_1_5, accoutObject) => { return profile_1_5; }, json => new JMProfile(json)));

            // Upgrading from 1.6 to 1.7
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.6"), new UPVersion("1.7"), (profile_1_6, accoutObject) => { return profile_1_6; }, json => new JMProfile(json)));

            // Upgrading from 1.7 to 1.8
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.7"), new UPVersion("1.8"), (profile_1_7, accoutObject) => { return ConvertFrom17To18(profile_1_7, accoutObject); }, json => new JMProfile(json)));

            // Upgrading from 1.8 to 1.9
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.8"), new UPVersion("1.9"), (profile_1_8, accoutObject) => { return profile_1_8; }, json => new JMProfile(json)));

            // Upgrading from 1.9 to 1.10
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.9"), new UPVersion("1.10"), (profile_1_9, accoutObject) => { return profile_1_9; }, json => new JMProfile(json)));

            // Upgrading from 1.10 to 1.11
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.10"), new UPVersion("1.11"), (profile_1_10, accoutObject) => { return profile_1_10; }, json => new JMProfile(json)));

            // Upgrading from 1.11 to 1.12
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.11"), new UPVersion("1.12"), (profile_1_11, accoutObject) => { return profile_1_11; }, json => new JMProfile(json)));

            // Upgrading from 1.12 to 1.13
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.12"), new UPVersion("1.13"), (profile_1_12, accoutObject) => { return profile_1_12; }, json => new JMProfile(json)));

            // Upgrading from 1.13 to 1.14
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.13"), new UPVersion("1.14"), (profile_1_13, accoutObject) => { return ConvertFrom1_13To1_14(profile_1_13, accoutObject); }, json => new JMProfile(json)));

            // Upgrading from 1.14 to 1.15
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.14"), new UPVersion("1.15"), (profile_1_14, accoutObject) => { return ConvertFrom1_14To1_15(profile_1_14, accoutObject); }, json => new JMProfile(json)));

            // Upgrading from 1.15 to 1.15
            m_upgraders.Add(new ProfileFormatUpgrader<JMProfile, JMProfile>(new UPVersion("1.15"), new UPVersion("1.15"), (profile_1_15, accoutObject) => { return profile_1_15; }, json => new JMProfile(json)));

        }

        /// <summary>
        /// JObject.Parse runs outside the try block of the overload it calls, so malformed JSON
        /// throws here instead of returning null.
        /// </summary>
        public UPUser DeserializeUserFromJSON(String jsonString)
        {
            return DeserializeUserFromObject(JObject.Parse(jsonString));
        }

        public UPUser DeserializeUserFromObject(JObject json)
        {
            // A non-null placeholder, so the ref overload fills it in; this overload then discards
            // it.
            UPVersion initialFormatVersion = new UPVersion(0,0);
            return DeserializeUserFromObject(json, ref initialFormatVersion);
        }

        /// <summary>
        /// Reports the stored profile format version through the ref argument, then builds UPUser
        /// straight from the JSON; this method itself runs no upgrader. Passing null for the
        /// version skips the report. Any exception, including a missing profile, is logged with the
        /// JSON and turns into a null return.
        /// </summary>
        public UPUser DeserializeUserFromObject(JObject json, ref UPVersion initialFormatVersion)
        {
            try
            {
                //Get short profile
                UPProfileShort profileShort = new UPProfileShort((new JMUserShort(json)).profile);
                if (initialFormatVersion != null)
                {
                    // Copies only major and minor from the stored version into a new UPVersion.
                    initialFormatVersion = new UPVersion(profileShort.FormatVersion.Major, profileShort.FormatVersion.Minor);
                }
                return new UPUser(new JMUser(json));
            }
            catch (Exception exception)
            {
                LOG.Warn("Can not parse user profile from the json: " + exception);
                LOG.Error("Can not parse user profile from the json, json: " + json);
                return null;
            }
        }

        public UPProfile DeserializeProfileFromJSON(String jsonString)
        {
            return DeserializeProfileFromObject(JObject.Parse(jsonString));
        }

        public UPProfile DeserializeProfileFromObject(JObject profileObject)
        {
            // Passes no account object, so a profile going through the 1.7 to 1.8 step gets the
            // current time as its creation_date.
            UPProfile result = new UPProfile(DeserializeProfileRawFromObject(null, profileObject));
            IxleNor.Debug.Assert(result.Name != null && !result.Name.Equals(String.Empty), "User name must not be empty!");
            return result;
        }

        /// <summary>
        /// Example: a stored 1.12 profile is parsed by the 1.12 factory into JMProfile. The loop
        /// then applies 1.12 to 1.13 (unchanged), 1.13 to 1.14 (tutorial quest state added) and
        /// 1.14 to 1.15 (restricted fish removed), and stops once the version equals the target.
        /// </summary>
        public JMProfile DeserializeProfileRawFromObject(JObject accoutObject, JObject profileObject)
        {
            UPProfileShort profileShort = new UPProfileShort((new JMProfileShort(profileObject)));
            UPVersion srcVersion = new UPVersion(profileShort.FormatVersion);
            UPVersion dstVersion = new UPVersion(UPProfile.s_formatVersion);

            IxleNor.Debug.Assert(IsProfileVersionSupported(srcVersion), "Unsupported profile version desirialization try, it is needed to check it before.");
            // Used only to pick the factory for the stored version; Find returns null when nothing
            // matches, and the next line then throws.
            IProfileFormatUpgrader currentProfileUpgrader = m_upgraders.Find((iter) => { return iter.IsSrcVersionSupported(srcVersion); });
            object srcProfile = currentProfileUpgrader.CreateSrcProfile(profileObject);
            while (srcVersion != dstVersion)
            {
                IxleNor.Debug.Assert(IsProfileVersionSupported(srcVersion), "Unsupported profile version desirialization try, it is needed to check it before.");
                // Looked up again on each pass because srcVersion moves to the previous upgrader's
                // target version.
                currentProfileUpgrader = m_upgraders.Find((iter) => { return iter.IsSrcVersionSupported(srcVersion); });
                LOG.InfoFormat("Upgrading profile from version {0}", srcVersion);
                // Each converter receives the object the previous step produced, so the types must
                // chain: the 1.0 factory output feeds 1.0 to 1.1, whose output feeds 1.1 to 1.2,
                // and so on.
                srcProfile = currentProfileUpgrader.Convert(srcProfile, accoutObject);
                srcVersion = currentProfileUpgrader.GetDstVersion();
                LOG.InfoFormat("Profile has been upgraded to version {0}", srcVersion);
            }
            // The cast holds because every upgrader registered from 1.3 onward produces JMProfile.
            return (JMProfile) srcProfile;
        }

        /// <summary>
        /// Encodes the whole raw user model. The equipped-items JSON model is refreshed first
        /// because MiniJSON encodes m_userRaw, not the UPProfile view.
        /// </summary>
        public string Serialize2JSON(UPUser user)
        {
            IxleNor.Debug.Assert(user.Profile.Name != null && !user.Profile.Name.Equals(String.Empty), "User name must not be empty!");
            user.Profile.EquippedItems.UpdateJSONModel();
            return MiniJSON.JsonEncode((Dictionary<string, object>) HashtableHelper.ConvertObject(user.m_userRaw));
        }

        /// <summary>
        /// Same as Serialize2JSON, but encodes only the profile subtree of the raw user model.
        /// </summary>
        public string SerializeProfile2JSON(UPUser user)
        {
            IxleNor.Debug.Assert(user.Profile.Name != null && !user.Profile.Name.Equals(String.Empty), "User name must not be empty!");
            user.Profile.EquippedItems.UpdateJSONModel();
            return MiniJSON.JsonEncode((Dictionary<string, object>) HashtableHelper.ConvertObject(user.m_userRaw.profile));
        }

        /// <summary>
        /// Variant for a standalone UPProfile, encoding its ProfileRaw after the same
        /// equipped-items refresh.
        /// </summary>
        public string SerializeProfile2JSON(UPProfile profile)
        {
            IxleNor.Debug.Assert(profile.Name != null && !profile.Name.Equals(String.Empty), "User name must not be empty!");
            profile.EquippedItems.UpdateJSONModel();
            return MiniJSON.JsonEncode((Dictionary<string, object>) HashtableHelper.ConvertObject(profile.ProfileRaw));
        }

        /// <summary>
        /// Reads the user wrapper's profile and delegates through the overloads below, ending in
        /// the UPVersion check.
        /// </summary>
        public bool IsProfileVersionSupported(JObject json)
        {
            return IsProfileVersionSupported(new JMUserShort(json));
        }

        public bool IsProfileVersionSupported(JMUserShort profileRaw)
        {
            return IsProfileVersionSupported(new UPProfileShort(profileRaw.profile));
        }

        public bool IsProfileVersionSupported(UPProfileShort profile)
        {
            // A profile with no format_version is reported as unsupported and logged as an error,
            // not thrown.
            if (profile.ProfileRaw.format_version == null)
            {
                LOG.Error("User profile doesn't contain format version.");
                return false;
            }
            return IsProfileVersionSupported(new UPVersion(profile.ProfileRaw.format_version));
        }

        /// <summary>
        /// A version counts as supported exactly when some registered upgrader takes it as a
        /// source. Example: 1.3 is supported, while 0.9 or 1.16 is logged and rejected.
        /// </summary>
        public bool IsProfileVersionSupported(UPVersion version)
        {
            bool isUpgradeFound = m_upgraders.Exists((upgrader) => { return upgrader.IsSrcVersionSupported(version); });
            if (!isUpgradeFound)
            {
                LOG.Info("User profile format version is unsupported by this app version: " + version);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the "account" object from a login response, or null when parsing fails. The full
        /// response is written to the debug log before parsing.
        /// </summary>
        public JObject ParseAccountFromLoginResponse(string json)
        {
            LOG.Info("ParseAccountFromLoginResponse");
            LOG.Debug("ParseAccountFromLoginResponse: " + json);
            JObject fullResponse = null;
            JObject accountProfile = null;
            try
            {
                fullResponse = JObject.Parse(json);
                accountProfile = JsonClassHelper.ReadObject(JsonClassHelper.GetJToken<JObject>(fullResponse, "account"));
            } catch (Exception exception) {
                LOG.Warn("Can not parse json from the server, exception: " + exception);
                LOG.Error("Can not parse json from the server, json: " + json);
                return null;
            }
            return accountProfile;
        }

        /// <summary>
        /// Returns the account's userId, or null if reading it throws.
        /// </summary>
        public string ParseUserIdFromAccountObject(JObject accountProfile)
        {
            LOG.Info("ParseUserIdFromAccountObject");
            string result = String.Empty;
            try {
                result = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(accountProfile, "userId")); //Userid not saved for LOCAL user profile
            } catch (Exception exception) {
                LOG.Warn("Can not parse userId from the json: " + exception);
                return null;
            }
            return result;
        }

        /// <summary>
        /// An account counts as having a profile only if "profile" is present and has at least one
        /// property; an empty {} gives false.
        /// </summary>
        public bool IsAccountObjectContainsProfile(JObject accountProfile)
        {
            LOG.Info("IsAccountObjectContainsProfile");
            if (JsonClassHelper.GetJToken<JObject>(accountProfile, "profile") == null || 
                JsonClassHelper.GetJToken<JObject>(accountProfile, "profile").Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Return values differ by case: null means events were present but failed to parse, and an
        /// empty array means the response had no "events" array.
        /// </summary>
        public UPEvent[] ParseInitialEvents(JObject accountProfile)
        {
            LOG.Info("ParseInitialEvents");
            UPEvent[] result;
            if (JsonClassHelper.GetJToken<JArray>(accountProfile, "events") != null)
            {
                LOG.Info("Parsing events obtained at authorization on the server.");
                try
                {
                    // Receives the whole account object, not just the events array.
                    result = UPEvent.DeserializeFromObject(accountProfile);
                }
                catch (Exception exception)
                {
                    LOG.Warn("Can not parse user events from the json: " + exception);
                    LOG.Error("Can not parse user events from the json, json: " + accountProfile);
                    return null;
                }
                LOG.Info("Parsed " + result.Length + " Events.");
            }
            else
            {
                LOG.Info("NO events obtained at authorization on the server.");
                result = new UPEvent[0];
            }
            return result;
        }

        /// <summary>
        /// Returns the account objects themselves, not their profiles, keeping only accounts whose
        /// "profile" has at least one property.
        /// </summary>
        private JObject[] GetUserProfileObjects(JObject json)
        {
            var result = new List<JObject>();
            JArray accounts = JsonClassHelper.GetJToken<JArray>(json, "accounts");
            foreach(JToken account in accounts) {
                // Null entries in the accounts array are skipped so the cast below is not applied
                // to them.
                if (account.Type != JTokenType.Null) { //Error in account data from the server
                    var profile = JsonClassHelper.GetJToken<JObject>((JObject) account, "profile");
                    if(profile != null && profile.Count > 0) {
                        result.Add((JObject) account);
                    }
                }
            }
            return result.ToArray();
        }


        /// <summary>
        /// Stops at the first unsupported account and returns false; an empty accounts list gives
        /// true.
        /// </summary>
        public bool IsProfilesArrayVersionSupported(JObject json)
        {
            foreach (JObject account in GetUserProfileObjects(json))
            {
                var profile = JsonClassHelper.ReadStronglyTypedObject<JMUserShort>(account);
                if (!IsProfileVersionSupported(profile))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Accounts that fail to deserialize come back as null and are left out, so the resulting
        /// array can be shorter than the list of profile-bearing accounts.
        /// </summary>
        public UPUsersArray DeserializeProfilesArrayFromObject(JObject json)
        {
            List<UPUser> result = new List<UPUser>();
            foreach (JObject account in GetUserProfileObjects(json))
            {
                // Goes through the shared instance instead of this, although the method called
                // uses no instance state.
                UPUser user = ProfileDeserializer.GetInstance().DeserializeUserFromObject(account);
                if (user != null)
                {
                    result.Add(user);
                }
            }
            return new UPUsersArray(result.ToArray());
        }

        /// <summary>
        /// Fills creation_date from the account's "_created" value, read as a long and converted
        /// with UnixTimeStampToDateTime. The current MainTimer time is used when the account object
        /// or its "_created" field is missing. Mutates the given profile and returns the same
        /// object.
        /// </summary>
        private JMProfile ConvertFrom17To18(JMProfile profile_17, JObject accoutObject)
        {
            if (accoutObject != null)
            {
                var _create = JsonClassHelper.GetJToken<JValue>(accoutObject, "_created");
                if (_create != null)
                {
                    long _createLong = JsonClassHelper.ReadLong(_create);
                    profile_17.creation_date = StringConverter.GetInstance().DateTime2String(DateTimeHelper.UnixTimeStampToDateTime(_createLong));
                    LOG.Info("User creation date has been set to: " + profile_17.creation_date);
                }
                else
                {
                    LOG.Error("Can not parse _created from the accout object, so the current date will be used");
                    profile_17.creation_date = StringConverter.GetInstance().DateTime2String(MainTimer.Now);
                }
            }
            else
            {
                LOG.Warn("Accout object is not specified, so the current date will be used");
                profile_17.creation_date = StringConverter.GetInstance().DateTime2String(MainTimer.Now);
            }

            return profile_17;
        }

        /// <summary>
        /// Only profiles holding the catalog tutorial quest change; that quest gets one more
        /// condition state with number 0 appended. Profiles without it pass through untouched.
        /// </summary>
        private JMProfile ConvertFrom1_13To1_14(JMProfile profile_1_13, JObject accoutObject)
        {
            //Add new quest state for old users
            JMQuest newbieQuest = profile_1_13.quests.Find(obj => obj.id.Equals("quest.qFishingCatchingTutorial"));
            if (newbieQuest != null)
            {
                JMQuestConditionState newState = new JMQuestConditionState();
                newState.number = 0;
                newbieQuest.states.Add(newState);
            }
            return profile_1_13;
        }

        /// <summary>
        /// For each lake, drops fish populations whose species id has no entry in that lake's
        /// catalog data, or whose first matching entry is marked Restricted.
        /// </summary>
        private JMProfile ConvertFrom1_14To1_15(JMProfile profile_1_14, JObject accoutObject)
        {
            foreach (JMLake lake in profile_1_14.lakes)
            {
                // Removals are collected first, because removing from fish_population while
                // enumerating it would make the foreach throw.
                List<JMFishPopulation> populationsToRemove = new List<JMFishPopulation>();

                Catalog.Lake xmlLake = Catalog.CatalogManager.Shared.PlayerSiteManager.GetLake(lake.id);
                foreach (JMFishPopulation fishPopulation in lake.fish_population)
                {
                    // Example: a lake catalog listing species A twice and not listing B.
                    // Population A logs a duplication error and is kept unless the first A entry
                    // is restricted; population B is removed.
                    Catalog.FishSpeciesEntry[] species = Array.FindAll(xmlLake.FishSpecies, (iter) => { return iter.FishSpecies.XmlModel.id.Equals(fishPopulation.species); });
                    if (species != null && species.Length > 1)
                    {
                        LOG.ErrorFormat("Fish species {0} entry duplication in lake {1}", fishPopulation.species, lake.id);
                    }

                    //Unable to find species with this id in xml data - it is probably restricted
                    if (species == null || species.Length == 0 || species[0].XmlModel.Restricted)
                    {
                        populationsToRemove.Add(fishPopulation);
                    }
                }

                foreach (JMFishPopulation fishPopulation in populationsToRemove)
                {
                    LOG.InfoFormat("Removeing fish population {0} from lake {1}", fishPopulation.species, lake.id);
                    lake.fish_population.Remove(fishPopulation);
                }
            }
            return profile_1_14;
        }
    }
}
