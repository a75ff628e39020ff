// Stand-in for the social network SDK plugin's FacebookManager: the object that raises the SDK's answers
// (sign-in, dialogs, requests) as events. FBCommonBinding, the stand-in's other half, raises them.
using System;

public class FacebookManager
{
	static readonly FacebookManager s_instance = new FacebookManager();

	public event Action loginSucceededEvent;
	public event Action<string> loginFailedEvent;
	public event Action dialogCompletedEvent;
	public event Action<string> dialogCompletedWithUrlEvent;
	public event Action dialogDidNotCompleteEvent;
	public event Action<string> dialogFailedEvent;
	public event Action<string, string[]> requestCompletedEvent;

	public static FacebookManager GetInstance() { return s_instance; }

	/// <summary>The manager of the running scene; the stand-in keeps one for all scenes.</summary>
	public static FacebookManager CurrentSceneManager() { return s_instance; }

	/// <summary>Drops everyone waiting for an answer of the SDK: they will not hear one.</summary>
	public void CancelFBRoutines()
	{
		loginSucceededEvent = null;
		loginFailedEvent = null;
		dialogCompletedEvent = null;
		dialogCompletedWithUrlEvent = null;
		dialogDidNotCompleteEvent = null;
		dialogFailedEvent = null;
		requestCompletedEvent = null;
	}

	internal void RaiseLoginSucceeded() { if (loginSucceededEvent != null) loginSucceededEvent(); }
	internal void RaiseLoginFailed(string error) { if (loginFailedEvent != null) loginFailedEvent(error); }
	internal void RaiseDialogCompleted() { if (dialogCompletedEvent != null) dialogCompletedEvent(); }
	internal void RaiseDialogDidNotComplete() { if (dialogDidNotCompleteEvent != null) dialogDidNotCompleteEvent(); }
	internal void RaiseRequestCompleted(string requestId, string[] recipients) { if (requestCompletedEvent != null) requestCompletedEvent(requestId, recipients); }
}
