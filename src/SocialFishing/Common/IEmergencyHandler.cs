namespace SocialFishing.Common
{
	/// <summary>
	/// Watches the session for emergencies (lost connection, expiry, failed saves) until it dies.
	/// </summary>
	public interface IEmergencyHandler
	{
		/// <summary>
		/// Stops listening and releases what the handler holds.
		/// </summary>
		void Die();
	}
}
