/*
 * Awake prepares this LoopHandler for the first frame, in a fixed order. It caches Transform,
 * Collider2D and script components from renderer fields assigned in the scene. It measures the
 * screen, snaps its aspect ratio to a set of named ratios and works out a uniform UI scale, then
 * detects the platform, a tablet flag and a graphics quality level. On Android it also registers
 * alert, ad, rewarded-video and billing callbacks and starts those services. Only after all cached
 * fields, screen metrics and platform values are set does it call InitUserData,
 * AdjustUIToCurrentScreen, ActivateUI and InitUIForGamepad, place the UI camera at the menu pose
 * and release memory.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

using Prime31;

public partial class LoopHandler : MonoBehaviour
{
	// ===== Class Constructors =====
	public virtual void Awake()
	{
		// Get rendered texture asset components
		eGameTitleTransform = (Transform)eGameTitleRenderer.GetComponent(typeof(Transform));
		
		// Besides the title, only these two buttons have their Transform cached here; GetComponent
		// returns null for a missing component, so only a null renderer field throws at this
		// point.
		buttonRemoveAdsTransform = (Transform)buttonRemoveAdsRenderer.GetComponent(typeof(Transform));
		// Both of these renderer fields must be assigned in the scene, or Awake stops here before
		// any later step runs.
		buttonBuyCoinsTransform = (Transform)buttonBuyCoinsRenderer.GetComponent(typeof(Transform));
		
		// Each Collider2D is read from the same GameObject as its renderer; a GameObject without
		// one leaves its field null rather than failing here.
		buttonStartCollider = (Collider2D)buttonStartRenderer.GetComponent(typeof(Collider2D));
		// From here on each button gets its own Collider2D field, so adding a button means adding
		// a line in this block and a matching one in the script block below.
		buttonMoreGamesCollider = (Collider2D)buttonMoreGamesRenderer.GetComponent(typeof(Collider2D));
		buttonSocialGamingCollider = (Collider2D)buttonSocialGamingRenderer.GetComponent(typeof(Collider2D));
		buttonSettingsCollider = (Collider2D)buttonSettingsRenderer.GetComponent(typeof(Collider2D));
		buttonQuitCollider = (Collider2D)buttonQuitRenderer.GetComponent(typeof(Collider2D));
		buttonClearDataCollider = (Collider2D)buttonClearDataRenderer.GetComponent(typeof(Collider2D));
		buttonHowToOnCollider = (Collider2D)buttonHowToOnRenderer.GetComponent(typeof(Collider2D));
		buttonMusicOnCollider = (Collider2D)buttonMusicOnRenderer.GetComponent(typeof(Collider2D));
		buttonSoundOnCollider = (Collider2D)buttonSoundOnRenderer.GetComponent(typeof(Collider2D));
		buttonBack01Collider = (Collider2D)buttonBack01Renderer.GetComponent(typeof(Collider2D));
		buttonBack02Collider = (Collider2D)buttonBack02Renderer.GetComponent(typeof(Collider2D));
		buttonBack03Collider = (Collider2D)buttonBack03Renderer.GetComponent(typeof(Collider2D));
		buttonBack04Collider = (Collider2D)buttonBack04Renderer.GetComponent(typeof(Collider2D));
		buttonBack05Collider = (Collider2D)buttonBack05Renderer.GetComponent(typeof(Collider2D));
		buttonBack06Collider = (Collider2D)buttonBack06Renderer.GetComponent(typeof(Collider2D));
		buttonBack07Collider = (Collider2D)buttonBack07Renderer.GetComponent(typeof(Collider2D));
		buttonNext01Collider = (Collider2D)buttonNext01Renderer.GetComponent(typeof(Collider2D));
		buttonNext02Collider = (Collider2D)buttonNext02Renderer.GetComponent(typeof(Collider2D));
		buttonNext03Collider = (Collider2D)buttonNext03Renderer.GetComponent(typeof(Collider2D));
		buttonMenu01Collider = (Collider2D)buttonMenu01Renderer.GetComponent(typeof(Collider2D));
		buttonMenu02Collider = (Collider2D)buttonMenu02Renderer.GetComponent(typeof(Collider2D));
		buttonResume01Collider = (Collider2D)buttonResume01Renderer.GetComponent(typeof(Collider2D));
		buttonResume02Collider = (Collider2D)buttonResume02Renderer.GetComponent(typeof(Collider2D));
		buttonResume03Collider = (Collider2D)buttonResume03Renderer.GetComponent(typeof(Collider2D));
		buttonRetryCollider = (Collider2D)buttonRetryRenderer.GetComponent(typeof(Collider2D));
		buttonNextStageCollider = (Collider2D)buttonNextStageRenderer.GetComponent(typeof(Collider2D));
		buttonPauseCollider = (Collider2D)buttonPauseRenderer.GetComponent(typeof(Collider2D));
		buttonRaceCollider = (Collider2D)buttonRaceRenderer.GetComponent(typeof(Collider2D));
		buttonShop01Collider = (Collider2D)buttonShop01Renderer.GetComponent(typeof(Collider2D));
		buttonShop02Collider = (Collider2D)buttonShop02Renderer.GetComponent(typeof(Collider2D));
		// Item, coin, player, world and stage buttons follow the same pattern; the numbered
		// suffixes have to match the renderer fields one to one.
		buttonFreeCoinsCollider = (Collider2D)buttonFreeCoinsRenderer.GetComponent(typeof(Collider2D));
		buttonRemoveAdsCollider = (Collider2D)buttonRemoveAdsRenderer.GetComponent(typeof(Collider2D));
		buttonShareCollider = (Collider2D)buttonShareRenderer.GetComponent(typeof(Collider2D));
		buttonBuyCoinsCollider = (Collider2D)buttonBuyCoinsRenderer.GetComponent(typeof(Collider2D));
		buttonShopExtenderCollider = (Collider2D)buttonShopExtenderRenderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase01Collider = (Collider2D)buttonItemPurchase01Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase02Collider = (Collider2D)buttonItemPurchase02Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase03Collider = (Collider2D)buttonItemPurchase03Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase04Collider = (Collider2D)buttonItemPurchase04Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase05Collider = (Collider2D)buttonItemPurchase05Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase06Collider = (Collider2D)buttonItemPurchase06Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase07Collider = (Collider2D)buttonItemPurchase07Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase08Collider = (Collider2D)buttonItemPurchase08Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase09Collider = (Collider2D)buttonItemPurchase09Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase10Collider = (Collider2D)buttonItemPurchase10Renderer.GetComponent(typeof(Collider2D));
		buttonItemPurchase11Collider = (Collider2D)buttonItemPurchase11Renderer.GetComponent(typeof(Collider2D));
		buttonCoinsPurchase01Collider = (Collider2D)buttonCoinsPurchase01Renderer.GetComponent(typeof(Collider2D));
		buttonCoinsPurchase02Collider = (Collider2D)buttonCoinsPurchase02Renderer.GetComponent(typeof(Collider2D));
		buttonCoinsPurchase03Collider = (Collider2D)buttonCoinsPurchase03Renderer.GetComponent(typeof(Collider2D));
		buttonCoinsPurchase04Collider = (Collider2D)buttonCoinsPurchase04Renderer.GetComponent(typeof(Collider2D));
		buttonCoinsPurchase05Collider = (Collider2D)buttonCoinsPurchase05Renderer.GetComponent(typeof(Collider2D));
		buttonPlayerSelectCollider = (Collider2D)buttonPlayerSelectRenderer.GetComponent(typeof(Collider2D));
		buttonPlayerArrowLeftCollider = (Collider2D)buttonPlayerArrowLeftRenderer.GetComponent(typeof(Collider2D));
		buttonPlayerArrowRightCollider = (Collider2D)buttonPlayerArrowRightRenderer.GetComponent(typeof(Collider2D));
		buttonWorldSelectCollider = (Collider2D)buttonWorldSelectRenderer.GetComponent(typeof(Collider2D));
		buttonWorldArrowLeftCollider = (Collider2D)buttonWorldArrowLeftRenderer.GetComponent(typeof(Collider2D));
		buttonWorldArrowRightCollider = (Collider2D)buttonWorldArrowRightRenderer.GetComponent(typeof(Collider2D));
		buttonStage01SelectCollider = (Collider2D)buttonStage01SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage02SelectCollider = (Collider2D)buttonStage02SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage03SelectCollider = (Collider2D)buttonStage03SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage04SelectCollider = (Collider2D)buttonStage04SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage05SelectCollider = (Collider2D)buttonStage05SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage06SelectCollider = (Collider2D)buttonStage06SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage07SelectCollider = (Collider2D)buttonStage07SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage08SelectCollider = (Collider2D)buttonStage08SelectRenderer.GetComponent(typeof(Collider2D));
		buttonStage09SelectCollider = (Collider2D)buttonStage09SelectRenderer.GetComponent(typeof(Collider2D));
		// The action item button is the only one that gets a collider, a BounceEffect and no
		// ButtonStandardHandler in this method.
		buttonActionItemCollider = (Collider2D)buttonActionItemRenderer.GetComponent(typeof(Collider2D));
		
		// Get rendered texture asset components
		loadingWorldScript = (BounceEffect)eLoadingWorldRenderer.GetComponent(typeof(BounceEffect));
		// Both starsRewardScript and eStarsRewardRenderer must already hold at least three
		// elements; a shorter array throws IndexOutOfRangeException here.
		starsRewardScript[0] = (BounceEffect)eStarsRewardRenderer[0].GetComponent(typeof(BounceEffect));
		starsRewardScript[1] = (BounceEffect)eStarsRewardRenderer[1].GetComponent(typeof(BounceEffect));
		starsRewardScript[2] = (BounceEffect)eStarsRewardRenderer[2].GetComponent(typeof(BounceEffect));
		buttonActionItemScript = (BounceEffect)buttonActionItemRenderer.GetComponent(typeof(BounceEffect));
		// The three stat texts carry a BounceEffect, so they are looked up from their own objects
		// rather than from a renderer.
		textStatTrackTimeScript = (BounceEffect)textStatTrackTime.GetComponent(typeof(BounceEffect));
		textStatStarsCollectedScript = (BounceEffect)textStatStarsCollected.GetComponent(typeof(BounceEffect));
		textStatCoinsCollectedScript = (BounceEffect)textStatCoinsCollected.GetComponent(typeof(BounceEffect));
		
		// The two logo parts each have their own LogoEffectHandler, and both are cached so they
		// can be driven separately.
		logoEffect1Script = (LogoEffectHandler)eLANBEVIALogoRenderer.GetComponent(typeof(LogoEffectHandler));
		logoEffect2Script = (LogoEffectHandler)eLANBEVIANameRenderer.GetComponent(typeof(LogoEffectHandler));
		
		// Each ButtonStandardHandler sits on the same GameObject as the matching renderer.
		buttonStartScript = (ButtonStandardHandler)buttonStartRenderer.GetComponent(typeof(ButtonStandardHandler));
		// Asking the collider instead of the renderer reaches the same GameObject, so the result
		// is the same handler.
		buttonMoreGamesScript = (ButtonStandardHandler)buttonMoreGamesCollider.GetComponent(typeof(ButtonStandardHandler));
		buttonSocialGamingScript = (ButtonStandardHandler)buttonSocialGamingCollider.GetComponent(typeof(ButtonStandardHandler));
		buttonSettingsScript = (ButtonStandardHandler)buttonSettingsCollider.GetComponent(typeof(ButtonStandardHandler));
		buttonQuitScript = (ButtonStandardHandler)buttonQuitRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonClearDataScript = (ButtonStandardHandler)buttonClearDataRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonHowToOnScript = (ButtonStandardHandler)buttonHowToOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMusicOnScript = (ButtonStandardHandler)buttonMusicOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonSoundOnScript = (ButtonStandardHandler)buttonSoundOnRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack01Script	= (ButtonStandardHandler)buttonBack01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack02Script	= (ButtonStandardHandler)buttonBack02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack03Script	= (ButtonStandardHandler)buttonBack03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack04Script	= (ButtonStandardHandler)buttonBack04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack05Script	= (ButtonStandardHandler)buttonBack05Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack06Script	= (ButtonStandardHandler)buttonBack06Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBack07Script	= (ButtonStandardHandler)buttonBack07Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonNext01Script	= (ButtonStandardHandler)buttonNext01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonNext02Script	= (ButtonStandardHandler)buttonNext02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonNext03Script	= (ButtonStandardHandler)buttonNext03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMenu01Script	= (ButtonStandardHandler)buttonMenu01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonMenu02Script	= (ButtonStandardHandler)buttonMenu02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonResume01Script = (ButtonStandardHandler)buttonResume01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonResume02Script = (ButtonStandardHandler)buttonResume02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonResume03Script = (ButtonStandardHandler)buttonResume03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRetryScript = (ButtonStandardHandler)buttonRetryRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonNextStageScript = (ButtonStandardHandler)buttonNextStageRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonPauseScript = (ButtonStandardHandler)buttonPauseRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRaceScript = (ButtonStandardHandler)buttonRaceRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonShop01Script = (ButtonStandardHandler)buttonShop01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonShop02Script = (ButtonStandardHandler)buttonShop02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonFreeCoinsScript = (ButtonStandardHandler)buttonFreeCoinsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonRemoveAdsScript = (ButtonStandardHandler)buttonRemoveAdsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonShareScript = (ButtonStandardHandler)buttonShareRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonBuyCoinsScript = (ButtonStandardHandler)buttonBuyCoinsRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonShopExtenderScript = (ButtonStandardHandler)buttonShopExtenderRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase01Script = (ButtonStandardHandler)buttonItemPurchase01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase02Script = (ButtonStandardHandler)buttonItemPurchase02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase03Script = (ButtonStandardHandler)buttonItemPurchase03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase04Script = (ButtonStandardHandler)buttonItemPurchase04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase05Script = (ButtonStandardHandler)buttonItemPurchase05Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase06Script = (ButtonStandardHandler)buttonItemPurchase06Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase07Script = (ButtonStandardHandler)buttonItemPurchase07Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase08Script = (ButtonStandardHandler)buttonItemPurchase08Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase09Script = (ButtonStandardHandler)buttonItemPurchase09Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase10Script = (ButtonStandardHandler)buttonItemPurchase10Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonItemPurchase11Script = (ButtonStandardHandler)buttonItemPurchase11Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase01Script = (ButtonStandardHandler)buttonCoinsPurchase01Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase02Script = (ButtonStandardHandler)buttonCoinsPurchase02Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase03Script = (ButtonStandardHandler)buttonCoinsPurchase03Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase04Script = (ButtonStandardHandler)buttonCoinsPurchase04Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonCoinsPurchase05Script = (ButtonStandardHandler)buttonCoinsPurchase05Renderer.GetComponent(typeof(ButtonStandardHandler));
		buttonPlayerSelectScript = (ButtonStandardHandler)buttonPlayerSelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonPlayerArrowLeftScript = (ButtonStandardHandler)buttonPlayerArrowLeftRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonPlayerArrowRightScript = (ButtonStandardHandler)buttonPlayerArrowRightRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonWorldSelectScript = (ButtonStandardHandler)buttonWorldSelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonWorldArrowLeftScript = (ButtonStandardHandler)buttonWorldArrowLeftRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonWorldArrowRightScript = (ButtonStandardHandler)buttonWorldArrowRightRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage01SelectScript = (ButtonStandardHandler)buttonStage01SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage02SelectScript = (ButtonStandardHandler)buttonStage02SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage03SelectScript = (ButtonStandardHandler)buttonStage03SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage04SelectScript = (ButtonStandardHandler)buttonStage04SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage05SelectScript = (ButtonStandardHandler)buttonStage05SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage06SelectScript = (ButtonStandardHandler)buttonStage06SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage07SelectScript = (ButtonStandardHandler)buttonStage07SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage08SelectScript = (ButtonStandardHandler)buttonStage08SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		buttonStage09SelectScript = (ButtonStandardHandler)buttonStage09SelectRenderer.GetComponent(typeof(ButtonStandardHandler));
		
		// The SimpleTextHandler scripts are read from the text objects themselves.
		textPauseScript = (SimpleTextHandler)textPause.GetComponent(typeof(SimpleTextHandler));
		textGameOverScript = (SimpleTextHandler)textGameOver.GetComponent(typeof(SimpleTextHandler));
		textMissionsScript = (SimpleTextHandler)textMissions.GetComponent(typeof(SimpleTextHandler));
		textEnemyCountScript = (SimpleTextHandler)textEnemyCount.GetComponent(typeof(SimpleTextHandler));
		textPlaytimeMsgScript = (SimpleTextHandler)textPlaytimeMsg.GetComponent(typeof(SimpleTextHandler));
		textPlaytimeScoreScript = (SimpleTextHandler)textPlaytimeScore.GetComponent(typeof(SimpleTextHandler));
		
		// The enemy score text uses ScoreOnScreenHandler rather than SimpleTextHandler, so its
		// field has that type.
		textEnemyScoreScript = (ScoreOnScreenHandler)textEnemyScore.GetComponent(typeof(ScoreOnScreenHandler));
		
		// The handler's own Transform is needed to find the UI camera child below.
		objectTransform = (Transform)GetComponent(typeof(Transform));
		
		// Get 2D camera components
		cameraUITransform = objectTransform.Find("Camera-UI");
		// Transform.Find returns null when no child has the name "Camera-UI", and this
		// GetComponent call would then throw, so the child must exist under this object.
		cameraUI = (Camera)cameraUITransform.GetComponent(typeof(Camera));
		
		// Get device screen size
		if (Screen.width >= Screen.height)
		{
			// The longer screen side is always stored as xWidth, so the values do not depend on
			// whether the device starts in portrait or landscape.
			xWidth = Screen.width;
			yHeight = Screen.height;
		} 
		else
		{
			// In portrait, for example 1080 by 1920, the sides are swapped so that xWidth is 1920
			// and yHeight is 1080.
			xWidth = Screen.height;
			yHeight = Screen.width;
		} 
		
		// Logs the raw Screen values, before the swap, for device diagnostics.
		print("Screen.width="+Screen.width+", Screen.height="+Screen.height);
		
		// Get device screen aspect ratio
		deviceScreenAR = xWidth / yHeight;
		
		// The measured ratio is replaced by the nearest named constant through ascending
		// thresholds; for example 1.78 (1920 by 1080) passes every test up to 1.785 and becomes
		// the 16:9 constant, 1.33 (1024 by 768) becomes 4:3, and anything above 1.785 falls
		// through to the 9:5 constant.
		if (deviceScreenAR <= 1.415f)
			deviceScreenAR = SCREEN_AR_4_3;
		else if (deviceScreenAR <= 1.55f)
			deviceScreenAR = SCREEN_AR_3_2;
		else if (deviceScreenAR <= 1.63f)
			deviceScreenAR = SCREEN_AR_16_10;
		else if (deviceScreenAR <= 1.68f)
			deviceScreenAR = SCREEN_AR_5_3;
		else if (deviceScreenAR <= 1.735f)
			deviceScreenAR = SCREEN_AR_5_3_B;
		else if (deviceScreenAR <= 1.785f)
			deviceScreenAR = SCREEN_AR_16_9;
		else
			deviceScreenAR = SCREEN_AR_9_5;
			
		// The UI is scaled from a 480 by 320 reference layout; 1920 by 1080 gives 4 and 3.375
		// before the next line.
		scaleFactors = new Vector2(xWidth / 480f, yHeight / 320f);
		// The y factor is overwritten with the x factor, so scaling is uniform and driven only by
		// width; in the example both become 4.
		scaleFactors.y = scaleFactors.x;
		
		// Get game target platform & device type & set screen fullsleep timeout
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			devicePlatform = PLATFORM_IOS;
		else if (Application.platform == RuntimePlatform.Android)
			devicePlatform = PLATFORM_ANDROID;
		else if (Application.platform == RuntimePlatform.WSAPlayerX86)
			devicePlatform = PLATFORM_WINDOWS;
		else if (Application.platform == RuntimePlatform.WSAPlayerX64)
			devicePlatform = PLATFORM_WINDOWS;
		else if (Application.platform == RuntimePlatform.WSAPlayerARM)
			devicePlatform = PLATFORM_WINDOWS;
		else if (Application.isEditor)
			devicePlatform = PLATFORM_EDITOR;
		
		// Only iOS and Android set a sleep timeout here; on other platforms Screen.sleepTimeout is
		// left as it was.
		if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_ANDROID)
			Screen.sleepTimeout = SleepTimeout.SystemSetting; // Follow the system sleep setting
		
		// On iOS, Windows and platforms that match none of the branches above, Awake leaves
		// isTablet and gameGfxQuality unchanged, and devicePlatform keeps whatever value it
		// already had.
		if (devicePlatform == PLATFORM_IOS)
		{      
			
		}
		else if (devicePlatform == PLATFORM_ANDROID)
		{
			// A dpi of zero or less means the device did not report one, so the tablet test falls
			// back to pixel counts.
			if (Screen.dpi <= 0)
			{
				// Without dpi, a screen of at least 1024 by 600 pixels counts as a tablet; 960 by
				// 540 does not.
				if (xWidth >= 1024 && yHeight >= 600)
					isTablet = true;
			}
			else
			{
				// Dividing pixels by dots per inch gives the physical size in inches.
				float physicalSizeX = xWidth / Screen.dpi;
				// The same conversion is applied to the shorter side.
				float physicalSizeY = yHeight / Screen.dpi;
				
				// The screen diagonal follows from the two sides; 1920 by 1200 at 320 dpi gives 6
				// by 3.75 inches and a diagonal of about 7.08.
				double physicalSizeD = Mathf.Sqrt(Mathf.Pow(physicalSizeX, 2) + Mathf.Pow(physicalSizeY, 2));
				
				// A diagonal above 6 inches sets isTablet, so the 7.08-inch example counts as a
				// tablet and a 5.5-inch one does not.
				if (physicalSizeD > 6) // phonblet: ~6", tablet: ~7"
					isTablet = true;
			}
			
			// systemMemorySize is reported in megabytes.
			int systemMemorySizeMB = SystemInfo.systemMemorySize;
			
			// An unknown memory size of zero or less is treated as 1000 MB, which puts a
			// multi-core device in the MID_QUALITY tier.
			if (systemMemorySizeMB <= 0)
				systemMemorySizeMB = 1000;
			
			// Set Quality Setting
			if (SystemInfo.processorCount == 1) // Single-Core Architecture
				gameGfxQuality = LOW_QUALITY;
			else if (SystemInfo.processorCount >= 2 && systemMemorySizeMB < 2800) // Dual-Core & Quad-Core Architecture low memory
				gameGfxQuality = MID_QUALITY;
			else if (SystemInfo.processorCount >= 2 && systemMemorySizeMB < 3200) // Dual-Core & Quad-Core Architecture mid memory
				gameGfxQuality = HIGH_QUALITY;
			else if (SystemInfo.processorCount >= 2) // Dual-Core & Quad-Core Architecture high memory
				gameGfxQuality = BEST_QUALITY;
			
			// A device whose model or name contains this marker is forced to BEST_QUALITY whatever
			// its cores and memory.
			if (SystemInfo.deviceModel.Contains("SHIELD") || SystemInfo.deviceName.Contains("SHIELD"))
				gameGfxQuality = BEST_QUALITY;
	    } 
		else if (devicePlatform == PLATFORM_EDITOR)
			gameGfxQuality = BEST_QUALITY;
		
		// The device model, name and chosen quality are logged for diagnostics.
		print("deviceModel="+SystemInfo.deviceModel);
		print("deviceName="+SystemInfo.deviceName);
		
		// On iOS and Windows this prints the quality value the field held before Awake ran.
		print("Quality Settings="+gameGfxQuality);
		
		// Init Social Gaming
		if (devicePlatform == PLATFORM_ANDROID)
			SocialGaming.InitGameSession(SocialGaming.PLAY_GAMES);
		else if (devicePlatform == PLATFORM_IOS)
			SocialGaming.InitGameSession(SocialGaming.GAME_CENTER);
		else
			SocialGaming.InitGameSession(SocialGaming.NONE);
			
		// Init PRIME31 Plugins
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// The lambda only forwards the tag; since the wrapper is not stored, this subscription
			// cannot be removed later with -=.
			EtceteraAndroidManager.alertButtonClickedEvent += (tag) =>
			{
				AlertButtonClickedEvent(tag);
			};
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
			
		}	
		
		// AdMob Event Listeners
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// The ad event handlers are attached on Android only; the iOS branch registers
			// nothing.
			AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceivedAdEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += (error) =>
			{
				// The failure event is forwarded through a wrapper, and the success event is
				// attached directly as a method group.
				InterstitialFailedToReceiveAdEvent(error);
			};
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
			
		}
		
		// Chartboost Event Listeners
		if (devicePlatform == PLATFORM_ANDROID)
		{
			// The listeners are attached before ChartboostAndroid.init runs, so events raised
			// while it starts up reach these handlers.
			ChartboostAndroidManager.didCacheInterstitialEvent += DidCacheInterstitialEvent;
			ChartboostAndroidManager.didCacheMoreAppsEvent += DidCacheMoreAppsEvent;
			// The failure events pass their single argument through lambdas, like the other
			// failure handlers in this method.
			ChartboostAndroidManager.didFailToCacheInterstitialEvent += (arg1) =>
			{
				DidFailToCacheInterstitialEvent(arg1);
			};
			ChartboostAndroidManager.didFailToCacheMoreAppsEvent += (arg1) =>
			{
				DidFailToCacheMoreAppsEvent(arg1);
			};
			// The rewarded-video completion and load-failure events are attached directly as
			// method groups.
			ChartboostAndroidManager.didCompleteRewardedVideoEvent += DidCompleteRewardedVideoEvent;
			ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += DidFailToLoadRewardedVideoEvent;
			
			// Initalize Chartboost Cache
			ChartboostAndroid.init(CHARTBOOST_APP_ID_ANDROID, CHARTBOOST_APP_SIGN_ANDROID, false);
			
			// Initalize AppBrain Cache
			AppBrainSdk.AppBrain.Init();
			
			// The interstitial is requested only after the ad SDKs above have been initialized on
			// Android.
			PreCacheInterstitialAd();
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
			
		}		
		
		// Google & Apple InAppPurchases Event Listeners
		string[] purchaseIDs = { PURCHASE_ID_01, PURCHASE_ID_02, PURCHASE_ID_03, PURCHASE_ID_04, PURCHASE_ID_05 };
		
		// Billing is set up on Android only; every listener is attached before GoogleIAB.init is
		// called, so events raised during start-up are not missed.
		if (devicePlatform == PLATFORM_ANDROID)
		{
			GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
			GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
			// Purchase failures are forwarded through a lambda, and the other billing events are
			// attached directly.
			GoogleIABManager.purchaseFailedEvent += (arg1) =>
			{
				PurchaseFailedEvent(arg1);
			};
			// Consume success and failure both have handlers, as does the inventory query result.
			GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
			GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
			
			// On iOS and the other platforms no billing service is started in this method.
			GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		}
		else if (devicePlatform == PLATFORM_IOS)
		{
			
		}
		
		// Set game target framerate
	    Application.targetFrameRate = 60;
		
		// Init game user data
		InitUserData();
		
		// Adjust UI to current device resolution
		AdjustUIToCurrentScreen();
		
		// Activate UI elements
		ActivateUI();
		
		// Move camera to start screen position
		cameraUITransform.position = StageHandler.CAM_MENU_POS;
		// The camera is placed at the menu pose only after the UI has been adjusted and activated.
		cameraUITransform.eulerAngles = StageHandler.CAM_MENU_ROT;
		
		// Init Gamepad UI
		InitUIForGamepad();
		
		// StartCoroutine runs CheckGamepadConnection only up to its first yield before returning,
		// so the check below sees only what that first part set, or the value isGamepadConnected
		// already had.
		StartCoroutine(CheckGamepadConnection(5.0f));
		
		// When the flag is true, this line expects GetJoystickNames to hold at least one name,
		// since it reads index 0.
		if (isGamepadConnected)
			print("Gamepad connected: ["+Input.GetJoystickNames()[0]+"]");
		else
			print("Gamepad connected: [NONE]");
		
		// Allocate 4MB for GC
		object[] mem = new object[4096];
		// This allocates 4096 arrays of 1024 bytes each, which comes to 4 MiB of managed memory.
		for (int i = 0; i < mem.Length; i++) mem[i] = new byte[1024];
		// Clearing mem drops the only reference to the arrays, so all 4 MiB is garbage before
		// UnloadUnusedGameAssets is called.
		mem = null;
		
		// Deallocate unused memory
		UnloadUnusedGameAssets();
	}
}
