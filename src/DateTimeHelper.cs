using System;

public static class DateTimeHelper
{
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Full years from the birthday to MainTimer.Now.
	/// </summary>
	public static int GetAge(DateTime birthday)
	{
		DateTime today = MainTimer.Now.Date;
		int age = today.Year - birthday.Year;
		if (birthday.Date > today.AddYears(-age))
			age--;
		return age;
	}

	/// <summary>
	/// Seconds since 1970-01-01 UTC, as a UTC time.
	/// </summary>
	public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
	{
		return UNIX_EPOCH.AddSeconds(unixTimeStamp);
	}
}
