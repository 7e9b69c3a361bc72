// Stand-ins for Unity's services: rewarded ads (UnityEngine.Advertisements), always ready, play a
// blank ad and call back Finished; analytics (UnityEngine.Analytics) prints each custom event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) { return true; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("ad: " + placementId + ": a blank ad played to the end");
			options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Engine.Print("analytics: " + customEventName);
		}
	}
}
