/*
 * Holds the slot interface's localized texts, its popup stack, the in-app purchase popups, the
 * button event wiring, the news button state and the routing of the Android back button. Popups
 * share currentPopup and backupPopupList: DestroyCurrentPopup moves the first queued popup into
 * currentPopup, and resumes gameplay only when the queue is empty. During a purchase, OnProcessing
 * shows the waiting popup once and records the shop item in foundPurchasing. OnEndProcessing turns
 * a waiting popup that is still processing into an aborted popup. The aborted, failed and success
 * popups each destroy the current popup first. CheckAndroidBackButton returns true only when no
 * popup, visible paytable, active slot machine or active tutorial claims the press.
 */
using UnityEngine;
using DALTETEC.Core;
using DALTETEC.UI;
using DALTETEC.Norronor;
using System.Collections.Generic;
using System;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.external;
using pumpkin.geom;

public partial class SlotInterface : UIController, LoadDataInterface
{
	/// <summary>
	/// Fills the text fields that the popup and social methods below read, so it needs to run
	/// before any of them builds a message.
	/// </summary>
	private void InitializeTexts()
	{
		SOCIAL_EXP_TEXT_1 = Localizations.Instance.getString("popup_social_text_1");
		SOCIAL_EXP_TEXT_2 = Localizations.Instance.getString("popup_social_text_2");
		SOCIAL_TROPHY_TEXT = Localizations.Instance.getString("popup_social_trophy");
		SOCIAL_ALL_TROPHIES_TEXT = Localizations.Instance.getString("popup_social_all_trophies");
		SOCIAL_COMMON_TEXT = Localizations.Instance.getString("popup_social_common_text");
		
		WAITING_PURCHASE_TEXT = Localizations.Instance.getString("popup_waiting");
		ABORTED_PURCHASE_TEXT = Localizations.Instance.getString("popup_aborted");
		FAILED_PURCHASE_TEXT = Localizations.Instance.getString("popup_failed");
		SUCCESSFUL_PURCHASE_TEXT = Localizations.Instance.getString("popup_success");
		
		NO_DIAMONDS_TEXT = Localizations.Instance.getString("popup_no_diamonds");
		WEB_NO_DIAMONDS_TEXT = Localizations.Instance.getString("web_popup_no_diamonds");
		
		FILL_TILT_BAR_TEXT = Localizations.Instance.getString("popup_fill_shake");
		
		BUTTON_YES_TEXT = Localizations.Instance.getString("popup_btn_yes");
		BUTTON_LATER_TEXT = Localizations.Instance.getString("popup_btn_later");
		BUTTON_NO_TEXT = Localizations.Instance.getString("popup_btn_no");
		BUTTON_CONTINUE_TEXT = Localizations.Instance.getString("popup_btn_continue");
		BUTTON_OK_TEXT = Localizations.Instance.getString("popup_btn_ok");
		GAMECENTER_TEXT = Localizations.Instance.getString("popup_gamecenter");
		BUTTON_LEADERBOARD = Localizations.Instance.getString("leaderboard_button");
		BUTTON_ACHIEVEMENT = Localizations.Instance.getString("achievement_button");
		
		// This is the only text here that does not come from Localizations, so it stays in English
		// whatever the language.
		CONFIRM_QUIT_TEXT = "Are you sure you want to quit the game?";

		POPUP_NOCOINS_TEXT = Localizations.Instance.getString("no_coins_title");
		POPUP_VIDEO_TEXT = Localizations.Instance.getString("popup_show_video");
		BUTTON_SHOW_VIDEO_TEXT = Localizations.Instance.getString("button_show_video");
		
		FB_FEED_NAME = Localizations.Instance.getString("FB_feed_name");
		FB_FEED_CAPTION = Localizations.Instance.getString("FB_feed_caption");
		FB_FEED_DESCRIPTION_1 = Localizations.Instance.getString("FB_feed_description_1");
		FB_FEED_DESCRIPTION_2_PREFIX = Localizations.Instance.getString("FB_feed_description_2_prefix");
		FB_FEED_DESCRIPTION_2_POSTFIX = Localizations.Instance.getString("FB_feed_description_2_postfix");
		FB_FEED_DESCRIPTION_3 = Localizations.Instance.getString("FB_feed_description_3");
		FB_FEED_DESCRIPTION_4 = Localizations.Instance.getString("FB_feed_description_4");
		CREDITS_TITLE = Localizations.Instance.getString("credits_title");
		CREDITS_TEXT_1 = Localizations.Instance.getString("credits_text_1");
		CREDITS_TEXT_2 = Localizations.Instance.getString("credits_text_2");
		CREDITS_TEXT_3 = Localizations.Instance.getString("credits_text_3");
	}
	
#region UIController
	/// <summary>
	/// Both members are empty, so calling them has no effect on input.
	/// </summary>
	public void LockInput()
	{ }

