// Stand-in for the social network SDK plugin's FBCommonBinding (init, sign-in, graph requests, dialogs).
// It signs in one local test identity that the "_Configs/facebook" settings name (test_user_id,
// test_user_first_name, test_user_friends: its social friends' ids, comma-separated; a test may set TestUserId /
// TestUserFirstName / TestUserFriends instead). The token it hands out is "local:" + the id, which the game
// server stand-in accepts for that id. Graph requests answer about that identity only; feed posts complete,
// friend requests ("apprequests") go to the friends not excluded, payments are not completed (nothing is paid).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class FBCommonBinding
{
	public const string TokenPrefix = "local:";

	static readonly FBCommonBinding s_instance = new FBCommonBinding();
	static string s_testUserId, s_testUserFirstName, s_testUserFriends;
	static int s_nextRequestId;
	static bool s_settingsRead;

	string m_accessToken;

	public static FBCommonBinding Shared() { return s_instance; }

	public static string TestUserId { get { ReadSettings(); return s_testUserId; } set { ReadSettings(); s_testUserId = value; } }
	public static string TestUserFirstName { get { ReadSettings(); return s_testUserFirstName; } set { ReadSettings(); s_testUserFirstName = value; } }

	public static string TestUserFriends { get { ReadSettings(); return s_testUserFriends; } set { ReadSettings(); s_testUserFriends = value; } }

	static void ReadSettings()
	{
		if (s_settingsRead) return;
		s_settingsRead = true;
		var asset = Resources.Load("_Configs/facebook", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.StartsWith("#") || eq <= 0) continue;
			string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
			if (key == "test_user_id") s_testUserId = value;
			if (key == "test_user_first_name") s_testUserFirstName = value;
			if (key == "test_user_friends") s_testUserFriends = value;
		}
	}

	public void init(string appId, Action completionHandler)
	{
		Debug.Log("FBCommonBinding.init: " + appId);
		completionHandler();
	}

	public bool isSessionValid() { return m_accessToken != null; }

	public string getAccessToken() { return m_accessToken; }

	public void logout() { m_accessToken = null; }

	/// <summary>Signs in the test identity at once; fails when the settings name none.</summary>
	public void loginWithRequestedPermissions(string[] permissions)
	{
		if (string.IsNullOrEmpty(TestUserId))
		{
			FacebookManager.CurrentSceneManager().RaiseLoginFailed("The operation couldn't be completed: no local test identity is set");
			return;
		}
		m_accessToken = TokenPrefix + TestUserId;
		FacebookManager.CurrentSceneManager().RaiseLoginSucceeded();
	}

	/// <summary>
	/// "me" or the test identity's id with "fields=a,b": the fields known of the identity (id, first_name,
	/// name); any other object is unknown to the graph (error 100, GraphMethodException).
	/// </summary>
	public void graphRequest(string path, string parameters, Action<string> successHandler, Action<string> errorHandler)
	{
		if (m_accessToken == null)
		{
			errorHandler("400 Bad Request: An active access token must be used to query information about the current user.");
			return;
		}
		if (path != "me" && path != TestUserId)
		{
			successHandler(JsonConvert.SerializeObject(new { error = new { message = "Unsupported get request.", type = "GraphMethodException", code = 100 } }));
			return;
		}
		var known = new Dictionary<string, object> { { "id", TestUserId }, { "first_name", TestUserFirstName ?? "" }, { "name", TestUserFirstName ?? "" } };
		var fields = (parameters ?? "").StartsWith("fields=") ? parameters.Substring(7).Split(',') : known.Keys.ToArray();
		var answer = new Dictionary<string, object>();
		foreach (string field in fields)
			if (known.ContainsKey(field)) answer[field] = known[field];
		successHandler(JsonConvert.SerializeObject(answer));
	}

	/// <summary>
	/// "feed" posts complete; "apprequests" is sent to every friend of the test identity not in "exclude_ids"
	/// (not completed when none is left); "pay" (unpaid) is not completed.
	/// </summary>
	public void showDialog(string dialogType, Dictionary<string, object> options)
	{
		if (dialogType == "feed")
		{
			FacebookManager.CurrentSceneManager().RaiseDialogCompleted();
			return;
		}
		if (dialogType == "apprequests")
		{
			var excluded = options != null && options.TryGetValue("exclude_ids", out object ids) && ids is IEnumerable<string> list ? list : new string[0];
			string[] recipients = (TestUserFriends ?? "").Split(',').Select(id => id.Trim()).Where(id => id.Length > 0 && !excluded.Contains(id)).ToArray();
			if (recipients.Length > 0)
			{
				FacebookManager.CurrentSceneManager().RaiseRequestCompleted("request" + (++s_nextRequestId), recipients);
				return;
			}
		}
		FacebookManager.CurrentSceneManager().RaiseDialogDidNotComplete();
	}
}
