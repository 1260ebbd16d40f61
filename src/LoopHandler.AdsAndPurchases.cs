/*
 * Resets saved progress while keeping purchases and upgrades, and rescales menu positions to the
 * screen's aspect ratio. It also shows and hides the Android banner, pre-loads and throttles
 * interstitials, and credits coin and content purchases to PlayerPrefs. ClearUserData and the
 * purchase methods share the same PlayerPrefs keys with the rest of the class, and InitUserData
 * reloads state from them.
 */
using Prime31;
using UnityEngine;
using System.Collections;

public partial class LoopHandler : MonoBehaviour
{
	private void ClearUserData() {
		// Read before DeleteAll wipes them, so the first-launch flag and last-day value survive
		// the reset.
		int first_launch = PlayerPrefs.GetInt("first_launch", 1);
		int lastDay = PlayerPrefs.GetInt("lastDay", 0);
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("first_launch", first_launch);
		// need_coins stores the flag as 1 for true and 2 for false.
		if(this.needFetchingCoins) PlayerPrefs.SetInt("need_coins", 1);
		else PlayerPrefs.SetInt("need_coins", 2);
		// Purchases, upgrade levels and mission statuses are rewritten from in-memory fields, so a
		// reset erases only other progress.
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
		if (adsRemoved) PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
		else PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 0);
		if (player02SheenaUnlocked) PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 1);
		else PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 0);
		PlayerPrefs.SetInt("coinsLevel", coinsLevel);
		PlayerPrefs.SetInt("starsLevel", starsLevel);
		PlayerPrefs.SetInt("missleLevel", missleLevel);
		PlayerPrefs.SetInt("multiMissleLevel", multiMissleLevel);
		PlayerPrefs.SetInt("seekerMissleLevel", seekerMissleLevel);
		PlayerPrefs.SetInt("superMissleLevel", superMissleLevel);
		PlayerPrefs.SetInt("invincibilityLevel", invincibilityLevel);
		PlayerPrefs.SetInt("hyperBarrierLevel", hyperBarrierLevel);
		PlayerPrefs.SetInt("highJumpLevel", highJumpLevel);
		PlayerPrefs.SetInt("timeSlowLevel", timeSlowLevel);
		PlayerPrefs.SetInt("magnetLevel", magnetLevel);
		PlayerPrefs.SetInt("lastDay", lastDay);
		for (int i = 0; i < missionsGlobalStatus.Length; i++) PlayerPrefs.SetInt("missionsGlobalStatus-" + i, missionsGlobalStatus[i]);
		// Runs after the surviving keys are restored, so in-memory state is rebuilt from them and
		// from defaults for everything else.
		InitUserData();
		SocialGaming.ClearSocialGamingData();
		if(devicePlatform == PLATFORM_ANDROID) EtceteraAndroid.resetAskForReview();
		// These toggles are on, so their "off" overlays are hidden to match.
		if (enableHowToPlay == SET_TO_ON) buttonHowToOffRenderer.gameObject.SetActive(false);
		if (enableMusic == SET_TO_ON) buttonMusicOffRenderer.gameObject.SetActive(false);
		if (enableSound == SET_TO_ON) buttonSoundOffRenderer.gameObject.SetActive(false);
		if (enableMusic == SET_TO_ON) AudioManager.PlayMusic(AudioManager.MENU_MUSIC);
		if (enableSound == SET_TO_ON) AudioManager.PlaySoundFX(AudioManager.UI_CLEAR_DATA);
		if (StageHandler.debugMode) PlayerPrefs.DeleteAll();
	}
	
	private void AdjustUIToCurrentScreen() {
		Component[] components = null;
        Transform tempTransform = null;
        Transform tempHowToTransform = null;
		Vector3 componentPos;
		// Example for 16:9 with 1920 by 1080: 1.7778 / 1.5 = 1.185, times 1.020 gives about 1.209,
		// so an element at x = 1.0 moves to about 1.209. A 3:2 screen gives exactly 1.0 and
		// nothing moves.
		float screenAR = xWidth / yHeight;
		float screenScaleFactor = screenAR / 1.5f;
		float deviceAdjustmentFactor = 1.0f;

        // Ratios not listed keep the factor at 1.0.
        if(deviceScreenAR == SCREEN_AR_3_2)
            deviceAdjustmentFactor = 1.000f;

        else if(deviceScreenAR == SCREEN_AR_4_3)
            deviceAdjustmentFactor = 0.98f;

        else if(deviceScreenAR == SCREEN_AR_16_10)
            deviceAdjustmentFactor = 1.015f;

        else if(deviceScreenAR == SCREEN_AR_5_3)
            deviceAdjustmentFactor = 1.018f;

        else if(deviceScreenAR == SCREEN_AR_5_3_B)
            deviceAdjustmentFactor = 1.0185f;

        else if(deviceScreenAR == SCREEN_AR_16_9)
            deviceAdjustmentFactor = 1.020f;

        else if(deviceScreenAR == SCREEN_AR_9_5)
            deviceAdjustmentFactor = 1.023f;

        screenScaleFactor *= deviceAdjustmentFactor;

		Component[] scaledComponents = new Component[] {
			buttonBack01Renderer, buttonBack02Renderer, buttonBack03Renderer, buttonBack04Renderer,
			buttonBack05Renderer, buttonBack06Renderer, buttonBack07Renderer,
			buttonNext01Renderer, buttonNext02Renderer, buttonNext03Renderer
		};
		// Positions are multiplied in place, so this method must run only once; a second call
		// would compound the scaling.
		foreach (Component scaledComponent in scaledComponents) {
			tempTransform = scaledComponent.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			componentPos.x = tempTransform.localPosition.x * screenScaleFactor;
			tempTransform.localPosition = componentPos;
		}

		Component[] topButtonComponents = new Component[] { buttonShareRenderer, buttonRemoveAdsRenderer, buttonBuyCoinsRenderer };
		foreach (Component topButtonComponent in topButtonComponents) {
			tempTransform = topButtonComponent.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			// Top buttons are pulled about 3% closer to centre than the other elements.
			componentPos.x = tempTransform.localPosition.x * (screenScaleFactor * 0.97f);
			tempTransform.localPosition = componentPos;
		}

		Component[] otherComponents = new Component[] { textGameVersion, selectedPlayer01UITransform, selectedPlayer02UITransform };
		foreach (Component otherComponent in otherComponents) {
			tempTransform = otherComponent.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			componentPos.x = tempTransform.localPosition.x * screenScaleFactor;
			tempTransform.localPosition = componentPos;
		}

		// On iOS these three buttons are placed at fixed x values instead of being scaled.
		if (devicePlatform == PLATFORM_IOS) {
			tempTransform = buttonMoreGamesRenderer.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			componentPos.x = 0.0f;
			tempTransform.localPosition = componentPos;

			tempTransform = buttonSettingsRenderer.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			componentPos.x = 0.14f;
			tempTransform.localPosition = componentPos;

			tempTransform = buttonSocialGamingRenderer.GetComponent(typeof(Transform)) as Transform;
			componentPos = tempTransform.localPosition;
			componentPos.x = -0.14f;
			tempTransform.localPosition = componentPos;
		}

		tempHowToTransform = null;
		// The true argument includes inactive children, so hidden screens are also rescaled.
		components = playScreenTransform.GetComponentsInChildren(typeof(Transform), true);
		foreach (Component childComponent in components) {
            tempTransform = (Transform)childComponent;
            if (tempTransform.gameObject.name == "How_To_Play_UI")
            {
                tempHowToTransform = tempTransform;
            }
            // Skips the play screen itself and the how-to-play node and its descendants; this
            // works because the node is reached before its children in the returned order, so
            // tempHowToTransform is already set when they are checked.
            if (tempTransform != playScreenTransform && (tempHowToTransform == null || (tempTransform != tempHowToTransform && !tempTransform.IsChildOf(tempHowToTransform))))
            {
                componentPos = tempTransform.localPosition;
                componentPos.x = tempTransform.localPosition.x * screenScaleFactor;
                tempTransform.localPosition = componentPos;
            }
        }
        // Taken after the adjustments, so later size effects can return to these scales.
        defaultTitleScale = eGameTitleTransform.localScale;
		defaultRemoveAdsButtonScale = buttonRemoveAdsRenderer.transform.localScale;
		defaultBuyCoinsButtonScale = buttonBuyCoinsRenderer.transform.localScale;
	}
	
	private IEnumerator ShowBannerAd(bool show, float waitTime) {
		if (waitTime > 0) {
			// The loop state is saved so that, if it changes during the wait, the show or hide is
			// dropped.
			int currentMainState = loopMainState;
			yield return new WaitForSeconds(waitTime);
			if (currentMainState != loopMainState) yield break;
		}
		if (!show) {
			// Hiding only applies on Android, and only once a banner exists.
			if (devicePlatform == PLATFORM_ANDROID && isBannerCreated) AdMobAndroid.hideBanner(true);
			yield break;
		}
		if (Application.internetReachability == NetworkReachability.NotReachable) yield break;
		if (devicePlatform == PLATFORM_ANDROID) {
			// The banner is created once, sized for phone or tablet; later show requests only
			// unhide it.
			if (!isBannerCreated) {
				isBannerCreated = true;
				if (!isTablet) AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter); else AdMobAndroid.createBanner(ADMOB_BANNER_ID_ANDROID, AdMobAndroidAd.tablet728x90, AdMobAdPlacement.BottomCenter);
			} else if (isBannerCreated) AdMobAndroid.hideBanner(false);
		}
	}
	
	private void PreCacheInterstitialAd() {
		if (Application.internetReachability == NetworkReachability.NotReachable) return;
		// Each request is made only when nothing is already loaded, so repeated calls do not queue
		// extra loads.
		if (!AdMobAndroid.isInterstitalReady()) AdMobAndroid.requestInterstital(ADMOB_INTERSTITIAL_ID_ANDROID);
		if (!ChartboostAndroid.hasCachedInterstitial("Default")) ChartboostAndroid.cacheInterstitial("Default");
	}
	
	private void ShowAnInterstitialAd() {
		// interstitialTimer is reset only when an ad is shown, so at most one ad appears per
		// INTERSTITIAL_TTL period.
		if (Application.internetReachability != NetworkReachability.NotReachable && interstitialTimer >= INTERSTITIAL_TTL) {
			AndroidJavaClass gameMenuSDK = new AndroidJavaClass("com.gamemenu.engine.SDK");
			gameMenuSDK.CallStatic("onShowInteristitial", new object[0]);
			// Releases the Java class reference made for this single call.
			gameMenuSDK.Dispose();
			interstitialTimer = 0.0f;
		}
	}
	
	private void AntiPiracyCheck() {
	}
	
	private void CompletePurchase(string productId) {
        // The balance is reloaded from PlayerPrefs before the credit is added. Example: with 1000
        // stored, PURCHASE_ID_02 leaves 16000 available and adds 15000 to the purchased total.
        availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
        if(productId == PURCHASE_ID_01) {
            availableCoins += 5000;
            purchasedCoinsAmount += 5000;
        }
        else if(productId == PURCHASE_ID_02) {
            availableCoins += 15000;
            purchasedCoinsAmount += 15000;
        }
        else if(productId == PURCHASE_ID_03) {
            availableCoins += 50000;
            purchasedCoinsAmount += 50000;
        }
        else if(productId == PURCHASE_ID_04) {
            availableCoins += 100000;
            purchasedCoinsAmount += 100000;
        }
        else if(productId == PURCHASE_ID_05) {
            availableCoins += 250000;
            purchasedCoinsAmount += 250000;
        }
        // An unknown product id adds nothing, but the current values are still saved.
        PlayerPrefs.SetInt("availableCoins", availableCoins);
        PlayerPrefs.SetInt("purchasedCoinsAmount", purchasedCoinsAmount);
        // Saved at once so a credited purchase is not lost if the app exits.
        PlayerPrefs.Save();
    }
	
	private void RemoveAds() {
		adsRemoved = true;
		PlayerPrefs.SetInt("rocketracer_content_1_no.ads", 1);
		PlayerPrefs.Save();
		// A zero wait skips the loop-state check, so the banner is hidden right away.
		StartCoroutine(ShowBannerAd(false, 0f));
		buttonRemoveAdsRenderer.gameObject.SetActive(false);
		// Runs after the remove-ads button is deactivated.
		InitUIForGamepad();
	}
	
	private void UnlockRacer(int racerId) {
        // Only this racer id is handled; any other id is ignored.
        if(racerId == RacerHandler.SHEENA_PUNK) {
            player02SheenaUnlocked = true;
            PlayerPrefs.SetInt("rocketracer_content_2_unlock.racer.sheena", 1);
            PlayerPrefs.Save();
        }
    }

}