	public void UnlockInput()
	{ }
	
#endregion
	
	// callback for coins earned from the coins service
	private void onCoinsServiceReward(string param)
	{
		int coins = 0;
		// A param that is not numeric sends nothing; "250" sends AddCoins with 250.
		if (int.TryParse(param, out coins))
			gameplay.SendMessage("AddCoins", coins);
	}

	//Called when the InApp popup is closed.
	public void InAppPopupWasClosed(){
		// Only clears the flag; closing the popup has no other effect here.
		if (this.getJarReceivedSuccessEvent)
		{
			this.getJarReceivedSuccessEvent = false;
		}
	}
	
	public void DataInitialization(){
		CASHIN_MULTIPLIER = (int)ConfigReader.Instance.GetParameterById("cashin_mult");
	}
	
#region SOCIAL POPUP
	public void ShowSocialNotifications(NotificationType type)
	{
		// When the moment is wrong, only the type is stored in posticipateSocialPopup, and a later
		// deferred call overwrites an earlier one.
		if(CheckSocialPopupMoment())
		{
			socialNotificationActive = true;
			currentNotificationType = type;
			
			string message = string.Empty;
			switch(type)
			{
			case NotificationType.LEVEL_PASSED:
				// At player level 5 this gives SOCIAL_EXP_TEXT_1 + " 5 " + SOCIAL_EXP_TEXT_2 + " "
				// + SOCIAL_COMMON_TEXT; any type not listed leaves the message empty.
				message = SOCIAL_EXP_TEXT_1 + " " + gameplay.GetComponent<PlayerProfile>().GetPlayerLevel() + " " +
						SOCIAL_EXP_TEXT_2 + " " + SOCIAL_COMMON_TEXT;
				break;
			case NotificationType.MONUMENT:
				message = SOCIAL_TROPHY_TEXT + SOCIAL_COMMON_TEXT;
				break;
			case NotificationType.ALL_MONUMENT:
				message = SOCIAL_ALL_TROPHIES_TEXT + SOCIAL_COMMON_TEXT;
				break;
			}
			
			PopupSocial popup = new PopupSocial (PopupType.Social, message, BUTTON_CONTINUE_TEXT, new Vector2(Instance.ScreenWidth*0.5f, Instance.ScreenHeight*0.5f), -1);
			popup.Show();
		}
		else
		{
			posticipateSocialPopup = type;
		}
	}
	
	
	public void HideSocialNotifications()
	{
		socialNotificationActive = false;
		// The flag is cleared before the popup is destroyed, and the destroy may promote a queued
		// popup rather than close everything.
		DestroyCurrentPopup();
	}
	
	public bool IsSocialNotificationsActive()
	{
		return socialNotificationActive;
	}
#endregion
	
#region NEWS
	protected void onNewsRelease()
	{
		MCUtilsBindings.ShowBoard();
	}
	
