/*
 * Wraps the Appodeal SDK's interstitial and rewarded-video ads in a Unity component that also
 * receives the SDK's callbacks. Awake publishes the component through a static field and
 * initializes the SDK. The show methods display an ad only when one is loaded, and request a new
 * load either way. The callbacks log to the NGUI debug output, and a finished rewarded video
 * increments a saved ad counter and refreshes the gameplay UI.
 */
using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class Ad_Manager : MonoBehaviour, IInterstitialAdListener, IRewardedVideoAdListener
{
	/// <summary>
	/// Set by each Awake, so the component that woke last is the one referenced.
	/// </summary>
	public static Ad_Manager instance;

	private String appKey = "YOUR_APPODEAL_APP_KEY";

	private void Awake()
	{
		instance = this;
		this.Init();
	}

	public void Init()
	{
		Appodeal.setLogging(true);
		Appodeal.setTesting(false);
		// Listeners are registered before initialize runs, so callbacks fired during
		// initialization have a receiver.
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setRewardedVideoCallbacks(this);
		Appodeal.disableLocationPermissionCheck();
		Appodeal.initialize(this.appKey, 129);
	}

	public void showInterstitial()
	{
		if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
		{
			Appodeal.show(Appodeal.INTERSTITIAL);
			// Caching right after show starts loading the next ad, so a later call can find one
			// ready.
			Appodeal.cache(Appodeal.INTERSTITIAL);
		}
		else
		{
			Appodeal.cache(Appodeal.INTERSTITIAL);
		}
	}

	public void showRewardedVideo()
	{
		if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
		{
			Appodeal.show(Appodeal.REWARDED_VIDEO);
			Appodeal.cache(Appodeal.REWARDED_VIDEO);
		}
		else
		{
			Appodeal.cache(Appodeal.REWARDED_VIDEO);
			// Only the rewarded path tells the player that no ad was ready; the interstitial path
			// fails silently.
			EtceteraAndroid.showToast("Ad not available", true);
		}
	}

	public void onInterstitialLoaded()
	{
		NGUIDebug.Log(new object[] { "Interstitial loaded" });
	}

	public void onInterstitialFailedToLoad()
	{
		NGUIDebug.Log(new object[] { "Interstitial failed" });
	}

	public void onInterstitialShown()
	{
		NGUIDebug.Log(new object[] { "Interstitial opened" });
	}

	public void onInterstitialClicked()
	{
		NGUIDebug.Log(new object[] { "Interstitial clicked" });
	}

	public void onInterstitialClosed()
	{
		PlayerPrefs.SetString("is_Show_Ad", "0");
		NGUIDebug.Log(new object[] { "Interstitial closed" });
		Appodeal.cache(Appodeal.INTERSTITIAL);
	}

	public void onRewardedVideoLoaded()
	{
		NGUIDebug.Log(new object[] { "Rewarded Video loaded" });
	}

	public void onRewardedVideoFailedToLoad()
	{
		NGUIDebug.Log(new object[] { "Rewarded Video failed" });
	}

	public void onRewardedVideoShown()
	{
		NGUIDebug.Log(new object[] { "Rewarded Video opened" });
	}

	public void onRewardedVideoClosed()
	{
		NGUIDebug.Log(new object[] { "Rewarded Video closed" });
		// The reward screen opens on every close, with no check that the finished callback ran.
		AddRewardScreen.Activate();
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		 NGUIDebug.Log(new object[] { "Rewarded Video Reward: " + amount + " " + name });
		// The count is read back from PlayerPrefs before the increment, so the stored value is the
		// base: a stored 3 becomes 4 and is saved before the button refreshes.
		GamePlayTopUi.instance.Ads_Count = PlayerPrefs.GetInt("Ads_Number");
		GamePlayTopUi.instance.Ads_Count++;
		PlayerPrefs.SetInt("Ads_Number",GamePlayTopUi.instance.Ads_Count);
		GamePlayTopUi.instance.Set_Ad_Button();
		PurchaseDialogBox.PurchaseDialogBox_go.CloseAddButton();
		Appodeal.cache(Appodeal.REWARDED_VIDEO);
	}

	private void AddCoins()
	{
		EconomyManager.totalCoins += 500000.0;
		GamePlayTopUi.UpdateLabel(EconomyManager.totalCoins);
		EventManager.ChangeTotalCoins(EconomyManager.totalCoins, 0f, 50L);
		EconomyManager.SaveDataToFile(true);
	}
}
