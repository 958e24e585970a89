/*
 * Builds, runs and tears down the in-game screen. OnIngameEnter attaches the page clip to the
 * stage, looks up and wires its child clips and buttons, and resumes whichever gameplay mode was
 * pending. OnIngameExec runs each frame to drive HUD animations, timers and the lever.
 * OnIngameExit detaches the page, pauses gameplay and restores the interface camera setup. The
 * lever is a small state machine shared by OnLeverHandleButtonDown, UpdateLeverPosition,
 * OnStageButtonUp and OnIngameExec through leverLocked, leverPulled and leverAnimationDir. Enter
 * must run before Exec, because Exec reads clip references that Enter fills in.
 */
using CodeTitans.JSon;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;

public partial class SlotInterface : DALTETEC.UI.UIController, LoadDataInterface
{
	/// <summary>
	/// Entry handler for the in-game page. It re-resolves every child clip on each entry, so the
	/// fields always point at the current page instance, and it finishes by resuming any gameplay
	/// mode flagged from a previous session.
	/// </summary>
	private void OnIngameEnter(DALTETEC.UI.UIController self, float time)
	{
		// Ad refresh is switched off through a static Java call while in game, and OnIngameExit
		// switches it back on with the same call and true.
		if(Shop.Instance.ShowAds) {
			using(AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.norronor.slotdozer.SlotDozerActivity")) {
				jUnityPlayer.CallStatic( "unitySetEnableAdsRefresh", false );
			}
		}
		SlotLogger.Instance.LogPage( "INGAME" );
		SlotDozerSoundManager.Instance.StopInterfaceLoop();
		// Passing false unpauses the hole gameplay timer; OnIngameExit sends the same message with
		// true to pause it again.
		gameplay.SendMessage( "pauseHoleGameplayTimer", false );
		this.ingameEntered = true;
		gameplay.SendMessage( "restartGame" );
		InputManager.disableInputs = false;
		// The page clip is created once and reused, but it is added to the stage on every entry
		// because OnIngameExit removes it.
		if(this.mcIngamePage == null) {
			this.mcIngamePage = new MovieClip("Flash/slotdozer.swf:mcIngameClass");
		}
		stage.addChild( this.mcIngamePage );
		// Moving the FPS clip to the top index keeps it drawn above the freshly added page.
		stage.setChildIndex( this.mcFps, stage.numChildren );
		this.mcIngameHeaders = (MovieClip)this.mcIngamePage.getChildByName( "mcHeaderScores" );
		this.mcIngameCoinTimer = (MovieClip)this.mcIngameHeaders.getChildByName( "mcCoinTimer" );
		this.mcDiamondIcon = (MovieClip)this.mcIngameHeaders.getChildByName( "mcDiamondsBackground" );
		this.tfIngameDiamond = (TextField)this.mcIngameHeaders.getChildByName( "tfDiamond" );
		this.tfIngameCoins = (TextField)this.mcIngameHeaders.getChildByName( "tfCoins" );
		this.mcCoinsBackground = (MovieClip)this.mcIngameHeaders.getChildByName( "mcCoinsBackground" );
		this.mcCoinsBackground.addFrameScript( 10, null );
		this.mcCoinsBackground.gotoAndStop( 1 );
		this.mcCoinsBackStill = (MovieClip)this.mcIngameHeaders.getChildByName( "mcBgStill" );
		this.mcCoinsBackStill.gotoAndStop( 1 );
		MovieClip btPlusIngame = (MovieClip)((MovieClip)this.mcCoinsBackStill.getChildByName( "mcDiamBgAnim" )).getChildByName( "btPlusIngame" );
		btPlusIngame.gotoAndStop( 1 );
		this.blinkTimer = 0.2f;
		this.mcCoinsBackStill.visible = false;
		this.mcCoinsBackground.visible = true;
		// Existing listeners are removed before new ones are added, so entering the page
		// repeatedly does not stack duplicate handlers on the same clip.
		this.mcCoinsBackStill.removeAllEventListeners( MouseEvent.MOUSE_DOWN );
		this.mcCoinsBackStill.removeAllEventListeners( MouseEvent.MOUSE_UP );
		this.mcCoinsBackStill.addEventListener( MouseEvent.MOUSE_DOWN, new EventDispatcher.EventCallback( this.OnShortcutDown ) );
		this.mcCoinsBackStill.addEventListener( MouseEvent.MOUSE_UP, new EventDispatcher.EventCallback( this.OnCoinsClick ) );
		this.mcDiamondsBackground = (MovieClip)this.mcIngameHeaders.getChildByName( "mcDiamondsBackground" );
		this.mcDiamondsBackground.addFrameScript( 10, null );
		this.mcDiamondsBackground.gotoAndStop( 1 );
		this.mcButtonCashInAnim = (MovieClip)this.mcIngamePage.getChildByName( "mcButtonCashInAnim" );
		this.mcCashIn = (MovieClip)this.mcButtonCashInAnim.getChildByName( "mcButtonCashIn" );
		// The cash-in button gets no label, and its text field is cleared on the next line as
		// well.
		this.SetupButton( this.mcCashIn, string.Empty );
		((TextField)this.mcCashIn.getChildByName( "tfLabel" )).text = string.Empty;
		this.mcButtonCashInAnim.gotoAndStop( 1 );
		this.mcButtonCashInAnim.visible = true;
		MovieClip btAdIngame = (MovieClip)((MovieClip)this.mcCoinsBackground.getChildByName( "mcDiamBgAnim" )).getChildByName( "btPlusIngame" );
		MovieClip btDiamondsPlusIngame = (MovieClip)((MovieClip)this.mcDiamondsBackground.getChildByName( "mcDiamBgAnim" )).getChildByName( "btPlusIngame" );
		this.SetupButton( btAdIngame, string.Empty );
		this.SetupButton( btDiamondsPlusIngame, string.Empty );
		this.mcIngameBar = (MovieClip)this.mcIngameHeaders.getChildByName( "mcLevelBar" );
		this.tfXPlevel = (TextField)this.mcIngameBar.getChildByName( "tfXPlevel" );
		this.tfComplete = (TextField)this.mcIngameBar.getChildByName( "tfComplete" );
		this.UpdateLevelBarHUD();
		this.mcStarScoreAnim = (MovieClip)this.mcIngameBar.getChildByName( "mcStarScoreAnim" );
		this.mcStarScoreAnim.gotoAndStop( 1 );
		((TextField)this.mcIngameBar.getChildByName( "tfEXP" )).text = Localizations.Instance.getString( "ingame_exp" );
		this.tfXPlevel.text = this.playerProf.GetPlayerLevel().ToString();
		this.tfComplete.text = this.playerProf.GetPlayerLevelProgress().ToString() + "/" + this.playerProf.GetPlayerLevelThreshold().ToString();
		// The percentage picks the frame of the level bar clip, so its frames are used as a
		// progress scale from 0 to 100.
		int perc = (int)(this.playerProf.GetPlayerLevelProgress() / this.playerProf.GetPlayerLevelThreshold() * 100);
		this.mcIngameBar.gotoAndStop( perc );
		this.mcArrowSlotAnim = (MovieClip)this.mcIngamePage.getChildByName( "mcArrowSlotAnim" );
		this.mcArrowSlotAnim.visible = false;
		this.mcArrowSlotAnim.mouseEnabled = false;
		this.mcShakeBar = (MovieClip)this.mcIngamePage.getChildByName( "mcShakeBar" );
		this.mcShakeBar.visible = true;
		this.mcShakeBar.removeAllEventListeners( MouseEvent.CLICK );
		this.mcShakeBar.addEventListener( MouseEvent.CLICK, new EventDispatcher.EventCallback( this.OnBtnsClick ) );
		this.mcShakeBarButton = (MovieClip)this.mcShakeBar.getChildByName( "btPlus" );
		this.SetupButton( this.mcShakeBarButton, string.Empty );
		this.mcShakeBarLevel = (MovieClip)this.mcShakeBar.getChildByName( "mcShakeBarLevel" );
		gameplay.SendMessage( "UpdateTiltBar" );
		tapHere.SetActiveRecursively( false );
		this.mcSlotLever = (MovieClip)this.mcIngamePage.getChildByName( "mcLever" );
		this.mcSlotLeverAnim = (MovieClip)this.mcSlotLever.getChildByName( "mcLeverStick" );
		this.mcSlotLeverAnim.gotoAndStop( 1 );
		this.mcSlotLever.visible = false;
		this.mcLeverHandler = (MovieClip)this.mcSlotLeverAnim.getChildByName( "mcLeverHandle" );
		this.mcLeverHandler.removeAllEventListeners( MouseEvent.MOUSE_DOWN );
		this.mcLeverHandler.addEventListener( MouseEvent.MOUSE_DOWN, new EventDispatcher.EventCallback( this.OnLeverHandleButtonDown ) );
		// The handle position is stored in global coordinates, taken once at entry.
		this.leverPosition = this.mcLeverHandler.localToGlobal( new Vector2( this.mcLeverHandler.x, this.mcLeverHandler.y ) );
		this.mcLeverStick = (MovieClip)this.mcSlotLeverAnim.getChildByName( "LeverAnim" );
		this.mcPaytableAnim = (MovieClip)this.mcIngamePage.getChildByName( "mcPaytableAnim" );
		this.mcPaytableAnim.addFrameScript( 20, null );
		this.mcPaytableAnim.gotoAndStop( 1 );
		this.mcPaytableAnim.visible = false;
		this.btPaytable = (MovieClip)this.mcIngamePage.getChildByName( "btPaytable" );
		this.btPaytable.gotoAndStop( 1 );
		this.btTempPaytable = this.btPaytable.getChildAt( 0 ) as MovieClip;
		this.SetupButton( this.btTempPaytable, string.Empty );
		this.SetupButtonGlow( this.btTempPaytable, false );
		this.btExitPaytable = (MovieClip)this.mcPaytableAnim.getChildByName( "btExitPaytable" );
		this.SetupButton( this.btExitPaytable, string.Empty );
		// Both direction fields start at 0 (idle); OnIngameExec uses 1 and -1 to tell when the
		// open or close animations reach their end frames.
		this.menuDirection = 0;
		this.anotherTryDirection = 0;
		this.mcMenuIngame = (MovieClip)this.mcIngamePage.getChildByName( "mcMenuIngame" );
		this.mcMenuIngameSprite = (MovieClip)this.mcMenuIngame.getChildByName( "mcMenuIngameSprite" );
		this.mcMenuIngame.visible = false;
		this.mcButtonAnotherTry = (MovieClip)this.mcIngamePage.getChildByName( "mcButtonAnotherTry" );
		this.mcButtonAnotherTry.gotoAndStop( 1 );
		this.mcButtonAnotherTry.visible = false;
		this.SetupButton( this.mcButtonAnotherTry, string.Empty );
		((TextField)this.mcButtonAnotherTry.getChildByName( "tfLabel1" )).text = Localizations.Instance.getString( "ingame_another_try_1" ) + " " + gameplay.GetComponent<PlayerProfile>().DIAMONDS_FOR_TRIES;
		((TextField)this.mcButtonAnotherTry.getChildByName( "tfLabel2" )).text = Localizations.Instance.getString( "ingame_another_try_2" ) + " " + gameplay.GetComponent<PlayerProfile>().TRIES_FOR_DIAMONDS;
		this.mcOneMoreTryAnim = (MovieClip)this.mcIngamePage.getChildByName( "mcOneMoreTryAnim" );
		this.mcOneMoreTryAnim.addFrameScript( "end", null );
		this.mcOneMoreTryAnim.gotoAndStop( 1 );
		this.mcOneMoreTryAnim.visible = false;
		// Horizontally centres the one-more-try animation on the screen width.
		this.mcOneMoreTryAnim.x = ScreenWidth * 0.5f;
		this.mcAnotherTry = (MovieClip)this.mcIngamePage.getChildByName( "mcAnotherTry" );
		this.mcAnotherTry.gotoAndStop( 1 );
		this.mcAnotherTry.visible = false;
		// Like the page, the hand sprite is created once and added to the stage on each entry;
		// OnIngameExit removes it.
		if(this.mcAnimHand == null) {
			this.mcAnimHand = new MovieClip("Flash/slotdozer.swf:mcHandSprite");
		} 
		this.mcAnimHand.x = 570.95f ;
		this.mcAnimHand.y = 270;
		this.mcAnimHand.visible = false;
		stage.addChild( this.mcAnimHand );
		this.mcCounter = (MovieClip)this.mcIngamePage.getChildByName( "mcCounter" );
		this.mcTriesAnim = (MovieClip)this.mcCounter.getChildByName( "mcTriesAnim" );
		this.mcTriesAnim.addFrameScript( "end", null );
		this.mcTriesAnim.gotoAndStop( 1 );
		((TextField)this.mcCounter.getChildByName( "tfCounter" )).text = "0";
		this.mcCounter.visible = false;
		this.btSkillsIngame = (MovieClip)this.mcIngamePage.getChildByName( "btSkills" );
		this.SetupButton( this.btSkillsIngame, string.Empty );
		this.SetupButtonGlow( this.btSkillsIngame, false );
		this.btHelpIngame = (MovieClip)this.mcMenuIngameSprite.getChildByName( "btHelp" );
		this.SetupButton( this.btHelpIngame, string.Empty );
		this.btStatsIngame = (MovieClip)this.mcMenuIngameSprite.getChildByName( "btStats" );
		this.SetupButton( this.btStatsIngame, string.Empty );
		this.SetupButtonGlow( this.btStatsIngame, false );
		this.btSoundOn = (MovieClip)this.mcMenuIngameSprite.getChildByName( "btSoundOn" );
		this.SetupButton( this.btSoundOn, string.Empty );
		this.btSoundOff = (MovieClip)this.mcMenuIngameSprite.getChildByName( "btSoundOff" );
		this.SetupButton( this.btSoundOff, string.Empty );
		this.btSoundOff.visible = !SoundsManager.Instance.SoundsActive;
		this.btSoundOn.visible = SoundsManager.Instance.SoundsActive;
		this.btHome = (MovieClip)this.mcMenuIngameSprite.getChildByName( "btHome" );
		this.SetupButton( this.btHome, string.Empty );
		this.btOptionsIngame = (MovieClip)this.mcIngamePage.getChildByName( "btOptionsIngame" );
		this.SetupButton( this.btOptionsIngame, string.Empty );
		this.btOptionsIngame.visible = true;
		this.SetupButtonGlow( this.btOptionsIngame, false );
		this.btIngameShop = (MovieClip)this.mcIngamePage.getChildByName( "btShop" );
		this.SetupButton( this.btIngameShop, string.Empty );
		// This overrides the visibility set from SoundsManager just above with the mute state of
		// the sound buttons: while sounds are muted, the "off" button shows.
		if(!SlotDozerSoundManager.Instance.isSoundsActive()) {
			this.btSoundOn.visible = false;
			this.btSoundOff.visible = true;
		} else {
			this.btSoundOn.visible = true;
			this.btSoundOff.visible = false;
		}
		this.tfIngameDiamond.text = gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds().ToString();
		this.tfIngameCoins.text = gameplay.GetComponent<PlayerProfile>().GetPlayerCoins().ToString();
		// Resumes the mode that was active before quitting, and clears each flag so it only fires
		// once. A slot machine session restarts fast unless the stored tries count is 0; a missing
		// key defaults to 1, which also resumes.
		if(SlotMachineComponent.slotMachineActiveBeforQuit) {
			if(EncryptedPlayerPrefs.GetInt( "howManyTriesLeft", 1 ) == 0) {
				SlotMachineComponent.slotMachineActiveBeforQuit = false;
			} else {
				SlotMachineComponent.slotMachineActiveBeforQuit = false;
				this.level.BroadcastMessage( "StartSlotMachineGameplayFast", (object)0 );
			}
		} else if(HoleGameplay.holeGameplayActiveBeforeQuit) {
			HoleGameplay.holeGameplayActiveBeforeQuit = false;
			this.level.SendMessage( "StartSlotMachineGameplay", -1 );
		} else if(HoleGameplay.holeWaitForActivation) {
			this.level.SendMessage( "StartHoleGameplay" );
		}
		// The welcome flyer shows only while the stored flag reads "False". Both keys are then set
		// to "True", so later entries, and a missing key (default "True"), fall through to the
		// tap-here tutorial popup.
		if(EncryptedPlayerPrefs.GetString( "welcome_web", "True" ) == "False") {
			SlotDozerSoundManager.Instance.PlayGenericSound( "welcome" );
			InputManager.disableInputs = true;
			FlyierManager.Instance.CreateBigFlyier( "mcSvolazGoodLuckClass", false );
			EncryptedPlayerPrefs.SetString( "welcome", "True" );
			EncryptedPlayerPrefs.SetString( "welcome_web", "True" );
		} else {
			gameplay.SendMessage( "ShowTutorialPopup", "popupTapHere" );
		}
		// Enabling the game camera and setting the overlay camera to clear nothing draws the
		// overlay on top of the game view. OnIngameExit reverses this with Depth.
		this.mainCamera.camera.enabled = true;
		MovieClipOverlayCameraBehaviour.instance.camera.clearFlags = CameraClearFlags.Nothing;
		if(DiscoBehaviour.discoGameplayActive) {
			SlotDozerSoundManager.Instance.PlayDiscoLoop();
		}
		FlyierManager.Instance.ShowLastFlyier();
		// Glow states requested while the page was away are re-applied here, because the buttons
		// were just reset with SetupButtonGlow(false).
		if(this.showHideGlow) {
			ShowGlowButton( true, (int)MAIN_HUD_BUTTON.BUTTON_SETTINGS, this.glowSubPosIndex );
		}
		if(this.showHideSkillGlow) {
			this.SetupButtonGlow( this.btSkillsIngame, true );
		}
		// One-shot flag: it is consumed here to bring back the another-try UI with the HUD hidden.
		if(SlotMachineComponent.slotMachineAnotherTryFlag) {
			SlotMachineComponent.slotMachineAnotherTryFlag = false;
			this.level.SendMessage( "ShowUseDiamondButton" );
			this.HideHUD( true, false );
			this.level.SendMessage( "UpdateSlotTries", -1 );
		}
		if(SlotInterface.ShowSocialNotificationFlag) {
			SlotInterface.ShowSocialNotificationFlag = false;
			this.ShowSocialNotifications( NotificationType.MONUMENT );
		}
	}