	public void onNewsUpdated()
	{
		// Only runs while the interface is ENABLED; otherwise the news button keeps its current
		// wiring.
		if(this.State == STATE.ENABLED)
		{
			if(newsIntegration.newsTotal > 0)
			{
				SetupButton(btNews);
			}
			else
			{
				// With no news, all five listener kinds that SetupButton adds are removed and the
				// button is parked on the "gh" frame.
				btNews.removeAllEventListeners(MouseEvent.CLICK);
				btNews.removeAllEventListeners(MouseEvent.MOUSE_UP);
				btNews.removeAllEventListeners(MouseEvent.MOUSE_DOWN);
				btNews.removeAllEventListeners(MouseEvent.MOUSE_ENTER);
				btNews.removeAllEventListeners(MouseEvent.MOUSE_LEAVE);
				btNews.gotoAndStop("gh");
			}

			if(mcNewsCounter != null)
			{
				// The counter frame is clamped to 1..10, so 3 unread shows frame 3 and 25 unread
				// shows frame 10.
				if(newsIntegration.newsUnread > 0)
					mcNewsCounter.gotoAndStop(Mathf.Clamp(newsIntegration.newsUnread, 1, 10));
				else
					mcNewsCounter.gotoAndStop("invisible");
			}
		}
	}
#endregion

	public void ResetWebVersionGameplay()
	{
		playerProf.ResetPlayerData();
		// The timer is stopped before it is restarted, after the profile and the gameplay have
		// been reset.
		gameplay.SendMessage("resetGameplay");
		gameplay.SendMessage("StopHoleGameplayTimer");
		gameplay.SendMessage("RestarHoleGameplayTimer");
	}
	
#region PopUp
	
	/// <summary>
	/// Wraps DestroyCurrentPopup in an event-handler signature so it can be used as a callback.
	/// </summary>
	protected void DestroyCurrentPopupDelayed(CEvent evt)
	{
		DestroyCurrentPopup();
	}
	
	public void DestroyCurrentPopup()
	{
		if(currentPopup != null)
		{
			// Shake is re-enabled, screen buttons are hidden and the game is restarted only when
			// the last popup closes; with queued popups the next one becomes current and gameplay
			// stays paused.
			if(backupPopupList.Count == 0)
			{
				InputManager.disableShake = false;
				ShowAllScreenButton(false);
				gameplay.SendMessage("restartGame");
				currentPopup.Destroy();
				currentPopup = null;
			}
			else
			{
				currentPopup.Destroy();
				currentPopup = backupPopupList[0];
				backupPopupList.RemoveAt(0);
			}
		}
	}
	
	public bool IsPopupOnStage()
	{
		return !(currentPopup == null);	
	}
	
	public bool IsPopupButton(MovieClip mc)
	{
		// With no popup on stage every button passes; with a popup only the listed names pass.
		if(!IsPopupOnStage())
			return true;
		
		// btBuy* buttons count only on a NoCoins popup, and Facebook/Twitter only while a social
		// notification is active.
		if(mc.name == "btYes" || mc.name == "btNo" || mc.name == "mcBonusCoins" || mc.name == "btInApp" || mc.name == "btExitPaytable" || 
			(currentPopup.type == PopupType.NoCoins && mc.name.StartsWith("btBuy")) ||
			(mc.name == "btFacebook" && IsSocialNotificationsActive()) || (mc.name == "btTwitter" && IsSocialNotificationsActive()) ||
			mc.name == "mcLeaderboard" || mc.name == "mcAchievements" || mc.name == "btExitGameCenter")
			return true;
		
		return false;
	}

	//processing purchase popup
	public void ShowProcessingPurchasePopup()
	{
		// processing starts false here and is set true by OnProcessing after this popup is shown.
		this.processing = false;
		this.processingPopupActive = true;
		PopupWaiting popup = new PopupWaiting (PopupType.Waiting, this.WAITING_PURCHASE_TEXT, new Vector2(Instance.ScreenWidth*0.5f, Instance.ScreenHeight*0.5f), -1);
		popup.Show();
	}
	
