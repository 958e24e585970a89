/*
 * Handles pointer events for the interface's MovieClip buttons: press, release, click, hover enter
 * and hover leave, plus the HUD refresh after a purchase and two social sharing calls. OnBtnsDown
 * stores the pressed button's name in currentButtonPressed, and OnBtnsClick acts only when the
 * clicked button has that same name, unless a tutorial is running, so a click needs an earlier
 * press on the same button. OnBtnsClick runs a chain of guards first: a double-click window, game
 * over, disabled buttons, the tutorial and scroller drags. It then dispatches on the button name,
 * which mostly changes State, opens popups or sends messages to the gameplay and level objects.
 * The btYes and btNo answers are resolved through shared flags (showVideoFlag, noCoins,
 * noDiamonds, fillShakeBar, confirmQuit) that were set by whichever action opened the popup.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;
using pumpkin.utils;
using pumpkin.events;
using System.Collections.Generic;
using DALTETEC.UI;
using DALTETEC.Norronor;

public partial class SlotInterface : UIController, LoadDataInterface
{
    /// <summary>
    /// Central click handler for every registered button. Each guard below returns early, and the
    /// order of the guards decides which clicks are dropped.
    /// </summary>
    private void OnBtnsClick(CEvent evt)
    {
		// avoid double clicks
		if ((lastButtonClickTime > 0) && (TimeManager.Instance.MasterSource.TotalTime - lastButtonClickTime < 0.4f))
		{
			// Example: with a previous click at TotalTime 10.0, a click at 10.3 gives 0.3 < 0.4
			// and is ignored, while a click at 10.5 passes. A stored time of 0 skips the check. A
			// dropped click does not move the stamp, so the window is measured from the last
			// accepted click.
			return;
		}

		// The stamp is taken before the later guards, so a click that is then rejected (game over,
		// disabled buttons, tutorial) still starts a new 0.4 s window.
		lastButtonClickTime = TimeManager.Instance.MasterSource.TotalTime;	

        if (playerProf.gameOverSequence) return;

        if (buttonDisabled) return;

        // While a tutorial is active and names no button to press, every click is swallowed.
        if (gameplay.GetComponent<TutorialBehaviour>().isTutorialActive && gameplay.GetComponent<TutorialBehaviour>().buttonToBePressed == string.Empty) return;

        MovieClip btn = evt.currentTarget as MovieClip;

        if (!CheckTutorialAction(btn)) return;
        if (!CheckButtonCanBePressed(btn)) return;

        // startFromButton consumes exactly one click: the flag is cleared and that click is
        // discarded.
        if (InputManager.startFromButton)
        {
            InputManager.startFromButton = false;
            return;
        }

        // mcBonusCoins is handled before the popup-button check and the press-match check below,
        // so it works without a matching OnBtnsDown.
        if (btn.name == "mcBonusCoins")
        {
            InputManager.disableScroll = false;
            DestroyCurrentPopup();
            gameplay.GetComponent<GameplayBehaviour>().AfterLevelPassedCheck();
            return;
        }

        if (btn.name == "mcShakeBar")
        {
            // The shake happens only with a full tilt bar (level 1.0 or more) and shaking allowed.
            // Otherwise the click does nothing but still returns.
            if (GameplayBehaviour.tiltBarLevel >= 1.0f && !InputManager.disableShake && !playerProf.gameOverSequence)
            {
                SlotLogger.Instance.LogShakePhone();
                // The tutorial is told about the tap and reset before ShakeMachine is sent.
                gameplay.SendMessage("OnTutorialTap", true);
                gameplay.GetComponent<TutorialBehaviour>().ResetTutorial();
                gameplay.SendMessage("ShakeMachine");
            }

            return;
        }

        if (!IsPopupButton(btn)) return;

        // Requires that OnBtnsDown recorded this same button. The stored name is cleared on both
        // paths, so a second click without a fresh press is dropped. During a tutorial the match
        // is not required.
        if (btn.name != currentButtonPressed && !gameplay.GetComponent<TutorialBehaviour>().isTutorialActive)
        {
            currentButtonPressed = string.Empty;
            return;
        }
        else currentButtonPressed = string.Empty;

        // A click that ends a scroller drag clears the drag flag and is discarded. On the help
        // page it goes on to the dispatch. Skipped while the shop popup is open.
        if (scroller != null && scroller.isDragging && !isPopupShopOpen())
        {
            scroller.isDragging = false;
            if (State != UIController.STATE_HELP) return;
        }

        // Plus buttons do nothing while the slot machine is active.
        if (btn.name.StartsWith("btPlus") && SlotMachineComponent.slotMachineActive)
        {
            return;
        }

        // barToUpgrade acts as a lock: while a bar is animating it is non-null, and further
        // upgrade clicks fall through this branch.
        if (btn.name.StartsWith("btUpgrade") && CheckScrollerSpeed() && barToUpgrade == null)
        {
            if (IsPopupOnStage()) return;
            SlotDozerSoundManager.Instance.PlayGenericSound("click");
            // The button index is the single character at position 9, e.g. "btUpgrade3" gives 3.
            // Names shorter than ten characters or with a non-digit there make Substring or
            // int.Parse throw.
            int selButton = int.Parse(btn.name.Substring(9, 1));
            int cost = PlayerAbilities.Instance.GetAbilityById(GetAbilityIndex(selButton)).GetUpgradeCost();

            // Scrolling is disabled on both paths. The no-diamonds popup's btYes and btNo handlers
            // turn it back on.
            InputManager.disableScroll = true;

            // With enough diamonds, the bar for that index plays, and StopBarToUpgrade is called
            // at its frame 100. The chosen index is kept in upgradeChoosen, and buttons are
            // disabled until then.
            if (CheckForEnoughDiamonds(cost))
            {        
                MovieClip itemHolder = statsScrollingElements[selButton];
                barToUpgrade = itemHolder.getChildByName<MovieClip>("mcShopBar");
                barToUpgrade.addFrameScript(100, StopBarToUpgrade);
                SlotDozerSoundManager.Instance.PlayGenericSound("barFill");
                upgradeChoosen = selButton;
                nextFrame = 1.0f;
                DisableButtons(true);
            }
            else
            {
                // noDiamonds tells the btYes and btNo handlers that the open two-button popup is
                // the no-diamonds question.
                noDiamonds = true;
                PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, NO_DIAMONDS_TEXT, string.Empty,
                    BUTTON_YES_TEXT, BUTTON_LATER_TEXT,
                    new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                popup.Show();
            }
            return;
        }

        if (btn.name.StartsWith("btBuy_") && CheckScrollerSpeed() && CheckAvoidMultipleBuy())
        {
            // The buy is blocked only when a popup is on stage while in the shop state.
            if (IsPopupOnStage() && State == STATE_SHOP) return;
            
            SlotDozerSoundManager.Instance.PlayGenericSound("click");

            // This entry is the free-coins offer, not an in-app product, so it skips the purchase
            // call.
            if (btn.name == "btBuy_coins_0")
            {
                OnGetFreeCoinsPressed();
                return;
            }
            // The button's userData holds its ShopItem. The item and the button are kept in fields
            // so that onPurchaseSuccessfulHUDUpdate can find the button when the purchase
            // completes.
            Shop.ShopItem item = btn.userData as Shop.ShopItem;
            this.foundPurchasing = item;

            currentShopButtonPressed = btn;

            string productId = item.ProductName;
            DoInAppPurchase_Android(productId);

            return;
        }

        // A click that ends an upward scroll is discarded unless the help page is showing or the
        // button is btButtonBack. The flag is cleared in every case.
        if (isScrollingUpEvent && !IsPopupOnStage())
        {
            isScrollingUpEvent = false;
            if (State != UIController.STATE_HELP && !(btn.name == "btButtonBack")) return;
        }

        btn.gotoAndStop("up");

        // If the tutorial was waiting for this button, it is reset.
        if (gameplay.GetComponent<TutorialBehaviour>().buttonToBePressed == btn.name)
        {
            gameplay.GetComponent<TutorialBehaviour>().ResetTutorial();
        }
       
        // Saved so the click-sound check at the end can tell whether a shortcut changed the shop
        // tab.
        string oldShopType = shopType;

        switch (btn.name)
        {
            //STATE: 0
            case "btScore":
                SlotLogger.Instance.LogClick("GAMECENTER");
                PopupGameCenter popupGC = new PopupGameCenter(PopupType.GameCenter, GAMECENTER_TEXT, BUTTON_LEADERBOARD, BUTTON_ACHIEVEMENT,
                    new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                popupGC.Show();
                break;

            case "btHelpNext":
                // Example: going from page 1 to page 2 shows the previous button, and going from 4
                // to 5 hides the next button.
                helpPageIdx++;
                swiper.GoToNextPage(helpPageIdx);
                
                if (helpPageIdx > 1) btHelpPrev.visible = true; 
                if (helpPageIdx > 4) btHelpNext.visible = false;
                break;
          	
            case "btHelpPrev":
                // Example: going from page 2 to page 1 hides the previous button, and going from 5
                // to 4 shows the next button again.
                helpPageIdx--;
                swiper.GoToPrevPage(helpPageIdx);
                
                if (helpPageIdx < 2) btHelpPrev.visible = false;
                if (helpPageIdx < 5) btHelpNext.visible = true;
                break;

            case "btFreeCoins":
                // The first press ever stores a persistent flag of 1 and offers a video. Every
                // later press grants free coins directly. The field showVideoFlag = 1 marks the
                // open popup as the video offer for btYes and btNo.
                int storedVideoFlag = EncryptedPlayerPrefs.GetInt("showVideoFlag", 0);
                if(storedVideoFlag == 0)
                {
                    showVideoFlag = 1;
                    EncryptedPlayerPrefs.SetInt("showVideoFlag", 1);
                    EncryptedPlayerPrefs.Save();
                    PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, POPUP_VIDEO_TEXT, string.Empty,
                        BUTTON_SHOW_VIDEO_TEXT, BUTTON_LATER_TEXT,
                        new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                    popup.Show();
                }
                else
                {
                    OnGetFreeCoinsPressed();
                }
                break;

            case "btMoreGames":
                SlotLogger.Instance.LogClick("MORE_GAMES");
                Application.OpenURL("http://www.games.example");
                break;

            case "btNews":
                onNewsRelease();
                break;

            case "btFacebook":
                SlotLogger.Instance.LogSocialPopup(this.currentNotificationType.ToString(), "Facebook");
                OnFbFeed();
                // After posting, the social button is unset and deactivated.
                UnSetupButton(btn);
                DeactivateSocialButton(btn);
                break;

            case "btTwitter":
                SlotLogger.Instance.LogSocialPopup(this.currentNotificationType.ToString(), "Twitter");
                OnTwitterFeed();
                UnSetupButton(btn);
                DeactivateSocialButton(btn);
                break;

            case "btPlayAgain":
                // The web-version state is reset before the gameplay reset message, and then the
                // game state is entered.
                ResetWebVersionGameplay();
                gameplay.SendMessage("resetGameplay");
                State = UIController.STATE_GAME;
                break;

            case "btSubmit":
                break;

            case "btPlay":
                State = UIController.STATE_GAME;
                break;

            //STATE: 1
            case "btBackIco":

                // This button only acts while the slot machine is active. It restores the slot
                // HUD: counter, temporary button and glow.
                if (SlotMachineComponent.slotMachineActive)
                {
                    Instance.HideHUD(true, false);
                    Instance.UpdateSlotCounter(level.GetComponent<SlotMachineComponent>().slotMachineTry);
                    Instance.ShowHideTempButton(true); 
                    Instance.ShowSlotGlow();
                }
                break;


            case "btPlus":
                // fillShakeBar is set once the popup is shown. btYes and btNo then treat it as the
                // fill-tilt-bar question, and the down, enter and leave handlers ignore btPlus
                // while it is set, so the popup cannot be stacked.
                if (!fillShakeBar)
                {
                    PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, FILL_TILT_BAR_TEXT, string.Empty,
                        BUTTON_YES_TEXT, BUTTON_LATER_TEXT,
                        new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                    popup.Show();
                    fillShakeBar = true;
                }
                break;
                
            case "btOptions":
                State = UIController.STATE_OPTIONS;
                break;

            case "btShop":
                GoToShopPage("coins", false, false);
                break;

            case "btCredits":
                State = UIController.STATE_CREDITS;
                break;

            case "mcButtonCashIn":
                // Cash-in only acts while the slot machine is active.
                if (SlotMachineComponent.slotMachineActive)
                {
                    SlotMachineComponent.slotMachineActiveBeforQuit = false;
                    // btPaytableTemp only acts while cashinTimer is below zero, so setting it to
                    // 1.5 holds the paytable off until the timer drops below zero again.
                    cashinTimer = 1.5f;
                    ShowAllScreenButton(true);
                    // The animated amount is slotMachineTry * CASHIN_MULTIPLIER.
                    gameplay.GetComponent<SpecialFxAnimation>().StartAnimation(mcCashIn, mcCoinsBackground,SpecialFxAnimation.FxType.CASHIN, 1, 0.08f, level.GetComponent<SlotMachineComponent>().slotMachineTry * CASHIN_MULTIPLIER);
                    ShowCashIn(false);
                    // At frame 18 the paytable button plays on from 18 and is removed by the frame
                    // script at 35. At any other frame it is sent back to frame 1.
                    if (btPaytable.currentFrame == 18)
                    {
                        btPaytable.gotoAndPlay(18);
                        btPaytable.addFrameScript(35, RemoveBtnPaytable);
                    }
                    else btPaytable.gotoAndStop(1);

                }
                break;

            //POPUP

            case "btYes":

                // btYes resolves in a fixed order: video offer, push popup, then noCoins,
                // fillShakeBar, noDiamonds and confirmQuit, with the diamonds shop as the
                // fallback. Only the first matching case runs.
                if(showVideoFlag == 1)
                {
                    showVideoFlag = 0;
                    DestroyCurrentPopup();
                    OnGetFreeCoinsPressed();
                    return;
                }

                if (PushPopupsManager.pushPopupActive)
                {
                    gameplay.GetComponent<PushPopupsManager>().RemovePushPopup();
                    DestroyCurrentPopup();
                    PushPopupsManager.pushPopupActive = false;
                    
                    // A COIN push popup opens the coins page. Any other type opens the general
                    // shop page.
                    if(gameplay.GetComponent<PushPopupsManager>().currentPushPopupType.Equals(PushPopupsManager.PushPopupType.COIN))
                    {
                        GoToShopPage("coins", false, true);
                    }
                    else
                    {
                        GoToShopPage("shop", false, true);
                    }
                    return;
                }

                DestroyCurrentPopup();

                if (noCoins)
                {
                    InputManager.disableShake = false;
                    // Converting to coins costs a check against 10 diamonds. Without them, the
                    // no-diamonds popup takes over and noDiamonds routes its answer.
                    if (CheckForEnoughDiamonds(10))
                    {
                        gameplay.SendMessage("ChangeDiamondToCoins");
                        noCoins = false;
                        UpdateCurrencyHUD();
                        gameplay.SendMessage("restartGame");
                    }
                    else
                    {
                        noCoins = false;
                        noDiamonds = true;
                        PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, NO_DIAMONDS_TEXT, string.Empty,
                             BUTTON_YES_TEXT, BUTTON_LATER_TEXT,
                             new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                        popup.Show();
                    }
                }
                else if (fillShakeBar)
                {
                    // restartGame is sent before the diamond check and again after a successful
                    // tilt-bar purchase. This path checks for 3 diamonds.
                    gameplay.SendMessage("restartGame");
                    mcAnimHand.visible = false;
                    fillShakeBar = false;
                    if (CheckForEnoughDiamonds(3))
                    {
                        SlotLogger.Instance.LogDiamondsFillShake();
                        gameplay.SendMessage("ChangeDiamondToTiltBar");
                        gameplay.SendMessage("restartGame");
                        gameplay.SendMessage("UpdateTiltBar");
                    }
                    else
                    {
                        noDiamonds = true;
                        PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, NO_DIAMONDS_TEXT, string.Empty,
                             BUTTON_YES_TEXT, BUTTON_LATER_TEXT,
                             new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                        popup.Show();
                    }
                }
                else if (noDiamonds)
                {
                    InputManager.disableScroll = false;
                    noDiamonds = false;

                    // The third GoToShopPage argument is false only when the stats page is visible
                    // and holds an mcPopupAnim child.
                    if (mcStatsPage != null && mcStatsPage.getChildByName<MovieClip>("mcPopupAnim") != null && mcStatsPage.visible)
                    {
                        GoToShopPage("diamonds", false, false);   
                    }
                    else {
                        GoToShopPage("diamonds", false, true); 
                    }
                }
                else if (confirmQuit)
                {
                    // Quitting stops the walls, the dozer and the hole gameplay, stores "False"
                    // under welcome_web, and returns to the menu.
                    confirmQuit = false;
                    GameObject.FindGameObjectWithTag("LateralWallsTag").BroadcastMessage("ResetWallsWeb");
                    GameObject.Find("dozer").SendMessage("StopLongerMovement");
                    level.SendMessage("StopHoleGameplayFast");                  
                    gameplay.SendMessage("StopHoleGameplayTimer");
                    EncryptedPlayerPrefs.SetString("welcome_web", "False");
                    State = UIController.STATE_MENU;
                }
                else
                {
                    // With no flag set, a Yes answer opens the diamonds shop.
                    GoToShopPage("diamonds", false, false);
                }
                break;

            case "btNo": 
                // btNo checks the same sources in order: video offer, push popup, social
                // notifications, then the popup flags.
                if(showVideoFlag == 1)
                {
                    DestroyCurrentPopup();
                    showVideoFlag = 0;
                    return;
                }

                if (PushPopupsManager.pushPopupActive)
                {
                    // For a push popup only RemovePushPopup is called, and the handler returns
                    // before DestroyCurrentPopup.
                    gameplay.GetComponent<PushPopupsManager>().RemovePushPopup();
                    return;
                }

                if (IsSocialNotificationsActive())
                {
                    HideSocialNotifications();
                    DestroyCurrentPopup();
                    return;
                }

                DestroyCurrentPopup();

                if (noCoins)
                {
                    InputManager.disableShake = false;
                    noCoins = false;
                    mcAnimHand.visible = false;
                    gameplay.SendMessage("restartGame");
                }
                else if (noDiamonds)
                {
                    InputManager.disableScroll = false;
                    // Declining the no-diamonds popup also clears the another-try flag that
                    // mcButtonAnotherTry sets.
                    SlotMachineComponent.slotMachineAnotherTryFlag = false;
                    noDiamonds = false;
                    mcAnimHand.visible = false;
                    gameplay.SendMessage("restartGame");
                }
                else if (confirmQuit)
                {
                    confirmQuit = false;
                }
                else
                {
                    // The fallback re-enables scrolling, hides the full-screen button, restarts
                    // gameplay and clears the tilt-bar request.
                    InputManager.disableScroll = false;
                    ShowAllScreenButton(false);
                    gameplay.SendMessage("restartGame");
                    fillShakeBar = false;
                    mcAnimHand.visible = false;
                }
                break;        

            //CATEGORY
            case "mcSkillsCategory":
                State = UIController.STATE_SKILLS;
                break;

            case "mcPrizesCategory":
                State = UIController.STATE_BUILDING;
                break;

            case "btPlusIngame":
                // Only acts on the skills or shop page. The grandparent clip's name picks the
                // coins page or the diamonds page.
                if (State == UIController.STATE_SKILLS || State == UIController.STATE_SHOP)
                {
                    if ((btn.parent.parent as MovieClip).name.Equals("mcCoinsBackground"))
                    {
                        GoToShopPage("coins", true, false);
                    }
                    else
                    {
                        GoToShopPage("diamonds", true, false);
                    }
                }
                break;

            case "mcLeaderboard":
                DestroyCurrentPopup();
                break;

            case "mcAchievements":
                DestroyCurrentPopup();
                break;

            case "btExitGameCenter":
                // The close animation plays, and the popup is destroyed from the "closed" frame
                // script rather than immediately.
                currentPopup.mc.gotoAndPlay("opened");
                currentPopup.mc.addFrameScript("closed", DestroyCurrentPopupDelayed);
                break;

            case "btButtonBack":
                // Shop and skills return to their own remembered pages. From the building page the
                // third branch sends play back to the game. Any other state returns to prevPage.
                if (State == UIController.STATE_SHOP)
                {
                    State = shopPrevPage;
                }
                else if (State == UIController.STATE_SKILLS)
                {
                    State = skillPrevPage;
                }
                else if (State == UIController.STATE_SKILLS || State == UIController.STATE_SHOP || State == UIController.STATE_BUILDING)
                {
                    State = UIController.STATE_GAME;
                }
                else
                {
                    State = prevPage;
                }
                break;

            //GENERIC

            case "mcButtonBack":
                State = UIController.STATE_MENU;
                break;

            case "mcButtonRestorePurchases":
                InAppPurchaseBindings.RestorePurchases();
                break;

            case "mcTrophiesBack":
                State = buildingPrevPage;
                break;

            //BTN INGAME
            case "btOptionsIngame":

                // Any gameplay popup is removed before the in-game menu toggles.
                gameplay.SendMessage("ForceRemovePopup");

                if (!mcMenuIngame.visible)
                {
                    // glowMustSurvive is a one-shot: the first menu opening after it is set shows
                    // the glow and the second-monument tutorial, then clears it.
                    if (glowMustSurvive)
                    {
                        glowMustSurvive = false;
                        ShowGlowButton(true, glowSubPosIndex, -1);
                        gameplay.SendMessage("ShowTutorialPopup", "popupSecondMonument");
                    } 
                    
                    mcMenuIngame.visible = true;
                    // menuDirection 1 opens the menu from frame 1. A value of -1 plays back from
                    // the current frame to close it.
                    menuDirection = 1;
                    mcMenuIngame.gotoAndPlay(1);
                }

                else
                {
                    menuDirection = -1;
                    mcMenuIngame.gotoAndPlay(mcMenuIngame.currentFrame);
                    Instance.ShowGlowButton(false);
                }
                break;

            case "mcBtnAllScreen":
                if (!fillShakeBar)
                {
                    level.BroadcastMessage("HideUseDiamondButton");
                }
                break;

            case "mcButtonAnotherTry":
                ShowButtonChangeDiamond(false);
                ShowAnotherTry(false);

                // With fewer than DIAMONDS_FOR_TRIES diamonds the no-diamonds popup is shown and the
                // another-try flag stays set until btNo clears it.
                if (gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds() < gameplay.GetComponent<PlayerProfile>().DIAMONDS_FOR_TRIES)
                {
                    SlotMachineComponent.slotMachineAnotherTryFlag = true;

                    noDiamonds = true;
                    PopupTwoButtons popup = new PopupTwoButtons(PopupType.TwoButtons, NO_DIAMONDS_TEXT, string.Empty,
                         BUTTON_YES_TEXT, BUTTON_LATER_TEXT,
                         new Vector2(Instance.ScreenWidth * 0.5f, Instance.ScreenHeight * 0.5f));
                    popup.Show();
                }

                else
                {

                    // With enough diamonds, cash-in stays hidden (canShowCashIn false), the level
                    // is told a try was added, and slotMachineActiveBeforQuit is set.
                    canShowCashIn = false;
                    SlotLogger.Instance.LogDiamondsAnotherTry();

                    SlotMachineComponent.slotMachineAnotherTryFlag = false;
                    level.SendMessage("OnAnotherTryAdded");
                    OneMoreTryAnim();
                    SlotMachineComponent.slotMachineActiveBeforQuit = true;
                }
                break;

            case "btSkills":
                mcMenuIngame.visible = false;
                SetupButtonGlow(btSkillsIngame, false);
                showHideSkillGlow = false;
                GoToSkillPage();
                break;

            case "btStats":
                mcMenuIngame.visible = false;
                GoToSpecialPrizesPage();
                break;

            case "btMusicOn":
                // Each music or sound toggle swaps the visibility of its On and Off buttons and
                // mutes or reactivates audio. The pause-menu pair and the other sound pair are
                // kept separately.
                btPauseMusicOff.visible = true;
                btPauseMusicOn.visible = false;
                SlotDozerSoundManager.Instance.muteMusic();
                break;

            case "btMusicOff":
                btPauseMusicOff.visible = false;
                btPauseMusicOn.visible = true;
                SlotDozerSoundManager.Instance.reactivateMusic();
                break;

            case "btInfo":
                break;

            case "btHome":
                State = UIController.STATE_MENU;
                break;

            case "btPauseSoundOn":
                btPauseSoundOff.visible = true;
                btPauseSoundOn.visible = false;
                SlotDozerSoundManager.Instance.muteAllSounds();
                break;
            
             case "btPauseSoundOff":
                btPauseSoundOff.visible = false;
                btPauseSoundOn.visible = true;
                SlotDozerSoundManager.Instance.reactivateAllSounds();
                break;

            case "btSoundOn":
                btSoundOff.visible = true;
                btSoundOn.visible = false;
                SlotDozerSoundManager.Instance.muteAllSounds();
                break;

            case "btSoundOff":
                btSoundOff.visible = false;
                btSoundOn.visible = true;
                SlotDozerSoundManager.Instance.reactivateAllSounds();
                break;

            case "btHelp":

                // The in-game menu is hidden only when help is opened from the game state.
                if (State == UIController.STATE_GAME)
                {
                    mcMenuIngame.visible = false;
                }

                State = UIController.STATE_HELP;
                break;

            case "btPaytableTemp":
                // The paytable opens only after the cash-in timer has run below zero.
                if (cashinTimer < 0)
                {
                    HideGlowHUD();
                    menuDirection = 1;
                    ShowCashIn(false);
                    mcPaytableAnim.gotoAndPlay(1);
                    mcPaytableAnim.visible = true;
                    mcPaytableAnim.x = ScreenWidth * 0.5f;
                    mcPaytableAnim.y = ScreenHeight * 0.5f;
                    // btPaytableDirection -1 marks the paytable as opening. btExitPaytable sets it
                    // back to 1.
                    btPaytableDirection = -1;
                    btPaytable.gotoAndPlay(18);
                    btPaytable.addFrameScript(35, RemoveBtnPaytable);
                }
                break;

            case "btExitPaytable":
                // While noCoins is set, the exit button closes the no-coins popup instead, except
                // when the current popup is a Waiting popup.
                if (noCoins)
                {
                    if (currentPopup.type != PopupType.Waiting) 
                    {
                        noCoins = false;
                        DestroyCurrentPopup();
                    }
                }
                else
                {
                    // Cash-in reappears only if canShowCashIn is still true, which the another-try
                    // path turns off.
                    if (canShowCashIn) ShowCashIn(true);
                    mcPaytableAnim.gotoAndPlay(15);
                    // StopPayTabAnim is called when the closing animation, played from frame 15,
                    // reaches frame 20.
                    mcPaytableAnim.addFrameScript(20, StopPayTabAnim);
                    btPaytableDirection = 1;
                    ShowBtnPaytable();
                }
                break;

            case "mcShortcutDiamond":
                // Shortcuts ignore a click that ends an upward scroll and clear the flag either
                // way. updatePrevPage is turned off before moving to the shop.
                if (!isScrollingUpEvent)
                {
                    updatePrevPage = false;
                    GoToShopPage("diamonds", true, false);
                }
                isScrollingUpEvent = false;
                break;

            case "mcShortcutCoin":
                if (!isScrollingUpEvent)
                {
                    updatePrevPage = false;
                    GoToShopPage("coins", true, false);
                }
                isScrollingUpEvent = false;
                break;

            case "mcShortcutShop":
                if (!isScrollingUpEvent)
                {
                    updatePrevPage = false;
                    GoToShopPage("shop", true, false);
                }
                isScrollingUpEvent = false;
                break;
            case "mcBuyExtras":
                GoToShopPage("shop", false, false);
                break;
            case "mcBuyCoins":
                GoToShopPage("coins", false, false);
                break;
            case "mcBuyDiamonds":
                GoToShopPage("diamonds", false, false);
                break;
            case "btInApp":
                DestroyCurrentPopup();
                break;
        }
        // The three shop tab buttons keep whatever frame they are on. Every other button returns
        // to "up".
        if (btn.name != "mcBuyCoins" && btn.name != "mcBuyDiamonds" && btn.name != "mcBuyExtras")
        {
            btn.gotoAndStop("up");
        }
        
        CheckForItemPurchased(btn);

        // The click sound is skipped while the multiple-buy guard blocks and for the full-screen
        // button. Shortcuts sound only if they changed the shop tab. On the shop and skills pages
        // the scroller speed check must also pass.
        if (CheckAvoidMultipleBuy() && btn.name != "mcBtnAllScreen")
        {
            if(btn.name != "mcShortcutDiamond" && btn.name != "mcShortcutCoin" && btn.name != "mcShortcutShop" ||
			    (State == UIController.STATE_SHOP && oldShopType != shopType))
            {
                if (State == UIController.STATE_SHOP || State == UIController.STATE_SKILLS)
                {
                    if (CheckScrollerSpeed())
                    {
                        SlotDozerSoundManager.Instance.PlayGenericSound("click");
                    }
                }
                else
                {
                    SlotDozerSoundManager.Instance.PlayGenericSound("click");
                }
            }
        }       
    }

    /// <summary>
    /// A release resets the frame to "up" and refreshes the purchased state of the item. It does
    /// not fire the action, which OnBtnsClick does.
    /// </summary>
    private void OnBtnsUp(CEvent evt)
    {
        if (playerProf.gameOverSequence) return;

        if (buttonDisabled) return;

        MovieClip btn = evt.currentTarget as MovieClip;
        btn.gotoAndStop("up");
        CheckForItemPurchased(btn);
    }

    /// <summary>
    /// A press records the button name that OnBtnsClick later requires. No press is recorded while
    /// a tutorial is active, which is why the click handler skips the match during tutorials.
    /// </summary>
    private void OnBtnsDown(CEvent evt)
    {
        if (playerProf.gameOverSequence) return;

        if (buttonDisabled) return;

        if (gameplay.GetComponent<TutorialBehaviour>().isTutorialActive) return;

        MovieClip btn = evt.currentTarget as MovieClip;
        // While the tilt-bar popup is pending, btPlus is not recorded, so its click fails the
        // press-match check.
        if (fillShakeBar && btn.name == "btPlus") return;
        currentButtonPressed = btn.name;
        CheckForItemPurchased(btn);
    }

    /// <summary>
    /// Hover applies mostly the same guards as the click handler, then switches the button to its
    /// "ov" frame.
    /// </summary>
    private void OnBtnsEnter(CEvent evt)
    {
        if (playerProf.gameOverSequence) return;

        if (buttonDisabled) return;

        if (gameplay.GetComponent<TutorialBehaviour>().isTutorialActive) return;

        if (!CheckAvoidMultipleBuy()) return;

        MovieClip btn = evt.currentTarget as MovieClip;

        if (!CheckTutorialAction(btn)) return;

        if (fillShakeBar && btn.name == "btPlus") return;
        if (btn.name.StartsWith("btPlus") && SlotMachineComponent.slotMachineActive)
        {
            return;
        }
        if (!CheckButtonCanBePressed(btn)) return;

        if (!IsPopupButton(btn)) return;
        // The paytable exit button gets no hover frame while a Waiting popup is open.
        if (btn.name.StartsWith("btExitPaytable") && currentPopup != null && currentPopup.type == PopupType.Waiting) return;
        btn.gotoAndStop("ov");

        // After the frame switch, the label of each shop or category tab is filled in again from
        // its translation key.
        if (btn.name.Equals("mcBuyCoins"))
        {
            localizationUtils.AddTranslationText(mcBuyCoins.getChildByName<TextField>("tfCoins"), "{shop_coins}");
        }

        if (btn.name.Equals("mcBuyDiamonds"))
        {
            localizationUtils.AddTranslationText(mcBuyDiamonds.getChildByName<TextField>("tfDiamonds"), "{shop_diamonds}");
        }

        if (btn.name.Equals("mcBuyExtras"))
        {
            localizationUtils.AddTranslationText(mcBuyExtras.getChildByName<TextField>("tfBoosts"), "{shop_boosts}");
        }

        if (btn.name.Equals("mcSkillsCategory"))
        {
            localizationUtils.AddTranslationText(mcSkillsCategory.getChildByName<TextField>("tfUpgrades"), "{skills_upgrades}");
        }

        if (btn.name.Equals("mcPrizesCategory"))
        {
            localizationUtils.AddTranslationText(mcPrizesCategory.getChildByName<TextField>("tfPrizes"), "{trophies_title}");
        }
    }

    /// <summary>
    /// Unlike the other handlers, leave does not check for game over. It is ignored during a
    /// scroller drag, so a dragged button keeps its current frame.
    /// </summary>
    private void OnBtnsLeave(CEvent evt)
    {

        if (buttonDisabled) return;

        if (scroller != null && scroller.isDragging) return;

        if (gameplay.GetComponent<TutorialBehaviour>().isTutorialActive) return;

        MovieClip btn = evt.currentTarget as MovieClip;

        if (!IsPopupButton(btn)) return;
        if (fillShakeBar && btn.name == "btPlus") return;
        btn.gotoAndStop("up");

        // Leaving a social button also hides its mcCheck child.
        if (btn.name.IndexOf("btTwitter") >= 0  || btn.name.IndexOf("btFacebook") >= 0)
        {
            btn.getChildByName<MovieClip>("mcCheck").visible = false;
        }

        CheckForItemPurchased(btn);
    }

    /// <summary>
    /// Called after a successful purchase, and does nothing while there is no scroller. Shop items
    /// refresh their purchased state, while coin and diamond purchases update tfLabel and reset the
    /// button frame. currentShopButtonPressed is cleared at the end.
    /// </summary>
    public void onPurchaseSuccessfulHUDUpdate(Shop.ShopCategory type)
    {
        if (scroller != null)
        {
            switch (type)
            {
                case Shop.ShopCategory.Shop:
                    if (currentShopButtonPressed != null)
                    {
                        CheckForItemPurchased(currentShopButtonPressed);
                    }
                    break;
                case Shop.ShopCategory.Money:
                    if (tfLabel != null)
                    {
                        tfLabel.text = gameplay.GetComponent<PlayerProfile>().GetPlayerCoins().ToString();
                    }
                    if (currentShopButtonPressed != null)
                    {
                        currentShopButtonPressed.gotoAndStop("up");
                    }
                    break;

                case Shop.ShopCategory.Diamonds:
                    if (tfLabel != null)
                    {
                        tfLabel.text = gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds().ToString();
                    }
                    if (currentShopButtonPressed != null)
                    {
                        currentShopButtonPressed.gotoAndStop("up");
                    }
                    break;
            }

            if (currentShopButtonPressed != null)
            {
                // Example: button x 300, parent y 200 and scroller offset y -50 place the flyer at
                // (200, 250).
                FlyierManager.Instance.CreatePurchasedFlyier("mcSvolazItemPurchasedClass", currentShopButtonPressed.x - 100.0f, currentShopButtonPressed.parent.y + scroller.Offset.y + 100.0f);
            }

            currentShopButtonPressed = null;
        }
    }

    private void OnFbFeed()
    {
        SlotLogger.Instance.LogClick("FB_FEED");
		// Builds the feed dialog parameters: name, caption, picture, a description from the
		// current notification, and a link.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("name",FB_FEED_NAME);
		parameters.Add("caption",FB_FEED_CAPTION);
		parameters.Add("picture","http://www.games.example/assets/slotdozer/slotdozer_icon.png");

        string description = GetFbNotificationDescription();
        parameters.Add ("description", description);

		parameters.Add ("link", "https://www.slotdozer.example");
        // note the properties object may contain description fiels (optional)
        // to know more about above object use https://developers.facebook.com/tools/debug/og
        CodeTitans.JSon.JSonWriter writer = new CodeTitans.JSon.JSonWriter();
        Dictionary<string, object> dic = new Dictionary<string, object> ();
        dic.Add ("On Play Store", new Dictionary<string, string> ()
        {
            { "text", "http://short.example/slotdozer" },
            { "href", "http://short.example/slotdozer" }
        });

        writer.Write (dic);
        string props = writer.ToString ();
        // The string is read before the writer is disposed.
        writer.Dispose ();

        parameters.Add ("properties", props);
        FBBindings.OpenDialog("feed", parameters);
    }

    private void OnTwitterFeed()
    {
        SlotLogger.Instance.LogClick("TW_FEED");
        // The tweet carries the current notification description plus a link.
        string description = GetTwitterNotificationDescription();
        TWBindings.SendTweet(description, "http://short.example/slotdozer");
    }
    
}