	/// <summary>
	/// Writes the score into the tfEXP field, replacing the localized label that OnIngameEnter put
	/// there. It needs mcIngameBar, so it must not run before the page has been entered.
	/// </summary>
	public void UpdateScore()
	{
		TextField expText = this.mcIngameBar.getChildByName<TextField>( "tfEXP" );
		expText.text = this.playerProf.GetPlayerScore().ToString();
		this.PlayStarAnim();
	}

	/// <summary>
	/// Maps a pull fraction to the stick's vertical scale and offset. The scale uses the raw
	/// fraction, while the offset uses the clamped one. For example, 0.5 gives scaleY 0.7 and y
	/// 180, and 2 gives scaleY 0 and y 330.
	/// </summary>
	private void UpdateLeverStickPosition(float posPerc)
	{
		this.mcLeverStick.scaleY	= Mathf.Clamp( 1f - posPerc * 0.6f, 0f, 1f );
		posPerc						= Mathf.Clamp( posPerc, 0f, 1f );
		this.mcLeverStick.y			= 30f + posPerc * 300f;
	}

	/// <summary>
	/// Follows a touch while the lever is held and fires the pull once the drag passes 95% of the
	/// handle travel.
	/// </summary>
	private void UpdateLeverPosition(float ScreenYPos)
	{
		if(!this.mcSlotLever.visible) {
			return;
		}
		// Normalised drag distance: 0 at the point where the touch began, 1 after dragging the
		// full handle travel in screen pixels. It is not clamped here, so values below 0 or above
		// 1 reach the stick scaling. With coords (100, 400) and a touch at y 250, pullPerc is 0.5.
		float pullPerc = (ScreenYPos - this.leverScreenCoords.x) / (this.leverScreenCoords.y - this.leverScreenCoords.x);
		// Maps the fraction onto the handle's local travel. With leverStartEnd (0, 200) and
		// pullPerc 0.5, the handle goes to 100; the clamp keeps it between the two ends.
		float newLeverHandlerY = this.leverStartEnd.x + pullPerc * (this.leverStartEnd.y - this.leverStartEnd.x);
		this.mcLeverHandler.y = Mathf.Clamp( newLeverHandlerY, this.leverStartEnd.x, this.leverStartEnd.y );
		this.UpdateLeverStickPosition( pullPerc );
		// Past 0.95 the pull counts as done: the handle is unlocked and set to spring back
		// (direction -1), its mouse-down listener is dropped so it can't be grabbed mid-return,
		// and the lever hides after one second through mcSlotLeverTimer.
		if(pullPerc > 0.95f) {
			this.leverPulled = true;
			this.leverAnimationDir = -1;
			this.leverPrevFrame = 1;
			this.leverLocked = false;
			this.mcLeverHandler.removeAllEventListeners( MouseEvent.MOUSE_DOWN );
			this.level.SendMessage( "OnEndInputDown" );
			this.OnEndInputDown();
			this.mcSlotLeverTimer = 1f;
		}
	}

