/*
 * Stores two per-device values in Unity PlayerPrefs: a guest flag kept as an int where 1 means
 * set, and a device ID string made lazily from a new GUID. Every write calls PlayerPrefs.Save at
 * once. The single shared instance is created on first GetInstance call, with no locking.
 */
using UnityEngine;
using IxleNor;
using log4net;

namespace SocialFishing
{
	public class LocalAccountCredentials
	{
		private static ILog LOG = LogManager.GetLogger(typeof(LocalAccountCredentials));
		private static LocalAccountCredentials s_instance = null;

		private const string _guestFlagKey = "SOCIAL_FISHING_GUEST_USER";
		private const string _deviceIDKey = "SOCIAL_FISHING_DEVICE_ID";
		
		private LocalAccountCredentials()
		{
		}

		public static LocalAccountCredentials GetInstance()
		{
			if (s_instance == null)
			{
				s_instance = new LocalAccountCredentials();
			}
			return s_instance;
		}

        public string DeviceID { get; private set; }

		public bool IsGuestFlagSet()
		{
			// A missing key and any stored value other than 1 both read as false.
			return PlayerPrefs.HasKey(_guestFlagKey) && PlayerPrefs.GetInt(_guestFlagKey) == 1;
		}

		public void SetGuestFlag(bool val)
		{
			LOG.Debug("SetGuestFlag: "+val);
			PlayerPrefs.SetInt(_guestFlagKey, val ? 1 : 0);
			PlayerPrefs.Save();
		}

		public string GetDeviceID()
		{
			if(!PlayerPrefs.HasKey(_deviceIDKey))
			{
				// Unlike GetOrCreateDeviceID, this never creates an ID, so callers must handle
				// null.
				return null;
			}
			return PlayerPrefs.GetString(_deviceIDKey);
		}

		public string GetOrCreateDeviceID()
		{
			if(!PlayerPrefs.HasKey(_deviceIDKey))
			{
				// The GUID is made only when the key is absent, so later calls return the same
				// string until ForgetDeviceID deletes it.
				PlayerPrefs.SetString(_deviceIDKey, System.Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(_deviceIDKey);
		}

		public void ForgetDeviceID()
		{
			LOG.Debug("ForgetDeviceID");
			if(PlayerPrefs.HasKey(_deviceIDKey))
			{
				LOG.Debug("ForgetDeviceID deleting ID");
				PlayerPrefs.DeleteKey(_deviceIDKey);
				PlayerPrefs.Save();
			}
		}
	}
}
