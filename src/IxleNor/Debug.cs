using System;
using System.Diagnostics;
using log4net;

namespace IxleNor
{
	/// <summary>
	/// The project's asserts, kept apart from UnityEngine.Debug. A failed assert does not stop the
	/// caller: it is logged as an error and reported to AssertFailed, which the handler installed by
	/// ExceptionsHandlerInitializer listens to.
	/// </summary>
	public static class Debug
	{
		private static ILog LOG = LogManager.GetLogger(typeof(Debug));

		/// <summary>
		/// Raised with the message and the caller's stack trace of every failed assert.
		/// </summary>
		public static event Action<string> AssertFailed;

		public static void Assert(bool condition)
		{
			if (!condition)
				Fail("Assertion failed");
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Fail(message);
		}

		/// <summary>
		/// The details are formatted only when the assert fails.
		/// </summary>
		public static void Assert(bool condition, string message, string format, params object[] args)
		{
			if (!condition)
				Fail(message + " (" + string.Format(format, args) + ")");
		}

		private static void Fail(string message)
		{
			string report = message + Environment.NewLine + new StackTrace(2, true);
			LOG.Error("Assertion failed: " + report);
			Action<string> handler = AssertFailed;
			if (handler != null)
				handler(report);
		}
	}
}