	/// <summary>
	/// Runs once when cashinTimer expires in OnIngameExec. It ends the slot machine session, hides
	/// its buttons, flyer, effects and particles, resets tries and the visible counter, and hides
	/// the lever.
	/// </summary>
	private void EndCashinAnimation()
	{
		this.level.BroadcastMessage( "EndSlotMachineGameplay", false );
		ShowAllScreenButton( false );
		Instance.ShowButtonChangeDiamond( false );
		Instance.ShowAnotherTry( false );
		Instance.ShowHideTempButton( false );
		this.level.BroadcastMessage( "ResetSlotTries" );
		FlyierManager.Instance.RemoveSpecificFlyer( "mcSvolSlotMachineClass" );
		SpecialEffectsManager.Instance.StopAllEffects();
		slotParticlesManager.SendMessage( "StopGoToSlotParticles" );
		this.HideLever();
		((TextField)this.mcCounter.getChildByName( "tfCounter" )).text = "0";
	}

	/// <summary>
	/// Per-frame update for the page. Timers use the master time source's delta rather than the
	/// time argument, which is only passed on to popup and bouncing updates.
	/// </summary>
	private void OnIngameExec(DALTETEC.UI.UIController self, float time)
	{
		float currDT = TimeManager.Instance.MasterSource.DeltaTime;
		UpdateInAppPopupsAndLogics( time );
		// Turns the fraction until the next coin into a frame number, for example 0.37 gives frame
		// 37. The clip only jumps when the frame differs, so it is not re-sent every frame.
		int percentage = ( int )( this.gameplay.GetComponent<PlayerProfile>().GetNextCoinPercentage() * 100 );
		if(this.mcIngameCoinTimer.currentFrame != percentage) {
			this.mcIngameCoinTimer.gotoAndStop( percentage );
		}
		// A negative cashinTimer means idle. When it crosses zero it is set to -1 so
		// EndCashinAnimation runs exactly once.
		if(this.cashinTimer >= 0f) {
			this.cashinTimer -= currDT;
			if(this.cashinTimer < 0f) {
				this.cashinTimer = -1f;
				this.EndCashinAnimation();
			}
		}
		// menuDirection 1 means opening and -1 closing. Opening stops at frame 15; closing stops
		// at frame 1 and hides the menu. The paytable below shares the same direction field.
		if(this.mcMenuIngame.visible) {
			if(this.menuDirection == 1 && this.mcMenuIngame.currentFrame >= 15) {
				this.menuDirection = 0;
				this.mcMenuIngame.gotoAndStop( 15 );
				if(this.glowMustSurvive) {
					this.glowMustSurvive = false;
					Instance.ShowGlowButton( true, this.glowSubPosIndex, -1 );
				}
			} else if(this.menuDirection == -1 && this.mcMenuIngame.currentFrame <= 1) {
				this.menuDirection = 0;
				this.mcMenuIngame.gotoAndStop( 1 );
				this.mcMenuIngame.visible = false;
			}
		}
		if(this.mcPaytableAnim.visible && this.menuDirection == 1 && this.mcPaytableAnim.currentFrame >= 15) {
			this.menuDirection = 0;
			this.mcPaytableAnim.gotoAndStop( 15 );
		}
		// Same pattern for the another-try panel, whose open end frame is 104.
		if(this.mcAnotherTry.visible) {
			if(this.anotherTryDirection == 1 && this.mcAnotherTry.currentFrame >= 104) {
				this.anotherTryDirection = 0;
				this.mcAnotherTry.gotoAndStop( 104 );
			} else if(this.anotherTryDirection == -1 && this.mcAnotherTry.currentFrame <= 1) {
				this.anotherTryDirection = 0;
				this.mcAnotherTry.gotoAndStop( 1 );
				this.mcAnotherTry.visible = false;
			}
		}
		// Below the low-coin threshold, the blink sound starts once and the two coin backgrounds
		// swap visibility every 0.2 seconds, always opposite to each other. Once coins recover,
		// the sound stops and the animated background is restored.
		if(this.gameplay.GetComponent<PlayerProfile>().GetPlayerCoins() < LOW_COIN_THRESHOLD) {
			if(!this.isBlinking) {
				this.isBlinking = true;
				SlotDozerSoundManager.Instance.PlayBlinkLoop();
			}
			this.blinkTimer -= currDT;
			if(this.blinkTimer < 0f) {
				this.blinkTimer = 0.2f;
				this.mcCoinsBackground.visible = !this.mcCoinsBackground.visible;
				this.mcCoinsBackStill.visible = !this.mcCoinsBackground.visible;
			}
		} else if(this.isBlinking) {
			this.isBlinking = false;
			SlotDozerSoundManager.Instance.StopBlinkLoop();
			this.mcCoinsBackground.visible = true;
			this.mcCoinsBackStill.visible = false;
		}
		UpdateCounterAnimation( this.tfIngameCoins );
		UpdateCounterDiamondAnimation( this.tfIngameDiamond );
		UpdateBouncingAnimation( time );
		if(this.mcTapHereAreaTimer >= 0f) {
			this.mcTapHereAreaTimer -= currDT;
			if(this.mcTapHereAreaTimer < 0f) {
				this.mcTapHereAreaTimer = -1f;
			}
		}
		// A social popup postponed earlier is shown only when no big flyer is queued and
		// CheckSocialPopupMoment allows it, and is then cleared.
		if(this.posticipateSocialPopup != SlotInterface.NotificationType.NONE && FlyierManager.Instance.IsBigFlyierListEmpty() && this.CheckSocialPopupMoment()) {
			this.ShowSocialNotifications( this.posticipateSocialPopup );
			this.posticipateSocialPopup = SlotInterface.NotificationType.NONE;
		}
		// The lever has three states: held (follow the tracked touch), springing back (animate the
		// handle), or idle (a new touch on index 0 tries to grab it).
		if(this.leverLocked) {
			// The index check guards against the touch array shrinking. When the tracked touch
			// ends, release is handled as a stage mouse-up with no event.
			if(this.leverTouchId < Input.touches.Length && Input.touches[ this.leverTouchId ].phase == TouchPhase.Ended) {
				OnStageButtonUp( null );
				return;
			} else if(this.leverTouchId < Input.touches.Length) {
				// Touch y is measured from the screen bottom, so it is flipped to a top-down value
				// to match firstYForLever.
				this.UpdateLeverPosition( Screen.height - Input.touches[ this.leverTouchId ].position.y );
			}
		} else if(this.leverAnimationDir != 0) {
			// The handle moves at 1000 units per second in the current direction until it passes
			// either end. It is then snapped to that end and its mouse-down listener is re-added,
			// which makes it grabbable again.
			this.mcLeverHandler.y += this.leverAnimationDir * currDT * 1000f;
			float posPerc = (this.mcLeverHandler.y - this.leverStartEnd.x) / (this.leverStartEnd.y - this.leverStartEnd.x);
			this.UpdateLeverStickPosition( posPerc );
			if(this.mcLeverHandler.y < this.leverStartEnd.x) {
				this.leverAnimationDir = 0;
				this.mcLeverHandler.y = this.leverStartEnd.x;
				this.mcLeverHandler.addEventListener( MouseEvent.MOUSE_DOWN, new EventDispatcher.EventCallback( this.OnLeverHandleButtonDown ) );
			} else if(this.mcLeverHandler.y > this.leverStartEnd.y) {
				this.leverAnimationDir = 0;
				this.mcLeverHandler.y = this.leverStartEnd.y;
				this.mcLeverHandler.addEventListener( MouseEvent.MOUSE_DOWN, new EventDispatcher.EventCallback( this.OnLeverHandleButtonDown ) );
			}
		} else if(Input.touchCount > 0) {
			if(Input.GetTouch( 0 ).phase == TouchPhase.Began) {
				this.OnLeverHandleButtonDown( null );
			}
		}
		// Armed to 1 second by a completed pull. HideLever runs on the frame the timer goes
		// negative, after which the check stops it.
		if(this.mcSlotLeverTimer >= 0f) {
			this.mcSlotLeverTimer -= currDT;
			if(this.mcSlotLeverTimer < 0f) {
				this.HideLever();
			}
		}
	}

