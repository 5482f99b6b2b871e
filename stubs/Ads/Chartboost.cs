// Stand-in for the Chartboost Unity SDK (namespace ChartboostSDK). Ad services are not rebuilt
// here: no ad is ever available, so every show answers through didFailToLoadInterstitial or
// didFailToLoadRewardedVideo. The SDK's other enums stay in src/ChartboostSDK/CBEnums.cs.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
		NoAdFound
	}

	public enum CBMediation
	{
		AdMob
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

		public static void setAutoCacheAds(bool autoCacheAds)
		{
		}

		public static void setMediation(CBMediation mediation, string version)
		{
		}

		public static void Create()
		{
		}

		public static void CreateWithAppId(string appId, string appSignature)
		{
			Debug.Log("chartboost stand-in: created");
		}

		public static void showInterstitial(CBLocation location)
		{
			if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
		}
	}
}
