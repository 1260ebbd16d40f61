/*
 * Declares LoopHandler's shared state and the first steps of its setup. Constants name platforms,
 * screen aspect ratios, quality levels, loop states, shop requests with their costs, and store and
 * ad ids. Public fields are filled from the scene, while the NonSerialized ones are left for code
 * to assign. InitUserData copies saved progress and settings from PlayerPrefs into the user-data
 * fields. ActivateUI reads those fields to show or hide buttons, calls the menu and UI update
 * methods and, unless ads are removed, starts the banner coroutine; run before InitUserData, it
 * would see only zero values. UpdateShopUI, called from ActivateUI, dims each upgrade button that
 * has reached the top level.
 */
using System;
using UnityEngine;

public partial class LoopHandler : MonoBehaviour
{
	// Device
	public const int PLATFORM_IOS = 1;
	/// <summary>
	/// Platform ids run from 1 to 4 and none of them is 0, so a zero value matches no platform.
	/// </summary>
	public const int PLATFORM_ANDROID = 2;
	public const int PLATFORM_WINDOWS = 3;
	public const int PLATFORM_EDITOR = 4;
	/// <summary>
	/// Aspect ratios are width over height: 4/3 ≈ 1.333, 3/2 = 1.5, 16/10 = 1.6, 5/3 ≈ 1.667, 16/9
	/// ≈ 1.778 and 9/5 = 1.8; the default 1920 by 1080 screen also gives 1.778.
	/// </summary>
	public const float SCREEN_AR_4_3 = 4f / 3f;
	public const float SCREEN_AR_3_2 = 3f / 2f;
	public const float SCREEN_AR_16_10 = 16f / 10f;
	public const float SCREEN_AR_5_3 = 5f / 3f;
	/// <summary>
	/// 1024/600 ≈ 1.707 lies between 5/3 and 16/9, so this ratio stays separate from SCREEN_AR_5_3.
	/// </summary>
	public const float SCREEN_AR_5_3_B = 1024f / 600f;
	public const float SCREEN_AR_16_9 = 16f / 9f;
	public const float SCREEN_AR_9_5 = 9f / 5f;
	public const int LOW_QUALITY = 0;
	public const int MID_QUALITY = 1;
	public const int HIGH_QUALITY = 2;
	public const int BEST_QUALITY = 3;
	
	// Loop states
	public const int SPLASH_STATE = 0;
	public const int MAIN_STATE = 1;
	public const int PLAY_STATE = 2;
	public const int SHOP_COINS_STATE = 3;
	/// <summary>
	/// UPDATE_STATE and EXIT_STATE reuse 1 and 2, the values of MAIN_STATE and PLAY_STATE, so a
	/// stored 1 or 2 has no meaning until you know which field holds it.
	/// </summary>
	public const int UPDATE_STATE = 1;
	public const int EXIT_STATE = 2;
	/// <summary>
	/// StageHandler.NONE is -1, so this NONE is also -1 and both classes share the value.
	/// </summary>
	public const int NONE = StageHandler.NONE;
	/// <summary>
	/// ActivateUI tests each setting with != SET_TO_ON, so any stored value other than 1 counts as
	/// off, whether it is 0 or -1.
	/// </summary>
	public const int SET_TO_ON = 1;
	
