/*
 * Stores per-user profile backups as JSON strings in Unity PlayerPrefs, one key per user, and
 * keeps parsed copies in a dictionary cache. It also keeps a comma-joined list of backed-up user
 * ids under a separate key. Saving or updating a backup writes its key, records the id, then
 * flushes. Removing a backup drops the cache entry, the key and the id.
 * UpdateSavedProfileTimestamp and ClearEventsToCloseArray need the user's backup already cached by
 * SaveProfileBackup or LoadProfileBackup. The file also defines a two-part version type with value
 * equality and ordering, and a wrapper that exposes a short profile's format version.
 */
using System;
using System.Collections.Generic;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;
using Newtonsoft.Json;
using IxleNor.Common;
using Newtonsoft.Json.Linq;
using UnityEngine;
using log4net;


namespace SocialFishing.UserProfile
{
	/// <summary>
	/// Wraps a raw short profile and parses its format_version string once, at construction.
	/// </summary>
	public class UPProfileShort
	{
		private readonly JMProfileShort m_profileRaw;


		public UPProfileShort(JMProfileShort profileRaw)
		{
			m_profileRaw = profileRaw;
			FormatVersion = new UPVersion(m_profileRaw.format_version);
		}

		public JMProfileShort ProfileRaw { get { return m_profileRaw; } }

		public UPVersion FormatVersion { get; private set; }
	}

	public class UPVersion
	{
		public UPVersion(string versionString) {
			// Only the first two dot-separated parts are used: "1.4.9" gives Major 1 and Minor 4.
			// A string without a dot, such as "3", throws IndexOutOfRangeException, and a
			// non-numeric part makes int.Parse throw.
			string[] versionParts = versionString.Split ('.');
			Major = int.Parse (versionParts[0]);
			Minor = int.Parse (versionParts[1]);
		}

		public UPVersion(int major, int minor) {
			Major = major;
			Minor = minor;
		}

		public UPVersion(UPVersion version) {
			Major = version.Major;
			Minor = version.Minor;
		}


		public static bool operator == (UPVersion version1, UPVersion version2) {
			// ReferenceEquals is used instead of == so the operator does not call itself. Two
			// nulls are equal, and one null against a version is not.
			if (!ReferenceEquals (version1, null) && !ReferenceEquals (version2, null)) {
				return version1.Major == version2.Major && version1.Minor == version2.Minor;
			} else {
				return ReferenceEquals (version1, version2);
			}
		}

		public static bool operator != (UPVersion version1, UPVersion version2) {
			return !(version1 == version2);
		}

		/// <summary>
		/// Compares major first and minor only on a tie: 1.9 &lt;= 2.0 is true, 2.3 &lt;= 2.3 is
		/// true, and 2.4 &lt;= 2.3 is false. Both operands must be non-null because their fields
		/// are read directly.
		/// </summary>
		public static bool operator <=(UPVersion version1, UPVersion version2) {
			if (version1.Major < version2.Major) {
				return true;
			}
			if (version1.Major > version2.Major) {
				return false;
			}

			if (version1.Minor <= version2.Minor) {
				return true;
			}
			else {
				return false;
			}
		}

		/// <summary>
		/// Mirrors &lt;=: 3.0 &gt;= 2.9 is true, and 2.3 &gt;= 2.4 is false.
		/// </summary>
		public static bool operator >=(UPVersion version1, UPVersion version2) {
			if (version1.Major > version2.Major) {
				return true;
			}
			if (version1.Major < version2.Major) {
				return false;
			}

			if (version1.Minor >= version2.Minor) {
				return true;
			}
			else {
				return false;
			}
		}

		public override bool Equals (object another)
		{
			UPVersion anotherVersion = another as UPVersion;
			if (anotherVersion != null) {
				return this == anotherVersion;
			}
			// A non-version argument falls back to object reference equality, which is false for
			// any other object.
			return base.Equals (another);
		}

		public override int GetHashCode ()
		{
			// Hashes the same "Major.Minor" text that ToString returns, so versions that are equal
			// by value also hash alike.
			return (Major + "." + Minor).GetHashCode ();
		}

		public override string ToString ()
		{
			return Major + "." + Minor;
		}

		public int Major { get; private set; }
		public int Minor { get; private set; }
	}

	public class ProfileBackuper
	{
		private static readonly ILog LOG = LogManager.GetLogger (typeof(ProfileBackuper));

		/// <summary>
		/// Each backup is stored under this prefix followed by the user id.
		/// </summary>
		private static string _profileBackupPrefix = "profile_backup_";
		private static string _savedProfileIdsKey = "savedProfileIds";

		private static ProfileBackuper _instance = null;
		/// <summary>
		/// In-memory copies keyed by user id, filled by LoadProfileBackup and SaveProfileBackup.
		/// Later saves merge into the cached entry.
		/// </summary>
		private Dictionary<string, JMProfileBackup> m_backups;


		public static ProfileBackuper GetSharedInstance() {
			if (_instance == null) {
				_instance = new ProfileBackuper();
			}
			return _instance;
		}

