/*
 * Drives three full-screen pages (credits, trophies, end-of-game reward), the coin and diamond
 * footer on the trophies page, and the popup classes the interface shows over them. Each page has
 * enter, exec and exit callbacks with the same (UIController, float) signature. Enter builds the
 * page clip once, adds it to the stage and wires its buttons. Exec does per-frame work, and exit
 * records prevPage and removes the clip. Popups choose a clip by PopupType, add it to the stage in
 * Show and register with SlotInterface.Instance as currentPopup, pausing gameplay when blocking.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;
using DALTETEC.UI;


public partial class SlotInterface : UIController, LoadDataInterface {

	private void OnCreditsEnter(UIController self, float time) {
		SlotLogger.Instance.LogPage("CREDITSPAGE");
		
		// The page clip is built only on the first entry and kept in the field, so later entries
		// reuse the same clip and its children.
		if (mcCreditsPage == null) {
			mcCreditsPage = new MovieClip("Flash/slotdozer.swf:mcCreditsPageClass");
		}
		
		stage.addChild(mcCreditsPage);
		// Asks for the topmost index for mcFps so the counter stays above the page just added;
		// every enter method here repeats this right after addChild.
		stage.setChildIndex(mcFps, stage.numChildren);
		
		// The back button is looked up and passed to SetupButton again on every entry, not only
		// when the clip is first built.
		btCreditsBack = mcCreditsPage.getChildByName<MovieClip>("btButtonBack");
		SetupButton(btCreditsBack);
	
		MovieClip mcCredits = mcCreditsPage.getChildByName<MovieClip>("mcCredits");
		mcCredits.getChildByName<TextField>("tfTitle").text = CREDITS_TITLE;
		mcCredits.getChildByName<TextField>("tfCredits_1").text = CREDITS_TEXT_1;
		mcCredits.getChildByName<TextField>("tfCredits_2").text = CREDITS_TEXT_2;
		mcCredits.getChildByName<TextField>("tfCredits_3").text = CREDITS_TEXT_3;
	}
	
	
	/// <summary>
	/// Credits has no page-specific per-frame work, so exec only runs the shared popup and in-app
	/// logic.
	/// </summary>
	private void OnCreditsExec(UIController self, float time) {
		UpdateInAppPopupsAndLogics(time);
	}
	
	
	private void OnCreditsExit(UIController self, float time) {
		// prevPage is set to the page being left, so whatever reads it next knows the player came
		// from credits.
		prevPage = (int)CurrentPage.CREDITS_PAGE;
		stage.removeChild(mcCreditsPage);
	}
	
	
	//// FOOTER
	private void SetupFooter(MovieClip _footer) {
		// Caches the footer children in fields. UpdateFooter reads mcCoinStatsTimer and
		// tfStatsCoins from these fields, not from its argument, so this must run before
		// UpdateFooter.
		mcCoinStatsTimer = _footer.getChildByName<MovieClip>("mcCoinTimer");
		mcDiamondsBackground = _footer.getChildByName<MovieClip>("mcDiamondsBackground");
		mcDiamondsBackground.gotoAndStop(1);
		mcCoinsBackground = _footer.getChildByName<MovieClip>("mcCoinsBackground");
		mcCoinsBackground.gotoAndStop(1);
		
		tfStatsDiamond = _footer.getChildByName<TextField>("tfDiamond");
		// Both text fields ignore the mouse, so a press on the number lands on the background clip
		// that carries the shop listeners.
		tfStatsDiamond.mouseEnabled = false;
		tfStatsDiamond.text = gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds().ToString();
		
		tfStatsCoins = _footer.getChildByName<TextField>("tfCoins");
		tfStatsCoins.mouseEnabled = false;
		tfStatsCoins.text = gameplay.GetComponent<PlayerProfile>().GetPlayerCoins().ToString();
		
		// Each plus button sits under a child named "mcDiamBgAnim" inside its own background; the
		// coins background uses that same child name.
		btPlusDiamonds = mcDiamondsBackground.getChildByName<MovieClip>("mcDiamBgAnim").getChildByName<MovieClip>("btPlusIngame");
		btPlusCoins = mcCoinsBackground.getChildByName<MovieClip>("mcDiamBgAnim").getChildByName<MovieClip>("btPlusIngame");
		SetupButton(btPlusDiamonds);
		SetupButton(btPlusCoins);
		
		// Only MOUSE_UP listeners are cleared before the new one is added, so running setup again
		// on each trophies entry leaves one click handler. The MOUSE_DOWN listener is added again
		// on each call.
		mcCoinsBackground.removeAllEventListeners(MouseEvent.MOUSE_UP);
		mcCoinsBackground.addEventListener(MouseEvent.MOUSE_DOWN, OnShortcutDown);
		mcCoinsBackground.addEventListener(MouseEvent.MOUSE_UP, OnCoinsClick);
		
		mcDiamondsBackground.removeAllEventListeners(MouseEvent.MOUSE_UP);
		mcDiamondsBackground.addEventListener(MouseEvent.MOUSE_DOWN, OnShortcutDown);
		mcDiamondsBackground.addEventListener(MouseEvent.MOUSE_UP, OnDiamondsClick);
		
		UpdateFooter(_footer);
	}
	
	private void UpdateFooter(MovieClip _footer) {
		// The next-coin fraction becomes a whole frame number by truncation: 0.37 gives 37 and
		// 0.999 gives 99.
		int coinsPercentage = (int)( gameplay.GetComponent<PlayerProfile>().GetNextCoinPercentage() * 100 );
		mcCoinStatsTimer.gotoAndStop(coinsPercentage);
		
		// The coin count text is refreshed here only when the timer frame is 0 and
		// counterCoinsTimer is negative; otherwise it keeps its last value.
		if (coinsPercentage == 0 && counterCoinsTimer < 0) {
			tfStatsCoins.text = gameplay.GetComponent<PlayerProfile>().GetPlayerCoins().ToString();
		}
		
	}
	
	/// <summary>
	/// Records which clip was pressed. The click handlers compare it on release, so a press on one
	/// background and a release on the other opens nothing.
	/// </summary>
	private void OnShortcutDown(CEvent evt) {
		MovieClip mc = evt.currentTarget as MovieClip;
		currentButtonPressed = mc.name;
	}
	
	private void OnCoinsClick(CEvent evt) {
		MovieClip mc = evt.currentTarget as MovieClip;
		// currentButtonPressed is cleared on both paths so a stale name can't match a later
		// release. While the tutorial is active the shop is never opened from the footer.
		if (mc.name != currentButtonPressed || gameplay.GetComponent<TutorialBehaviour>().isTutorialActive) {
			currentButtonPressed = "";
			return;
		}
		currentButtonPressed = "";
		GoToShopPage("coins");
	}
	
	private void OnDiamondsClick(CEvent evt) {
		MovieClip mc = evt.currentTarget as MovieClip;
		if (mc.name != currentButtonPressed || gameplay.GetComponent<TutorialBehaviour>().isTutorialActive) {
			currentButtonPressed = "";
			return;
		}
		currentButtonPressed = "";
		GoToShopPage("diamonds");
	}
	
	/// <summary>
	/// Returns the clip cached by SetupFooter, which is null until the trophies page has been
	/// entered once.
	/// </summary>
	public MovieClip GetDiamondsFooterMc() {
		return mcDiamondsBackground;
	}
	
	public MovieClip GetCoinsFooterMc() {
		return mcCoinsBackground;
	}
	//// END FOOTER
	
	private void OnTrophiesEnter(UIController self, float time) {
		SlotLogger.Instance.LogPage("TROPHIESPAGE");
		
		// The manager is looked up once and cached; exec and exit call it directly, so they depend
		// on enter having run.
		if (trophiesManager == null) {
			trophiesManager = gameplay.GetComponent<TrophiesCollectedManager>();
		}
		
		if (mcTrophiesPage == null) {
			mcTrophiesPage = new MovieClip("Flash/slotdozer.swf:mcStatsPageClass");
			mcTrophiesPage.name = "mcTrophiesPage";
		}
		stage.addChild(mcTrophiesPage);
		stage.setChildIndex(mcFps, stage.numChildren);
		
		mcStats = mcTrophiesPage.getChildByName<MovieClip>("mcSkills");
		mcStatsHeader = mcTrophiesPage.getChildByName<MovieClip>("mcStatsHeader");
		mcFooterContainer = mcTrophiesPage.getChildByName<MovieClip>("mcShortcuts");
		// The footer is rebound on every entry because it lives inside this page's clip.
		SetupFooter(mcFooterContainer);
		
		btStatsBack = mcTrophiesPage.getChildByName<MovieClip>("btButtonBack");
		SetupButton(btStatsBack);
		mcTrophiesPage.getChildByName<MovieClip>("mcBackgroundTrophies").visible = true;
		mcStats.getChildByName<MovieClip>("mcRightSideSlider").visible = false;
		mcStats.getChildByName<MovieClip>("mcSliderCursor").visible = false;
		mcSkillsCategory = mcStatsHeader.getChildByName<MovieClip>("mcSkillsCategory");
		mcPrizesCategory = mcStatsHeader.getChildByName<MovieClip>("mcPrizesCategory");
		// The prizes tab is held in its "dn" frame as the selected tab; only the skills tab gets
		// button behaviour.
		mcPrizesCategory.gotoAndStop("dn");
		SetupButton(mcSkillsCategory);
		localizationUtils.AddTranslationText(mcSkillsCategory.getChildByName<TextField>("tfUpgrades"), "{skills_upgrades}");
		localizationUtils.AddTranslationText(mcPrizesCategory.getChildByName<TextField>("tfPrizes"), "{trophies_title}");
		
		MovieClip mcDisplayStatics;
		mcDisplayStatics = mcStatsHeader.getChildByName<MovieClip>("mcCapTop");
		mcDisplayStatics.mouseEnabled = false;
		mcDisplayStatics = mcStats.getChildByName<MovieClip>("mcCapBottom");
		mcDisplayStatics.mouseEnabled = false;
		
		// The nine trophy slots are built only when trophies is null: three tab clips, each with
		// containers mcTrophiesIcon1 to 3. Each container's frame is set to the running counter (1
		// to 9), and its first child becomes the prize clip stored at trophies[counter-1]. For
		// example i=1, j=2 gives counter 6 and trophies[5].
		int counter = 0;
		if (trophies == null) {
			trophies = new MovieClip[9];
			for (int i = 0; i < 3; i++) {
				MovieClip tabMc = new MovieClip("Flash/slotdozer.swf:mcTrophiesTabClass");
				for (int j = 0; j < 3; j++) {
					counter++;
					MovieClip prizeContainer = tabMc.getChildByName<MovieClip>("mcTrophiesIcon"+(j+1));
					prizeContainer.gotoAndStop(counter);
					MovieClip prizeMc = prizeContainer.getChildAt(0) as MovieClip;
					prizeMc.gotoAndStop(2);
					trophies[counter-1] = prizeMc;
					// Only trophies 1, 2 and 7 get a clickable area: a fully transparent button
					// scaled 25 by 30 and added inside the prize clip.
					if (counter == 1 || counter == 2 || counter == 7) {
						MovieClip clickBtn = new MovieClip("Flash/slotdozer.swf:mcButtonTrophyClass");
						clickBtn.gotoAndStop(1);
						clickBtn.alpha = 0;
						clickBtn.scaleX = 25;
						clickBtn.scaleY = 30;
						prizeMc.addChild(clickBtn);
					}
				}
			}
		}
		
		BuildingsBehaviour buildingBehaviour = gameplay.GetComponent<BuildingsBehaviour>();
		bool needToShowPopup = false;
		// Centres the three 205-unit rows vertically with a 30-unit offset. With mcStats.y = 0 the
		// result is 810*0.5 - 102.5 + 30 = 332.5, so the rows land at 332.5, 537.5 and 742.5.
		float firstRowY = ( (-mcStats.y + 675f + 135f) * 0.5f - 205f * 0.5f ) + 30f;
		counter = 0;
		for (int k = 0; k < 3; k++) {
			// The first prize of each row reaches its tab clip through two parents (prize, icon
			// container, tab). The tab is then inserted at child index 3 of the tab container.
			MovieClip prizeRow = trophies[k*3].parent.parent as MovieClip;
			prizeRow.x = 320;
			prizeRow.y = firstRowY + k*205;
			mcStats.getChildByName<MovieClip>("mcTabContainer").addChildAt(prizeRow, 3);
			
			for (int l = 0; l < 3; l++) {
				counter++;
				MovieClip prize = trophies[counter-1];
				// Each prize ends on frame 2 with its timer reset to frame 1 if its building is
				// collected, and on frame 1 otherwise. One collected prize is enough to show the
				// special-prize tutorial popup.
				prize.gotoAndStop(2);
				if (buildingBehaviour.GetCollectedBuilding(prize.name)) {
					needToShowPopup = true;
					prize.gotoAndStop(2);
					prize.getChildByName<MovieClip>("mcTimer").gotoAndStop(1);
				} else {
					prize.gotoAndStop(1);
				}
			}
		}
		// invalidateFirstClick on the trophies manager is reset to false on every entry.
		gameplay.GetComponent<TrophiesCollectedManager>().invalidateFirstClick = false;
		
		if (needToShowPopup) {
			gameplay.SendMessage("ShowTutorialPopup", "popupSpecialPrizePage");
		}
	}
	
	
	private void OnTrophiesExec(UIController self, float time) {
		UpdateFooter(mcFooterContainer);
		UpdateInAppPopupsAndLogics(time);
		// Only prizes on frame 2, the collected ones set in enter, are handed to the trophies
		// manager each frame.
		for(var i = 0; i < trophies.Length; i++) {
			if (trophies[i].currentFrame == 2) {
				trophiesManager.UpdateTrophySlot(trophies[i]);
			}
		}
	}
	
	private void OnTrophiesExit(UIController self, float time) {
		// Tweens are cleared first, then the three rows are detached from the tab container. The
		// next entry adds them again with addChildAt.
		trophiesManager.SendMessage("RemoveAllTweenObject");
		
		for (int i = 0; i < 3; i++) {
			MovieClip prizeRow = trophies[i*3].parent.parent as MovieClip;
			mcStats.getChildByName<MovieClip>("mcTabContainer").removeChild(prizeRow);
		}
		
		prevPage = (int)CurrentPage.TROPHIES_PAGE;
		stage.removeChild(mcTrophiesPage);
	}
	
	
	private void OnRewardEnter(UIController self, float time) {
		if (mcRewardPage == null) {
			mcRewardPage = new MovieClip("Flash/slotdozer.swf:mcRewardPageClass");
			mcRewardPage.name = "mcRewardPage";
		}
		
		stage.addChild(mcRewardPage);
		stage.setChildIndex(mcFps, stage.numChildren);
		
		MovieClip mcContent = mcRewardPage.getChildByName<MovieClip>("mcRewardContent");
		mcContent.getChildByName<TextField>("tfSavedDiamondLabel").text = Localizations.Instance.getString("web_reward_diamonds");
		mcContent.getChildByName<TextField>("tfCurrentScoreLabel").text = Localizations.Instance.getString("web_reward_score");
		mcContent.getChildByName<TextField>("tfTotalScoreLabel").text = Localizations.Instance.getString("web_reward_total");
		
		// Each held diamond is worth 500 points. For example, 12 diamonds give 6000, and with a
		// score of 4000 the total is 10000; the total is kept in totScore.
		int diamondsScore = playerProf.GetPlayerDiamonds() * 500;
		int currentScore = playerProf.GetPlayerScore();
		totScore = currentScore + diamondsScore;
		mcContent.getChildByName<TextField>("tfSavedDiamond").text = playerProf.GetPlayerDiamonds().ToString();
		mcContent.getChildByName<TextField>("tfSavedDiamondScore").text = diamondsScore.ToString();
		mcContent.getChildByName<TextField>("tfCurrentScore").text = currentScore.ToString();
		mcContent.getChildByName<TextField>("tfTotalScore").text = totScore.ToString();
		
		mcRewardPlayAgain = mcContent.getChildByName<MovieClip>("btPlayAgain");
		mcRewardSubmit = mcContent.getChildByName<MovieClip>("btSubmit");
		SetupButton(mcRewardPlayAgain, Localizations.Instance.getString("web_reward_play_again"));
		SetupButton(mcRewardSubmit, Localizations.Instance.getString("web_reward_submit"));
		
		mcContent.getChildByName<MovieClip>("mcRewardFooter").getChildByName<MovieClip>("mcFooterDiamonds").gotoAndStop(5);
		
		// The submit button is hidden once submitDone is set, so a total can't be submitted twice
		// from this page.
		mcRewardSubmit.visible = !submitDone;
	}
	
	/// <summary>
	/// The reward page has no per-frame work.
	/// </summary>
	private void OnRewardExec(UIController self, float time) {
	}
	
	private void OnRewardExit(UIController self, float time) {
		stage.removeChild(mcRewardPage);
	}


	/////////
	/// POPUPS
		
	public class Popup {
		public PopupType type;
		public MovieClip mc;
		public string text;
		/// <summary>
		/// A value of -1 is the default expiration when none is passed.
		/// </summary>
		public float expiration = -1;
		public bool isBlocking=true;
		public int inputLayer=0;
		
		public Popup() { }
		/// <summary>
		/// Each PopupType picks its clip from the shared swf; for a type with no case here, mc
		/// stays null. Subclass constructors read mc right after this base call.
		/// </summary>
		public Popup(PopupType _type, string _text, float _expiration=-1, bool _isBlocking=true) {
			type = _type;
			switch (_type) {
				case PopupType.Message:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupAnimClass");
					break;
				
				case PopupType.TwoButtons:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupShakeDiamondsAnimClass");
					break;

				case PopupType.AbilityPopup:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupAbilityClass");
					break;
			
				case PopupType.TwoButtonsBig:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupAnimClass2");
					break;

				case PopupType.Tutorial:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupSmallClass");
					break;
				
				case PopupType.Social:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupShareAnimClass");
					break;
				
				case PopupType.InAppPurchase:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupInAppPurchaseClass");
					break;
				
				case PopupType.Waiting:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupWaitPurchaseClass");
					break;
					
				case PopupType.NoCoins:
					mc = new MovieClip("Flash/slotdozer.swf:mcPaytableAnimClass");
					break;
				
				case PopupType.GameCenter:
					mc = new MovieClip("Flash/slotdozer.swf:mcPopupGameCenterClass");
					break;
			}
			text = _text;
			expiration = _expiration;
			isBlocking = _isBlocking;
		}
		
		
		public virtual void Show() {
			// Pages without an "mcPopupContent" child skip the text; otherwise the text goes into
			// tfHelp1.
			if (mc.getChildByName<MovieClip>("mcPopupContent") != null) {
				mc.getChildByName<MovieClip>("mcPopupContent").getChildByName<TextField>("tfHelp1").text = text;
			}
			mc.gotoAndPlay("start");			
			// The frame script stops the opening animation once it reaches the "opened" label.
			mc.addFrameScript("opened", StopPopupAnimation);
			
			SlotInterface.Instance.ShowAllScreenButton(true);
			SlotInterface.Instance.stage.addChild(mc);
			
			// While a push popup is active the current popup is left as it is. Otherwise any popup
			// already showing is pushed onto backupPopupList and this one becomes current.
			if (!PushPopupsManager.pushPopupActive) {
				if (SlotInterface.Instance.currentPopup != null) {
					SlotInterface.Instance.backupPopupList.Add(SlotInterface.Instance.currentPopup);
				}
				SlotInterface.Instance.currentPopup = this;
			}
			
			// A queued big flyer is dropped so it doesn't appear over the popup.
			if (!FlyierManager.Instance.IsBigFlyierListEmpty()) {
				FlyierManager.Instance.KillNextBigFlyier();
			}
			if (isBlocking) {
				SlotInterface.Instance.gameplay.SendMessage("pauseGame");
			}
		}
		
		/// <summary>
		/// Destroy only takes the clip off the stage; currentPopup and backupPopupList are left as
		/// they are.
		/// </summary>
		public virtual void Destroy() {
			SlotInterface.Instance.stage.removeChild(mc);
		}
		
		public virtual void StopPopupAnimation(CEvent evt) {
			MovieClip mc = evt.currentTarget as MovieClip;
			mc.gotoAndStop("opened");	
		}
	}
	
	
	public class PopupOneButtons : Popup {
		public int iconIndex = 1;
		
		/// <summary>
		/// Always passes true for blocking, so showing this popup pauses gameplay. The icon is
		/// forced to its first frame and the diamond shop icon to frame 2.
		/// </summary>
		public PopupOneButtons(PopupType _type, string _text, string _textButton1, Vector2 _position, float _expiration=-1, int _iconIndex=1) : base(_type, _text, _expiration, true) {			
			mc.x = _position.x;
			mc.y = _position.y;
			iconIndex = _iconIndex;
			
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btInApp"), _textButton1);
			
			MovieClip mcIcon = mc.getChildByName<MovieClip>("mcPopupContent").getChildByName<MovieClip>("mcCoinDiamond");
			mcIcon.gotoAndStop(1);
			mcIcon.getChildByName<MovieClip>("mcDiamondIcoShop").gotoAndStop(2);
		}
		public override void Show() {
			base.Show();
		}
		public override void StopPopupAnimation(CEvent evt) {
			base.StopPopupAnimation(evt);
		}
		public override void Destroy() {
			base.Destroy();
		}

	}
	
	
	public class PopupTwoButtons : Popup {
		public string textButton1;
		public string textButton2;
		public string text2;
		public int iconIndex = 1;
		
		/// <summary>
		/// Always blocking. The two labels are kept so StopPopupAnimation can relabel the buttons
		/// later.
		/// </summary>
		public PopupTwoButtons(PopupType _type, string _text, string _text2, string _textButton1, string _textButton2, 
								Vector2 _position, float _expiration=-1, int _iconIndex=1) : base(_type, _text, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;
			text2 = _text2;
			iconIndex = _iconIndex;
			
			textButton1 = _textButton1;
			textButton2 = _textButton2;
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btYes"), textButton1);
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btNo"), textButton2);
		}
		public override void Show() {
			base.Show();
			// Only the big variant has a second text field and a push-popup icon, set from text2
			// and iconIndex.
			if (type == PopupType.TwoButtonsBig) {
				mc.getChildByName<MovieClip>("mcPopupContent").getChildByName<TextField>("tfHelp2").text = text2;
				mc.getChildByName<MovieClip>("mcPopupContent").getChildByName<MovieClip>("mcPushPopupIcon").gotoAndStop(iconIndex);
			}
		}

		public override void StopPopupAnimation(CEvent evt) {
			base.StopPopupAnimation(evt);
			// For the quit confirmation the two buttons swap x positions and labels once opened.
			// Each label stays where it was but now sits on the other button, so the label
			// textButton1 is now on btNo.
			if (text == SlotInterface.Instance.CONFIRM_QUIT_TEXT) {
				float temp = mc.getChildByName<MovieClip>("btYes").x;
				mc.getChildByName<MovieClip>("btYes").x = mc.getChildByName<MovieClip>("btNo").x;
				mc.getChildByName<MovieClip>("btNo").x = temp;
				SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btYes"), textButton2);
				SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btNo"), textButton1);
			}
		}
		public override void Destroy() {
			base.Destroy();
		}
	}

	public class PopupGameCenter : Popup {
		public string text2;
		public int iconIndex;
		
		/// <summary>
		/// Always blocking; the leaderboard and achievements buttons get labels and the exit button
		/// keeps its default label.
		/// </summary>
		public PopupGameCenter(PopupType _type, string _text, string _textButton1, string _textButton2, Vector2 _position, float _expiration=-1, int _iconIndex=1) : base(_type, _text, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("mcLeaderboard"), _textButton1);
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("mcAchievements"), _textButton2);
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btExitGameCenter"));
		}
	}

	
	public class PopupSocial : Popup {
		/// <summary>
		/// The later button is stored on SlotInterface.Instance so code outside this popup can
		/// refer to it. Both share check marks start hidden.
		/// </summary>
		public PopupSocial(PopupType _type, string _text, string _textButton, Vector2 _position, float _expiration=-1) : base(_type, _text, _expiration, true) {			
			mc.x = _position.x;
			mc.y = _position.y;
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btFacebook"));
			SlotInterface.Instance.SetupButton(mc.getChildByName<MovieClip>("btTwitter"));
			SlotInterface.Instance.laterSocialButton = mc.getChildByName<MovieClip>("btNo");
			SlotInterface.Instance.SetupButton(SlotInterface.Instance.laterSocialButton, _textButton);
			
			mc.getChildByName<MovieClip>("btFacebook").getChildByName<MovieClip>("mcCheck").visible = false;
			mc.getChildByName<MovieClip>("btTwitter").getChildByName<MovieClip>("mcCheck").visible = false;
		}
	}
	
	
	public partial class PopupManyButtons : Popup {
		/// <summary>
		/// Protected so subclasses can read the time value.
		/// </summary>
		protected float showTime;
	}
	////// END POPUPS
	
}