	// Shop
	public const int MAX_POW_LEVEL = 6;
	/// <summary>
	/// Request ids 0 to 10 follow the same order as the item buttons 01 to 11 and the levels in
	/// UpdateShopUI, so id i matches index i there. Ids 11 and 12 have no level.
	/// </summary>
	public const int COINS_LVL_UP_REQUEST = 0;
	public const int STARS_FREQ_UP_REQUEST = 1;
	public const int MISSLE_GREEN_UP_REQUEST = 2;
	public const int MULTIMISSLE_RED_UP_REQUEST = 3;
	public const int SEEKERMISSLE_YELLOW_UP_REQUEST = 4;
	public const int SUPERMISSLE_PURPLE_UP_REQUEST = 5;
	public const int INVINCIBILITY_UP_REQUEST = 6;
	public const int HYPERBARRIER_UP_REQUEST = 7;
	public const int HIGHJUMP_UP_REQUEST = 8;
	public const int TIMESLOW_UP_REQUEST = 9;
	public const int MAGNET_UP_REQUEST = 10;
	public const int REMOVE_ADS_REQUEST = 11;
	public const int UNLOCK_PLAYER_02_SHEENA_REQUEST = 12;
	/// <summary>
	/// Each cost goes with the request of the same name. At 50000, removing ads costs as much as 50
	/// coin-level upgrades at 1000.
	/// </summary>
	public const int COINS_LVL_UP_COST = 1000;
	public const int STARS_FREQ_UP_COST = 1000;
	public const int MISSLE_GREEN_UP_COST = 750;
	public const int MULTIMISSLE_RED_UP_COST = 1000;
	public const int SEEKERMISSLE_YELLOW_UP_COST = 1250;
	public const int SUPERMISSLE_PURPLE_UP_COST = 1500;
	public const int INVINCIBILITY_UP_COST = 1000;
	public const int HYPERBARRIER_UP_COST = 1000;
	public const int HIGHJUMP_UP_COST = 750;
	public const int TIMESLOW_UP_COST = 1000;
	public const int MAGNET_UP_COST = 1000;
	public const int REMOVE_ADS_COST = 50000;
	public const int UNLOCK_PLAYER_02_SHEENA_COST = 25000;
	
	// Store products and ad accounts
	public const string PURCHASE_ID_01 = "coins.pack.01";
	public const string PURCHASE_ID_02 = "coins.pack.02";
	public const string PURCHASE_ID_03 = "coins.pack.03";
	public const string PURCHASE_ID_04 = "coins.pack.04";
	public const string PURCHASE_ID_05 = "coins.pack.05";
	public const string CHARTBOOST_APP_ID_ANDROID = "YOUR_CHARTBOOST_APP_ID";
	public const string CHARTBOOST_APP_SIGN_ANDROID = "YOUR_CHARTBOOST_APP_SIGNATURE";
	public const string ADMOB_BANNER_ID_ANDROID = "YOUR_ADMOB_BANNER_ID";
	public const string ADMOB_INTERSTITIAL_ID_ANDROID = "YOUR_ADMOB_INTERSTITIAL_ID";
	public const float INTERSTITIAL_TTL = 60f;
	
