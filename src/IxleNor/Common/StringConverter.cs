using System;
using System.Globalization;

namespace IxleNor.Common
{
	/// <summary>
	/// The one text form of dates shared by the profile, the events and the server:
	/// ISODateFormatter, read and written with the invariant culture.
	/// </summary>
	public class StringConverter
	{
		public const string ISODateFormatter = "yyyy-MM-ddTHH:mm:ss";

		private static StringConverter _instance;

		public static StringConverter GetInstance()
		{
			if (_instance == null)
				_instance = new StringConverter();
			return _instance;
		}

		public string DateTime2String(DateTime date)
		{
			return date.ToString(ISODateFormatter, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Throws FormatException for text that IsValidDateString rejects.
		/// </summary>
		public DateTime String2DateTime(string date)
		{
			return DateTime.ParseExact(date, ISODateFormatter, CultureInfo.InvariantCulture);
		}

		public bool IsValidDateString(string date)
		{
			DateTime parsed;
			return DateTime.TryParseExact(date, ISODateFormatter, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed);
		}
	}
}