		private ProfileBackuper ()
		{
			m_backups = new Dictionary<string, JMProfileBackup> ();
		}

		public JMProfileBackup LoadProfileBackup(string userId) {
			LOG.Debug ("LoadProfileBackup: " + userId);
			if (PlayerPrefs.HasKey (_profileBackupPrefix + userId)) {
				string profileBackupStr = PlayerPrefs.GetString (_profileBackupPrefix + userId);
				LOG.Info ("LoadProfileBackup, profile backup has been found: " + profileBackupStr);

				try {
					// A successful parse replaces any cached backup for this user.
					JMProfileBackup profileBackup = new JMProfileBackup (JObject.Parse (profileBackupStr));
					m_backups [userId] = profileBackup;
					return profileBackup;
				}
				catch(JsonReaderException ex) {
					// невалидный формат бекапа приводит к падению игры - удаляем бекап
					LOG.WarnFormat("Exception during parsing the the backup, exception: {0}, backup string: {1}", ex, profileBackupStr);
					LOG.ErrorFormat("Not parsable backup will be deleted for user id: {0}", userId);
					// Deleting the backup also clears its cache entry and its id from the saved-id
					// list, so a corrupt backup is not read again.
					RemoveBackup(userId);
					return null;
				}
			}
			LOG.Debug("LoadProfileBackup, profile has NOT been found.");
			return null;
		}

		public bool IsProfileBackupExist(string userId) {
			if (PlayerPrefs.HasKey (_profileBackupPrefix + userId)) {
				LOG.Info(string.Format("IsProfileBackupExist, user id: {0}, true", userId));
				return true;
			}
			LOG.Info(string.Format("IsProfileBackupExist, user id: {0}, false", userId));
			return false;
		}

		public void SaveProfileBackup(string userId, string profile, DateTime timeStamp, string[] eventsToClose) {
			LOG.DebugFormat("SaveProfileBackup, user id: {0}, events to clsoe: {1}", userId, eventsToClose != null ? String.Join(", ", eventsToClose) : "none");
			JMProfileBackup profileBackup = null;
			// If the user has no cached entry, a new backup replaces whatever is stored, along
			// with its events. Otherwise the profile and timestamp are overwritten and the new
			// events are appended, so events build up until ClearEventsToCloseArray runs.
			if (!m_backups.ContainsKey (userId)) {
				profileBackup = new JMProfileBackup (userId, profile, timeStamp, eventsToClose);
				m_backups [userId] = profileBackup;
			}
			else {
				profileBackup = m_backups [userId];
				profileBackup.profile = profile;
				if (eventsToClose != null) {
					ContainerHelper.AddRange<string> (profileBackup.eventsToClose, eventsToClose);
				}
				profileBackup.timeStamp = StringConverter.GetInstance ().DateTime2String (timeStamp);
			}

			// The backup object is turned into a dictionary and encoded with MiniJSON. The stored
			// key therefore always holds the full merged state.
			PlayerPrefs.SetString (_profileBackupPrefix + userId, MiniJSON.JsonEncode ((Dictionary<string, object>) HashtableHelper.ConvertObject (profileBackup)));

			RememberSavedProfileId (userId);
			PlayerPrefs.Save ();
		}


		public void UpdateSavedProfileTimestamp(string userId, DateTime timeStamp) {
			LOG.DebugFormat("UpdateSavedProfileTimestamp, user id: {0}, timestamp: {1}", userId, StringConverter.GetInstance().DateTime2String(timeStamp));
			// The dictionary lookup below throws KeyNotFoundException when no backup for this user
			// was saved or loaded in this session.
			IxleNor.Debug.Assert(m_backups.ContainsKey(userId), "Trying to update timestamp of not saved profile, used id: " + userId);

			var profileBackup = m_backups [userId];
			profileBackup.timeStamp = StringConverter.GetInstance().DateTime2String(timeStamp);

			PlayerPrefs.SetString (_profileBackupPrefix + userId, MiniJSON.JsonEncode ((Dictionary<string, object>) HashtableHelper.ConvertObject (profileBackup)));
			RememberSavedProfileId (userId);
			PlayerPrefs.Save ();
		}

		public void ClearEventsToCloseArray(string userId) {
			// Clears only the cached list. The stored copy keeps its events until the next save or
			// timestamp update writes the backup again.
			m_backups [userId].eventsToClose.Clear ();
		}

		public void RemoveBackup(string userId) {
			LOG.Info ("RemoveBackup, userId: " + userId);
			if (m_backups.ContainsKey (userId)) {
				m_backups.Remove (userId);
			}

			if (PlayerPrefs.HasKey (_profileBackupPrefix + userId)) {
				PlayerPrefs.DeleteKey (_profileBackupPrefix + userId);
				PlayerPrefs.Save ();
			} else {
				// Missing keys are only logged. Removal still goes on to update the id list.
				LOG.ErrorFormat("Trying to remove unexists saved profile, user id: {0}", userId);
			}

			RemoveSavedProfileId (userId);
		}