	// purchase aborted popup
	public void ShowPurchaseAbortedPopup()
	{
		this.currentShopButtonPressed = null;
		this.processing = false;
		DestroyCurrentPopup();
		// foundPurchasing is the item recorded by OnProcessing or DoInAppPurchase_Android.
		PopupInAppPurchase popup = new PopupInAppPurchase (PopupType.InAppPurchase, this.ABORTED_PURCHASE_TEXT, BUTTON_OK_TEXT, new Vector2(Instance.ScreenWidth*0.5f, Instance.ScreenHeight*0.5f), -1, foundPurchasing, foundPurchasing.category, foundPurchasing.type);
		popup.Show();
	}
	
	// purchase failed popup
	public void ShowPurchaseFailedPopup()
	{
		this.currentShopButtonPressed = null;
		this.processing = false;
		DestroyCurrentPopup();
		PopupInAppPurchase popup = new PopupInAppPurchase (PopupType.InAppPurchase, this.FAILED_PURCHASE_TEXT, BUTTON_OK_TEXT, new Vector2(Instance.ScreenWidth*0.5f, Instance.ScreenHeight*0.5f), -1, foundPurchasing, foundPurchasing.category, foundPurchasing.type);
		popup.Show();
	}
	
	// purchase success popup
	public void ShowPurchaseSuccessfulPopup(string productId)
	{
		this.processing = false;
		DestroyCurrentPopup();
		Shop.ShopItem res = Shop.Instance.GetShopItemByProductId(productId);
		// An unknown product id falls back to the failed popup, which calls DestroyCurrentPopup a
		// second time.
		if(res == null){
			this.ShowPurchaseFailedPopup();
			return;
		}
		PopupInAppPurchase popup = new PopupInAppPurchase (PopupType.InAppPurchase, this.SUCCESSFUL_PURCHASE_TEXT, BUTTON_OK_TEXT, new Vector2(Instance.ScreenWidth*0.5f, Instance.ScreenHeight*0.5f), -1, res, res.category, res.type);
		popup.Show();
	}
	
	public void OnProcessing(string productId)
	{
		// The waiting popup is shown only on the first of repeated processing calls.
		if(!this.processingPopupActive)
		{
			this.ShowProcessingPurchasePopup();
		}
			
		this.foundPurchasing = Shop.Instance.GetShopItemByProductId(productId);
		this.processing = true;
	}
	
	public void OnEndProcessing(string productId)
	{
		// The success and failure paths set processing to false, so a later end call adds no
		// aborted popup on top of them.
		if(this.processingPopupActive && this.processing)
		{
			this.processingPopupActive = false;
			this.ShowPurchaseAbortedPopup();
		}
		
		this.processing = false;
	}

