using UnityEngine;
using System.Collections.Generic;
using admob;
using ChartboostSDK;

public class AdUtil : MonoBehaviour {
	public static AdUtil Instance = null;
	private string REWARD_ID = "YOUR_ADMOB_REWARDED_UNIT_ID";
	public static int cnt;
	// Use this for initialization

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	void Start () {
		Admob admob = Admob.Instance ();
		admob.initAdmob("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		Admob.Instance ().bannerEventHandler += onBannerEvent;
		Admob.Instance ().interstitialEventHandler+= onInterstitialEvent;
		Admob.Instance ().rewardedVideoEventHandler += onRewardedVideoEvent;

		// 这些都是默认设置
		ChartboostSDK.Chartboost.setAutoCacheAds(true);        // 是否自动缓存广告（每次只缓存一个）  (Recommended)
		ChartboostSDK.Chartboost.setMediation(CBMediation.AdMob, "1.0");    // 是否启用调解
		// 实例化
		ChartboostSDK.Chartboost.Create();
		ChartboostSDK.Chartboost.CreateWithAppId( "YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE");

		ChartboostSDK.Chartboost.didClickInterstitial+= didClickCB;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickCB;
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadCB;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadCB;

		Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID","Test_Windows");
		Vungle.onAdFinishedEvent += (data)=>{
			if (data.WasCallToActionClicked)
				DoAdReward();
			else if (data.IsCompletedView)
				DoWatchAd();
		};
		Vungle.adPlayableEvent += (bool isAdAvailable) =>
		{
			if (isAdAvailable)
			{
				// A video 'ad' can be played from your current activity
				Debug.Log("vungle An ad is ready to show!");
			}
			else
			{
				// This will occur if an ad failed to download properly or
				// an ad was not downloaded in the first place.
				// Try again in a bit.
				Debug.Log("Vungle No ad is available at this moment.");
			}
		};

	}
		
	void onBannerEvent (string eventName, string msg) {
		Debug.Log ("handler onAdmobBannerEvent---" + eventName + "   " + msg);
		if (eventName == AdmobEvent.onAdLoaded) {

		}
	}
	void onInterstitialEvent (string eventName, string msg) {
		Debug.Log ("handler onAdmobEvent---" + eventName + "   " + msg);
		if (eventName == AdmobEvent.onAdLoaded) {
			Admob.Instance ().showInterstitial ();
		} else if (eventName == AdmobEvent.onAdLeftApplication) {
			DoAdReward();
		} else if (eventName == AdmobEvent.onAdClosed) {
			DoWatchAd();
		}else if (eventName == AdmobEvent.onAdFailedToLoad) {
			Debug.Log("admob onAdFailedToLoad");
			Debug.Log("Show CB");
			if (Random.Range(0, 3) == 1) {
				Chartboost.showRewardedVideo(CBLocation.Default);
			} else {
				Chartboost.showInterstitial(CBLocation.Default);}
		}
	}

	void onRewardedVideoEvent(string eventName, string msg) {
		Debug.Log ("handler onRewardedVideoEvent---" + eventName + "   " + msg);
		if (eventName == AdmobEvent.onAdLoaded) {
			Admob.Instance ().showRewardedVideo ();
		} else if (eventName == AdmobEvent.onAdLeftApplication) {
			DoAdReward();
		} else if (eventName == AdmobEvent.onAdClosed) {
			DoWatchAd();
		}else if (eventName == AdmobEvent.onAdFailedToLoad) {
			Admob.Instance ().loadInterstitial ();
		}
	}

	public void DoAdReward()
	{
		Debug.Log ("DoAdReward");
		PlayerData.Instance.diamond += 999999999;
		PlayerData.Instance.gold += 999999999;
		UIMainMenu.Instance.RefreshGoldInfo ();
	}

	public  void DoWatchAd()
	{

		Debug.Log ("DoWatchAd");

	}

	public void ShowInterstitial(bool forceshow = false)
	{
		if (GameManger.Instance.IsRemoveAd () && !forceshow) {
			Debug.Log ("RMB player");
			return; }
		Debug.Log ("enter show Admob Full");
		if (Random.Range (0, 3) == 1) {
			Admob.Instance ().loadRewardedVideo (REWARD_ID);
		} else {
			Admob.Instance ().loadInterstitial ();
		}
	}

	void didClickCB(CBLocation location)
	{
		Debug.Log ("click cb");
		DoAdReward ();
	}

	void didFailToLoadCB(CBLocation location, CBImpressionError error)
	{
		Debug.Log ("didFailToLoadInterstitial: " + error + " at location " + location);
		Debug.Log ("show vungle");
		Dictionary<string, object> options = new Dictionary<string, object> ();
		options["incentivized"] = true;
		Vungle.playAdWithOptions (options);
	}
}
