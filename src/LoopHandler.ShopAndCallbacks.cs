/*
 * Handles shop upgrade purchases and the game's responses to billing, ad, dialog and gamepad
 * events. UnlockItem raises one of eleven upgrade levels by one, charging the coin cost when
 * asked. It can also remove ads or unlock a racer, saves everything through PlayerPrefs and, on
 * Android, shows a level-up alert. The alert-button handler sends dialog choices back into
 * UnlockItem or into a screen transition. Billing handlers query and consume the five product IDs
 * and pass the product id to CompletePurchase once consumption succeeds, and a polling coroutine
 * swaps the gamepad UI when a controller appears or disappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public partial class LoopHandler : MonoBehaviour
{
	/// <summary>
	/// Only the first branch whose id matches, and whose level is still below MAX_POW_LEVEL, runs.
	/// An id that is unknown or already at the maximum changes nothing, but the coin balance is
	/// still saved at the end. The charge is the item cost times the level before the increment:
	/// going from level 3 to 4 with COINS_LVL_UP_COST at 100 costs 300. Passing spendCoins as false
	/// grants the upgrade without deducting coins.
	/// </summary>
	public virtual void UnlockItem(int itemId, bool spendCoins)
	{	
		string levelUpMssg = "";
		
		// Message labels are one below the stored level, so stored level 2 is announced as Level
		// 1. Only stored levels 2 to 6 have text; any other new level leaves the message empty,
		// and no alert is shown.
		if (itemId == COINS_LVL_UP_REQUEST && coinsLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=COINS_LVL_UP_COST*coinsLevel;
			coinsLevel+=1;
			// The new level is saved under its own key at once, separately from the coin balance,
			// which is written only at the end of the method.
			PlayerPrefs.SetInt("coinsLevel", coinsLevel);
			PlayerPrefs.Save();
			// UpdateShopUI runs after both the deduction and the increment, so it sees the new
			// balance and the new level together.
			UpdateShopUI();
			if(coinsLevel==2) levelUpMssg="Level 1:\nRed coins unlocked!\nRed coin: +2 coins";
			else if(coinsLevel==3) levelUpMssg="Level 2:\nGreen coins unlocked!\nGreen coin: +3 coins";
			else if(coinsLevel==4) levelUpMssg="Level 3:\nBlue coins unlocked!\nBlue coin: +4 coins";
			else if(coinsLevel==5) levelUpMssg="Level 4:\nPurple coins unlocked!\nPurple coin: +5 coins";
			else if(coinsLevel==6) levelUpMssg="Level 5:\nSpecial coins rate increased!!";
		}
		else if (itemId == STARS_FREQ_UP_REQUEST && starsLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=STARS_FREQ_UP_COST*starsLevel;
			starsLevel+=1;
			PlayerPrefs.SetInt("starsLevel", starsLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(starsLevel==2) levelUpMssg="Level 1:\nStars rate incresed!\nStar: +50 coins";
			else if(starsLevel==3) levelUpMssg="Level 2:\nStars rate incresed!\nStar: +50 coins";
			else if(starsLevel==4) levelUpMssg="Level 3:\nStars rate incresed!\nStar: +50 coins";
			else if(starsLevel==5) levelUpMssg="Level 4:\nStars rate incresed!\nStar: +50 coins";
			else if(starsLevel==6) levelUpMssg="Level 5:\nStars rate incresed!\nStar: +50 coins";
		}
		else if (itemId == MISSLE_GREEN_UP_REQUEST && missleLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=MISSLE_GREEN_UP_COST*missleLevel;
			missleLevel+=1;
			PlayerPrefs.SetInt("missleLevel", missleLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(missleLevel==2) levelUpMssg="Level 1:\nOpponents stunned for 1.5 sec";
			else if(missleLevel==3) levelUpMssg="Level 2:\nOpponents stunned for 2.0 sec";
			else if(missleLevel==4) levelUpMssg="Level 3:\nOpponents stunned for 2.5 sec";
			else if(missleLevel==5) levelUpMssg="Level 4:\nOpponents stunned for 3.0 sec";
			else if(missleLevel==6) levelUpMssg="Level 5:\nOpponents stunned for 3.5 sec";
		}
		else if (itemId == MULTIMISSLE_RED_UP_REQUEST && multiMissleLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=MULTIMISSLE_RED_UP_COST*multiMissleLevel;
			multiMissleLevel+=1;
			PlayerPrefs.SetInt("multiMissleLevel", multiMissleLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(multiMissleLevel==2) levelUpMssg="Level 1:\nOpponents stunned for 1.0 sec\nMissles count 3";
			else if(multiMissleLevel==3) levelUpMssg="Level 2:\nOpponents stunned for 1.5 sec\nMissles count 3";
			else if(multiMissleLevel==4) levelUpMssg="Level 3:\nOpponents stunned for 1.5 sec\nMissles count 4";
			else if(multiMissleLevel==5) levelUpMssg="Level 4:\nOpponents stunned for 2.0 sec\nMissles count 4";
			else if(multiMissleLevel==6) levelUpMssg="Level 5:\nOpponents stunned for 2.5 sec\nMissles count 5";
		}
		else if (itemId == SEEKERMISSLE_YELLOW_UP_REQUEST && seekerMissleLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=SEEKERMISSLE_YELLOW_UP_COST*seekerMissleLevel;
			seekerMissleLevel+=1;
			PlayerPrefs.SetInt("seekerMissleLevel", seekerMissleLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(seekerMissleLevel==2) levelUpMssg="Level 1:\nOpponents stunned for 1.5 sec\nMissle range 100m";
			else if(seekerMissleLevel==3) levelUpMssg="Level 2:\nOpponents stunned for 1.5 sec\nMissle range 200m";
			else if(seekerMissleLevel==4) levelUpMssg="Level 3:\nOpponents stunned for 2.0 sec\nMissle range 200m";
			else if(seekerMissleLevel==5) levelUpMssg="Level 4:\nOpponents stunned for 2.0 sec\nMissle range 300m";
			else if(seekerMissleLevel==6) levelUpMssg="Level 5:\nOpponents stunned for 2.5 sec\nMissle range 300m";
		}	
		else if (itemId == SUPERMISSLE_PURPLE_UP_REQUEST && superMissleLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=SUPERMISSLE_PURPLE_UP_COST*superMissleLevel;
			superMissleLevel+=1;
			PlayerPrefs.SetInt("superMissleLevel", superMissleLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(superMissleLevel==2) levelUpMssg="Level 1:\nOpponents stunned for 1.0 sec\nMissle targets 3 opponents!";
			else if(superMissleLevel==3) levelUpMssg="Level 2:\nOpponents stunned for 1.5 sec\nMissle targets 3 opponents!";
			else if(superMissleLevel==4) levelUpMssg="Level 3:\nOpponents stunned for 1.5 sec\nMissle targets 4 opponents!";
			else if(superMissleLevel==5) levelUpMssg="Level 4:\nOpponents stunned for 2.0 sec\nMissle targets 4 opponents!";
			else if(superMissleLevel==6) levelUpMssg="Level 5:\nOpponents stunned for 2.5 sec\nMissle targets 4 opponents!";
		}
		else if(itemId == INVINCIBILITY_UP_REQUEST && invincibilityLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=INVINCIBILITY_UP_COST*invincibilityLevel;
			invincibilityLevel+=1;
			PlayerPrefs.SetInt("invincibilityLevel", invincibilityLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(invincibilityLevel==2) levelUpMssg="Level 1:\nLasts for 1.0 sec";
			else if(invincibilityLevel==3) levelUpMssg="Level 2:\nLasts for 1.5 sec";
			else if(invincibilityLevel==4) levelUpMssg="Level 3:\nLasts for 2.0 sec";
			else if(invincibilityLevel==5) levelUpMssg="Level 4:\nLasts for 2.5 sec";
			else if(invincibilityLevel==6) levelUpMssg="Level 5:\nLasts for 3.0 sec";
		}	
		else if(itemId == HYPERBARRIER_UP_REQUEST && hyperBarrierLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=HYPERBARRIER_UP_COST*hyperBarrierLevel;
			hyperBarrierLevel+=1;
			PlayerPrefs.SetInt("hyperBarrierLevel", hyperBarrierLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(hyperBarrierLevel==2) levelUpMssg="Level 1:\nLasts for 3.5 sec";
			else if(hyperBarrierLevel==3) levelUpMssg="Level 2:\nLasts for 4.0 sec";
			else if(hyperBarrierLevel==4) levelUpMssg="Level 3:\nLasts for 4.5 sec";
			else if(hyperBarrierLevel==5) levelUpMssg="Level 4:\nLasts for 5.0 sec";
			else if(hyperBarrierLevel==6) levelUpMssg="Level 5:\nLasts for 5.5 sec";
		}
		else if(itemId == HIGHJUMP_UP_REQUEST && highJumpLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=HIGHJUMP_UP_COST*highJumpLevel;
			highJumpLevel+=1;
			PlayerPrefs.SetInt("highJumpLevel", highJumpLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(highJumpLevel==2) levelUpMssg="Level 1:\nLasts for 0.5 sec";
			else if(highJumpLevel==3) levelUpMssg="Level 2:\nLasts for 0.75 sec";
			else if(highJumpLevel==4) levelUpMssg="Level 3:\nLasts for 1.0 sec";
			else if(highJumpLevel==5) levelUpMssg="Level 4:\nLasts for 1.25 sec";
			else if(highJumpLevel==6) levelUpMssg="Level 5:\nLasts for 1.5 sec";
		}
		else if(itemId == TIMESLOW_UP_REQUEST && timeSlowLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=TIMESLOW_UP_COST*timeSlowLevel;
			timeSlowLevel+=1;
			PlayerPrefs.SetInt("timeSlowLevel", timeSlowLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(timeSlowLevel==2) levelUpMssg="Level 1:\nLasts for 1.5 sec";
			else if(timeSlowLevel==3) levelUpMssg="Level 2:\nLasts for 2.0 sec";
			else if(timeSlowLevel==4) levelUpMssg="Level 3:\nLasts for 2.5 sec";
			else if(timeSlowLevel==5) levelUpMssg="Level 4:\nLasts for 3.0 sec";
			else if(timeSlowLevel==6) levelUpMssg="Level 5:\nLasts for 3.5 sec";
		}	
		else if(itemId == MAGNET_UP_REQUEST && magnetLevel<MAX_POW_LEVEL) {
			if(spendCoins==true) availableCoins-=MAGNET_UP_COST*magnetLevel;
			magnetLevel+=1;
			PlayerPrefs.SetInt("magnetLevel", magnetLevel);
			PlayerPrefs.Save();
			UpdateShopUI();
			if(magnetLevel==2) levelUpMssg="Level 1:\nLasts for 6.0 sec";
			else if(magnetLevel==3) levelUpMssg="Level 2:\nLasts for 7.0 sec";
			else if(magnetLevel==4) levelUpMssg="Level 3:\nLasts for 8.0 sec";
			else if(magnetLevel==5) levelUpMssg="Level 4:\nLasts for 9.0 sec";
			else if(magnetLevel==6) levelUpMssg="Level 5:\nLasts for 10.0 sec";
		}	
		else if(itemId == REMOVE_ADS_REQUEST) {
			// Ad removal and the racer unlock take a flat cost that no level scales. Neither sets
			// a level message, so neither shows the level-up alert.
			if(spendCoins==true) availableCoins-=REMOVE_ADS_COST;
			RemoveAds();
		} else if (itemId == UNLOCK_PLAYER_02_SHEENA_REQUEST) {
			if(spendCoins==true) availableCoins-=UNLOCK_PLAYER_02_SHEENA_COST;
			UnlockRacer(RacerHandler.SHEENA_PUNK);
		}
		
		// The alert needs both a chosen message and the Android platform; on other platforms the
		// upgrade still happens silently.
		if(levelUpMssg!=string.Empty) {
			if(devicePlatform == PLATFORM_ANDROID) EtceteraAndroid.showAlert("Level Up!", levelUpMssg, "Ok");
		}
		
		// The balance is written on every call, including calls where no branch matched.
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Dispatches on the positive button's label text, so each string here must exactly match the
	/// label used when the alert was shown. Labels that match none of them are ignored.
	/// </summary>
	private void AlertButtonClickedEvent(string positiveButton) {	
		if(positiveButton=="Quit") Application.Quit();
		else if(positiveButton=="Retry") {
			AntiPiracyCheck();
			timer1=0;
		} else if(positiveButton=="Clear") ClearUserData();
		else if(positiveButton=="Remove Now!") {
			UnlockItem(REMOVE_ADS_REQUEST, true);
			AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
		} else if(positiveButton=="Unlock Now!") {
			UnlockItem(UNLOCK_PLAYER_02_SHEENA_REQUEST, true);
			AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
		}else if(positiveButton=="Get Coins!") {
			buttonBuyCoinsScript.Init(ButtonStandardHandler.IDLE);
			// Starts a 2.5 fade-out of the shop items screen and marks the sub-state as exiting,
			// with SHOP_COINS_STATE set as the state to enter next.
			shopItemsScreenTransitionScript.Init(ScreenTransition.START_FADE_OUT, 2.5f, 0f);
			loopSubState=EXIT_STATE;
			loopNewState=SHOP_COINS_STATE;
		} 
	}
	
	/// <summary>
	/// Marks billing as available and requests inventory for exactly the five product IDs in this
	/// array; any product not listed here is not queried.
	/// </summary>
	private void BillingSupportedEvent() {
		isInAppBillingSupported = true;
		string[] skus = new string[] {
			PURCHASE_ID_01, PURCHASE_ID_02, PURCHASE_ID_03,
			PURCHASE_ID_04, PURCHASE_ID_05
		};
		GoogleIAB.queryInventory( skus );	
	}
	
	private void QueryInventorySucceededEvent( List<GooglePurchase> productList, List<GoogleSkuInfo> skuList )
	{
		// find the consumables. These still stock in inventory even they are already consumed, but not purchased. The game wont let them to purchase another product.
		foreach( GooglePurchase purchase in productList ) 
		{		
			// consume it!
			if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) 
			{
				// Only items in the Purchased state are consumed; any other state is left
				// untouched.
				GoogleIAB.consumeProduct(purchase.productId);
			}		
		}
	}
	
	/// <summary>
	/// The alert and sound follow the consume request without waiting for its result. Crediting is
	/// done in ConsumePurchaseSucceededEvent, which passes the product id to CompletePurchase.
	/// </summary>
	private void PurchaseSucceededEvent(GooglePurchase transaction) {
		// Consume the transaction       
		GoogleIAB.consumeProduct(transaction.productId);
		EtceteraAndroid.showAlert("Purchase Done", "Your recent purchased item has been received!", "Ok");
		AudioManager.PlaySoundFX(AudioManager.UNLOCK_FEATURE);
	}
	
	/// <summary>
	/// The error text is not shown; the user sees only a fixed message.
	/// </summary>
	private void PurchaseFailedEvent(string error) {
		EtceteraAndroid.showAlert("Purchase Failed", "Your recent purchase has failed! Please try later.", "Ok");
	}
	
	/// <summary>
	/// The purchase is credited only here, after consumption has succeeded, keyed by the
	/// transaction's product id.
	/// </summary>
	public virtual void ConsumePurchaseSucceededEvent(GooglePurchase transaction) {
		CompletePurchase(transaction.productId);
	}
	
	public virtual void ConsumePurchaseFailedEvent(string error) {	
	}
	
	private void DidCacheInterstitialEvent(string location) {
	}
	
	private void DidFailToCacheInterstitialEvent(string location) {
	}
	
	/// <summary>
	/// Acts only if requestMoreGames was set, and clears the flag first so later cache events do
	/// not reopen the panel. The panel appears only in MAIN_STATE, but the list is recached
	/// whenever the flag was set.
	/// </summary>
	private void DidCacheMoreAppsEvent(string location) {
		if(requestMoreGames==false) return;
        requestMoreGames=false;

		if(loopMainState == MAIN_STATE) ChartboostAndroid.showMoreApps(location);
		ChartboostAndroid.cacheMoreApps(location);
	}
	
	/// <summary>
	/// When caching fails, the flag is cleared and, in MAIN_STATE, a store search opens in place of
	/// the panel.
	/// </summary>
	private void DidFailToCacheMoreAppsEvent(string location) {
		requestMoreGames=false;
		if(loopMainState == MAIN_STATE) AndroidStoreFacade.OpenAndroidStore("market://search?q=pub:\"CyroLin Games\"");
	}
	
	private void DidCompleteRewardedVideoEvent(int rewardAmount) {
		// The balance is reloaded from PlayerPrefs before the reward is added, so the saved value
		// is the base. For example, stored 120 plus a reward of 30 saves 150, and any unsaved
		// in-memory change is dropped.
		availableCoins = PlayerPrefs.GetInt("availableCoins", 0);
		availableCoins+=rewardAmount;
		PlayerPrefs.SetInt("availableCoins", availableCoins);
		PlayerPrefs.Save();
	}

	private void DidFailToLoadRewardedVideoEvent(string location, string error) {
		// The alert appears only when a video had been requested; clearing the flag limits it to
		// one alert per request.
		if(requestVideo) {
			requestVideo = false;
			EtceteraAndroid.showAlert("Video Unavailable", "Please try again in a few minutes.", "Ok");
		}
	}
	
	private void InterstitialReceivedAdEvent() {
	}
	
	private void InterstitialFailedToReceiveAdEvent(string error) {
	}
	
	public virtual void Main() {}

	/// <summary>
	/// Polls the joystick list every waitTime seconds and changes the UI only on a change of
	/// connection state. isGamepadConnected remembers the last state seen.
	/// </summary>
	private IEnumerator CheckGamepadConnection(float waitTime) {
		while(true) {
			string[] joystickNames = Input.GetJoystickNames();
			// A missing or empty first name counts as no gamepad.
			if(joystickNames.Length>0 && joystickNames[0]!=string.Empty) {
				if(!isGamepadConnected) {
					print("Gamepad connected: [" + Input.GetJoystickNames()[0] + "]");
					isGamepadConnected = true;
					// On connect, the selector is shown in every state except SPLASH_STATE, but on
					// disconnect it is hidden in every state. eAccelerateRenderer and
					// textGamePadConnected always switch to opposite visibility.
					if(loopMainState != SPLASH_STATE) selectorUITransform.gameObject.SetActive(true);
					eAccelerateRenderer.gameObject.SetActive(false);
					textGamePadConnected.gameObject.SetActive(true);
				}
			} else if(isGamepadConnected) {
				print("Gamepad connected: [NONE]");
				isGamepadConnected = false;
				selectorUITransform.gameObject.SetActive(false);
				eAccelerateRenderer.gameObject.SetActive(true);
				textGamePadConnected.gameObject.SetActive(false);
			}
			// The loop never ends by itself; it runs until the coroutine or its object is stopped.
			yield return new WaitForSeconds(waitTime);
		}
	}
}