	/// <summary>
	/// Reverses OnIngameEnter: it re-enables ad refresh, pauses gameplay and input, removes the
	/// page and hand clips from the stage, and brings back the interface sound loop and camera
	/// setup.
	/// </summary>
	private void OnIngameExit(DALTETEC.UI.UIController self, float time)
	{
		if(Shop.Instance.ShowAds) {
			using(AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.norronor.slotdozer.SlotDozerActivity")) {
				jUnityPlayer.CallStatic( "unitySetEnableAdsRefresh", true );
			}
		}
		this.mcIngameCoinTimer = this.mcDiamondIcon = null;
		gameplay.SendMessage( "pauseHoleGameplayTimer", true );
		gameplay.SendMessage( "pauseGame" );
		InputManager.disableInputs = true;
		// Remembered so later navigation knows the in-game page was the last one shown.
		this.prevPage = IngamePage;
		stage.removeChild( this.mcAnimHand );
		stage.removeChild( this.mcIngamePage );
		if(DiscoBehaviour.discoGameplayActive) {
			SlotDozerSoundManager.Instance.StopDiscoLoop();
		}
		SlotDozerSoundManager.Instance.PlayInterfaceLoop();
		this.mainCamera.camera.enabled = false;
		MovieClipOverlayCameraBehaviour.instance.camera.clearFlags = CameraClearFlags.Depth;
		// Only the next queued big and little flyers are killed, one of each at most.
		if(!FlyierManager.Instance.IsBigFlyierListEmpty()) {
			FlyierManager.Instance.KillNextBigFlyier();
		}
		if(!FlyierManager.Instance.IsLittleFlyierListEmpty()) {
			FlyierManager.Instance.KillNextLittleFlyier();
		}
	}

