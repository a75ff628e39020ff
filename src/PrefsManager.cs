using UnityEngine;

/// <summary>
/// The player's options kept in PlayerPrefs.
/// </summary>
public static class PrefsManager
{
	private const string AUTO_REEL_KEY = "AutoReel";

	/// <summary>
	/// Off unless the AutoReel preference is 1.
	/// </summary>
	public static bool IsAutoReelOn
	{
		get { return PlayerPrefs.GetInt(AUTO_REEL_KEY, 0) == 1; }
	}
}
