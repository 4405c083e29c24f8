// Stand-in for the Appodeal ad SDK (an ad service, not rebuilt). It shows no ad: it keeps the listeners it is
// given, says an ad type is loaded when the host or a test has put it in loaded_ad_types, and show() calls the
// listener back in the SDK's order.
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded(bool is_precache);
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoFinished(int amount, string name);
		void onRewardedVideoClosed(bool finished);
	}
}

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int INTERSTITIAL = 3;
		public const int REWARDED_VIDEO = 128;
		/// <summary> A setting: the ad types that count as loaded. None unless the host or a test adds them. </summary>
		public static readonly HashSet<int> loaded_ad_types = new HashSet<int>();
		static IInterstitialAdListener interstitial_listener;
		static IRewardedVideoAdListener rewarded_video_listener;

		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial_listener = listener; }
		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded_video_listener = listener; }
		public static bool isLoaded(int ad_type) { return loaded_ad_types.Contains(ad_type); }

		public static bool show(int ad_type)
		{
			if (!isLoaded(ad_type)) return false;
			if (ad_type == INTERSTITIAL && interstitial_listener != null)
			{
				interstitial_listener.onInterstitialShown();
				interstitial_listener.onInterstitialClosed();
				return true;
			}
			if (ad_type == REWARDED_VIDEO && rewarded_video_listener != null)
			{
				rewarded_video_listener.onRewardedVideoShown();
				rewarded_video_listener.onRewardedVideoFinished(1, "reward");
				rewarded_video_listener.onRewardedVideoClosed(true);
				return true;
			}
			return false;
		}
	}
}
