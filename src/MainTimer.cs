using System;

/// <summary>
/// The game's clock: the server's time once InitTimer has set it (kept running by the device's
/// clock), the device's time before that.
/// </summary>
public static class MainTimer
{
	private static TimeSpan m_offset = TimeSpan.Zero;

	public static void InitTimer(DateTime serverNow)
	{
		m_offset = serverNow - DateTime.Now;
	}

	public static DateTime Now
	{
		get { return DateTime.Now + m_offset; }
	}
}
