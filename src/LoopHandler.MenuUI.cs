/*
 * Handles the application lifecycle callbacks, loads and unloads the menu and in-game assets, and
 * keeps the menu screens in step with the current selection state. Pause and quit events are
 * filtered by the loop's main and sub state. Asset work is handed to AudioManager, the how-to
 * manager and SocialGaming. Each screen gets a grid of button scripts for gamepad use, filled by
 * position. The player, world and stage screens are redrawn from StageHandler's static selection
 * and the per-stage stagesStatus array. That array holds 27 entries, nine per cup: -1 for a locked
 * stage, or 0 to 3 for the stars earned.
 */
using System;
using UnityEngine;
public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Unity calls this with pause true when the app goes to the background and with false when it
    /// comes back. Only the true case does anything here. The method never pauses the game itself.
    /// It only raises needGamePauseState for other code to act on, and nothing in this method
    /// clears that flag.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
        {
            // Backgrounding only counts during live gameplay, meaning PLAY_STATE with
            // UPDATE_STATE. Menus and every other sub state ignore the event.
            if (loopMainState == PLAY_STATE && loopSubState == UPDATE_STATE)
            {
                // A pending game over wins over a pause. A pause that is already requested or
                // already in effect is not requested again, so the flag is set at most once until
                // other code resets it.
                if (pause && !needGameOverState && !needGamePauseState && !gameInPause)
                    needGamePauseState = true;
            }
        }
    }
    /// <summary>
    /// The platform checks change nothing in the steps taken, so every platform unloads both the
    /// menu and the in-game asset groups on quit.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        {
            if (devicePlatform == PLATFORM_ANDROID)
            {
            }
            else if (devicePlatform == PLATFORM_IOS)
            {
            }
            {
                // Both unload calls run even if only one group was loaded. Each one hands the
                // release to AudioManager, and the in-game call also goes to the how-to manager.
                UnloadMenuAssets();
                UnloadInGameAssets();
            }
        }
    }
    /// <summary>
    /// Asks SocialGaming to drop its unused assets, then runs the shared CleanUp pass. The platform
    /// checks do not change what runs.
    /// </summary>
    private void UnloadUnusedGameAssets()
    {
        {
            if (devicePlatform == PLATFORM_ANDROID)
            {
            }
            else if (devicePlatform == PLATFORM_IOS)
            {
            }
            {
                // This runs before CleanUp, so anything SocialGaming lets go of can be freed by
                // the same Resources.UnloadUnusedAssets pass rather than a later one.
                SocialGaming.UnloadUnusedGameAssets();
                CleanUp();
            }
        }
    }
    /// <summary>
    /// Static, so it can be called without a LoopHandler instance. Resources.UnloadUnusedAssets
    /// returns an AsyncOperation that is not waited on here, so the GC.Collect below does not wait
    /// for the unload to finish.
    /// </summary>
    public static void CleanUp()
    {
        Resources.UnloadUnusedAssets();
        // A forced full managed collection is expensive. This suits moments such as screen changes
        // rather than per-frame code.
        GC.Collect();
    }
    /// <summary>
    /// Fills each screen's gamepad grid by writing button scripts into fixed cells. The method only
    /// assigns and never clears a whole grid. Cells it does not touch keep whatever they held
    /// before, and cells that depend on adsRemoved, the platform or StageHandler.stageId are
    /// refreshed only when this runs again after those values change. When one script is written
    /// into several cells, that one button serves every one of those positions.
    /// </summary>
    public virtual void InitUIForGamepad()
    {
        {
            // On the main screen, start fills a whole line of the grid at second index 4. On iOS
            // the fourth cell, [3,4], is not written. The quit button at [3,5] is also skipped on
            // iOS, so that screen has no quit entry there.
            mainScreenMatrixUI[0, 4] = buttonStartScript;
            mainScreenMatrixUI[1, 4] = buttonStartScript;
            mainScreenMatrixUI[2, 4] = buttonStartScript;
            if (devicePlatform != PLATFORM_IOS)
                mainScreenMatrixUI[3, 4] = buttonStartScript;
            mainScreenMatrixUI[0, 5] = buttonSocialGamingScript;
            mainScreenMatrixUI[1, 5] = buttonMoreGamesScript;
            mainScreenMatrixUI[2, 5] = buttonSettingsScript;
            if (devicePlatform != PLATFORM_IOS)
                mainScreenMatrixUI[3, 5] = buttonQuitScript;
            // On the settings screen, back, music, sound and how-to sit in one line at second
            // index 4. Clear data spans cells [1,3] to [3,3], so it is reached from above the
            // music, sound and how-to buttons. Cell [0,3] is not written.
            settingsScreenMatrixUI[0, 4] = buttonBack01Script;
            settingsScreenMatrixUI[1, 4] = buttonMusicOnScript;
            settingsScreenMatrixUI[2, 4] = buttonSoundOnScript;
            settingsScreenMatrixUI[3, 4] = buttonHowToOnScript;
            settingsScreenMatrixUI[1, 3] = buttonClearDataScript;
            settingsScreenMatrixUI[2, 3] = buttonClearDataScript;
            settingsScreenMatrixUI[3, 3] = buttonClearDataScript;
            // On the game hub, back fills first index 0 for second indices 4 to 6. Race, shop and
            // free coins take first index 1 across the same three cells. Share takes a diagonal,
            // [2,4], [3,5] and [4,6], on platforms other than iOS.
            gameHubScreenMatrixUI[0, 4] = buttonBack02Script;
            gameHubScreenMatrixUI[0, 5] = buttonBack02Script;
            gameHubScreenMatrixUI[0, 6] = buttonBack02Script;
            gameHubScreenMatrixUI[1, 4] = buttonRaceScript;
            gameHubScreenMatrixUI[1, 5] = buttonShop01Script;
            gameHubScreenMatrixUI[1, 6] = buttonFreeCoinsScript;
            if (devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[2, 4] = buttonShareScript;
            if (devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[3, 5] = buttonShareScript;
            if (devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[4, 6] = buttonShareScript;
            // Each of these three chains writes exactly one cell. For example, on Android with ads
            // not removed, remove-ads goes to [2,7], [3,7] and [4,7], below the share diagonal. On
            // iOS there is no share, so remove-ads takes the diagonal cells [2,4], [3,5] and [4,6]
            // instead. Once ads are removed, those same cells are set to null for that platform.
            if (!adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[2, 7] = buttonRemoveAdsScript;
            else if (!adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[2, 4] = buttonRemoveAdsScript;
            else if (adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[2, 4] = null;
            else if (adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[2, 7] = null;
            if (!adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[3, 7] = buttonRemoveAdsScript;
            else if (!adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[3, 5] = buttonRemoveAdsScript;
            else if (adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[3, 5] = null;
            else if (adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[3, 7] = null;
            if (!adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[4, 7] = buttonRemoveAdsScript;
            else if (!adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[4, 6] = buttonRemoveAdsScript;
            else if (adsRemoved && devicePlatform == PLATFORM_IOS)
                gameHubScreenMatrixUI[4, 6] = null;
            else if (adsRemoved && devicePlatform != PLATFORM_IOS)
                gameHubScreenMatrixUI[4, 7] = null;
            // The first item shop page uses back for first index 0 and buy coins for first index
            // 3, each across second indices 4 to 8. Six purchase buttons form a two by three
            // block, and the shop extender sits at [1,7] and [2,8].
            shopItems01ScreenMatrixUI[0, 4] = buttonBack06Script;
            shopItems01ScreenMatrixUI[0, 5] = buttonBack06Script;
            shopItems01ScreenMatrixUI[0, 6] = buttonBack06Script;
            shopItems01ScreenMatrixUI[0, 7] = buttonBack06Script;
            shopItems01ScreenMatrixUI[0, 8] = buttonBack06Script;
            shopItems01ScreenMatrixUI[1, 4] = buttonItemPurchase01Script;
            shopItems01ScreenMatrixUI[1, 5] = buttonItemPurchase03Script;
            shopItems01ScreenMatrixUI[1, 6] = buttonItemPurchase05Script;
            shopItems01ScreenMatrixUI[2, 4] = buttonItemPurchase02Script;
            shopItems01ScreenMatrixUI[2, 5] = buttonItemPurchase04Script;
            shopItems01ScreenMatrixUI[2, 6] = buttonItemPurchase06Script;
            shopItems01ScreenMatrixUI[3, 4] = buttonBuyCoinsScript;
            shopItems01ScreenMatrixUI[3, 5] = buttonBuyCoinsScript;
            shopItems01ScreenMatrixUI[3, 6] = buttonBuyCoinsScript;
            shopItems01ScreenMatrixUI[3, 7] = buttonBuyCoinsScript;
            shopItems01ScreenMatrixUI[3, 8] = buttonBuyCoinsScript;
            shopItems01ScreenMatrixUI[1, 7] = buttonShopExtenderScript;
            shopItems01ScreenMatrixUI[2, 8] = buttonShopExtenderScript;
            // The second shop page uses the same frame but has five purchase buttons. Cell [2,6]
            // is never written by this method, so it keeps its earlier value.
            shopItems02ScreenMatrixUI[0, 4] = buttonBack06Script;
            shopItems02ScreenMatrixUI[0, 5] = buttonBack06Script;
            shopItems02ScreenMatrixUI[0, 6] = buttonBack06Script;
            shopItems02ScreenMatrixUI[0, 7] = buttonBack06Script;
            shopItems02ScreenMatrixUI[0, 8] = buttonBack06Script;
            shopItems02ScreenMatrixUI[1, 4] = buttonItemPurchase07Script;
            shopItems02ScreenMatrixUI[1, 5] = buttonItemPurchase09Script;
            shopItems02ScreenMatrixUI[1, 6] = buttonItemPurchase11Script;
            shopItems02ScreenMatrixUI[2, 4] = buttonItemPurchase08Script;
            shopItems02ScreenMatrixUI[2, 5] = buttonItemPurchase10Script;
            shopItems02ScreenMatrixUI[3, 4] = buttonBuyCoinsScript;
            shopItems02ScreenMatrixUI[3, 5] = buttonBuyCoinsScript;
            shopItems02ScreenMatrixUI[3, 6] = buttonBuyCoinsScript;
            shopItems02ScreenMatrixUI[3, 7] = buttonBuyCoinsScript;
            shopItems02ScreenMatrixUI[3, 8] = buttonBuyCoinsScript;
            shopItems02ScreenMatrixUI[1, 7] = buttonShopExtenderScript;
            shopItems02ScreenMatrixUI[2, 8] = buttonShopExtenderScript;
            // The coins shop uses back for first index 0 and five coin packs in order at first
            // index 1, across second indices 4 to 8.
            shopCoinsScreenMatrixUI[0, 4] = buttonBack07Script;
            shopCoinsScreenMatrixUI[0, 5] = buttonBack07Script;
            shopCoinsScreenMatrixUI[0, 6] = buttonBack07Script;
            shopCoinsScreenMatrixUI[0, 7] = buttonBack07Script;
            shopCoinsScreenMatrixUI[0, 8] = buttonBack07Script;
            shopCoinsScreenMatrixUI[1, 4] = buttonCoinsPurchase01Script;
            shopCoinsScreenMatrixUI[1, 5] = buttonCoinsPurchase02Script;
            shopCoinsScreenMatrixUI[1, 6] = buttonCoinsPurchase03Script;
            shopCoinsScreenMatrixUI[1, 7] = buttonCoinsPurchase04Script;
            shopCoinsScreenMatrixUI[1, 8] = buttonCoinsPurchase05Script;
            // The player and world select screens share one layout. Back and next sit at [0,4] and
            // [2,4]. The left arrow, the select button and the right arrow fill second index 3.
            playerSelectScreenMatrixUI[0, 4] = buttonBack03Script;
            playerSelectScreenMatrixUI[2, 4] = buttonNext01Script;
            playerSelectScreenMatrixUI[0, 3] = buttonPlayerArrowLeftScript;
            playerSelectScreenMatrixUI[1, 3] = buttonPlayerSelectScript;
            playerSelectScreenMatrixUI[2, 3] = buttonPlayerArrowRightScript;
            worldSelectScreenMatrixUI[0, 4] = buttonBack04Script;
            worldSelectScreenMatrixUI[2, 4] = buttonNext02Script;
            worldSelectScreenMatrixUI[0, 3] = buttonWorldArrowLeftScript;
            worldSelectScreenMatrixUI[1, 3] = buttonWorldSelectScript;
            worldSelectScreenMatrixUI[2, 3] = buttonWorldArrowRightScript;
            stageSelectScreenMatrixUI[0, 4] = buttonBack05Script;
            stageSelectScreenMatrixUI[0, 5] = buttonBack05Script;
            stageSelectScreenMatrixUI[0, 6] = buttonBack05Script;
            // These three checks put next in [4,4], [4,5] and [4,6] only when a stage is selected.
            // Otherwise they null those cells, so a gamepad cannot reach a next button that
            // UpdateStageUI hides.
            if (StageHandler.stageId != StageHandler.NONE)
                stageSelectScreenMatrixUI[4, 4] = buttonNext03Script;
            else
                stageSelectScreenMatrixUI[4, 4] = null;
            if (StageHandler.stageId != StageHandler.NONE)
                stageSelectScreenMatrixUI[4, 5] = buttonNext03Script;
            else
                stageSelectScreenMatrixUI[4, 5] = null;
            if (StageHandler.stageId != StageHandler.NONE)
                stageSelectScreenMatrixUI[4, 6] = buttonNext03Script;
            else
                stageSelectScreenMatrixUI[4, 6] = null;
            // The nine stage buttons fill the block from [1,4] to [3,6] in order. Stage01 to
            // Stage03 go across second index 4, Stage04 to Stage06 across index 5, and Stage07 to
            // Stage09 across index 6.
            stageSelectScreenMatrixUI[1, 4] = buttonStage01SelectScript;
            stageSelectScreenMatrixUI[2, 4] = buttonStage02SelectScript;
            stageSelectScreenMatrixUI[3, 4] = buttonStage03SelectScript;
            stageSelectScreenMatrixUI[1, 5] = buttonStage04SelectScript;
            stageSelectScreenMatrixUI[2, 5] = buttonStage05SelectScript;
            stageSelectScreenMatrixUI[3, 5] = buttonStage06SelectScript;
            stageSelectScreenMatrixUI[1, 6] = buttonStage07SelectScript;
            stageSelectScreenMatrixUI[2, 6] = buttonStage08SelectScript;
            stageSelectScreenMatrixUI[3, 6] = buttonStage09SelectScript;
            // During play, the grid holds only the resume button at [0,4]. The pause screen offers
            // menu and resume, and the game over screen offers menu and retry.
            playScreenMatrixUI[0, 4] = buttonResume02Script;
            pauseScreenMatrixUI[0, 4] = buttonMenu01Script;
            pauseScreenMatrixUI[1, 4] = buttonResume01Script;
            gameoverScreenMatrixUI[0, 4] = buttonMenu02Script;
            gameoverScreenMatrixUI[1, 4] = buttonRetryScript;
            // The range test runs before the array read, so a stageId outside 0 to 26 never
            // indexes stagesStatus. For example, stageId 4 with status 2 places next-stage at
            // [2,4], and stageId 4 with status -1 nulls that cell. Note that it is the status of
            // the current stageId that is checked.
            if (StageHandler.stageId >= 0 && StageHandler.stageId < 27 && stagesStatus[StageHandler.stageId] >= 0)
                gameoverScreenMatrixUI[2, 4] = buttonNextStageScript;
            else
                gameoverScreenMatrixUI[2, 4] = null;
            // On the game over screen, the shop button spans [0,3] to [2,3], so it is reached from
            // above any of the three lower buttons.
            gameoverScreenMatrixUI[0, 3] = buttonShop02Script;
            gameoverScreenMatrixUI[1, 3] = buttonShop02Script;
            gameoverScreenMatrixUI[2, 3] = buttonShop02Script;
        }
    }
    /// <summary>
    /// Sets the social button's sprite by platform. Android gets the sign-in sprite, while iOS and
    /// the editor get the game center sprite. Any other platform keeps whatever sprite the renderer
    /// already has. Menu audio then loads on every platform.
    /// </summary>
    private void LoadMenuAssets()
    {
        {
            if (devicePlatform == PLATFORM_ANDROID)
                buttonSocialGamingRenderer.sprite = gplaySignInSprite;
            else if (devicePlatform == PLATFORM_IOS || devicePlatform == PLATFORM_EDITOR)
                buttonSocialGamingRenderer.sprite = gameCenterSprite;
            {
                AudioManager.LoadMenuAssets();
            }
        }
    }
    /// <summary>
    /// Pairs with UnloadInGameAssets. Both the audio and the how-to manager load here, so both must
    /// be released there.
    /// </summary>
    private void LoadInGameAssets()
    {
        {
            AudioManager.LoadInGameAssets();
            howToManagerScript.LoadInGameAssets();
        }
    }
    /// <summary>
    /// Only the audio side is released. The social button sprite set by LoadMenuAssets stays
    /// assigned.
    /// </summary>
    private void UnloadMenuAssets()
    {
        AudioManager.UnloadMenuAssets();
    }
    private void UnloadInGameAssets()
    {
        {
            AudioManager.UnloadInGameAssets();
            howToManagerScript.UnloadInGameAssets();
        }
    }
    /// <summary>
    /// Each stat uses four bar renderers, and the number of active bars is the stat's level.
    /// FOX_ROCK shows speed 3, acceleration 3 and grip 3. SHEENA_PUNK shows speed 2, acceleration 3
    /// and grip 4. Any other selectedPlayer value leaves the bars as the last call set them.
    /// </summary>
    private void UpdatePlayerUI()
    {
        {
            if (StageHandler.selectedPlayer == RacerHandler.FOX_ROCK)
            {
                buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
                buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
                buttonPlayerSpeedRenderer[2].gameObject.SetActive(true);
                buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);
                buttonPlayerAccRenderer[0].gameObject.SetActive(true);
                buttonPlayerAccRenderer[1].gameObject.SetActive(true);
                buttonPlayerAccRenderer[2].gameObject.SetActive(true);
                buttonPlayerAccRenderer[3].gameObject.SetActive(false);
                buttonPlayerGripRenderer[0].gameObject.SetActive(true);
                buttonPlayerGripRenderer[1].gameObject.SetActive(true);
                buttonPlayerGripRenderer[2].gameObject.SetActive(true);
                buttonPlayerGripRenderer[3].gameObject.SetActive(false);
            }
            else if (StageHandler.selectedPlayer == RacerHandler.SHEENA_PUNK)
            {
                buttonPlayerSpeedRenderer[0].gameObject.SetActive(true);
                buttonPlayerSpeedRenderer[1].gameObject.SetActive(true);
                buttonPlayerSpeedRenderer[2].gameObject.SetActive(false);
                buttonPlayerSpeedRenderer[3].gameObject.SetActive(false);
                buttonPlayerAccRenderer[0].gameObject.SetActive(true);
                buttonPlayerAccRenderer[1].gameObject.SetActive(true);
                buttonPlayerAccRenderer[2].gameObject.SetActive(true);
                buttonPlayerAccRenderer[3].gameObject.SetActive(false);
                buttonPlayerGripRenderer[0].gameObject.SetActive(true);
                buttonPlayerGripRenderer[1].gameObject.SetActive(true);
                buttonPlayerGripRenderer[2].gameObject.SetActive(true);
                buttonPlayerGripRenderer[3].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows the selected cup's name and sprite, and totals the stars over that cup's nine
    /// stagesStatus entries. Cup one covers indices 0 to 8, cup two covers 9 to 17 and cup three
    /// covers 18 to 26. If raceCup matches none of the three, the name and sprite stay as they were
    /// and the count reads 0/27.
    /// </summary>
    private void UpdateWorldUI()
    {
        int starCount;
        int stageIndex;
        {
            starCount = 0;
            stageIndex = 0;
            if (StageHandler.raceCup == StageHandler.BEACH_CUP)
            {
                textWorldName.text = "Beach Cup";
                buttonWorldSelectRenderer.sprite = worldsSpriteList[0];
                StageHandler.raceCup = StageHandler.BEACH_CUP;
                for (stageIndex = 0; stageIndex < 9; stageIndex++)
                {
                    // Only positive entries are added, so locked stages (-1) do not lower the
                    // total. For example, the statuses 3, 2, 1, 0 and -1 followed by zeros give a
                    // total of 6.
                    if (stagesStatus[stageIndex] > 0)
                        starCount += stagesStatus[stageIndex];
                }
            }
            else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
            {
                textWorldName.text = "Mountain Cup";
                buttonWorldSelectRenderer.sprite = worldsSpriteList[1];
                StageHandler.raceCup = StageHandler.MOUNTAIN_CUP;
                for (stageIndex = 9; stageIndex < 18; stageIndex++)
                {
                    if (stagesStatus[stageIndex] > 0)
                        starCount += stagesStatus[stageIndex];
                }
            }
            else if (StageHandler.raceCup == StageHandler.CITY_CUP)
            {
                textWorldName.text = "City Cup";
                buttonWorldSelectRenderer.sprite = worldsSpriteList[2];
                StageHandler.raceCup = StageHandler.CITY_CUP;
                for (stageIndex = 18; stageIndex < 27; stageIndex++)
                {
                    if (stagesStatus[stageIndex] > 0)
                        starCount += stagesStatus[stageIndex];
                }
            }
            {
                // The denominator is fixed at 27, which is nine stages times three stars per cup.
                // For example, a full clear shows 27/27.
                textWorldStarCount.text = starCount + "/27";
            }
        }
    }
    /// <summary>
    /// The same nine on-screen stage buttons are reused for every cup. Each loop maps a global
    /// stage index onto the slots, for example index 11 maps to Stage03 in the mountain cup. Each
    /// button is then drawn from its status. A status of -1 gives the locked sprite, and 0 to 3
    /// give the unlocked sprite with that many stars lit. Any status outside -1 to 3, or an unknown
    /// raceCup, leaves a button as it was drawn before.
    /// </summary>
    private void UpdateStageUI()
    {
        int stageIndex;
        SpriteRenderer stageButton;
        SpriteRenderer[] stageStars;
        {
            stageIndex = 0;
            // C# needs locals to be definitely assigned, and the compiler cannot prove that the if
            // chain inside the loop always assigns these. The loop ranges do keep both set before
            // every use.
            stageButton = default(SpriteRenderer);
            stageStars = default(SpriteRenderer[]);
            if (StageHandler.raceCup == StageHandler.BEACH_CUP)
            {
                for (stageIndex = 0; stageIndex < 9; stageIndex++)
                {
                    if (stageIndex == 0)
                    {
                        stageButton = buttonStage01SelectRenderer;
                        stageStars = buttonStage01StarsRenderer;
                    }
                    else if (stageIndex == 1)
                    {
                        stageButton = buttonStage02SelectRenderer;
                        stageStars = buttonStage02StarsRenderer;
                    }
                    else if (stageIndex == 2)
                    {
                        stageButton = buttonStage03SelectRenderer;
                        stageStars = buttonStage03StarsRenderer;
                    }
                    else if (stageIndex == 3)
                    {
                        stageButton = buttonStage04SelectRenderer;
                        stageStars = buttonStage04StarsRenderer;
                    }
                    else if (stageIndex == 4)
                    {
                        stageButton = buttonStage05SelectRenderer;
                        stageStars = buttonStage05StarsRenderer;
                    }
                    else if (stageIndex == 5)
                    {
                        stageButton = buttonStage06SelectRenderer;
                        stageStars = buttonStage06StarsRenderer;
                    }
                    else if (stageIndex == 6)
                    {
                        stageButton = buttonStage07SelectRenderer;
                        stageStars = buttonStage07StarsRenderer;
                    }
                    else if (stageIndex == 7)
                    {
                        stageButton = buttonStage08SelectRenderer;
                        stageStars = buttonStage08StarsRenderer;
                    }
                    else if (stageIndex == 8)
                    {
                        stageButton = buttonStage09SelectRenderer;
                        stageStars = buttonStage09StarsRenderer;
                    }
                    // A gray tint of 0.3 on each channel marks a star as not earned, and white
                    // marks it as earned. The stars fill from the left, so a status of 2 lights
                    // stars 0 and 1.
                    if (stagesStatus[stageIndex] == -1)
                    {
                        stageButton.sprite = stageButtonLockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 0)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 1)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 2)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 3)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = Color.white;
                    }
                }
            }
            else if (StageHandler.raceCup == StageHandler.MOUNTAIN_CUP)
            {
                // This is the same mapping with an offset of 9. Global indices 9 to 17 drive slots
                // Stage01 to Stage09.
                for (stageIndex = 9; stageIndex < 18; stageIndex++)
                {
                    if (stageIndex == 9)
                    {
                        stageButton = buttonStage01SelectRenderer;
                        stageStars = buttonStage01StarsRenderer;
                    }
                    else if (stageIndex == 10)
                    {
                        stageButton = buttonStage02SelectRenderer;
                        stageStars = buttonStage02StarsRenderer;
                    }
                    else if (stageIndex == 11)
                    {
                        stageButton = buttonStage03SelectRenderer;
                        stageStars = buttonStage03StarsRenderer;
                    }
                    else if (stageIndex == 12)
                    {
                        stageButton = buttonStage04SelectRenderer;
                        stageStars = buttonStage04StarsRenderer;
                    }
                    else if (stageIndex == 13)
                    {
                        stageButton = buttonStage05SelectRenderer;
                        stageStars = buttonStage05StarsRenderer;
                    }
                    else if (stageIndex == 14)
                    {
                        stageButton = buttonStage06SelectRenderer;
                        stageStars = buttonStage06StarsRenderer;
                    }
                    else if (stageIndex == 15)
                    {
                        stageButton = buttonStage07SelectRenderer;
                        stageStars = buttonStage07StarsRenderer;
                    }
                    else if (stageIndex == 16)
                    {
                        stageButton = buttonStage08SelectRenderer;
                        stageStars = buttonStage08StarsRenderer;
                    }
                    else if (stageIndex == 17)
                    {
                        stageButton = buttonStage09SelectRenderer;
                        stageStars = buttonStage09StarsRenderer;
                    }
                    if (stagesStatus[stageIndex] == -1)
                    {
                        stageButton.sprite = stageButtonLockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 0)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 1)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 2)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 3)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = Color.white;
                    }
                }
            }
            else if (StageHandler.raceCup == StageHandler.CITY_CUP)
            {
                // This is the same mapping with an offset of 18. Global indices 18 to 26 drive
                // slots Stage01 to Stage09, which is the end of the 27-entry array.
                for (stageIndex = 18; stageIndex < 27; stageIndex++)
                {
                    if (stageIndex == 18)
                    {
                        stageButton = buttonStage01SelectRenderer;
                        stageStars = buttonStage01StarsRenderer;
                    }
                    else if (stageIndex == 19)
                    {
                        stageButton = buttonStage02SelectRenderer;
                        stageStars = buttonStage02StarsRenderer;
                    }
                    else if (stageIndex == 20)
                    {
                        stageButton = buttonStage03SelectRenderer;
                        stageStars = buttonStage03StarsRenderer;
                    }
                    else if (stageIndex == 21)
                    {
                        stageButton = buttonStage04SelectRenderer;
                        stageStars = buttonStage04StarsRenderer;
                    }
                    else if (stageIndex == 22)
                    {
                        stageButton = buttonStage05SelectRenderer;
                        stageStars = buttonStage05StarsRenderer;
                    }
                    else if (stageIndex == 23)
                    {
                        stageButton = buttonStage06SelectRenderer;
                        stageStars = buttonStage06StarsRenderer;
                    }
                    else if (stageIndex == 24)
                    {
                        stageButton = buttonStage07SelectRenderer;
                        stageStars = buttonStage07StarsRenderer;
                    }
                    else if (stageIndex == 25)
                    {
                        stageButton = buttonStage08SelectRenderer;
                        stageStars = buttonStage08StarsRenderer;
                    }
                    else if (stageIndex == 26)
                    {
                        stageButton = buttonStage09SelectRenderer;
                        stageStars = buttonStage09StarsRenderer;
                    }
                    if (stagesStatus[stageIndex] == -1)
                    {
                        stageButton.sprite = stageButtonLockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 0)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 1)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = new Color(0.3f, 0.3f, 0.3f);
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 2)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = new Color(0.3f, 0.3f, 0.3f);
                    }
                    else if (stagesStatus[stageIndex] == 3)
                    {
                        stageButton.sprite = stageButtonUnlockedSprite;
                        stageStars[0].color = Color.white;
                        stageStars[1].color = Color.white;
                        stageStars[2].color = Color.white;
                    }
                }
            }
            // With no stage selected, the next button is hidden and all nine stage buttons are
            // cleared. A selected stage keeps its button and the next button.
            if (StageHandler.stageId == NONE)
            {
                // Hiding the renderer's GameObject hides the next button on screen.
                // InitUIForGamepad separately nulls its grid cells when no stage is chosen.
                buttonNext03Renderer.gameObject.SetActive(false);
                buttonStage01SelectScript.Clear(true);
                buttonStage02SelectScript.Clear(true);
                buttonStage03SelectScript.Clear(true);
                buttonStage04SelectScript.Clear(true);
                buttonStage05SelectScript.Clear(true);
                buttonStage06SelectScript.Clear(true);
                buttonStage07SelectScript.Clear(true);
                buttonStage08SelectScript.Clear(true);
                buttonStage09SelectScript.Clear(true);
            }
        }
    }
}
