using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using IxleNor;
using IxleNor.Statistics.Google.Transport;
using SocialFishing;
using UnityEngine;

/// <summary>
/// Keeps the log in memory and sends it as the log report: a form post (user_id, log) to the game
/// server's REPORT_PATH.
/// </summary>
public static class LogReport
{
	private static ILog LOG = LogManager.GetLogger(typeof(LogReport));

	private const string REPORT_PATH = "/log_report";
	/// <summary>
	/// Only the latest events go into a report.
	/// </summary>
	private const int REPORTED_EVENTS_COUNT = 500;

	private static MemoryAppender m_memory;
	private static PatternLayout m_layout;

	/// <summary>
	/// Configures log4net once: INFO and above are kept for the report, and every ERROR sends a
	/// report through ReportLogAppender.
	/// </summary>
	public static void Initialize()
	{
		if (m_memory != null)
			return;
		m_layout = new PatternLayout("%date %-5level %logger - %message%newline%exception");
		m_memory = new MemoryAppender();
		m_memory.Threshold = Level.Info;
		m_memory.Fix = FixFlags.Partial;
		m_memory.ActivateOptions();
		ReportLogAppender reporter = new ReportLogAppender();
		reporter.Layout = m_layout;
		reporter.Threshold = Level.Error;
		reporter.ActivateOptions();
		BasicConfigurator.Configure(LogManager.GetRepository(typeof(LogReport).Assembly), m_memory, reporter);
	}

	public static void SendReport(string userId)
	{
		SendReport(userId, null, null);
	}

	/// <summary>
	/// A failure is logged as a warning, not an error, so that it does not send another report.
	/// </summary>
	public static void SendReport(string userId, Action<string> successHandler, Action<string> errorHandler)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("user_id", WWW.EscapeURL(userId));
		parameters.Add("log", WWW.EscapeURL(GetLog()));
		string url = Balancer.GetInstance().PlayServerPool.GetAddress() + REPORT_PATH;

		WWWSender sender = WWWSender.CreateInstance();
		sender.RequestUrl(url, parameters, (result) => {
			sender.DestroyInstance();
			LOG.Info("Log report has been sent for user " + userId);
			if (successHandler != null)
				successHandler(result);
		}, (error) => {
			sender.DestroyInstance();
			LOG.Warn("Sending log report has been failed: " + error);
			if (errorHandler != null)
				errorHandler(error);
		});
	}

	private static string GetLog()
	{
		if (m_memory == null)
			return string.Empty;
		LoggingEvent[] events = m_memory.GetEvents();
		StringWriter writer = new StringWriter();
		for (int i = Math.Max(0, events.Length - REPORTED_EVENTS_COUNT); i < events.Length; i++)
			m_layout.Format(writer, events[i]);
		return writer.ToString();
	}
}
