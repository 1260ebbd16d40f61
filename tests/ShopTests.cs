/*
 * Drives the shop through the alert-button event, UnlockItem and the billing manager's events. It
 * then checks coins, upgrade levels and unlocked content in the loop's fields and in PlayerPrefs,
 * along with the sounds, alerts and ad calls that go with them. Saved values are seeded between
 * Game.Build and Game.Start so that Start loads them. An upgrade costs its current level times the
 * item's base cost, as the level 1 and level 4 cases show.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Raises the alert-button event with a button's label, as a tap on a native alert would. The
	/// loop's handler picks its action by that label.
	/// </summary>
	private static void Press(string button)
	{
		EtceteraAndroidManager.alertButtonClickedEvent(button);
	}

	/// <summary>
	/// Seeds the saved coin count before Start so the loop reads it as it loads.
	/// </summary>
	private static LoopHandler StartedWithCoins(int coins)
	{
		LoopHandler loop = Game.Build();
		PlayerPrefs.SetInt("availableCoins", coins);
		Game.Start(loop);
		return loop;
	}

	[Fact]
	public void ClearKeepsCoinsUpgradesAndContentAndResetsProgressAndSettings()
	{
		LoopHandler loop = Game.Build();
		PlayerPrefs.SetInt("availableCoins", 700);
		PlayerPrefs.SetInt("purchasedCoinsAmount", 5000);
		PlayerPrefs.SetInt("need_coins", 2);
		PlayerPrefs.SetInt("magnetLevel", 4);
		PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
		PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 1);
		PlayerPrefs.SetInt("missionsGlobalStatus-3", 2);
		PlayerPrefs.SetInt("first_launch", 0);
		PlayerPrefs.SetInt("lastDay", 12);
		PlayerPrefs.SetInt("stagesStatus-0", 3);
		PlayerPrefs.SetInt("stagesStatus-1", 1);
		PlayerPrefs.SetInt("enableMusic", 0);
		// Reset so the test can see Clear set it again.
		SocialGaming.dataCleared = false;
		Game.Start(loop);
		// Music saved as off shows the music-off button at Start, and Clear must hide it again.
		Assert.True(loop.buttonMusicOffRenderer.gameObject.activeSelf);

		// Clear keeps coins, bought coins, upgrade levels, unlocked content, mission status,
		// first_launch and lastDay. It puts stages back to their start: stage 0 open at 0 and the
		// rest at -1. It also clears the coin-fetch flag and turns music on, playing the menu
		// music and the clear sound.
		Press("Clear");

		Assert.Equal(700, loop.availableCoins);
		Assert.Equal(5000, loop.purchasedCoinsAmount);
		Assert.False(loop.needFetchingCoins);
		Assert.Equal(4, loop.magnetLevel);
		Assert.True(loop.adsRemoved);
		Assert.True(loop.player02SheenaUnlocked);
		Assert.Equal(2, loop.missionsGlobalStatus[3]);
		Assert.Equal(0, PlayerPrefs.GetInt("first_launch", 1));
		Assert.Equal(12, PlayerPrefs.GetInt("lastDay", 0));
		Assert.Equal(0, loop.stagesStatus[0]);
		Assert.Equal(-1, loop.stagesStatus[1]);
		Assert.Equal(LoopHandler.SET_TO_ON, loop.enableMusic);
		Assert.False(loop.buttonMusicOffRenderer.gameObject.activeSelf);
		Assert.Equal(AudioManager.MENU_MUSIC, AudioManager.playingMusic);
		Assert.Equal(new[] { AudioManager.UI_CLEAR_DATA }, AudioManager.playedSoundFX);
		Assert.True(SocialGaming.dataCleared);
		Assert.Contains("resetAskForReview", EtceteraAndroid.calls);
	}

	[Fact]
	public void RemoveNowSpendsItsCostAndRemovesTheAds()
	{
		LoopHandler loop = StartedWithCoins(60000);

		Press("Remove Now!");

		// The cost comes off the saved coins and the purchase is kept under the key Clear
		// preserves. The banner is hidden with true, and Remove Ads leaves column 7 of the hub
		// grid.
		Assert.Equal(60000 - LoopHandler.REMOVE_ADS_COST, PlayerPrefs.GetInt("availableCoins", 0));
		Assert.True(loop.adsRemoved);
		Assert.Equal(1, PlayerPrefs.GetInt("rocketracer_content_1_no.ads", 0));
		Assert.Equal("hideBanner True", AdMobAndroid.calls.Last());
		Assert.False(loop.buttonRemoveAdsRenderer.gameObject.activeSelf);
		Assert.Null(loop.gameHubScreenMatrixUI[2, 7]);
		Assert.Null(loop.gameHubScreenMatrixUI[3, 7]);
		Assert.Null(loop.gameHubScreenMatrixUI[4, 7]);
		Assert.Equal(new[] { AudioManager.UNLOCK_FEATURE }, AudioManager.playedSoundFX);
	}

	[Fact]
	public void UnlockNowSpendsItsCostAndKeepsTheSecondRacer()
	{
		LoopHandler loop = StartedWithCoins(30000);

		Press("Unlock Now!");

		Assert.Equal(30000 - LoopHandler.UNLOCK_PLAYER_02_SHEENA_COST, PlayerPrefs.GetInt("availableCoins", 0));
		Assert.True(loop.player02SheenaUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("rocketracer_content_2_unlock.racer.sheena", 0));
		Assert.Equal(new[] { AudioManager.UNLOCK_FEATURE }, AudioManager.playedSoundFX);
	}

	[Fact]
	public void GetCoinsFadesOutToTheCoinShop()
	{
		LoopHandler loop = Game.Started();
		ButtonStandardHandler buyCoins = Game.Button(loop.buttonBuyCoinsRenderer);
		// Init(2) puts the button in a non-idle state so the test can see the press return it to
		// IDLE.
		buyCoins.Init(2);

		Press("Get Coins!");

		Assert.Equal(ButtonStandardHandler.IDLE, buyCoins.buttonState);
		Assert.Equal(ScreenTransition.START_FADE_OUT, loop.shopItemsScreenTransitionScript.transitionType);
		Assert.Equal(LoopHandler.EXIT_STATE, loop.loopSubState);
		// EXIT_STATE starts the fade, and loopNewState names the screen to enter when the fade
		// ends.
		Assert.Equal(LoopHandler.SHOP_COINS_STATE, loop.loopNewState);
	}

	[Fact]
	public void OkChangesNothingRetryResetsTheTimerAndQuitQuits()
	{
		LoopHandler loop = StartedWithCoins(100);
		// Ok must leave the timer, coins, sub-state and sounds untouched. Retry only zeroes
		// timer1, and Quit asks the application to quit.
		loop.timer1 = 3f;

		Press("Ok");
		Assert.Equal(3f, loop.timer1);
		Assert.Equal(100, loop.availableCoins);
		Assert.Equal(0, loop.loopSubState);
		Assert.Empty(AudioManager.playedSoundFX);
		Assert.False(Application.quitRequested);

		Press("Retry");
		Assert.Equal(0f, loop.timer1);
		Assert.False(Application.quitRequested);

		Press("Quit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EachUpgradeGoesUpOneLevelForItsCostWithItsMessage()
	{
		// Each entry holds a request code, its PlayerPrefs key, its base cost and a piece of its
		// level-up alert text.
		var upgrades = new[]
		{
			(LoopHandler.COINS_LVL_UP_REQUEST, "coinsLevel", LoopHandler.COINS_LVL_UP_COST, "Red coins unlocked!"),
			(LoopHandler.STARS_FREQ_UP_REQUEST, "starsLevel", LoopHandler.STARS_FREQ_UP_COST, "Stars rate incresed!"),
			(LoopHandler.MISSLE_GREEN_UP_REQUEST, "missleLevel", LoopHandler.MISSLE_GREEN_UP_COST, "stunned for 1.5 sec"),
			(LoopHandler.MULTIMISSLE_RED_UP_REQUEST, "multiMissleLevel", LoopHandler.MULTIMISSLE_RED_UP_COST, "Missles count 3"),
			(LoopHandler.SEEKERMISSLE_YELLOW_UP_REQUEST, "seekerMissleLevel", LoopHandler.SEEKERMISSLE_YELLOW_UP_COST, "range 100m"),
			(LoopHandler.SUPERMISSLE_PURPLE_UP_REQUEST, "superMissleLevel", LoopHandler.SUPERMISSLE_PURPLE_UP_COST, "targets 3"),
			(LoopHandler.INVINCIBILITY_UP_REQUEST, "invincibilityLevel", LoopHandler.INVINCIBILITY_UP_COST, "Lasts for 1.0 sec"),
			(LoopHandler.HYPERBARRIER_UP_REQUEST, "hyperBarrierLevel", LoopHandler.HYPERBARRIER_UP_COST, "Lasts for 3.5 sec"),
			(LoopHandler.HIGHJUMP_UP_REQUEST, "highJumpLevel", LoopHandler.HIGHJUMP_UP_COST, "Lasts for 0.5 sec"),
			(LoopHandler.TIMESLOW_UP_REQUEST, "timeSlowLevel", LoopHandler.TIMESLOW_UP_COST, "Lasts for 1.5 sec"),
			(LoopHandler.MAGNET_UP_REQUEST, "magnetLevel", LoopHandler.MAGNET_UP_COST, "Lasts for 6.0 sec"),
		};
		// 100000 coins pay for all eleven first-level upgrades at 1 times their base cost, so a
		// running total can be checked after each one.
		LoopHandler loop = StartedWithCoins(100000);
		int coins = 100000;

		foreach ((int request, string key, int cost, string message) in upgrades)
		{
			// True charges the cost. From the default level 1 the saved level becomes 2, while the
			// alert text carries Level 1.
			loop.UnlockItem(request, true);
			coins -= cost;
			Assert.Equal(2, PlayerPrefs.GetInt(key, 0));
			Assert.Equal(coins, PlayerPrefs.GetInt("availableCoins", 0));
			Assert.StartsWith("showAlert Level Up! Level 1:", EtceteraAndroid.calls.Last());
			Assert.Contains(message, EtceteraAndroid.calls.Last());
		}
	}

	[Fact]
	public void UpgradeCostGrowsWithTheLevelAndStopsAtTheTopWhereTheShopDimsIt()
	{
		LoopHandler loop = Game.Build();
		PlayerPrefs.SetInt("availableCoins", 10000);
		// Stars are seeded at the top level and magnet at 4, so Start paints the stars button dim
		// and the first purchase button white.
		PlayerPrefs.SetInt("starsLevel", LoopHandler.MAX_POW_LEVEL);
		PlayerPrefs.SetInt("magnetLevel", 4);
		Game.Start(loop);
		Color dim = new Color(0.3f, 0.3f, 0.3f);
		Assert.Equal(Color.white, loop.buttonItemPurchase01Renderer.color);
		Assert.Equal(dim, loop.buttonItemPurchase02Renderer.color);

		// At level 4 the price is 4 times the base, so coins fall to 10000 - 4 × MAGNET_UP_COST.
		loop.UnlockItem(LoopHandler.MAGNET_UP_REQUEST, true);
		Assert.Equal(10000 - 4 * LoopHandler.MAGNET_UP_COST, loop.availableCoins);
		Assert.Equal("showAlert Level Up! Level 4:\nLasts for 9.0 sec Ok", EtceteraAndroid.calls.Last());
		Assert.Equal(Color.white, loop.buttonItemPurchase11Renderer.color);

		// False raises the level without charging. Once at the top, the magnet button dims.
		loop.UnlockItem(LoopHandler.MAGNET_UP_REQUEST, false);
		Assert.Equal(10000 - 4 * LoopHandler.MAGNET_UP_COST, loop.availableCoins);
		Assert.Equal(LoopHandler.MAX_POW_LEVEL, loop.magnetLevel);
		Assert.Equal(dim, loop.buttonItemPurchase11Renderer.color);

		int alerts = EtceteraAndroid.calls.Count;
		loop.availableCoins = 123;
		// At the top level a paid request raises nothing, shows no alert and takes no coins, yet
		// the saved count becomes the 123 held in the field.
		loop.UnlockItem(LoopHandler.MAGNET_UP_REQUEST, true);
		Assert.Equal(LoopHandler.MAX_POW_LEVEL, loop.magnetLevel);
		Assert.Equal(alerts, EtceteraAndroid.calls.Count);
		Assert.Equal(123, PlayerPrefs.GetInt("availableCoins", 0));
	}

	private static GooglePurchase Hold(string productId, GooglePurchase.GooglePurchaseState state)
	{
		// Adds the purchase to the list GoogleIAB reports as held, which Start and the success
		// handler both read.
		GooglePurchase purchase = new GooglePurchase { productId = productId, purchaseState = state };
		GoogleIAB.purchases.Add(purchase);
		return purchase;
	}

	[Fact]
	public void HeldPurchasesAreConsumedForTheirCoinsWhenBillingIsSupported()
	{
		LoopHandler loop = Game.Build();
		// Only the Purchased entry is credited and consumed, for 15000 coins. The Canceled entry
		// stays in the list and adds nothing.
		Hold(LoopHandler.PURCHASE_ID_02, GooglePurchase.GooglePurchaseState.Purchased);
		Hold(LoopHandler.PURCHASE_ID_05, GooglePurchase.GooglePurchaseState.Canceled);
		Game.Start(loop);

		Assert.Equal(15000, loop.availableCoins);
		Assert.Equal(15000, loop.purchasedCoinsAmount);
		Assert.Equal(15000, PlayerPrefs.GetInt("availableCoins", 0));
		Assert.Equal(15000, PlayerPrefs.GetInt("purchasedCoinsAmount", 0));
		Assert.Equal(LoopHandler.PURCHASE_ID_05, Assert.Single(GoogleIAB.purchases).productId);
	}

	[Theory]
	[InlineData(LoopHandler.PURCHASE_ID_01, 5000)]
	[InlineData(LoopHandler.PURCHASE_ID_02, 15000)]
	[InlineData(LoopHandler.PURCHASE_ID_03, 50000)]
	[InlineData(LoopHandler.PURCHASE_ID_04, 100000)]
	[InlineData(LoopHandler.PURCHASE_ID_05, 250000)]
	public void PurchaseSucceededIsConsumedForItsProductsCoins(string productId, int coins)
	{
		LoopHandler loop = StartedWithCoins(100);

		// The purchase is held before the event, so the handler finds and consumes it. Coins add
		// to the 100 already saved, and purchasedCoinsAmount counts only the bought ones.
		GoogleIABManager.purchaseSucceededEvent(Hold(productId, GooglePurchase.GooglePurchaseState.Purchased));

		Assert.Equal(100 + coins, PlayerPrefs.GetInt("availableCoins", 0));
		Assert.Equal(coins, PlayerPrefs.GetInt("purchasedCoinsAmount", 0));
		Assert.StartsWith("showAlert Purchase Done", EtceteraAndroid.calls.Last());
		Assert.Equal(new[] { AudioManager.UNLOCK_FEATURE }, AudioManager.playedSoundFX);
	}

	[Fact]
	public void FailedOrUnheldPurchasesAddNoCoins()
	{
		LoopHandler loop = Game.Started();

		GoogleIABManager.purchaseFailedEvent("User canceled");
		Assert.StartsWith("showAlert Purchase Failed", EtceteraAndroid.calls.Last());

		// A purchase never added to GoogleIAB.purchases is not credited, even on a success event.
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = LoopHandler.PURCHASE_ID_05 });
		Assert.Equal(0, loop.availableCoins);
		Assert.Equal(0, PlayerPrefs.GetInt("availableCoins", 0));
	}
}
