// Stand-in for the Admob Unity plugin (namespace admob). Ad services are not rebuilt here: no ad is
// ever available, so every load answers through the plugin's own failure event, onAdFailedToLoad.
using UnityEngine;

namespace admob
{
	public delegate void AdmobEventHandler(string eventName, string msg);

	public class AdmobEvent
	{
		public const string onAdLoaded = "onAdLoaded";
		public const string onAdFailedToLoad = "onAdFailedToLoad";
		public const string onAdClosed = "onAdClosed";
		public const string onAdLeftApplication = "onAdLeftApplication";
	}

	public class Admob
	{
		private static Admob instance;

		public event AdmobEventHandler bannerEventHandler;
		public event AdmobEventHandler interstitialEventHandler;
		public event AdmobEventHandler rewardedVideoEventHandler;

		public static Admob Instance()
		{
			if (instance == null) instance = new Admob();
			return instance;
		}

		public void initAdmob(string bannerId, string interstitialId)
		{
			Debug.Log("admob stand-in: init");
		}

		public void loadInterstitial()
		{
			if (interstitialEventHandler != null) interstitialEventHandler(AdmobEvent.onAdFailedToLoad, "no fill");
		}

		public void loadRewardedVideo(string unitId)
		{
			if (rewardedVideoEventHandler != null) rewardedVideoEventHandler(AdmobEvent.onAdFailedToLoad, "no fill");
		}

		/// <summary>Nothing is ever loaded, so there is nothing to show.</summary>
		public void showInterstitial()
		{
		}

		public void showRewardedVideo()
		{
		}
	}
}