	// Scene
	public SpriteRenderer eGameTitleRenderer, buttonRemoveAdsRenderer, buttonBuyCoinsRenderer, buttonStartRenderer,
		buttonMoreGamesRenderer, buttonSocialGamingRenderer, buttonSettingsRenderer, buttonQuitRenderer,
		buttonClearDataRenderer, buttonHowToOnRenderer, buttonMusicOnRenderer, buttonSoundOnRenderer, buttonBack01Renderer,
		buttonBack02Renderer, buttonBack03Renderer, buttonBack04Renderer, buttonBack05Renderer, buttonBack06Renderer,
		buttonBack07Renderer, buttonNext01Renderer, buttonNext02Renderer, buttonNext03Renderer, buttonMenu01Renderer,
		buttonMenu02Renderer, buttonResume01Renderer, buttonResume02Renderer, buttonResume03Renderer, buttonRetryRenderer,
		buttonNextStageRenderer, buttonPauseRenderer, buttonRaceRenderer, buttonShop01Renderer, buttonShop02Renderer,
		buttonFreeCoinsRenderer, buttonShareRenderer, buttonShopExtenderRenderer, buttonItemPurchase01Renderer,
		buttonItemPurchase02Renderer, buttonItemPurchase03Renderer, buttonItemPurchase04Renderer,
		buttonItemPurchase05Renderer, buttonItemPurchase06Renderer, buttonItemPurchase07Renderer,
		buttonItemPurchase08Renderer, buttonItemPurchase09Renderer, buttonItemPurchase10Renderer,
		buttonItemPurchase11Renderer, buttonCoinsPurchase01Renderer, buttonCoinsPurchase02Renderer,
		buttonCoinsPurchase03Renderer, buttonCoinsPurchase04Renderer, buttonCoinsPurchase05Renderer,
		buttonPlayerSelectRenderer, buttonPlayerArrowLeftRenderer, buttonPlayerArrowRightRenderer, buttonWorldSelectRenderer,
		buttonWorldArrowLeftRenderer, buttonWorldArrowRightRenderer, buttonStage01SelectRenderer,
		buttonStage02SelectRenderer, buttonStage03SelectRenderer, buttonStage04SelectRenderer, buttonStage05SelectRenderer,
		buttonStage06SelectRenderer, buttonStage07SelectRenderer, buttonStage08SelectRenderer, buttonStage09SelectRenderer,
		buttonActionItemRenderer, eLoadingWorldRenderer, eLANBEVIALogoRenderer, eLANBEVIANameRenderer,
		buttonHowToOffRenderer, buttonMusicOffRenderer, buttonSoundOffRenderer, eAccelerateRenderer;
	/// <summary>
	/// The scene sets the lengths of these arrays; no code here sizes them.
	/// </summary>
	public SpriteRenderer[] eStarsRewardRenderer, buttonPlayerSpeedRenderer, buttonPlayerAccRenderer, buttonPlayerGripRenderer;
	/// <summary>
	/// One row of star renderers for each stage select button, 01 to 09.
	/// </summary>
	public SpriteRenderer[] buttonStage01StarsRenderer, buttonStage02StarsRenderer, buttonStage03StarsRenderer,
		buttonStage04StarsRenderer, buttonStage05StarsRenderer, buttonStage06StarsRenderer, buttonStage07StarsRenderer,
		buttonStage08StarsRenderer, buttonStage09StarsRenderer;
	public TextMesh textWorldName, textWorldStarCount, textGameVersion, textGamePadConnected, textStatTrackTime,
		textStatStarsCollected, textStatCoinsCollected, textPause, textGameOver, textMissions, textEnemyCount,
		textPlaytimeMsg, textPlaytimeScore, textEnemyScore;
	public Transform selectorUITransform, selectedPlayer01UITransform, selectedPlayer02UITransform, playScreenTransform;
	public Sprite gplaySignInSprite, gameCenterSprite, stageButtonLockedSprite, stageButtonUnlockedSprite;
	public Sprite[] worldsSpriteList;
	public HowToManager howToManagerScript;
	public ScreenTransition shopItemsScreenTransitionScript;
	