	/// <summary>
	/// Grabs the lever only when no full-screen button or paytable is showing and the lever is
	/// neither held nor already pulled.
	/// </summary>
	private void OnLeverHandleButtonDown(CEvent evt)
	{
		if(!IsAllScreenButtonVisible() && !this.mcPaytableAnim.visible && !this.leverLocked && !this.leverPulled) {
			this.mcArrowSlotAnim.visible = false;
			this.leverLocked = true;
			this.leverPulled = false;
			// Tracking always follows touch index 0, the same touch the idle branch of
			// OnIngameExec checks.
			this.leverTouchId = 0;
			this.firstYForLever = Screen.height - Input.mousePosition.y;
			this.leverScreenCoords.x = this.firstYForLever;
			// The screen-space drag span is the handle's travel scaled by the stage's vertical
			// scale. For example, a travel of 300 at scaleY 0.5 needs a 150-pixel drag.
			this.leverScreenCoords.y = this.firstYForLever + (this.leverStartEnd.y - this.leverStartEnd.x) * this.stage.scaleY;
			// The handle's listener is removed while held, so a second press cannot re-enter. The
			// spring-back in OnIngameExec adds it again.
			this.mcLeverHandler.removeAllEventListeners( MouseEvent.MOUSE_DOWN );
			this.stage.addEventListener( MouseEvent.MOUSE_UP, new EventDispatcher.EventCallback( this.OnStageButtonUp ) );
		}
	}

