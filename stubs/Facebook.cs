// Stand-in for the Facebook plugin for Android, a sign-in and share service, so a plain one: it
// remembers init and prints the share dialog's fields; it posts nothing and raises neither event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FacebookAndroid
{
	static bool isInitialized;

	public static void init(bool printDebugLogs)
	{
		isInitialized = true;
	}

	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		if (!isInitialized)
		{
			Debug.Log("Facebook: init was not called");
			return;
		}
		Debug.Log("Facebook share dialog: " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public static class FacebookManager
{
	public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
}
