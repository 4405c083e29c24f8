using System;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary> Stands between the ad SDK and the AdManager: notes whether an ad counts as displaying while
	/// it shows, and passes the calls on unless told to stay silent. </summary>
	class WatchingListener : IInterstitialAdListener
	{
		public bool silent;
		public bool displaying_while_shown;
		public int shown;
		public void onInterstitialLoaded(bool is_precache) { }
		public void onInterstitialFailedToLoad() { }
		public void onInterstitialShown() { shown++; displaying_while_shown = AdManager.isDisplayingAd(); if (!silent) AdManager.instance.onInterstitialShown(); }
		public void onInterstitialClosed() { if (!silent) AdManager.instance.onInterstitialClosed(); }
		public void onInterstitialClicked() { }
	}

	[Fact]
	public void AdsShowWhenLoadedAndReachableElseFailAndCallEachCallbackOnce()
	{
		startGame();
		WatchingListener listener = new WatchingListener();
		Appodeal.setInterstitialCallbacks(listener);
		Appodeal.loaded_ad_types.Add(Appodeal.INTERSTITIAL);
		Account.levels_till_next_interstitial = 0;
		int closed = 0, failed = 0, loaded = 0;
		AdManager.displayInterstitial(() => closed++, () => failed++);
		Assert.True(listener.displaying_while_shown);
		Assert.Equal((1, 0), (closed, failed));
		Assert.Equal(3, (int)Account.levels_till_next_interstitial);
		Assert.False(AdManager.isDisplayingAd());
		AdManager.instance.onInterstitialClosed();
		Assert.Equal(1, closed);

		AdManager.displayRewardedVideo(() => closed++, () => failed++);
		Assert.Equal((1, 1), (closed, failed));
		Appodeal.loaded_ad_types.Add(Appodeal.REWARDED_VIDEO);
		Application.internetReachability = NetworkReachability.NotReachable;
		AdManager.displayInterstitial(() => closed++, () => failed++);
		Assert.Equal((1, 2), (closed, failed));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AdManager.displayRewardedVideo(() => closed++, () => failed++);
		Assert.Equal((2, 2), (closed, failed));

		int replaced = 0;
		listener.silent = true;
		AdManager.displayInterstitial(() => replaced++, () => replaced++);
		Appodeal.loaded_ad_types.Remove(Appodeal.REWARDED_VIDEO);
		AdManager.displayRewardedVideo(() => closed++, () => failed++);
		Assert.Equal((2, 3, 0), (closed, failed, replaced));
		AdManager.instance.mockInterstitialForEditor();
		Assert.Equal((3, 0), (closed, replaced));
		AdManager.demoDisplayRewardedVideo(() => loaded++, () => failed++);
		AdManager.instance.demoMockRewardedVideoForEditor();
		AdManager.instance.mockRewardedVideoForEditor();
		Assert.Equal((1, 3), (loaded, closed));
		Assert.False(AdManager.isDisplayingAd());

		AdManager.displayFailedToLoadAdMessage();
		Assert.Equal("Could not connect to load ad.", text("MessageText"));
		Localizer.current_language_name = "Russian";
		AdManager.displayFailedToLoadAdMessage();
		Assert.Equal("Невозможно подключиться для загрузки рекламы.", text("MessageText"));
	}

	[Fact]
	public void SurvivalOverlayWritesAndReadsBackItsFigures()
	{
		startGame();
		NewSurvivalGameModeOverlayUI overlay = UnityEngine.Object.Instantiate(Resources.Load("NewSurvivalGameModeOverlayUI") as GameObject).GetComponent<NewSurvivalGameModeOverlayUI>();
		Assert.Equal(("0", "0.000"), (text("DeulTokensValue"), text("ReactionTime")));
		overlay.setDeulTokenAmountText(5);
		overlay.increaseDeulTokensNumberText(3);
		overlay.setReactionTimerText(1.23456f);
		overlay.setAmmoCountText(4);
		overlay.setCurrentDuelNumberText(7);
		Assert.Equal(("8", "1.235", "4", "7"), (text("DeulTokensValue"), text("ReactionTime"), text("AmmoValue"), text("CurrentDuelNumber")));
		Assert.Equal(7, (int)overlay.getCurrentDuelNumberText());
	}

	[Fact]
	public void RoundOverPanelContinuesOnATapUnlessAnAdShows()
	{
		startGame();
		SurvivalGameModeRoundOverUI panel = UnityEngine.Object.Instantiate(Resources.Load("SurvivalGameModeRoundOverUI") as GameObject).GetComponent<SurvivalGameModeRoundOverUI>();
		click("TapToContinueButton");
		Assert.False(panel.gameObject.activeInHierarchy);
		panel.gameObject.SetActive(true);
		bool active_in_callback = false;
		panel.onButtonPress += () => active_in_callback = panel.gameObject.activeInHierarchy;
		setStatic(typeof(AdManager), "is_showing_ad", (ObscuredBool)true);
		click("TapToContinueButton");
		Assert.True(panel.gameObject.activeInHierarchy && !active_in_callback);
		setStatic(typeof(AdManager), "is_showing_ad", (ObscuredBool)false);
		click("TapToContinueButton");
		Assert.True(active_in_callback);
		Assert.False(panel.gameObject.activeInHierarchy);
	}

	[Fact]
	public void BetweenRoundsVipSkipsAdsEarlyRoundsSkipThemThenAnInterstitialAndAStalledOneMoveOn()
	{
		startGame();
		GameManager.changeGameModeType(NewGameMode.GameModeType.LocalVersus);
		NewGameMode mode = GameManager.new_game_mode;
		runUntil(() => SceneManager.GetActiveScene().name == "Basement");
		click("ConfirmButton");
		WatchingListener listener = new WatchingListener();
		Appodeal.setInterstitialCallbacks(listener);
		Appodeal.loaded_ad_types.Add(Appodeal.INTERSTITIAL);
		Func<New_BaseCharacter> left = () => CharacterManager.new_player_characters[0];
		Action next_round = () => { New_BaseCharacter old = left(); runUntil(() => left() != old, 3f); Engine.Frame(FRAME); };

		Account.account_type = "VIP";
		Account.seconds_till_next_ad = 0;
		call(mode, "triggerContinue");
		next_round();
		Account.account_type = "Free";
		Account.seconds_till_next_ad = 180;
		call(mode, "triggerContinue");
		next_round();
		Assert.Equal(0, listener.shown);

		Account.seconds_till_next_ad = 0;
		for (int ads = 1; ads <= 4; ads++)
		{
			call(mode, "triggerContinue");
			Assert.Equal(ads, listener.shown);
			next_round();
			run(0.5f);
		}

		listener.silent = true;
		call(mode, "triggerContinue");
		Assert.Equal(5, listener.shown);
		New_BaseCharacter waiting = left();
		run(2.9f);
		Assert.Same(waiting, left());
		next_round();
		AdManager.instance.onInterstitialClosed();
		run(1f);
		Assert.Equal(5, listener.shown);
		Assert.Equal(7, (int)(ObscuredInt)getField(mode, "current_round"));
		Assert.Empty(Engine.errors);
	}
}
