using UnityEngine;
using log4net;

/// <summary>
/// The Android application as the game sees it.
/// </summary>
public class AndroidNativeApp
{
	private static ILog LOG = LogManager.GetLogger(typeof(AndroidNativeApp));
	private static AndroidNativeApp _instance;

	public static AndroidNativeApp Shared()
	{
		if (_instance == null)
			_instance = new AndroidNativeApp();
		return _instance;
	}

	/// <summary>
	/// This build runs on no Amazon device, so the Google store is used.
	/// </summary>
	public bool IsAmazonDevice()
	{
		return false;
	}

	public void QuitApplication()
	{
		LOG.Info("QuitApplication");
		Application.Quit();
	}
}
