/*
 * Starts the AppLovin ad SDK once and receives its event strings. It turns them into reward
 * grants, audio muting and the shared ad-showing flag.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Lovin : MonoBehaviour
{
	public static string sdkKey;

	public static bool rewardedAd;

	public static bool simpleAd;

	private void Awake()
	{

	}

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
		// sdkKey is static and read only here, so it must be set before this Start runs.
		AppLovin.SetSdkKey(sdkKey);
		AppLovin.InitializeSdk();
		AppLovin.LoadRewardedInterstitial();
		// Names this GameObject as the receiver of SDK events, which then arrive as strings at the
		// handler below.
		AppLovin.SetUnityAdListener(gameObject.name);
		AppLovin.PreloadInterstitial();
	}

	private void onAppLovinEventReceived(string ev)
	{
		// While the device is offline every event but an ad's close is ignored, reward approvals
		// included.
		if (Application.internetReachability != NetworkReachability.NotReachable || string.Equals(ev, "HIDDENINTER") || string.Equals(ev, "VIDEOSTOPPED"))
		{
			if (ev.Contains("REWARDAPPROVEDINFO"))
			{
				PlayerPrefs.SetString("a", "rewarded ad is called");
				// The reward event is split on '|': field 1 is parsed with invariant culture and
				// field 2 is the currency, so "REWARDAPPROVEDINFO|10|coins" gives 10 and "coins".
				string[] fields = ev.Split('|');
				double amount = double.Parse(fields[1], CultureInfo.InvariantCulture);
				AudioListener.volume = 1f;
				string currency = fields[2];
				Data.RewardedAdWatched();
				AppLovin.LoadRewardedInterstitial();
			}
			if (string.Equals(ev, "DISPLAYEDINTER") || string.Equals(ev, "VIDEOBEGAN"))
			{
				// The next interstitial is preloaded as soon as one shows, and audio stays muted
				// until a close event below restores it.
				AppLovin.PreloadInterstitial();
				AppController.adShowing = true;
				AudioListener.volume = 0f;
			}
			if (string.Equals(ev, "HIDDENINTER") || string.Equals(ev, "VIDEOSTOPPED"))
			{
				AppController.adShowing = false;
				AudioListener.volume = 1f;
			}
			if (string.Equals(ev, "LOADEDINTER"))
			{
			}
			if (string.Equals(ev, "LOADFAILED"))
			{
			}
		}
	}
}