	/// <summary>
	/// Releases the lever for a null event (the touch-ended path in OnIngameExec) or a mouse-up
	/// from the tracked touch. If the handle is above y 388, it is set to spring back.
	/// </summary>
	private void OnStageButtonUp(CEvent evt)
	{
		if(this.leverLocked) {
			if(evt == null || ( evt as MouseEvent ).touchId == this.leverTouchId) {
				this.leverLocked = false;
			}
		}
		if(this.mcLeverHandler.y < 388f) {
			this.leverAnimationDir = -1;
		}
	}

	/// <summary>
	/// Returns false while any special gameplay mode, social notification, tutorial, queued big
	/// flyer or open popup is active. Otherwise it returns true, which lets OnIngameExec show a
	/// postponed social popup.
	/// </summary>
	public bool CheckSocialPopupMoment()
	{
		bool isRightMoment = true;
		if(DiscoBehaviour.discoGameplayActive || HoleGameplay.holeGameplayActive || SlotMachineComponent.slotMachineActive || Instance.IsSocialNotificationsActive() || this.gameplay.GetComponent<TutorialBehaviour>().isTutorialActive || !FlyierManager.Instance.IsBigFlyierListEmpty() || this.currentPopup != null) {
			isRightMoment = false;
		}
		return isRightMoment;
	}
}