	// Set by Awake
	[NonSerialized] public Transform eGameTitleTransform, buttonRemoveAdsTransform, buttonBuyCoinsTransform, objectTransform, cameraUITransform;
	[NonSerialized] public Camera cameraUI;
	/// <summary>
	/// NonSerialized keeps these fields out of what Unity saves with the scene. They stay null, or
	/// hold what their initializer sets, until code assigns them.
	/// </summary>
	[NonSerialized] public Collider2D buttonStartCollider, buttonMoreGamesCollider, buttonSocialGamingCollider,
		buttonSettingsCollider, buttonQuitCollider, buttonClearDataCollider, buttonHowToOnCollider, buttonMusicOnCollider,
		buttonSoundOnCollider, buttonBack01Collider, buttonBack02Collider, buttonBack03Collider, buttonBack04Collider,
		buttonBack05Collider, buttonBack06Collider, buttonBack07Collider, buttonNext01Collider, buttonNext02Collider,
		buttonNext03Collider, buttonMenu01Collider, buttonMenu02Collider, buttonResume01Collider, buttonResume02Collider,
		buttonResume03Collider, buttonRetryCollider, buttonNextStageCollider, buttonPauseCollider, buttonRaceCollider,
		buttonShop01Collider, buttonShop02Collider, buttonFreeCoinsCollider, buttonRemoveAdsCollider, buttonShareCollider,
		buttonBuyCoinsCollider, buttonShopExtenderCollider, buttonItemPurchase01Collider, buttonItemPurchase02Collider,
		buttonItemPurchase03Collider, buttonItemPurchase04Collider, buttonItemPurchase05Collider,
		buttonItemPurchase06Collider, buttonItemPurchase07Collider, buttonItemPurchase08Collider,
		buttonItemPurchase09Collider, buttonItemPurchase10Collider, buttonItemPurchase11Collider,
		buttonCoinsPurchase01Collider, buttonCoinsPurchase02Collider, buttonCoinsPurchase03Collider,
		buttonCoinsPurchase04Collider, buttonCoinsPurchase05Collider, buttonPlayerSelectCollider,
		buttonPlayerArrowLeftCollider, buttonPlayerArrowRightCollider, buttonWorldSelectCollider,
		buttonWorldArrowLeftCollider, buttonWorldArrowRightCollider, buttonStage01SelectCollider,
		buttonStage02SelectCollider, buttonStage03SelectCollider, buttonStage04SelectCollider, buttonStage05SelectCollider,
		buttonStage06SelectCollider, buttonStage07SelectCollider, buttonStage08SelectCollider, buttonStage09SelectCollider,
		buttonActionItemCollider;
	[NonSerialized] public ButtonStandardHandler buttonStartScript, buttonMoreGamesScript, buttonSocialGamingScript,
		buttonSettingsScript, buttonQuitScript, buttonClearDataScript, buttonHowToOnScript, buttonMusicOnScript,
		buttonSoundOnScript, buttonBack01Script, buttonBack02Script, buttonBack03Script, buttonBack04Script,
		buttonBack05Script, buttonBack06Script, buttonBack07Script, buttonNext01Script, buttonNext02Script,
		buttonNext03Script, buttonMenu01Script, buttonMenu02Script, buttonResume01Script, buttonResume02Script,
		buttonResume03Script, buttonRetryScript, buttonNextStageScript, buttonPauseScript, buttonRaceScript,
		buttonShop01Script, buttonShop02Script, buttonFreeCoinsScript, buttonRemoveAdsScript, buttonShareScript,
		buttonBuyCoinsScript, buttonShopExtenderScript, buttonItemPurchase01Script, buttonItemPurchase02Script,
		buttonItemPurchase03Script, buttonItemPurchase04Script, buttonItemPurchase05Script, buttonItemPurchase06Script,
		buttonItemPurchase07Script, buttonItemPurchase08Script, buttonItemPurchase09Script, buttonItemPurchase10Script,
		buttonItemPurchase11Script, buttonCoinsPurchase01Script, buttonCoinsPurchase02Script, buttonCoinsPurchase03Script,
		buttonCoinsPurchase04Script, buttonCoinsPurchase05Script, buttonPlayerSelectScript, buttonPlayerArrowLeftScript,
		buttonPlayerArrowRightScript, buttonWorldSelectScript, buttonWorldArrowLeftScript, buttonWorldArrowRightScript,
		buttonStage01SelectScript, buttonStage02SelectScript, buttonStage03SelectScript, buttonStage04SelectScript,
		buttonStage05SelectScript, buttonStage06SelectScript, buttonStage07SelectScript, buttonStage08SelectScript,
		buttonStage09SelectScript;
	[NonSerialized] public BounceEffect loadingWorldScript, buttonActionItemScript, textStatTrackTimeScript, textStatStarsCollectedScript, textStatCoinsCollectedScript;
	/// <summary>
	/// Gets three slots when the object is built. The length of eStarsRewardRenderer, by contrast,
	/// comes from the scene.
	/// </summary>
	[NonSerialized] public BounceEffect[] starsRewardScript = new BounceEffect[3];
	[NonSerialized] public LogoEffectHandler logoEffect1Script, logoEffect2Script;
	[NonSerialized] public SimpleTextHandler textPauseScript, textGameOverScript, textMissionsScript, textEnemyCountScript,
		textPlaytimeMsgScript, textPlaytimeScoreScript;
	[NonSerialized] public ScoreOnScreenHandler textEnemyScoreScript;
	
