using log4net;

/// <summary>
/// Tracks the full-screen mode, which the Facebook dialogs leave before they open.
/// </summary>
public class FullScreenHelper
{
	private static ILog LOG = LogManager.GetLogger(typeof(FullScreenHelper));
	private static FullScreenHelper _instance;

	public static FullScreenHelper GetInstance()
	{
		if (_instance == null)
			_instance = new FullScreenHelper();
		return _instance;
	}

	public bool IsFullScreen { get; private set; }

	public void ToggleFullScreen()
	{
		IsFullScreen = !IsFullScreen;
		LOG.Info("Full screen: " + IsFullScreen);
	}

	public void SetFullScreenOff()
	{
		if (IsFullScreen)
			ToggleFullScreen();
	}
}
