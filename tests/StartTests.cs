/*
 * Checks what Awake and Start leave behind across screens, platforms and device specs. The checks
 * cover screen ratio and scale, platform code and social session, tablet and quality choices,
 * plug-in setup, loaded assets, and the gamepad grids that map each screen's cells to its button
 * handlers. Other tests drive the pause, quit, grid and frame paths after start. Inputs such as
 * joystick names, SystemInfo, saved stages and the chosen cup or racer are seeded between
 * Game.Build and Game.Start so Start sees them.
 */
using System;
using System.Linq;
using AppBrainSdk;
using Prime31;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartLeavesTheProgramOnItsMenu()
	{
		// Cleared first so the assertion below proves that Start sets it.
		AppBrain.initialized = false;
		LoopHandler loop = Game.Started();

		Assert.Equal(LoopHandler.SCREEN_AR_16_9, loop.deviceScreenAR);
		// 1920x1080 snaps to 16:9, and both scale factors are 1920 / 480 = 4.
		Assert.Equal(new Vector2(4f, 4f), loop.scaleFactors);
		Assert.True(loop.isInAppBillingSupported);
		Assert.Contains("init", ChartboostAndroid.calls);
		Assert.True(AppBrain.initialized);
		Assert.True(loop.needFetchingCoins);
		Assert.Equal(0, loop.availableCoins);
		Assert.Equal(1, loop.coinsLevel);
		Assert.Equal(1, loop.magnetLevel);
		Assert.Equal(0, loop.stagesStatus[0]);
		// Only stage 0 starts open, at 0; index 26, the last, is still -1.
		Assert.Equal(-1, loop.stagesStatus[26]);
		Assert.Equal(LoopHandler.SET_TO_ON, loop.enableSound);
		// The grids hold the same handler objects the buttons carry, so a cell lookup reaches the
		// real button.
		Assert.Same(Game.Button(loop.buttonStartRenderer), loop.mainScreenMatrixUI[0, 4]);
		Assert.Same(Game.Button(loop.buttonBack07Renderer), loop.shopCoinsScreenMatrixUI[0, 8]);
		Assert.Equal(StageHandler.CAM_MENU_POS, loop.transform.Find("Camera-UI").position);
		Assert.True(AudioManager.menuAssetsLoaded);
		Assert.Same(loop.gplaySignInSprite, loop.buttonSocialGamingRenderer.sprite);
	}

	[Theory]
	[InlineData(1024, 768, LoopHandler.SCREEN_AR_4_3)]
	[InlineData(960, 640, LoopHandler.SCREEN_AR_3_2)]
	[InlineData(1280, 800, LoopHandler.SCREEN_AR_16_10)]
	[InlineData(800, 480, LoopHandler.SCREEN_AR_5_3)]
	[InlineData(1024, 600, LoopHandler.SCREEN_AR_5_3_B)]
	[InlineData(1080, 1920, LoopHandler.SCREEN_AR_16_9)]
	[InlineData(2160, 1080, LoopHandler.SCREEN_AR_9_5)]
	public void ScreenRatioSnapsToItsBandAndScalesUniformlyFromTheLongerSide(int width, int height, float ratio)
	{
		LoopHandler loop = Game.Started(RuntimePlatform.Android, width, height);

		Assert.Equal(ratio, loop.deviceScreenAR);
		// Scale uses the longer side for both axes: 1080x1920 gives 1920 / 480 = 4, as landscape
		// does, and 2160x1080 gives 4.5. The portrait case still snaps to 16:9 because the ratio
		// is likewise taken long side over short.
		float scale = Math.Max(width, height) / 480f;
		Assert.Equal(new Vector2(scale, scale), loop.scaleFactors);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, LoopHandler.PLATFORM_IOS, SocialGaming.GAME_CENTER)]
	[InlineData(RuntimePlatform.Android, LoopHandler.PLATFORM_ANDROID, SocialGaming.PLAY_GAMES)]
	[InlineData(RuntimePlatform.WSAPlayerX86, LoopHandler.PLATFORM_WINDOWS, SocialGaming.NONE)]
	[InlineData(RuntimePlatform.WSAPlayerX64, LoopHandler.PLATFORM_WINDOWS, SocialGaming.NONE)]
	[InlineData(RuntimePlatform.WSAPlayerARM, LoopHandler.PLATFORM_WINDOWS, SocialGaming.NONE)]
	[InlineData(RuntimePlatform.LinuxEditor, LoopHandler.PLATFORM_EDITOR, SocialGaming.NONE)]
	[InlineData(RuntimePlatform.LinuxPlayer, 0, SocialGaming.NONE)]
	public void PlatformComesFromTheEngineAndOnlyAndroidSetsUpThePlugIns(RuntimePlatform platform, int devicePlatform, int session)
	{
		LoopHandler loop = Game.Started(platform);
		// Mobile platforms keep the system sleep timeout and the others leave it at 0. Only
		// Android subscribes the plug-in events, gets billing support and starts the ad plugin.
		bool android = platform == RuntimePlatform.Android;
		bool mobile = android || platform == RuntimePlatform.IPhonePlayer;

		Assert.Equal(devicePlatform, loop.devicePlatform);
		Assert.Equal(session, SocialGaming.session);
		Assert.Equal(mobile ? SleepTimeout.SystemSetting : 0, Screen.sleepTimeout);
		// Android is skipped because its quality comes from cores and memory. The editor gets best
		// quality and the other non-Android platforms get low.
		if (!android) Assert.Equal(platform == RuntimePlatform.LinuxEditor ? LoopHandler.BEST_QUALITY : LoopHandler.LOW_QUALITY, loop.gameGfxQuality);
		Assert.Equal(android, EtceteraAndroidManager.alertButtonClickedEvent != null);
		Assert.Equal(android, AdMobAndroidManager.interstitialReceivedAdEvent != null);
		Assert.Equal(android, GoogleIABManager.billingSupportedEvent != null);
		Assert.Equal(android, loop.isInAppBillingSupported);
		Assert.Equal(android, ChartboostAndroid.calls.Contains("init"));
		Assert.Equal(android, ChartboostAndroid.calls.Contains("setImpressionsUseActivities True"));
	}

	[Theory]
	[InlineData(1920, 1200, 320f, true)]
	[InlineData(1920, 1080, 440f, false)]
	[InlineData(1024, 600, 0f, true)]
	[InlineData(1000, 600, 0f, false)]
	public void AndroidTabletByPhysicalDiagonalOrByPixelsWhenDpiIsUnknown(int width, int height, float dpi, bool tablet)
	{
		// With a dpi, 1920x1200 at 320 measures about 7.1 inches across (a tablet) and 1920x1080
		// at 440 about 5.0 (a phone). With dpi 0 the pixel size decides: 1024x600 counts as a
		// tablet and 1000x600 does not.
		Assert.Equal(tablet, Game.Started(RuntimePlatform.Android, width, height, dpi).isTablet);
	}

	[Theory]
	[InlineData(1, 4000, "Phone", LoopHandler.LOW_QUALITY)]
	[InlineData(4, 0, "Phone", LoopHandler.MID_QUALITY)]
	[InlineData(4, 3000, "Phone", LoopHandler.HIGH_QUALITY)]
	[InlineData(4, 4000, "Phone", LoopHandler.BEST_QUALITY)]
	[InlineData(1, 1000, "SHIELD Android TV", LoopHandler.BEST_QUALITY)]
	public void AndroidQualityByCoresAndMemoryWithTheShieldOverride(int cores, int memoryMB, string model, int quality)
	{
		LoopHandler loop = Game.Build();
		// Specs are set between Build and Start because Start reads them when choosing quality.
		SystemInfo.processorCount = cores;
		SystemInfo.systemMemorySize = memoryMB;
		// The model name in the last row overrides cores and memory, giving best quality even with
		// 1 core and 1000 MB.
		SystemInfo.deviceModel = model;
		Game.Start(loop);

		Assert.Equal(quality, loop.gameGfxQuality);
	}

	[Fact]
	public void PauseIsRequestedOnlyWhileARaceUpdatesWithNothingPending()
	{
		LoopHandler loop = Game.Started();
		// On the menu a pause never asks for the pause state.
		loop.OnApplicationPause(true);
		Assert.False(loop.needGamePauseState);

		loop.loopMainState = LoopHandler.PLAY_STATE;
		loop.loopSubState = LoopHandler.UPDATE_STATE;
		// Resuming, with false, asks for nothing even during a race update.
		loop.OnApplicationPause(false);
		Assert.False(loop.needGamePauseState);
		loop.OnApplicationPause(true);
		Assert.True(loop.needGamePauseState);

		loop.needGamePauseState = false;
		// When already paused, or with a game over pending, the pause event asks for nothing
		// either.
		loop.gameInPause = true;
		loop.OnApplicationPause(true);
		Assert.False(loop.needGamePauseState);

		loop.gameInPause = false;
		loop.needGameOverState = true;
		loop.OnApplicationPause(true);
		Assert.False(loop.needGamePauseState);
	}

	[Fact]
	public void QuitUnloadsTheMenusAndTheRacesAssets()
	{
		LoopHandler loop = Game.Started();
		// In-race assets are loaded by hand so quit can be seen unloading them too.
		AudioManager.LoadInGameAssets();
		loop.howToManagerScript.LoadInGameAssets();

		loop.OnApplicationQuit();

		Assert.False(AudioManager.menuAssetsLoaded);
		Assert.False(AudioManager.inGameAssetsLoaded);
		Assert.False(loop.howToManagerScript.assetsLoaded);
	}

	[Fact]
	public void GamepadPresentAtStartIsNamed()
	{
		LoopHandler loop = Game.Build();
		Input.joystickNames = new[] { "Pad One" };

		// Game.Start returns the captured console text, in which the connected pad is named.
		Assert.Contains("Gamepad connected: [Pad One]", Game.Start(loop));
		Assert.True(loop.isGamepadConnected);
		// At Start the selector stays hidden, the accelerate hint hides and the pad text shows.
		Assert.False(loop.selectorUITransform.gameObject.activeSelf);
		Assert.False(loop.eAccelerateRenderer.gameObject.activeSelf);
		Assert.True(loop.textGamePadConnected.gameObject.activeSelf);
	}

	[Fact]
	public void GamepadThatComesOrGoesIsFoundFrameAfterFrame()
	{
		LoopHandler loop = Game.Started();
		// The per-frame check is watched from the main menu.
		loop.loopMainState = LoopHandler.MAIN_STATE;

		Input.joystickNames = new[] { "Pad One" };
		// 5.1 seconds of frames gives the check time to see the new pad. Unlike at Start, the
		// selector is shown here.
		Game.Frames(5.1f);
		Assert.True(loop.selectorUITransform.gameObject.activeSelf);
		Assert.False(loop.eAccelerateRenderer.gameObject.activeSelf);
		Assert.True(loop.textGamePadConnected.gameObject.activeSelf);

		// An empty name list reads as unplugged, which restores the touch hints.
		Input.joystickNames = new string[0];
		Game.Frames(5.1f);
		Assert.False(loop.isGamepadConnected);
		Assert.False(loop.selectorUITransform.gameObject.activeSelf);
		Assert.True(loop.eAccelerateRenderer.gameObject.activeSelf);
		Assert.False(loop.textGamePadConnected.gameObject.activeSelf);
	}

	[Fact]
	public void GridsOnIOSLeaveOutQuitAndShareAndDropRemoveAdsOnceAdsAreRemoved()
	{
		LoopHandler loop = Game.Started(RuntimePlatform.IPhonePlayer);
		ButtonStandardHandler removeAds = Game.Button(loop.buttonRemoveAdsRenderer);

		// On iOS the main grid has no Quit cell, and Remove Ads takes the hub cells that Share
		// holds elsewhere.
		Assert.Null(loop.mainScreenMatrixUI[3, 4]);
		Assert.Null(loop.mainScreenMatrixUI[3, 5]);
		Assert.Same(removeAds, loop.gameHubScreenMatrixUI[2, 4]);
		Assert.Same(removeAds, loop.gameHubScreenMatrixUI[3, 5]);
		Assert.Same(removeAds, loop.gameHubScreenMatrixUI[4, 6]);
		Assert.Null(loop.gameHubScreenMatrixUI[2, 7]);

		// False unlocks without charging, and the Remove Ads cells then empty out.
		loop.UnlockItem(LoopHandler.REMOVE_ADS_REQUEST, false);
		Assert.Null(loop.gameHubScreenMatrixUI[2, 4]);
		Assert.Null(loop.gameHubScreenMatrixUI[3, 5]);
		Assert.Null(loop.gameHubScreenMatrixUI[4, 6]);
	}

	[Fact]
	public void GridsOffIOSHoldQuitShareAndRemoveAds()
	{
		LoopHandler loop = Game.Started();

		// Off iOS, Share holds those hub cells and Remove Ads sits in column 7 instead.
		Assert.Same(Game.Button(loop.buttonQuitRenderer), loop.mainScreenMatrixUI[3, 5]);
		Assert.Same(Game.Button(loop.buttonShareRenderer), loop.gameHubScreenMatrixUI[2, 4]);
		Assert.Same(Game.Button(loop.buttonShareRenderer), loop.gameHubScreenMatrixUI[4, 6]);
		Assert.Same(Game.Button(loop.buttonRemoveAdsRenderer), loop.gameHubScreenMatrixUI[2, 7]);
		Assert.Same(Game.Button(loop.buttonRemoveAdsRenderer), loop.gameHubScreenMatrixUI[4, 7]);
	}

	[Fact]
	public void StageAndGameOverNextCellsFollowTheSelectedStage()
	{
		LoopHandler loop = Game.Started();
		ButtonStandardHandler next = Game.Button(loop.buttonNext03Renderer);
		// With no stage selected, neither screen has a Next cell.
		Assert.Null(loop.stageSelectScreenMatrixUI[4, 4]);
		Assert.Null(loop.gameoverScreenMatrixUI[2, 4]);

		StageHandler.stageId = 0;
		// The grids are rebuilt from the selected stage, so InitUIForGamepad is called again after
		// each change.
		loop.InitUIForGamepad();
		Assert.Same(next, loop.stageSelectScreenMatrixUI[4, 4]);
		Assert.Same(next, loop.stageSelectScreenMatrixUI[4, 6]);
		Assert.Same(Game.Button(loop.buttonNextStageRenderer), loop.gameoverScreenMatrixUI[2, 4]);

		StageHandler.stageId = 1;
		loop.InitUIForGamepad();
		// With stage 1 selected, the game-over grid gets no next-stage cell.
		Assert.Null(loop.gameoverScreenMatrixUI[2, 4]);

		// Past the last stage index, 26, the cell is cleared even though the test filled it by
		// hand.
		StageHandler.stageId = 27;
		loop.gameoverScreenMatrixUI[2, 4] = next;
		loop.InitUIForGamepad();
		Assert.Null(loop.gameoverScreenMatrixUI[2, 4]);
		// stageId is static, so it is set back to NONE.
		StageHandler.stageId = StageHandler.NONE;
	}

	[Fact]
	public void PlayerScreenShowsEachRacersBars()
	{
		// FOX_ROCK, the default racer, shows 3 segments in each of speed, acceleration and grip.
		Assert.Equal(new[] { 3, 3, 3 }, Bars(Game.Started()));

		LoopHandler loop = Game.Build();
		// The racer is chosen between Build and Start because Start paints the bars.
		StageHandler.selectedPlayer = RacerHandler.SHEENA_PUNK;
		Game.Start(loop);
		Assert.Equal(new[] { 2, 3, 4 }, Bars(loop));
	}

	private static int[] Bars(LoopHandler loop)
	{
		SpriteRenderer[][] bars = { loop.buttonPlayerSpeedRenderer, loop.buttonPlayerAccRenderer, loop.buttonPlayerGripRenderer };
		// Counts the active segments in each of the three bar arrays.
		return bars.Select(bar => bar.Count(segment => segment.gameObject.activeSelf)).ToArray();
	}

	[Fact]
	public void WorldScreenCountsTheStarsOfTheSelectedCup()
	{
		LoopHandler loop = Game.Build();
		StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;
		// Only stages 9 and 10 are counted for the Mountain cup, giving 3 + 2 = 5; stage 8 is left
		// out. The total reads 5/27.
		PlayerPrefs.SetInt("stagesStatus-8", 3);
		PlayerPrefs.SetInt("stagesStatus-9", 3);
		PlayerPrefs.SetInt("stagesStatus-10", 2);
		Game.Start(loop);

		Assert.Equal("Mountain Cup", loop.textWorldName.text);
		Assert.Same(loop.worldsSpriteList[1], loop.buttonWorldSelectRenderer.sprite);
		Assert.Equal("5/27", loop.textWorldStarCount.text);
	}

	[Fact]
	public void StageScreenPaintsTheCupsStagesAndClearsTheSelection()
	{
		LoopHandler loop = Game.Build();
		StageHandler.raceCup = StageHandler.CITY_CUP;
		PlayerPrefs.SetInt("stagesStatus-18", 2);
		// The first stage button is put in a non-idle state so Start can be seen resetting it.
		Game.Button(loop.buttonStage01SelectRenderer).Init(1);
		Game.Start(loop);

		Color dim = new Color(0.3f, 0.3f, 0.3f);
		Assert.Same(loop.stageButtonUnlockedSprite, loop.buttonStage01SelectRenderer.sprite);
		// Stage 18 fills the City cup's first button: status 2 lights two stars and dims the
		// third. Stage 19, never saved, shows the locked sprite with all three stars dim.
		Assert.Equal(new[] { Color.white, Color.white, dim }, loop.buttonStage01StarsRenderer.Select(star => star.color));
		Assert.Same(loop.stageButtonLockedSprite, loop.buttonStage02SelectRenderer.sprite);
		Assert.Equal(new[] { dim, dim, dim }, loop.buttonStage02StarsRenderer.Select(star => star.color));
		Assert.Equal(StageHandler.NONE, StageHandler.stageId);
		Assert.False(loop.buttonNext03Renderer.gameObject.activeSelf);
		Assert.Equal(ButtonStandardHandler.IDLE, Game.Button(loop.buttonStage01SelectRenderer).buttonState);
	}
}
