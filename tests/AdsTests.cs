/*
 * Checks how the game loop drives its ad plugins. Each test starts the scene through Game, then
 * reads the strings that AdMobAndroid, ChartboostAndroid and EtceteraAndroid record for their
 * calls, or raises their manager events directly and inspects the loop's fields and saved
 * PlayerPrefs. The recorded call lists are static. Each new build leaves them empty, so a test
 * sees only what its own start and events produced.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class AdsTests
{
	[Fact]
	public void MenuBannerIsCreatedAtTheBottomForThePhoneOrTheTablet()
	{
		Game.Started();
		// At 1920x1080 and 440 dpi the device counts as a phone, so the small banner size is asked
		// for.
		Assert.Equal(new[] { "createBanner phone320x50 BottomCenter" }, AdMobAndroid.calls.Where(call => call.Contains("Banner")));

		// 1920x1200 at 320 dpi is a diagonal of about 2264 pixels, or 7.1 inches, which counts as
		// a tablet. The call list starts over with the new build, so only the one tablet create
		// call is seen.
		Game.Started(RuntimePlatform.Android, 1920, 1200, 320f);
		Assert.Equal(new[] { "createBanner tablet728x90 BottomCenter" }, AdMobAndroid.calls.Where(call => call.Contains("Banner")));
	}

	[Fact]
	public void LaterBannerCallsShowTheOneBannerUnlessTheStateChangedDuringTheWait()
	{
		LoopHandler loop = Game.Started();

		// A two-second wait. Moving the loop to MAIN_STATE during it must stop the banner from
		// being shown when the wait ends.
		ShowBannerAd(loop, 2f);
		loop.loopMainState = LoopHandler.MAIN_STATE;
		// 2.1 seconds of 60-per-second frames takes the clock past the end of the two-second wait.
		Game.Frames(2.1f);
		Assert.DoesNotContain("hideBanner False", AdMobAndroid.calls);

		// The same wait with the state left alone shows the banner by hiding it with false. The
		// banner created at Start is reused rather than a second one made.
		ShowBannerAd(loop, 2f);
		Game.Frames(2.1f);
		Assert.Equal("hideBanner False", AdMobAndroid.calls.Last());
		Assert.Single(AdMobAndroid.calls, call => call.StartsWith("createBanner"));
	}

	// No line of the game shows the banner after a wait yet: the coroutine is started as ActivateUI starts it.
	private static void ShowBannerAd(LoopHandler loop, float waitTime)
	{
		// The coroutine method is private, so it is found by reflection. Its arguments are a show
		// flag and the wait in seconds, and its result is cast to IEnumerator so the loop can run
		// it frame by frame.
		MethodInfo showBannerAd = typeof(LoopHandler).GetMethod("ShowBannerAd", BindingFlags.NonPublic | BindingFlags.Instance);
		loop.StartCoroutine((IEnumerator)showBannerAd.Invoke(loop, new object[] { true, waitTime }));
	}

	[Fact]
	public void InterstitialsAreCachedAtStartUnlessReady()
	{
		Game.Started();
		Assert.Contains("requestInterstital", AdMobAndroid.calls);
		Assert.Contains("cacheInterstitial Default", ChartboostAndroid.calls);

		LoopHandler loop = Game.Build();
		// With an interstitial reported ready and Default already in the cached list before Start,
		// Start must skip both requests.
		AdMobAndroid.interstitialReady = true;
		ChartboostAndroid.cachedInterstitials.Add("Default");
		Game.Start(loop);
		Assert.DoesNotContain("requestInterstital", AdMobAndroid.calls);
		Assert.DoesNotContain("cacheInterstitial Default", ChartboostAndroid.calls);
	}

	[Fact]
	public void OfflineNoBannerAndNoInterstitialIsAskedFor()
	{
		LoopHandler loop = Game.Build();
		// Reachability is set between Build and Start because Start is where the ads are asked
		// for.
		Application.internetReachability = NetworkReachability.NotReachable;
		Game.Start(loop);

		Assert.Empty(AdMobAndroid.calls);
		Assert.DoesNotContain("cacheInterstitial Default", ChartboostAndroid.calls);
	}

	[Fact]
	public void CachedMoreGamesAreShownOnlyWhenRequestedOnTheMainState()
	{
		LoopHandler loop = Game.Started();
		// Without a request, a fresh cache is kept and not shown.
		ChartboostAndroidManager.didCacheMoreAppsEvent("Default");
		Assert.DoesNotContain(ChartboostAndroid.calls, call => call.Contains("MoreApps"));

		loop.requestMoreGames = true;
		loop.loopMainState = LoopHandler.MAIN_STATE;
		// The page is shown, then re-cached, and the request flag is cleared so one press shows
		// one page.
		ChartboostAndroidManager.didCacheMoreAppsEvent("Default");
		Assert.Equal(new[] { "showMoreApps Default", "cacheMoreApps Default" }, ChartboostAndroid.calls.Where(call => call.Contains("MoreApps")));
		Assert.False(loop.requestMoreGames);

		ChartboostAndroid.calls.Clear();
		loop.requestMoreGames = true;
		// Outside MAIN_STATE the cached page is only re-cached, but the request is still dropped.
		loop.loopMainState = LoopHandler.PLAY_STATE;
		ChartboostAndroidManager.didCacheMoreAppsEvent("Default");
		Assert.Equal(new[] { "cacheMoreApps Default" }, ChartboostAndroid.calls);
		Assert.False(loop.requestMoreGames);
	}

	[Fact]
	public void MoreGamesThatFailToCacheOpenTheStoreSearchOnTheMainState()
	{
		LoopHandler loop = Game.Started();
		loop.requestMoreGames = true;
		// Not yet on MAIN_STATE, so the failure clears the request and opens nothing.
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent("Default");
		Assert.False(loop.requestMoreGames);
		Assert.Null(Application.openedURL);

		loop.loopMainState = LoopHandler.MAIN_STATE;
		ChartboostAndroidManager.didFailToCacheMoreAppsEvent("Default");
		Assert.StartsWith("market://search?q=pub:", Application.openedURL);
	}

	[Fact]
	public void CompletedVideoAddsItsRewardToTheKeptCoins()
	{
		LoopHandler loop = Game.Started();
		// Coins are saved after Start, so the loop's field still holds 0. The result of 150 shows
		// the reward is added to the saved count, 100 + 50, and written back to both the field and
		// PlayerPrefs.
		PlayerPrefs.SetInt("availableCoins", 100);

		ChartboostAndroidManager.didCompleteRewardedVideoEvent(50);

		Assert.Equal(150, loop.availableCoins);
		Assert.Equal(150, PlayerPrefs.GetInt("availableCoins", 0));
	}

	[Fact]
	public void FailedVideoIsReportedOnlyWhenOneWasRequested()
	{
		LoopHandler loop = Game.Started();
		// No video was requested, so no alert appears.
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent("Default", "No ad");
		Assert.Empty(EtceteraAndroid.calls);

		loop.requestVideo = true;
		ChartboostAndroidManager.didFailToLoadRewardedVideoEvent("Default", "No ad");
		Assert.Equal(new[] { "showAlert Video Unavailable Please try again in a few minutes. Ok" }, EtceteraAndroid.calls);
		Assert.False(loop.requestVideo);
	}

	[Fact]
	public void AdMobInterstitialCallbacksReachTheirHandlers()
	{
		Game.Started();
		Assert.NotNull(AdMobAndroidManager.interstitialReceivedAdEvent);
		Assert.NotNull(AdMobAndroidManager.interstitialFailedToReceiveAdEvent);

		// Invoking both handlers must not throw, and nothing else is checked.
		AdMobAndroidManager.interstitialReceivedAdEvent();
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent("No fill");
	}
}