	/// <summary>
	/// Product ids in the shop are the store name prefixed with "com.norronor.slotdozer.". Nothing
	/// happens unless billing is supported.
	/// </summary>
	private void DoInAppPurchase_Android(string prodName)
	{
		if(this.billingSupported){
			this.foundPurchasing = Shop.Instance.GetShopItemByProductId("com.norronor.slotdozer." + prodName);
			Debug.Log("foundPurchasing: " + foundPurchasing + ", " + foundPurchasing.name);
			
			string storeId = prodName;
			Shop.inAppPurchProduct res = Shop.Instance.GetProductFromName(prodName);
			// The store price is nullable; when it is missing, an empty string is passed to the
			// dialog.
			int? storePrice = GetJarAndroidManager.Instance.GetProductPrice(storeId);
			using (AndroidJavaClass cls = new AndroidJavaClass("com.norronor.slotdozer.SlotDozerActivity"))
			{
				// Calls a static Java method on the activity with the title, the store price and
				// the shop price.
				cls.CallStatic("unityShowBuyDialog", res.title, storePrice.HasValue ? storePrice.Value.ToString() : string.Empty, res == null ? string.Empty : res.price);
			}
		}
	}
	
#endregion
#region BUTTON UTILITIES
	/// <summary>
	/// Unlike SetupButton, it ignores disabled and keeps the current frame; each listener is added
	/// only when missing, so repeated calls do not double the handlers.
	/// </summary>
	public void UpdateButton(MovieClip mc, string name = "", bool disabled = false)
	{
		if(string.Empty != name)
			localizationUtils.AddTranslationText(mc.getChildByName<TextField>("tfLabel"), name);
		
		if(!mc.hasEventListener(MouseEvent.CLICK))
			mc.addEventListener(MouseEvent.CLICK, OnBtnsClick);
		if(!mc.hasEventListener(MouseEvent.MOUSE_UP))
			mc.addEventListener(MouseEvent.MOUSE_UP, OnBtnsUp);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_DOWN))
			mc.addEventListener(MouseEvent.MOUSE_DOWN, OnBtnsDown);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_ENTER))
			mc.addEventListener(MouseEvent.MOUSE_ENTER, OnBtnsEnter);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_LEAVE))
			mc.addEventListener(MouseEvent.MOUSE_LEAVE, OnBtnsLeave);
	}
	
	public void SetupButton(MovieClip mc, string name = "", bool disabled = false)
	{
		if(string.Empty != name)
			localizationUtils.AddTranslationText(mc.getChildByName<TextField>("tfLabel"), name);
		
		// The frame is reset before the disabled check, so a disabled button still shows "up" and
		// its label but gets no new listeners; listeners it already has stay.
		mc.gotoAndStop("up");
		
		if(disabled)
			return;
		
		if(!mc.hasEventListener(MouseEvent.CLICK))
			mc.addEventListener(MouseEvent.CLICK, OnBtnsClick);
		if(!mc.hasEventListener(MouseEvent.MOUSE_UP))
			mc.addEventListener(MouseEvent.MOUSE_UP, OnBtnsUp);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_DOWN))
			mc.addEventListener(MouseEvent.MOUSE_DOWN, OnBtnsDown);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_ENTER))
			mc.addEventListener(MouseEvent.MOUSE_ENTER, OnBtnsEnter);
		
		if(!mc.hasEventListener(MouseEvent.MOUSE_LEAVE))
			mc.addEventListener(MouseEvent.MOUSE_LEAVE, OnBtnsLeave);
	}
	
	/// <summary>
	/// Removes the same five listener kinds that SetupButton adds.
	/// </summary>
	public void UnSetupButton(MovieClip mc)
	{
		mc.removeAllEventListeners(MouseEvent.CLICK);
		mc.removeAllEventListeners(MouseEvent.MOUSE_UP);
		mc.removeAllEventListeners(MouseEvent.MOUSE_DOWN);
		mc.removeAllEventListeners(MouseEvent.MOUSE_ENTER);
		mc.removeAllEventListeners(MouseEvent.MOUSE_LEAVE);
	}
	
	public void DeactivateSocialButton(MovieClip mc)
	{
		// Marks the social button as checked and relabels the later button to the continue text.
		mc.gotoAndStop("ck");
		mc.getChildByName<MovieClip>("mcCheck").visible = true;
		Instance.SetupButton(Instance.laterSocialButton, BUTTON_CONTINUE_TEXT);
	}
	
	public void SetupButtonGlow(MovieClip mc, bool visible)
	{
		if(visible)
			buttonsWGlowActive.Add(mc);
		else
		{
			// Scale is reset to 1 when the glow is switched off.
			mc.scaleX = 1;
			mc.scaleY = 1;
			buttonsWGlowActive.Remove(mc);
		}
	}
	
	public bool CheckButtonCanBePressed(MovieClip mc)
	{	
		bool canBePressed = true;
		if(scroller != null)
		{
			// Get The origin y position 
			if(mc.parent.y + scroller.Offset.y > scroller.ScrollArea.y + scroller.ScrollArea.height - 100.0f)
			{
				canBePressed = false;
			}
		}
		return canBePressed;
	}
	
	public bool CheckTutorialAction(MovieClip mc)
	{
		string btName = gameplay.GetComponent<TutorialBehaviour>().buttonToBePressed;
		// An empty buttonToBePressed means no tutorial restriction is in force.
		if(btName == string.Empty)
		  return true;
		return (mc.name == btName);
	}

	public bool CheckScrollerSpeed()
	{
		if (scroller == null)
			return true;

		// A press counts only while the vertical scroll speed is below MIN_SCROLL_SPEED.
		return Mathf.Abs(scroller.OffsetVelocity.y) < InputManager.MIN_SCROLL_SPEED;
	}
	
	public bool CheckAvoidMultipleBuy()
	{
		// Both counter timers must be negative before another buy is allowed.
		return counterDiamondsTimer < 0.0f && counterCoinsTimer < 0.0f;
	}
	
	#endregion