		private void RememberSavedProfileId(string userId) {
			LOG.InfoFormat ("RememberSavedProfileId, user id: {0}", userId);
			string[] savedProfileIdsArray = GetSavedProfileIds ();
			List<string> savedProfileIdsList = null;
			// If building the list fails, the fallback copies the array entry by entry and skips
			// null entries.
			try {
				savedProfileIdsList = ContainerHelper.CreateList<string> (savedProfileIdsArray);
			}
			catch (Exception ex) {
				LOG.Error ("Exception at new List<string>(savedProfileIdsArray): " + ex);
				savedProfileIdsList = new List<string> ();
				if (savedProfileIdsArray != null) {
					for (int i = 0; i < savedProfileIdsArray.Length; i++) {
						if (savedProfileIdsArray [i] != null) {
							savedProfileIdsList.Add (savedProfileIdsArray [i]);
						}
					}
				}
			}

			// Keeps ids unique: with "a,b" stored, remembering "b" leaves it unchanged, and
			// remembering "c" stores "a,b,c".
			if (savedProfileIdsList.FindIndex (savedId => savedId.Equals (userId)) == -1) {
				savedProfileIdsList.Add (userId);
			}
			// GetSavedProfileIds splits this string back on commas.
			PlayerPrefs.SetString (_savedProfileIdsKey, string.Join(",", savedProfileIdsList.ToArray()));
			PlayerPrefs.Save ();
		}

		private void RemoveSavedProfileId(string userId) {
			LOG.DebugFormat ("RemoveSavedProfileId, user id: {0}", userId);
			var ids = GetSavedProfileIds ();
			List<string> savedProfileIdsList = ContainerHelper.CreateList<string> (ids);

			// List.Remove drops only the first matching id.
			if (savedProfileIdsList.FindIndex (savedId => savedId.Equals (userId)) != -1) {
				savedProfileIdsList.Remove (userId);
			}
			else {
				LOG.ErrorFormat ("Trying to remove unexists saved profile id, user id: {0}", userId);
			}
			PlayerPrefs.SetString (_savedProfileIdsKey, string.Join(",", savedProfileIdsList.ToArray()));
			PlayerPrefs.Save ();
		}

		public string[] GetSavedProfileIds() {
			if (PlayerPrefs.HasKey (_savedProfileIdsKey)) {
				string savedProfileIdsString = PlayerPrefs.GetString (_savedProfileIdsKey);
				if (savedProfileIdsString == null) {
					LOG.Info ("savedProfileIds is null");
				}
				else if (savedProfileIdsString.Equals (string.Empty)) {
					LOG.Info ("savedProfileIds is empty");
				}
				// The key exists here, so the stored string is split on commas whatever the logs
				// above report.
				return savedProfileIdsString.Split (',');
			}
			LOG.DebugFormat ("GetSavedProfileIds: empty");
			return new string[]{};
		}
			

		/// <summary>
		/// Checks the backup exists at new profile. Edge condition: player performs create profile routine at 'Create Profile' popup,
		/// external process terminates client, on next app launch 'not None state' will be fited and new user profile will be created.
		/// After that saved player prefs profile will be used instead data from 'Create Profile' popup.
		/// </summary>
		/// <param name="userId">User identifier.</param>
		public void CheckBackupExistsAtNewProfile(string userId) {
			// Works through the shared instance rather than this one, although both are the same
			// object once the singleton exists.
			if (ProfileBackuper.GetSharedInstance ().IsProfileBackupExist (userId)) {
				var backup = ProfileBackuper.GetSharedInstance ().LoadProfileBackup (userId);
				if (backup != null && backup.profile != null && !backup.profile.Equals (string.Empty)) {
					try {
						var profile = ProfileDeserializer.GetInstance ().DeserializeProfileFromJSON (backup.profile);
						var timeStamp = StringConverter.GetInstance ().String2DateTime (backup.timeStamp);
						// Meeting any one of these thresholds only logs an error. The backup is
						// neither applied nor removed here.
						if (profile.Level > 3 || profile.Friends.Objects.Length > 2 || profile.Money > 10) {
							// A backup whose parsed timestamp equals DateTime.MinValue is not
							// reported.
							if (!timeStamp.Equals (DateTime.MinValue)) {
								LOG.Warn ("Profile backup: " + backup.profile);
								LOG.Error ("There is a a logic error with profile backup at creating new user profile, task #16782");
							}
						}
					}
					catch(JsonReaderException ex) {
						// невалидный формат бекапа приводит к падению игры - удаляем бекап
						LOG.WarnFormat("Exception during parsing the profile from the backup, exception: {0}, profile: {1}", ex, backup.profile);
						LOG.ErrorFormat("Not parsable profile backup will be deleted for user id: {0}", userId);
						// Only JsonReaderException is caught here. Other failures from
						// deserializing the profile or parsing the timestamp reach the caller.
						ProfileBackuper.GetSharedInstance().RemoveBackup (userId);
					}
				}
			}
		}
	}
}
