/*
 * Builds and shows the slot game's start page, ties its logo and button animations to sounds and
 * stop calls, scales the stage to the screen, and supplies feed text for each notification type.
 * OnStartEnter, OnStartExec and OnStartExit each take the controller and a time: enter builds the
 * page clip once and adds it again on every entry, exec expires timed popups, and exit removes the
 * clip and records this page as the previous one. They share fields such as mcStartpage, the
 * button clips, currentPopup and currentNotificationType.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.external;
using pumpkin.events;
using pumpkin.text;
using pumpkin.tween;

using DALTETEC.UI;


public partial class SlotInterface : UIController, LoadDataInterface
{
	/// <summary>
	/// Level-passed text joins prefix, current player level and postfix with single spaces, so
	/// level 7 gives "prefix 7 postfix"; any type not matched returns an empty string.
	/// </summary>
	protected string GetFbNotificationDescription() {
		string feedDescription = string.Empty;
		switch (currentNotificationType) {
			case NotificationType.SOCIAL :
				feedDescription = FB_FEED_DESCRIPTION_1;
				break;
			case NotificationType.LEVEL_PASSED :
				feedDescription = FB_FEED_DESCRIPTION_2_PREFIX + ' ' + gameplay.GetComponent<PlayerProfile>().GetPlayerLevel() +
					' ' + FB_FEED_DESCRIPTION_2_POSTFIX;
				break;
			case NotificationType.MONUMENT :
				feedDescription = FB_FEED_DESCRIPTION_3;
				break;
			case NotificationType.ALL_MONUMENT :
				feedDescription = FB_FEED_DESCRIPTION_4;
				break;
		}
		return feedDescription;
	}
    
	/// <summary>
	/// Same cases as the Facebook text, but each string comes from the localization table by key.
	/// </summary>
	protected string GetTwitterNotificationDescription() {
		string feedDescription = string.Empty;
		switch (currentNotificationType) {
			case NotificationType.SOCIAL :
				feedDescription = Localizations.Instance.getString("TW_feed_description_1");
				break;
			case NotificationType.LEVEL_PASSED :
				feedDescription = Localizations.Instance.getString("TW_feed_description_2_prefix") + ' ' + gameplay.GetComponent<PlayerProfile>().GetPlayerLevel() +
					' ' + Localizations.Instance.getString("TW_feed_description_2_postfix");
				break;
			case NotificationType.MONUMENT :
				feedDescription = Localizations.Instance.getString("TW_feed_description_3");
				break;
			case NotificationType.ALL_MONUMENT :
				feedDescription = Localizations.Instance.getString("TW_feed_description_4");
				break;
		}
		return feedDescription;
	}
    
	/// <summary>
	/// Only stores the flag; no button clip is changed here.
	/// </summary>
	public void DisableButtons(bool value) {
		buttonDisabled = value;
	}
    
	/// <summary>
	/// Equal counts pass, so 5 diamonds held against 5 needed returns true.
	/// </summary>
	private bool CheckForEnoughDiamonds(int diamondsNeeded) {
		return gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds() >= diamondsNeeded;
	}
    
	/// <summary>
	/// An expiration of -1 keeps the popup open; otherwise it is destroyed once time reaches it,
	/// and clearing the field stops a second Destroy on the next tick.
	/// </summary>
	private void UpdateInAppPopupsAndLogics(float time) {
		if (currentPopup != null && currentPopup.expiration != -1 && time >= currentPopup.expiration) {
			currentPopup.Destroy();
			currentPopup = null;
		}
	}

	// Startpage

	private void OnStartEnter(UIController self, float time) {
		SlotLogger.Instance.LogPage("STARTPAGE");
		SlotDozerSoundManager.Instance.PlayInterfaceLoop();
		ingameEntered = false;

		// Built only on first entry, so frame scripts are attached once and later entries reuse
		// the same clip.
		if (mcStartpage == null) {
			mcStartpage = new MovieClip("Flash/slotdozer.swf:mcStartpageClass");
			mcStartpage.x = 0;

			mcStartpage.addChild(mcVersion);

			// logo
			mcLogoSP = mcStartpage.getChildByName<MovieClip>("mcLogoSP");
			// The script on frame 62 calls StopLogo, which holds the logo on that frame and ends
			// its intro.
			mcLogoSP.addFrameScript(62, StopLogo);

			// add play sounds
			mcLogoSP.addFrameScript(14, PanelArrived);
			mcLogoSP.addFrameScript(23, LetterArrived1);
			mcLogoSP.addFrameScript(32, LetterArrived2);
			mcLogoSP.addFrameScript(41, LetterArrived3);
			mcLogoSP.addFrameScript(51, LetterArrived4);    

			// stop header animation
			mcStartpage.getChildByName<MovieClip>("btPlayAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btOptionsAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btShopAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btNewsAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btScoreAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btMoreGamesAnim").addFrameScript(18, StopHeader);
			mcStartpage.getChildByName<MovieClip>("btFreeCoinsAnim").addFrameScript(18, StopHeader);
		}
        
		// adOffset stays 0, so both branches of the height below use the full screen height.
		int adOffset = 0;
		if (Shop.Instance.ShowAds) {
		}

		// Fits the 640x960 layout while keeping its aspect: 1080x1920 gives min(1.6875, 2) =
		// 1.6875.
		float currentScale = Mathf.Min(Screen.width / 640f, (Shop.Instance.ShowAds ? (Screen.height - adOffset) : Screen.height) / 960f);
		Debug.Log("UI scale: " + currentScale);

		stage.scaleX = currentScale;
		stage.scaleY = currentScale;
        
		// Screen size in stage units; with scale 1.6875, width 1080 becomes 640.
		ScreenWidth = Screen.width / stage.scaleX;
		ScreenHeight = Screen.height / stage.scaleY;

		stage.addChild(mcStartpage);
		stage.setChildIndex(mcFps, stage.numChildren); // On top
		
		// Restarting from frame 1 on each entry replays the intro and its sounds.
		mcLogoSP.gotoAndPlay(1);

		// Inner buttons are looked up inside their animation wrappers on every entry.
		btPlay = mcStartpage.getChildByName<MovieClip>("btPlayAnim").getChildByName<MovieClip>("btPlay");
		btOptions = mcStartpage.getChildByName<MovieClip>("btOptionsAnim").getChildByName<MovieClip>("btOptions");
		btShop = mcStartpage.getChildByName<MovieClip>("btShopAnim").getChildByName<MovieClip>("btShop");
		btNews = mcStartpage.getChildByName<MovieClip>("btNewsAnim").getChildByName<MovieClip>("btNews");
		btScore = mcStartpage.getChildByName<MovieClip>("btScoreAnim").getChildByName<MovieClip>("btScore");
		btMoreGames = mcStartpage.getChildByName<MovieClip>("btMoreGamesAnim").getChildByName<MovieClip>("btMoreGames");
		btFreeCoins = mcStartpage.getChildByName<MovieClip>("btFreeCoinsAnim").getChildByName<MovieClip>("btFreeCoins");
        
		SetupButton(btPlay, "", false);
		SetupButton(btOptions, "", false);
		SetupButton(btShop, "", false);
		SetupButton(btNews, "", false);
		SetupButton(btScore, "", false);
		SetupButton(btFreeCoins, "", false);
		SetupButton(btMoreGames, "", false);

		// Score and free-coins buttons are set up but their wrappers are hidden.
		mcStartpage.getChildByName<MovieClip>("btScoreAnim").visible = false;
		mcStartpage.getChildByName<MovieClip>("btFreeCoinsAnim").visible = false;

		mcNewsCounter = btNews.getChildByName<MovieClip>("mcNewsCounter");
		// The counter frame is clamped to 1 to 10, so 14 unread shows frame 10.
		if (newsIntegration.newsUnread > 0) {
			mcNewsCounter.gotoAndStop(Mathf.Clamp(newsIntegration.newsUnread, 1, 10));
		} else {
			// With nothing unread, every mouse listener is removed so the button no longer reacts,
			// and it and its counter are parked on named frames.
			btNews.removeAllEventListeners(MouseEvent.CLICK);
			btNews.removeAllEventListeners(MouseEvent.MOUSE_UP);
			btNews.removeAllEventListeners(MouseEvent.MOUSE_DOWN);
			btNews.removeAllEventListeners(MouseEvent.MOUSE_ENTER);
			btNews.removeAllEventListeners(MouseEvent.MOUSE_LEAVE);
			btNews.gotoAndStop("gh");
			mcNewsCounter.gotoAndStop("invisible");
		}
        
		// SendMessage calls these methods by name on the gameplay object's components.
		gameplay.SendMessage("pauseGame");
		gameplay.SendMessage("InitTutorial");
	}


	private void OnStartExec(UIController self, float time) {
		UpdateInAppPopupsAndLogics(time);
	}

	private void OnStartExit(UIController self, float time) {
		// Records this page so later pages know where the user came from.
		prevPage = StartPage;
		stage.removeChild(mcStartpage);
	}

	/// <summary>
	/// Stoping all animations
	/// </summary>
	/// <param name="evt"></param>
	public void StopHeader(CEvent evt) {
		// Stops the wrapper that owns the frame script.
		MovieClip target = evt.currentTarget as MovieClip;
		target.stopAll();
	}

	public void PanelArrived(CEvent evt) {
		SlotDozerSoundManager.Instance.PlayGenericSound("panelDown");
	}
	public void LetterArrived1(CEvent evt) {
		SlotDozerSoundManager.Instance.PlayGenericSound("lettersDown1");
	}
	public void LetterArrived2(CEvent evt) {
		SlotDozerSoundManager.Instance.PlayGenericSound("lettersDown2");
	}
	public void LetterArrived3(CEvent evt) {
		SlotDozerSoundManager.Instance.PlayGenericSound("lettersDown3");
	}
	public void LetterArrived4(CEvent evt) {
		SlotDozerSoundManager.Instance.PlayGenericSound("lettersDown4");
	}

	public void StopLogo(CEvent evt) {
		MovieClip target = evt.currentTarget as MovieClip;
		target.gotoAndStop(62);
	}
	/// <summary>
	/// Rewinds the clip to frame 1 and hides it.
	/// </summary>
	public void StopPayTabAnim(CEvent evt) {
		MovieClip target = evt.currentTarget as MovieClip;
		target.gotoAndStop(1);
		target.visible = false;
	}
    
	/// <summary>
	///  Util
	/// </summary>
	public MovieClip IngameCoinTimer {
		get { return mcIngameCoinTimer; }
	}   
	public MovieClip DiamondIcon {
		get { return mcDiamondIcon; }
	}
	public MovieClip IngameCoinArea {
		// Returns whichever coin background is visible, falling back to the still one when the
		// other is hidden.
		get { return mcCoinsBackground.visible  ? mcCoinsBackground : mcCoinsBackStill; }
	}
}