#region	SHOP
	public void OnGetFreeCoinsPressed()
	{
		// Nothing happens without a manager; a logged-in user buys purchase_coins_0, and otherwise
		// an alert is shown.
		if(GetJarAndroidManager.Instance != null){
			if(GetJarAndroidManager.Instance.IsLogged){
				Shop.inAppPurchProduct res = Shop.Instance.GetProductFromName("purchase_coins_0");
				GetJarAndroidManager.Instance.BuyProduct("purchase_coins_0", res.title, res.description);
			} else {
				AlertViewBindings.AlertBox(string.Empty, "No internet connection detected!", "OK");
			}
		}
	}
#endregion
	
	public bool CheckAndroidBackButton()
	{		
		if(SlotInterface.Instance.currentPopup != null || PushPopupsManager.pushPopupActive)
		{
			// A pending video popup is closed first and the flag is reset.
			if(showVideoFlag == 1)
			{
				DestroyCurrentPopup();
				showVideoFlag = 0;
				return false;
			}
				
			if(PushPopupsManager.pushPopupActive)
			{
				gameplay.GetComponent<PushPopupsManager>().RemovePushPopup();
				return false;
			}
				
			if(IsSocialNotificationsActive())
			{
				HideSocialNotifications();
				DestroyCurrentPopup();
				return false;
			}
			
			// After closing the popup, the state flags decide what to restore: shake for no coins,
			// scroll and the slot retry flag for no diamonds, only the flag for quit confirmation,
			// and a full resume otherwise.
			DestroyCurrentPopup();
			if(noCoins)
			{
				InputManager.disableShake = false;
				this.noCoins = false;
				this.mcAnimHand.visible = false;
				gameplay.SendMessage("restartGame");
			}
			else if(noDiamonds)
			{
				InputManager.disableScroll = false;
				SlotMachineComponent.slotMachineAnotherTryFlag = false;
				this.noDiamonds = false;
				this.mcAnimHand.visible = false;
				gameplay.SendMessage("restartGame");
			}
			else if(confirmQuit)
			{
				confirmQuit = false;
			}
			else
			{
				InputManager.disableScroll = false;
				ShowAllScreenButton(false);
				gameplay.SendMessage("restartGame");
				fillShakeBar = false;
				this.mcAnimHand.visible = false;
			}

			return false;
		}
		else if(SlotInterface.Instance.mcPaytableAnim != null && SlotInterface.Instance.mcPaytableAnim.visible)
		{
			if(this.noCoins)
			{
				// A Waiting purchase popup is not dismissed by back while no-coins is set.
				if(currentPopup == null || currentPopup.type != PopupType.Waiting)
				{
					this.noCoins = false;
					DestroyCurrentPopup();
				}
			}
			else
			{
				if(canShowCashIn)
					ShowCashIn(true);
				
				// Otherwise the paytable plays from frame 15, with a stop script on frame 20, and
				// the paytable button direction is set to 1.
				mcPaytableAnim.gotoAndPlay(15);
				mcPaytableAnim.addFrameScript(20, StopPayTabAnim);
				btPaytableDirection = 1;
				ShowBtnPaytable();
			}

			return false;
		}
		else if(SlotMachineComponent.slotMachineActive)
		{		
			// The press is consumed while the slot machine runs.
			return false;
		}
		
		// An active tutorial also consumes the press.
		if(gameplay.GetComponent<TutorialBehaviour>().isTutorialActive)
			return false;
		
		return true;
	}
}
