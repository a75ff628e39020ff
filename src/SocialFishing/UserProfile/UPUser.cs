using System;
using SocialFishing.UserProfile.JSONModel;
using log4net;

namespace SocialFishing.UserProfile
{
	/// <summary>
	/// A user id with its profile. m_userRaw.profile is always the raw model that Profile wraps,
	/// so serializing m_userRaw writes the current profile.
	/// </summary>
	public class UPUser
	{
		private static readonly ILog LOG = LogManager.GetLogger(typeof(UPUser));

		internal readonly JMUser m_userRaw;

		public UPUser(JMUser userRaw)
		{
			m_userRaw = userRaw;
			Profile = new UPProfile(m_userRaw.profile);
		}

		/// <summary>
		/// A new player: the starter profile stamped with the current time.
		/// </summary>
		public UPUser(string userId)
		{
			m_userRaw = new JMUser();
			m_userRaw.userId = userId;
			Profile = UPProfile.CreateNewProfile(m_userRaw.profile, MainTimer.Now);
		}

		public string UserId
		{
			get { return m_userRaw.userId; }
		}

		public UPProfile Profile { get; private set; }

		/// <summary>
		/// Set by whoever finds the profile tampered with; reports are not sent for such a user.
		/// </summary>
		public bool IsCheater { get; set; }

		/// <summary>
		/// Takes a copy of the given profile as this user's profile, keeping the user id.
		/// </summary>
		public void UpdateProfile(UPProfile profile)
		{
			LOG.Info("UpdateProfile, user id: " + UserId);
			UPProfile copy = profile.CloneProfile();
			m_userRaw.profile = copy.ProfileRaw;
			Profile = copy;
		}

		public UPRecordsProperty GetRecordsProperty(string buildingUID)
		{
			return UserProfileRecordsManager.GetRecordsProperty(this, buildingUID);
		}

		public override string ToString()
		{
			return "UPUser/" + UserId;
		}
	}
}
