/*
 * A singleton that relays string callbacks into C# events, which other code subscribes to. Each
 * handler checks for subscribers first, because invoking an event with no handlers would throw
 * NullReferenceException.
 */
using System;
using UnityEngine;

using log4net;


using SocialFishing.Common;
using SocialFishing.Catalog;
using SocialFishing.Resources;
using IxleNor;
using IxleNor.Common;
using SocialFishing;


public class WebNativeAppEventsManager : GameObjectGameSingleton<WebNativeAppEventsManager> {
	private static ILog LOG = LogManager.GetLogger(typeof(WebNativeAppEventsManager));
	public event System.Action<string> getAppStartupUrlEvent;
	public event System.Action<string> getCookieEvent;
	public event System.Action<string> getBrowserInfoEvent;
	public event System.Action screenResizingEvent;

	void appStartupUrlCallback(string url){
		if (getAppStartupUrlEvent != null)
			getAppStartupUrlEvent(url);
		
	}

	void getCookieCallback(string cookie){
		if (getCookieEvent != null)
			getCookieEvent(cookie);
	}

	void getBrowserInfoCallback(string info){
		if (getBrowserInfoEvent != null)
			getBrowserInfoEvent(info);
	}
	/// <summary>
	/// Ignores its string argument and raises the parameterless resize event after logging.
	/// </summary>
	void onScreenResizingEvent(string empty){
		LOG.Debug("onScreenResizingEvent");
		if (screenResizingEvent != null)
			screenResizingEvent();
	}

	/// <summary>
	/// Left empty because the singleton needs no setup.
	/// </summary>
	protected override void InitSingletonInstance(){}
}
