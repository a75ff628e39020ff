using UnityEngine;

namespace SocialFishing
{
	/// <summary>
	/// This build's version, and whether it is the first start of it on this device: the version
	/// last started is kept in PlayerPrefs.
	/// </summary>
	public class AppVersion
	{
		private const string CURRENT_VERSION = "1.15.0";
		private const string LAST_VERSION_KEY = "AppVersion";

		private static AppVersion _instance;

		public static AppVersion SharedInstance
		{
			get
			{
				if (_instance == null)
					_instance = new AppVersion();
				return _instance;
			}
		}

		public string FullRevisionVersion
		{
			get { return CURRENT_VERSION; }
		}

		/// <summary>
		/// True until WriteCurrentVersion has stored this version, including on a first install.
		/// </summary>
		public bool IsNewAppVersion()
		{
			return PlayerPrefs.GetString(LAST_VERSION_KEY, string.Empty) != FullRevisionVersion;
		}

		public void WriteCurrentVersion()
		{
			PlayerPrefs.SetString(LAST_VERSION_KEY, FullRevisionVersion);
			PlayerPrefs.Save();
		}
	}
}