	// Device
	public float xWidth, yHeight, deviceScreenAR;
	public Vector2 scaleFactors;
	public int devicePlatform, gameGfxQuality;
	public bool isTablet;
	
	// Gamepad grids, by column and row
	public ButtonStandardHandler[,] gameHubScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] gameoverScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] mainScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] pauseScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] playScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] playerSelectScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] settingsScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] shopCoinsScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] shopItems01ScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] shopItems02ScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] stageSelectScreenMatrixUI = new ButtonStandardHandler[5, 9];
	public ButtonStandardHandler[,] worldSelectScreenMatrixUI = new ButtonStandardHandler[5, 9];
	
	// User data
	public int availableCoins, purchasedCoinsAmount;
	public int coinsLevel, starsLevel, missleLevel, multiMissleLevel, seekerMissleLevel, superMissleLevel,
		invincibilityLevel, hyperBarrierLevel, highJumpLevel, timeSlowLevel, magnetLevel;
	public bool adsRemoved, player02SheenaUnlocked, needFetchingCoins;
	/// <summary>
	/// Each array has 27 entries, read one per index from the keys stagesStatus-0 to
	/// stagesStatus-26 and missionsGlobalStatus-0 to missionsGlobalStatus-26.
	/// </summary>
	public int[] stagesStatus = new int[27];
	public int[] missionsGlobalStatus = new int[27];
	/// <summary>
	/// These are ints rather than bools, and each is compared with SET_TO_ON.
	/// </summary>
	public int enableHowToPlay, enableMusic, enableSound;
	
	// Loop
	public int loopMainState = SPLASH_STATE, loopSubState, loopNewState;
	public bool needGameOverState, needGamePauseState, gameInPause, isBannerCreated, isInAppBillingSupported;
	public bool isGamepadConnected, requestMoreGames, requestVideo;
	public float timer1, interstitialTimer;
	public Vector3 defaultTitleScale, defaultRemoveAdsButtonScale, defaultBuyCoinsButtonScale;
	
	// Loads the user data kept in PlayerPrefs; a first launch starts at level 1 with the first stage open.
	private void InitUserData() {
		// need_coins defaults to 1, so a first launch sets needFetchingCoins to true. Only a
		// stored 1 gives true.
		needFetchingCoins = PlayerPrefs.GetInt("need_coins", 1) == 1;
		availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
		purchasedCoinsAmount = PlayerPrefs.GetInt("purchasedCoinsAmount", 0);
		// These two flags are true only when the stored value is 1. A missing key gives 0, so on a
		// first launch adsRemoved and player02SheenaUnlocked are both false.
		adsRemoved = PlayerPrefs.GetInt("rocketracer_content_1_no.ads", 0) == 1;
		player02SheenaUnlocked = PlayerPrefs.GetInt("rocketracer_content_2_unlock.racer.sheena", 0) == 1;
		coinsLevel = PlayerPrefs.GetInt("coinsLevel", 1);
		starsLevel = PlayerPrefs.GetInt("starsLevel", 1);
		missleLevel = PlayerPrefs.GetInt("missleLevel", 1);
		multiMissleLevel = PlayerPrefs.GetInt("multiMissleLevel", 1);
		seekerMissleLevel = PlayerPrefs.GetInt("seekerMissleLevel", 1);
		superMissleLevel = PlayerPrefs.GetInt("superMissleLevel", 1);
		invincibilityLevel = PlayerPrefs.GetInt("invincibilityLevel", 1);
		hyperBarrierLevel = PlayerPrefs.GetInt("hyperBarrierLevel", 1);
		highJumpLevel = PlayerPrefs.GetInt("highJumpLevel", 1);
		timeSlowLevel = PlayerPrefs.GetInt("timeSlowLevel", 1);
		magnetLevel = PlayerPrefs.GetInt("magnetLevel", 1);
		// The default is 0 for index 0 and -1 for every other index, so with no saved data
		// stagesStatus-0 reads 0 and stagesStatus-5 reads -1. A saved value always takes the place
		// of the default.
		for (int i = 0; i < stagesStatus.Length; i++) stagesStatus[i] = PlayerPrefs.GetInt("stagesStatus-" + i, i == 0 ? 0 : -1);
		for (int i = 0; i < missionsGlobalStatus.Length; i++) missionsGlobalStatus[i] = PlayerPrefs.GetInt("missionsGlobalStatus-" + i, 0);
		// The three settings default to SET_TO_ON, so on a first launch how-to-play, music and
		// sound are all on.
		enableHowToPlay = PlayerPrefs.GetInt("enableHowToPlay", SET_TO_ON);
		enableMusic = PlayerPrefs.GetInt("enableMusic", SET_TO_ON);
		enableSound = PlayerPrefs.GetInt("enableSound", SET_TO_ON);
	}
	
	// Shows the UI elements that the user data and the gamepad call for, then brings the menu up to date.
	private void ActivateUI() {
		// Each off button shows when its setting is anything but SET_TO_ON; for example,
		// enableMusic of 0 shows buttonMusicOffRenderer. If InitUserData has not run, all three
		// fields are still 0 and all three off buttons show.
		buttonHowToOffRenderer.gameObject.SetActive(enableHowToPlay != SET_TO_ON);
		buttonMusicOffRenderer.gameObject.SetActive(enableMusic != SET_TO_ON);
		buttonSoundOffRenderer.gameObject.SetActive(enableSound != SET_TO_ON);
		// The remove-ads button stays visible until adsRemoved is true.
		buttonRemoveAdsRenderer.gameObject.SetActive(!adsRemoved);
		// The selector and the gamepad text are hidden here no matter what isGamepadConnected
		// holds, because this method does not read it.
		selectorUITransform.gameObject.SetActive(false);
		textGamePadConnected.gameObject.SetActive(false);
		eAccelerateRenderer.gameObject.SetActive(true);
		LoadMenuAssets();
		UpdatePlayerUI();
		UpdateWorldUI();
		UpdateStageUI();
		// UpdateShopUI reads the upgrade levels, so its dimming reflects saved progress only after
		// InitUserData has loaded them.
		UpdateShopUI();
		// With ads removed, no banner coroutine starts. Otherwise StartCoroutine runs the
		// coroutine at once up to its first yield, as Unity does.
		if (!adsRemoved) StartCoroutine(ShowBannerAd(true, 0f));
	}
	
	// Paints the upgrade buttons: one at its top level is dimmed.
	private void UpdateShopUI() {
		// The two arrays pair up by index, so button i is painted from level i. The loop runs to
		// itemButtons.Length, so a button added here without a level at the same place in
		// itemLevels throws IndexOutOfRangeException.
		SpriteRenderer[] itemButtons = {
			buttonItemPurchase01Renderer, buttonItemPurchase02Renderer, buttonItemPurchase03Renderer, buttonItemPurchase04Renderer,
			buttonItemPurchase05Renderer, buttonItemPurchase06Renderer, buttonItemPurchase07Renderer, buttonItemPurchase08Renderer,
			buttonItemPurchase09Renderer, buttonItemPurchase10Renderer, buttonItemPurchase11Renderer
		};
		// The levels are copied into this array when the method runs, so a later change to a level
		// field shows only after another call.
		int[] itemLevels = {
			coinsLevel, starsLevel, missleLevel, multiMissleLevel, seekerMissleLevel, superMissleLevel,
			invincibilityLevel, hyperBarrierLevel, highJumpLevel, timeSlowLevel, magnetLevel
		};
		// With magnetLevel at 6 or 7, button 11 turns grey at 0.3 with alpha 1. At 5 it is painted
		// white again, so a level lowered later also undims the button on the next call.
		for (int i = 0; i < itemButtons.Length; i++)
			itemButtons[i].color = itemLevels[i] >= MAX_POW_LEVEL ? new Color(0.3f, 0.3f, 0.3f) : Color.white;
	}
}
