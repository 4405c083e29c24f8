/*
 * Shows Appodeal interstitial and rewarded-video ads through one instance that survives scene
 * loads and registers itself as the SDK listener in Awake. The static display methods store
 * callbacks in static slots, then displayAd either fails at once (offline or ad not loaded) or
 * sets is_showing_ad and calls Appodeal.show. The SDK then calls the listener methods, which clear
 * the flag and run the matching callback, nulling it so it runs once. Both ad types share the same
 * slots, and the editor mocks replay the listener sequence without the SDK.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdManager : MonoBehaviour, IInterstitialAdListener, IRewardedVideoAdListener
{
	public static AdManager instance;

	/// <summary>
	/// One slot per event, shared by both ad types, so a new display call replaces whatever
	/// callback is still pending.
	/// </summary>
	private static AdManager.OnAdClosedCallback onAdClosedCallback;
	private static AdManager.OnAdFailedCallback onAdFailedCallback;
	private static OnAdLoadedCallback onAdLoadedCallback;

	/// <summary>
	/// Set only when a show is requested or mocked; cleared by load, failure, click and close
	/// events, and read through isDisplayingAd.
	/// </summary>
	protected static ObscuredBool is_showing_ad;

	public delegate void OnAdClosedCallback();

	public delegate void OnAdFailedCallback();

	public delegate void OnAdLoadedCallback();

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		// The static display methods call through instance, so this Awake must have run before any
		// of them.
		Appodeal.setInterstitialCallbacks(instance);
		Appodeal.setRewardedVideoCallbacks(instance);
	}

	public void onInterstitialLoaded(bool is_precache)
	{
		Debug.Log("Interstitial loaded");

		is_showing_ad = false;

		if (onAdLoadedCallback != null)
		{
			onAdLoadedCallback();
			onAdLoadedCallback = null;
		}
		else
		{
			Debug.Log("onAdLoadedCallback is null for interstitial ad");
		}
	}

	public void onInterstitialFailedToLoad()
	{
		Debug.Log("Interstitial failed");

		is_showing_ad = false;

		if (onAdFailedCallback != null)
		{
			onAdFailedCallback();
			onAdFailedCallback = null;
		}
		else
		{
			Debug.Log("onAdFailedCallback is null for interstitial ad");
		}
	}

	public void onInterstitialShown()
	{
		Debug.Log("Interstitial opened");
	}

	public void onInterstitialClicked()
	{
		Debug.Log("Interstitial clicked");

		// A click clears the flag before the close event arrives, so isDisplayingAd can be false
		// while the ad is still on screen.
		is_showing_ad = false;
	}

	public void onInterstitialClosed()
	{
		Debug.Log("Interstitial closed");

		// Each closed interstitial restores the level countdown to its stored starting value.
		Account.levels_till_next_interstitial = Account.levels_till_next_interstitial_original_value;

		is_showing_ad = false;

		if (onAdClosedCallback != null)
		{
			onAdClosedCallback();
			onAdClosedCallback = null;
		}
		else
		{
			Debug.Log("onAdClosedCallback is null for interstitial ad");
		}
	}

	public void onRewardedVideoLoaded()
	{
		Debug.Log("Video loaded");

		is_showing_ad = false;

		if (onAdLoadedCallback != null)
		{
			onAdLoadedCallback();
			onAdLoadedCallback = null;
		}
		else
		{
			Debug.Log("onAdLoadedCallback is null for rewarded ad");
		}
	}

	public void onRewardedVideoFailedToLoad()
	{
		Debug.Log("Video failed");

		is_showing_ad = false;

		if (onAdFailedCallback != null)
		{
			onAdFailedCallback();
			onAdFailedCallback = null;
		}
		else
		{
			Debug.Log("onAdFailedCallback is null for rewarded ad");
		}
	}

	public void onRewardedVideoShown()
	{
		Debug.Log("Video shown");
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		Debug.Log("Reward: " + amount + " " + name);
	}

	/// <summary>
	/// The finished argument is not read, so the close callback runs whether or not the video was
	/// watched to the end.
	/// </summary>
	public void onRewardedVideoClosed(bool finished)
	{
		Debug.Log("Video closed");

		is_showing_ad = false;

		if (onAdClosedCallback != null)
		{
			onAdClosedCallback();
			onAdClosedCallback = null;
		}
		else
		{
			Debug.Log("onAdClosedCallback is null for rewarded ad");
		}
	}

	/// <summary>
	/// Runs the whole interstitial event sequence synchronously. The display methods leave the load
	/// slot null, so the loaded step only logs, and the close step runs the close callback.
	/// </summary>
	public void mockInterstitialForEditor()
	{
		is_showing_ad = true;

		onInterstitialLoaded(true);

		onInterstitialShown();

		onInterstitialClicked();

		onInterstitialClosed();
	}

	public void mockRewardedVideoForEditor()
	{
		is_showing_ad = true;

		onRewardedVideoLoaded();

		onRewardedVideoShown();

		onRewardedVideoFinished(1, "redo");

		onRewardedVideoClosed(true);
	}

	/// <summary>
	/// Stops after the finished event, so only the load and failure slots can fire here and the
	/// close callback never runs.
	/// </summary>
	public void demoMockRewardedVideoForEditor()
	{
		is_showing_ad = true;

		onRewardedVideoLoaded();

		onRewardedVideoShown();

		onRewardedVideoFinished(1, "redo");
	}

	public static void displayInterstitial(OnAdClosedCallback on_ad_closed_callback, OnAdFailedCallback on_ad_failed_callback)
	{
		// Cleared so a load event for this ad cannot run a callback left over from
		// demoDisplayRewardedVideo.
		onAdLoadedCallback = null;

		onAdClosedCallback = on_ad_closed_callback;
		onAdFailedCallback = on_ad_failed_callback;

		instance.displayAd(Appodeal.INTERSTITIAL);
	}

	public static void displayRewardedVideo(OnAdClosedCallback on_ad_closed_callback, OnAdFailedCallback on_ad_failed_callback)
	{
		onAdLoadedCallback = null;

		onAdClosedCallback = on_ad_closed_callback;
		onAdFailedCallback = on_ad_failed_callback;

		instance.displayAd(Appodeal.REWARDED_VIDEO);
	}

	public static void demoDisplayRewardedVideo(OnAdLoadedCallback on_ad_loaded_callback, OnAdFailedCallback on_ad_failed_callback)
	{
		// This variant reports on load instead of on close, so the close slot is emptied.
		onAdLoadedCallback = on_ad_loaded_callback;
		onAdClosedCallback = null;
		onAdFailedCallback = on_ad_failed_callback;

		instance.displayAd(Appodeal.REWARDED_VIDEO);
	}

	public void displayAd(ObscuredInt ad_type)
	{
		// When offline, the failure callback runs synchronously inside this call, before it
		// returns to the caller.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Cleared after running, as in the SDK handlers, so a later failure does not run it again.
			if (onAdFailedCallback != null)
			{
				onAdFailedCallback();
				onAdFailedCallback = null;
			}
			else
			{
				Debug.Log("onAdFailedCallback is null when network is not reachable");
			}
		}
		else if (Appodeal.isLoaded(ad_type))
		{
			// Set before show so isDisplayingAd reports true while the SDK presents the ad.
			is_showing_ad = true;
			Appodeal.show(ad_type);
		}
		else
		{
			Debug.Log("Ad of type " + ad_type + " is not loaded");
			if (onAdFailedCallback != null)
			{
				onAdFailedCallback();
				onAdFailedCallback = null;
			}
			else
			{
				Debug.Log("onAdFailedCallback is null when ad is not loaded");
			}
		}
	}

	public static void displayFailedToLoadAdMessage()
	{
		ObscuredString message;

		// Only the exact name "Russian" selects the Russian text; any other language gets English.
		if (Localizer.current_language_name == "Russian")
		{
			message = "Невозможно подключиться для загрузки рекламы.";
		}
		else
		{
			message = "Could not connect to load ad.";
		}

		UIManager.enableMessageWindow(message);
	}

	public static bool isDisplayingAd()
	{
		return is_showing_ad;
	}
}
