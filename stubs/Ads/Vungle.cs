// Stand-in for the Vungle Unity SDK. Ad services are not rebuilt here: no ad is ever available, so
// playing one answers through adPlayableEvent with false, and no ad ever finishes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs
{
	public bool WasCallToActionClicked { get; set; }
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		Debug.Log("vungle stand-in: init");
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		if (adPlayableEvent != null) adPlayableEvent(false);
	}
}
