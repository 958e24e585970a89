/*
 * Drives the in-game HUD of the slot game: animated coin and diamond counters, pulsing button
 * glows, small MovieClip animations that stop themselves, popups, touch hit-tests and visibility
 * switches for HUD parts. A counter run begins with StartCoinCountAnimation or
 * StartDiamondsCountAnimation, which take the current profile total and set a one-second timer.
 * The matching Update method must then be called every frame with the target text field until it
 * sends the delta to the gameplay object. A value of -1 in the start and timer fields marks a
 * counter as idle, and isRechargingMoney reads that. Most animations are started with gotoAndPlay,
 * and a callback registered through addFrameScript later stops or rewinds the clip. Many methods
 * branch on State, and effects on the game are requested through gameplay.SendMessage by method
 * name.
 */
using CodeTitans.JSon;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;
using DALTETEC.UI;
using UnityEngine;

public partial class SlotInterface : UIController, LoadDataInterface
{
	/// <summary>
	/// Runs one frame of the coin counter and does nothing unless StartCoinCountAnimation has made
	/// both start and timer non-negative. The timer counts down by game delta time, while the shown
	/// value rises in steps at most once per 0.05 s of total time. For example, adding 100 to 500
	/// coins gives steps of 5, so the text reads 505, 510 and so on, truncated from the float.
	/// </summary>
	public void UpdateCounterAnimation(TextField _textfield)
	{
		if (this.counterCoinsStart >= 0f && this.counterCoinsTimer >= 0f)
		{
			this.counterCoinsTimer -= TimeManager.Instance.MasterSource.DeltaTime;
			// The counter sound is requested on every frame of the run, not only on steps. It is
			// stopped once when the timer runs out.
			SlotDozerSoundManager.Instance.PlayCounterSound("coin");
			// The 0.05 s gap matches the divisor in StartCoinCountAnimation, so the steps add up
			// to about the full amount over the one-second timer. Whatever the last step shows is
			// then replaced by the real profile total.
			if (TimeManager.Instance.MasterSource.TotalTime - this.counterCoinsSoundTimer > 0.05f)
			{
				SlotInterface.Instance.PlayCoinGainedAnim();
				this.counterCoinsStart += this.coinsToAddPerFrame;
				_textfield.text = ((int)this.counterCoinsStart).ToString();
				this.counterCoinsSoundTimer = TimeManager.Instance.MasterSource.TotalTime;
			}
			// The coins are only added to the profile here, in one call with the full delta. Until
			// then the profile still holds the old total. The text is then rewritten from the
			// profile, as the diamond count does.
			if (this.counterCoinsTimer < 0f)
			{
				// Resetting both fields to -1 makes the guard above fail on later calls and makes
				// isRechargingMoney report false.
				this.counterCoinsTimer = -1f;
				this.counterCoinsStart = -1f;
				this.gameplay.SendMessage("AddCoins", this.counterCoinsToAdd);
				_textfield.text = this.gameplay.GetComponent<PlayerProfile>().GetPlayerCoins().ToString();
				SlotDozerSoundManager.Instance.StopCounterSound();
			}
		}
	}

	/// <summary>
	/// Mirrors UpdateCounterAnimation for diamonds, with the same timer, step gap and end handling.
	/// The diamond fields are used, and AddDiamonds is sent with the full delta at the end.
	/// </summary>
	public void UpdateCounterDiamondAnimation(TextField _textfield)
	{
		if (this.counterDiamondsStart >= 0f && this.counterDiamondsTimer >= 0f)
		{
			this.counterDiamondsTimer -= TimeManager.Instance.MasterSource.DeltaTime;
			SlotDozerSoundManager.Instance.PlayCounterSound("diamond");
			if (TimeManager.Instance.MasterSource.TotalTime - this.counterDiamondsSoundTimer > 0.05f)
			{
				SlotInterface.Instance.PlayDiamondGainedAnim();
				this.counterDiamondsStart += this.diamondsToAddPerFrame;
				_textfield.text = ((int)this.counterDiamondsStart).ToString();
				this.counterDiamondsSoundTimer = TimeManager.Instance.MasterSource.TotalTime;
			}
			if (this.counterDiamondsTimer < 0f)
			{
				this.counterDiamondsTimer = -1f;
				this.counterDiamondsStart = -1f;
				this.gameplay.SendMessage("AddDiamonds", this.counterDiamondsToAdd);
				_textfield.text = this.gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds().ToString();
				SlotDozerSoundManager.Instance.StopCounterSound();
			}
		}
	}

	/// <summary>
	/// Scales every button in buttonsWGlowActive by the same factor on both axes, taken from the
	/// time the caller passes in. An empty list leaves all buttons untouched.
	/// </summary>
	public void UpdateBouncingAnimation(float time)
	{
		if (this.buttonsWGlowActive.Count > 0)
		{
			// The scale swings between 0.84 and 1.16 at 14 rad/s of the given time.
			float scale = 1f + Mathf.Sin(time * 14f) * 0.16f;
			foreach (MovieClip button in this.buttonsWGlowActive)
			{
				if (button.name == "mcButtonAnotherTry")
				{
					// The another-try button swings more slowly and less widely, between 0.9 and
					// 1.1 at 9 rad/s.
					scale = 1f + Mathf.Sin(time * 9f) * 0.1f;
				}
				button.scaleX = scale;
				button.scaleY = scale;
			}
		}
	}

	/// <summary>
	/// Starts the star clip only on IngamePage, when it exists and is not already playing, so
	/// repeated calls during playback don't restart it. The "end_animation" label then calls
	/// StopStarAnim, which rewinds it to frame 1.
	/// </summary>
	public void PlayStarAnim()
	{
		if (this.State == IngamePage && this.mcStarScoreAnim != null && !this.mcStarScoreAnim.isPlaying)
		{
			this.mcStarScoreAnim.gotoAndPlay(1);
			this.mcStarScoreAnim.addFrameScript("end_animation", new MovieClipPlayer.FrameCallback(this.StopStarAnim));
		}
	}

	public void StopStarAnim(CEvent evt)
	{
		if (this.State == IngamePage)
		{
			this.mcStarScoreAnim.gotoAndStop(1);
		}
	}

	/// <summary>
	/// Plays the coin background pulse on IngamePage or TrophiesPage. UpdateCounterAnimation calls
	/// this on every counter step, and the isPlaying check lets a running pulse finish instead of
	/// restarting. The callback on frame 10 rewinds the clip.
	/// </summary>
	public void PlayCoinGainedAnim()
	{
		if (this.State == IngamePage)
		{
			if (this.mcCoinsBackground != null && !this.mcCoinsBackground.isPlaying)
			{
				this.mcCoinsBackground.gotoAndPlay(1);
				this.mcCoinsBackground.addFrameScript(10, new MovieClipPlayer.FrameCallback(this.StopCoinGainedAnim));
			}
		}
		else if (this.State == TrophiesPage && this.mcCoinsBackground != null && !this.mcCoinsBackground.isPlaying)
		{
			this.mcCoinsBackground.gotoAndPlay(1);
			this.mcCoinsBackground.addFrameScript(10, new MovieClipPlayer.FrameCallback(this.StopCoinGainedAnim));
		}
	}

	/// <summary>
	/// Rewinds to frame 1 only if the state is still IngamePage or TrophiesPage. In any other state
	/// the clip is left where it is.
	/// </summary>
	public void StopCoinGainedAnim(CEvent evt)
	{
		if (this.State == IngamePage)
		{
			this.mcCoinsBackground.gotoAndStop(1);
		}
		else if (this.State == TrophiesPage)
		{
			this.mcCoinsBackground.gotoAndStop(1);
		}
	}

	/// <summary>
	/// Diamond version of PlayCoinGainedAnim, with the same states, guard and frame-10 callback.
	/// </summary>
	public void PlayDiamondGainedAnim()
	{
		if (this.State == IngamePage)
		{
			if (this.mcDiamondsBackground != null && !this.mcDiamondsBackground.isPlaying)
			{
				this.mcDiamondsBackground.gotoAndPlay(1);
				this.mcDiamondsBackground.addFrameScript(10, new MovieClipPlayer.FrameCallback(this.StopDiamondGainedAnim));
			}
		}
		else if (this.State == TrophiesPage && this.mcDiamondsBackground != null && !this.mcDiamondsBackground.isPlaying)
		{
			this.mcDiamondsBackground.gotoAndPlay(1);
			this.mcDiamondsBackground.addFrameScript(10, new MovieClipPlayer.FrameCallback(this.StopDiamondGainedAnim));
		}
	}

	public void StopDiamondGainedAnim(CEvent evt)
	{
		if (this.State == IngamePage)
		{
			this.mcDiamondsBackground.gotoAndStop(1);
		}
		else if (this.State == TrophiesPage)
		{
			this.mcDiamondsBackground.gotoAndStop(1);
		}
	}

	/// <summary>
	/// Only builds the ability popup, centred on the screen, with the OK text as its button.
	/// </summary>
	public void SetupPopupAbilityUp(string text1, string text2, PlayerAbilities.Abilities index)
	{
		this.abilityPopup = new SlotInterface.PopupAbilityUp(SlotInterface.PopupType.AbilityPopup, text1, text2, this.BUTTON_OK_TEXT, index, new Vector2(SlotInterface.Instance.ScreenWidth * 0.5f, SlotInterface.Instance.ScreenHeight * 0.5f), -1f);
	}

	/// <summary>
	/// Shows whatever popup the last SetupPopupAbilityUp call built, so that call has to come
	/// first.
	/// </summary>
	public void OpenPopupAbilityUp()
	{
		this.abilityPopup.Show();
	}

	/// <summary>
	/// Takes the current profile coins as the counter's starting value. The coins themselves are
	/// not added here; UpdateCounterAnimation adds them when the timer ends. The sound timer is set
	/// to now, so the first visible step comes 0.05 s later.
	/// </summary>
	public void StartCoinCountAnimation(int toAdd)
	{
		this.counterCoinsStart = (float)this.gameplay.GetComponent<PlayerProfile>().GetPlayerCoins();
		this.counterCoinsEnd = (int)this.counterCoinsStart + toAdd;
		this.counterCoinsToAdd = toAdd;
		this.counterCoinsTimer = 1f;
		// The timer of 1 divided by 0.05 gives 20 steps, so each step adds toAdd / 20. For
		// example, 100 coins give 5 per step.
		this.coinsToAddPerFrame = (float)toAdd / (this.counterCoinsTimer / 0.05f);
		this.counterCoinsSoundTimer = TimeManager.Instance.MasterSource.TotalTime;
	}

	public void StartDiamondsCountAnimation(int toAdd)
	{
		this.counterDiamondsStart = (float)this.gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds();
		this.counterDiamondsEnd = (int)this.counterDiamondsStart + toAdd;
		// As for coins, the per-step amount is toAdd / 20. For example, 5 diamonds give 0.25 per
		// step.
		this.counterDiamondsToAdd = toAdd;
		this.counterDiamondsTimer = 1f;
		this.diamondsToAddPerFrame = (float)this.counterDiamondsToAdd / (this.counterDiamondsTimer / 0.05f);
		this.counterDiamondsSoundTimer = TimeManager.Instance.MasterSource.TotalTime;
	}

	/// <summary>
	/// Builds a rectangle centred horizontally on the shake bar button's x and reaching one height
	/// up from its y, so y is treated as the bottom edge. For example, x 100, width 40, y 500 and
	/// height 30 give Rect(80, 470, 40, 30).
	/// </summary>
	public bool IsOverPlusButton(Vector2 position)
	{
		float x = this.mcShakeBarButton.x - this.mcShakeBarButton.width * 0.5f;
		float y = this.mcShakeBarButton.y - this.mcShakeBarButton.height;
		return this.CheckPositionInsideArea(position, new Rect(x, y, this.mcShakeBarButton.width, this.mcShakeBarButton.height));
	}

	/// <summary>
	/// The shake bar's y is flipped against ScreenHeight and centred vertically, so position must
	/// use a bottom-left origin. For example, ScreenHeight 960, y 900 and height 40 give a
	/// rectangle top of 960 - 900 - 20 = 40.
	/// </summary>
	public bool IsOverShakeBarButton(Vector2 position)
	{
		float x = this.mcShakeBar.x - this.mcShakeBar.width * 0.5f;
		float y = this.ScreenHeight - this.mcShakeBar.y - this.mcShakeBar.height * 0.5f;
		return this.CheckPositionInsideArea(position, new Rect(x, y, this.mcShakeBar.width, this.mcShakeBar.height));
	}

	/// <summary>
	/// Reads Input.mousePosition itself and divides both axes by 0.667 before running the same
	/// rectangle test as IsOverShakeBarButton. It returns true only when the pointer is over the
	/// bar and the bar shows some fill.
	/// </summary>
	public bool IsOverFilledShakeBarWeb()
	{
		Vector2 mousePosition = Input.mousePosition;
		mousePosition.x /= 0.667f;
		mousePosition.y /= 0.667f;
		float x = this.mcShakeBar.x - this.mcShakeBar.width * 0.5f;
		float y = this.ScreenHeight - this.mcShakeBar.y - this.mcShakeBar.height * 0.5f;
		bool isOverBar = this.CheckPositionInsideArea(mousePosition, new Rect(x, y, this.mcShakeBar.width, this.mcShakeBar.height));
		// Frame 1 of the level clip counts as empty. UpdateShakeBarHUD sets this frame.
		bool barHasFill = this.mcShakeBarLevel.currentFrame > 1;
		return isOverBar && barHasFill;
	}

	public bool IsTouchOverScroller(Vector2 position)
	{
		// The scroller band starts 230 units below the shop's y, is 585 high and spans the full
		// screen width.
		return this.CheckPositionInsideArea(position, new Rect(0f, this.mcShop.y + 230f, this.ScreenWidth, 585f));
	}

	/// <summary>
	/// Stores the current total time. GetGlowTimer only returns it, and callers measure elapsed
	/// time from it themselves.
	/// </summary>
	public void SetGlowTimer()
	{
		this.glowTimer = TimeManager.Instance.MasterSource.TotalTime;
	}

	public float GetGlowTimer()
	{
		return this.glowTimer;
	}

	/// <summary>
	/// Acts only while showHideGlow is set, which ShowGlowButton does for position 1. The options
	/// glow is turned off whatever visibility is, and visibility is passed on to the gameplay's
	/// ShowHideHand.
	/// </summary>
	public void FastGlowVisible(bool visibility)
	{
		if (this.showHideGlow)
		{
			this.SetupButtonGlow(this.btOptionsIngame, false);
			this.gameplay.SendMessage("ShowHideHand", visibility);
		}
	}

	/// <summary>
	/// Hiding clears showHideGlow and the stats and options glows, but leaves the skills glow
	/// alone. When the in-game menu is open, subButtonPos replaces posIndex and glowMustSurvive is
	/// cleared. For example, (true, 1, 2) with the menu open lights the stats button and does not
	/// set showHideGlow. Positions 1, 2 and 3 light options, stats and skills; any other value only
	/// stores the indices.
	/// </summary>
	public void ShowGlowButton(bool visibility, int posIndex = -1, int subButtonPos = -1)
	{
		if (!visibility)
		{
			this.showHideGlow = false;
			this.SetupButtonGlow(this.btStatsIngame, false);
			this.SetupButtonGlow(this.btOptionsIngame, false);
			return;
		}
		if (this.mcMenuIngame.visible)
		{
			this.glowMustSurvive = false;
			posIndex = subButtonPos;
		}
		if (posIndex == 1)
		{
			this.showHideGlow = true;
		}
		this.glowPosIndex = posIndex;
		this.glowSubPosIndex = subButtonPos;
		switch (posIndex)
		{
		case 1:
			this.SetupButtonGlow(this.btSkillsIngame, false);
			this.SetupButtonGlow(this.btOptionsIngame, true);
			this.SetupButtonGlow(this.btStatsIngame, false);
			return;
		case 2:
			this.SetupButtonGlow(this.btOptionsIngame, false);
			this.SetupButtonGlow(this.btSkillsIngame, false);
			this.SetupButtonGlow(this.btStatsIngame, true);
			return;
		case 3:
			this.SetupButtonGlow(this.btOptionsIngame, false);
			this.SetupButtonGlow(this.btSkillsIngame, true);
			this.SetupButtonGlow(this.btStatsIngame, false);
			this.showHideSkillGlow = true;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// With the menu open, sends the options button's y, truncated to int, so the gameplay can
	/// place its pointing hand.
	/// </summary>
	public void OnPopupTutorialShown()
	{
		if (this.mcMenuIngame != null && this.mcMenuIngame.visible)
		{
			this.gameplay.SendMessage("ForcePositionHandPopup", (int)this.btOptionsIngame.y);
		}
	}

	public void ShowNoCoinsPopup()
	{
		// Nothing happens outside IngamePage or while another popup is up, so repeated calls don't
		// stack popups.
		if (this.State == IngamePage && this.currentPopup == null)
		{
			// The full-screen button goes onto the stage, and while it is visible
			// isShortcutAvailable returns false. The game is paused and shaking is disabled before
			// the popup is shown.
			this.ShowAllScreenButton(true);
			this.gameplay.SendMessage("pauseGame");
			this.noCoins = true;
			InputManager.disableShake = true;
			SlotInterface.Instance.noCoins = true;
			SlotInterface.PopupManyButtons popupManyButtons = new SlotInterface.PopupManyButtons(SlotInterface.PopupType.NoCoins, this.POPUP_NOCOINS_TEXT, new Vector2(SlotInterface.Instance.ScreenWidth * 0.5f, SlotInterface.Instance.ScreenHeight * 0.5f), -1f, 1);
			popupManyButtons.Show();
		}
	}

	/// <summary>
	/// Unlike ShowNoCoinsPopup, this has no state or open-popup guard. It sets confirmQuit and
	/// shows a two-button popup with No and Yes labels.
	/// </summary>
	public void ShowConfrimQuitPopup()
	{
		this.confirmQuit = true;
		SlotInterface.PopupTwoButtons popupTwoButtons = new SlotInterface.PopupTwoButtons(SlotInterface.PopupType.TwoButtons, this.CONFIRM_QUIT_TEXT, string.Empty, this.BUTTON_NO_TEXT, this.BUTTON_YES_TEXT, new Vector2(SlotInterface.Instance.ScreenWidth * 0.5f, SlotInterface.Instance.ScreenHeight * 0.5f), -1f, 1);
		popupTwoButtons.Show();
	}

	/// <summary>
	/// Frame callback that ends an upgrade bar animation and completes the purchase. It hides the
	/// sparkles, charges the diamonds by sending a negative AddDiamonds, refreshes the stats
	/// diamond text and raises the ability level. It also updates the shop row and writes the log
	/// entries.
	/// </summary>
	public void StopBarToUpgrade(CEvent evt)
	{
		// currentTarget is the bar clip that registered this callback. The same clip is set to
		// "up" once the shop row has been refreshed.
		MovieClip bar = evt.currentTarget as MovieClip;
		bar.gotoAndStop(1);
		this.barToUpgrade.getChildByName<MovieClip>("mcSparklesBar").visible = false;
		this.barToUpgrade = null;
		PlayerAbilities.Abilities abilityIndex = this.GetAbilityIndex(this.upgradeChoosen);
		// The upgrade cost is read before UpdateAbilityToNextLevel is called.
		int upgradeCost = PlayerAbilities.Instance.GetAbilityById(abilityIndex).GetUpgradeCost();
		this.gameplay.SendMessage("AddDiamonds", -upgradeCost);
		this.tfStatsDiamond.text = this.gameplay.GetComponent<PlayerProfile>().GetPlayerDiamonds().ToString();
		PlayerAbilities.Instance.UpdateAbilityToNextLevel(abilityIndex);
		switch (abilityIndex)
		{
		// Only these four coin abilities are passed back to the gameplay after an upgrade; other
		// abilities send nothing.
		case PlayerAbilities.Abilities.COINS_FOR_BONUS:
		case PlayerAbilities.Abilities.COINS_FOR_TRANSFORM:
		case PlayerAbilities.Abilities.COINS_FOR_PRIZES:
		case PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL:
			this.gameplay.SendMessage("UpdateAbilityAfterUpgrade", abilityIndex);
			break;
		}
		MovieClip mcScroller = this.statsScrollingElements[this.upgradeChoosen];
		bool oneAbilityUp = true;
		// oneAbilityUp is passed by ref as true. Its value after the call is not used here.
		this.UpdateShopTab(mcScroller, this.GetAbilityIndex(this.upgradeChoosen), this.upgradeChoosen, ref oneAbilityUp);
		bar.gotoAndStop("up");
		// At level 10 the row's upgrade button is disabled. Its name is "btUpgrade" plus
		// upgradeChoosen, for example "btUpgrade3".
		if (PlayerAbilities.Instance.GetAbilityLevel(abilityIndex) == 10)
		{
			this.DisableShopButton(mcScroller.getChildByName<MovieClip>("btUpgrade" + this.upgradeChoosen));
		}
		SlotLogger.Instance.LogDiamondsPurchaseAbility(abilityIndex.ToString(), PlayerAbilities.Instance.GetAbilityLevel(abilityIndex));
		SlotLogger.Instance.LogMixpanelDiamondSpent(abilityIndex);
	}

	/// <summary>
	/// Runs when a popup's opening animation finishes. It holds the popup on "opened", binds btYes
	/// and btLater to its btYes and btNo children, labels them and pauses the game. StopShakePopup
	/// takes the same steps.
	/// </summary>
	public void StopPopup(CEvent evt)
	{
		MovieClip popup = evt.currentTarget as MovieClip;
		popup.gotoAndStop("opened");
		this.btYes = popup.getChildByName<MovieClip>("btYes");
		this.btLater = popup.getChildByName<MovieClip>("btNo");
		this.SetupButton(this.btYes, "YES", false);
		this.SetupButton(this.btLater, "LATER", false);
		this.gameplay.SendMessage("pauseGame");
	}

	public void StopShakePopup(CEvent evt)
	{
		MovieClip popup = evt.currentTarget as MovieClip;
		popup.gotoAndStop("opened");
		this.btYes = popup.getChildByName<MovieClip>("btYes");
		this.btLater = popup.getChildByName<MovieClip>("btNo");
		this.SetupButton(this.btYes, "YES", false);
		this.SetupButton(this.btLater, "LATER", false);
		this.gameplay.SendMessage("pauseGame");
	}

	/// <summary>
	/// Plays the diamonds-used sound and the one-more-try clip. ChangeDiamondToTry is only sent
	/// from StopOneMoreTry, once the clip reaches its "end" label.
	/// </summary>
	public void OneMoreTryAnim()
	{
		SlotDozerSoundManager.Instance.PlayGenericSound("diamondsUsed");
		this.mcOneMoreTryAnim.visible = true;
		this.mcOneMoreTryAnim.gotoAndPlay(1);
		this.mcOneMoreTryAnim.addFrameScript("end", new MovieClipPlayer.FrameCallback(this.StopOneMoreTry));
	}

	/// <summary>
	/// Parks the clip on frame 30 and hides it before telling the gameplay to swap the diamond for
	/// a try.
	/// </summary>
	public void StopOneMoreTry(CEvent evt)
	{
		this.mcOneMoreTryAnim.gotoAndStop(30);
		this.mcOneMoreTryAnim.visible = false;
		this.gameplay.SendMessage("ChangeDiamondToTry");
	}

	/// <summary>
	/// While hole gameplay is active, the counter shows one less than it is given and the tries
	/// clip plays, so 3 is shown as "2". Otherwise the number is shown as passed.
	/// </summary>
	public void UpdateSlotCounter(int slotCount)
	{
		if (HoleGameplay.holeGameplayActive)
		{
			slotCount--;
			this.mcTriesAnim.gotoAndPlay(1);
			this.mcTriesAnim.addFrameScript("end", new MovieClipPlayer.FrameCallback(this.StopTriesCounter));
		}
		this.mcCounter.getChildByName<TextField>("tfCounter").text = slotCount.ToString();
	}

	public void StopTriesCounter(CEvent evt)
	{
		this.mcTriesAnim.gotoAndStop(1);
	}

	/// <summary>
	/// Returns false only when the menu is open and the touch is left of x 160 and below
	/// menuLowerEdge. A touch anywhere else while the menu is open closes it and returns true, and
	/// with the menu hidden the result is always true.
	/// </summary>
	public bool IsInMenuArea(float xTouchPos, float yTouchPos)
	{
		bool result = true;
		if (this.mcMenuIngame.visible)
		{
			// The menu's y is flipped against the screen height and its height is added. For
			// example, 960 - 100 + 200 gives 1060.
			float menuLowerEdge = SlotInterface.Instance.ScreenHeight - this.mcMenuIngame.y + this.mcMenuIngame.height;
			if (xTouchPos < 160f && yTouchPos < menuLowerEdge)
			{
				result = false;
			}
			else
			{
				this.CloseMenu();
			}
		}
		return result;
	}

	/// <summary>
	/// When showing, cash-in appears only if canShowCashIn is set; when hiding, it is always
	/// hidden. Showing places the arrow at the screen's horizontal centre, brings in the paytable
	/// button and shows the lever.
	/// </summary>
	public void ShowHideTempButton(bool value)
	{
		this.mcArrowSlotAnim.visible = value;
		if (value && this.canShowCashIn)
		{
			this.ShowCashIn(value);
		}
		else if (!value)
		{
			this.ShowCashIn(value);
		}
		if (!value)
		{
			this.mcPaytableAnim.visible = false;
			// The paytable button plays its exit from frame 18, and RemoveBtnPaytable rewinds it
			// at frame 35. This happens only when the slot machine is active or the button is not
			// already on frame 1.
			if (SlotMachineComponent.slotMachineActive || this.btPaytable.currentFrame != 1)
			{
				this.btPaytable.gotoAndStop(18);
				this.btPaytable.gotoAndPlay(18);
				this.btPaytable.addFrameScript(35, new MovieClipPlayer.FrameCallback(this.RemoveBtnPaytable));
			}
		}
		else
		{
			this.mcArrowSlotAnim.x = this.ScreenWidth * 0.5f;
			this.mcArrowSlotAnim.y = 279.95f;
			this.mcArrowSlotAnim.gotoAndPlay(1);
			this.btPaytableDirection = 1;
			this.ShowBtnPaytable();
			this.mcSlotLever.visible = true;
		}
	}

	public void ShowHideIngame()
	{
		this.mcIngamePage.visible = !this.mcIngamePage.visible;
	}

	public bool isMenuOpen()
	{
		return this.mcMenuIngame.visible;
	}

	public bool isPaytableOpen()
	{
		return this.mcPaytableAnim.visible;
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public bool isPopupShopOpen()
	{
		return false;
	}

	/// <summary>
	/// Does nothing while the tutorial waits for a specific button, meaning buttonToBePressed is
	/// not empty. Otherwise it clears the glows, sets menuDirection to -1 and resumes play from the
	/// current frame.
	/// </summary>
	public void CloseMenu()
	{
		if (this.gameplay.GetComponent<TutorialBehaviour>().buttonToBePressed == string.Empty)
		{
			SlotInterface.Instance.ShowGlowButton(false, -1, -1);
			this.menuDirection = -1;
			this.mcMenuIngame.gotoAndPlay(this.mcMenuIngame.currentFrame);
		}
	}

	public bool isShortcutAvailable()
	{
		// Shortcuts need all of the following: no ability-up sequence, the tap-here timer expired
		// (negative), the HUD shown, no full-screen blocker, no tutorial and no pending tutorial
		// button, and the IngamePage state.
		return !FlyierManager.Instance.IsAbilityUpSequenceActive() && this.mcTapHereAreaTimer < 0f && this.isHUDVisible() && !this.mcButtonAllScreen.visible && !this.gameplay.GetComponent<TutorialBehaviour>().isTutorialActive && this.gameplay.GetComponent<TutorialBehaviour>().buttonToBePressed == string.Empty && this.State == IngamePage;
	}

	/// <summary>
	/// The options button's visibility stands for the whole HUD; a null button gives false.
	/// </summary>
	public bool isHUDVisible()
	{
		return !(this.btOptionsIngame == null) && this.btOptionsIngame.visible;
	}

	public void ShowCounterHUD(bool value)
	{
		this.mcCounter.visible = value;
	}

	/// <summary>
	/// Unlike HideHUD, this also switches the headers and leaves the counter and glows untouched.
	/// The menu is only hidden here, never shown.
	/// </summary>
	public void HideAllHUD(bool value)
	{
		this.mcIngameHeaders.visible = !value;
		this.mcShakeBar.visible = !value;
		this.btIngameShop.visible = !value;
		this.btSkillsIngame.visible = !value;
		this.btOptionsIngame.visible = !value;
		if (value && this.mcMenuIngame != null && this.mcMenuIngame.visible)
		{
			this.mcMenuIngame.visible = false;
		}
	}

	/// <summary>
	/// The slot counter is shown exactly when the rest of the HUD is hidden, and the menu is always
	/// hidden. FastGlowVisible runs first and may clear the options glow, so forceGlow has to be
	/// applied afterwards to win. The skills glow follows the HUD only once showHideSkillGlow has
	/// been set.
	/// </summary>
	public void HideHUD(bool value, bool forceGlow = false)
	{
		this.FastGlowVisible(!value);
		this.mcShakeBar.visible = !value;
		this.mcCounter.visible = value;
		this.mcMenuIngame.visible = false;
		this.btIngameShop.visible = !value;
		this.btSkillsIngame.visible = !value;
		this.btOptionsIngame.visible = !value;
		if (this.showHideSkillGlow)
		{
			this.SetupButtonGlow(this.btSkillsIngame, !value);
		}
		if (forceGlow)
		{
			this.SetupButtonGlow(this.btOptionsIngame, true);
		}
	}

	public void ShowSlotGlow()
	{
		if (SlotMachineComponent.showFirstTimeGlow)
		{
			this.SetupButtonGlow(this.btTempPaytable, true);
		}
	}

	public void HideGlowHUD()
	{
		if (SlotMachineComponent.showFirstTimeGlow)
		{
			this.SetupButtonGlow(this.btTempPaytable, false);
		}
	}

	/// <summary>
	/// Does nothing without a shake bar or during the game-over sequence. Frame 4 puts the button
	/// on "gh" and makes it ignore the mouse; any other frame restores "up" and input.
	/// </summary>
	public void UpdateShakeBarHUD(int frame)
	{
		if (this.mcShakeBar == null)
		{
			return;
		}
		if (this.playerProf.gameOverSequence)
		{
			return;
		}
		this.mcShakeBarLevel.gotoAndStop(frame);
		if (frame == 4)
		{
			this.mcShakeBarButton.gotoAndStop("gh");
			this.mcShakeBarButton.mouseEnabled = false;
		}
		else
		{
			this.mcShakeBarButton.gotoAndStop("up");
			this.mcShakeBarButton.mouseEnabled = true;
		}
	}

	/// <summary>
	/// IngamePage writes to the in-game fields, and other states not listed below update nothing.
	/// </summary>
	public void UpdateCurrencyHUD()
	{
		PlayerProfile profile = this.gameplay.GetComponent<PlayerProfile>();
		if (this.State == IngamePage)
		{
			this.tfIngameCoins.text = profile.GetPlayerCoins().ToString();
			this.tfIngameDiamond.text = profile.GetPlayerDiamonds().ToString();
			return;
		}
		// The ShopPage, StatsPage and TrophiesPage states use the stats text fields instead of the
		// in-game ones.
		if (this.State == ShopPage || this.State == StatsPage || this.State == TrophiesPage)
		{
			this.tfStatsCoins.text = profile.GetPlayerCoins().ToString();
			this.tfStatsDiamond.text = profile.GetPlayerDiamonds().ToString();
		}
	}

	public void ShowLever()
	{
		this.mcSlotLever.visible = true;
		this.btPaytableDirection = 1;
		this.ShowBtnPaytable();
	}

	public void HideLever()
	{
		this.leverPulled = false;
		this.mcSlotLeverTimer = -1f;
		this.mcSlotLever.visible = false;
	}

	/// <summary>
	/// Showing plays from frame 1 only if the clip is on frame 1 and the machine was active before
	/// quitting, then holds at the "stop" label. Hiding plays from "stop" and rewinds at frame 35.
	/// The label always shows slotMachineTry times CASHIN_MULTIPLIER plus "x", so a product of 6
	/// shows "6x".
	/// </summary>
	public void ShowCashIn(bool val)
	{
		if (val)
		{
			if (this.mcButtonCashInAnim.currentFrame == 1 && SlotMachineComponent.slotMachineActiveBeforQuit)
			{
				this.mcButtonCashInAnim.gotoAndPlay(1);
				this.mcButtonCashInAnim.addFrameScript("stop", new MovieClipPlayer.FrameCallback(this.StopCashIn));
			}
		}
		else if (this.mcButtonCashInAnim.currentFrame != 1)
		{
			this.mcButtonCashInAnim.gotoAndStop("stop");
			this.mcButtonCashInAnim.gotoAndPlay("stop");
			this.mcButtonCashInAnim.addFrameScript(35, new MovieClipPlayer.FrameCallback(this.RemoveCashIn));
		}
		this.mcCashIn.getChildByName<TextField>("tfLabelValue").text = (this.level.GetComponent<SlotMachineComponent>().slotMachineTry * this.CASHIN_MULTIPLIER).ToString() + "x";
		this.mcCashIn.getChildByName<TextField>("tfLabel").text = Localizations.Instance.getString("cash_in_button");
	}

	public void StopCashIn(CEvent evt)
	{
		this.mcButtonCashInAnim.gotoAndStop("stop");
	}

	public void RemoveCashIn(CEvent evt)
	{
		this.mcButtonCashInAnim.gotoAndStop(1);
	}

	/// <summary>
	/// Plays the paytable button in only while cashinTimer is negative.
	/// </summary>
	public void ShowBtnPaytable()
	{
		if (this.cashinTimer < 0f)
		{
			this.btPaytable.gotoAndPlay(1);
			this.btPaytable.addFrameScript("stop", new MovieClipPlayer.FrameCallback(this.StopBtnPaytable));
		}
	}

	/// <summary>
	/// Holds at "stop" only if the slot machine is still active; otherwise the clip keeps playing.
	/// </summary>
	public void StopBtnPaytable(CEvent evt)
	{
		if (SlotMachineComponent.slotMachineActive)
		{
			this.btPaytable.gotoAndStop("stop");
		}
	}

	public void RemoveBtnPaytable(CEvent evt)
	{
		this.btPaytable.gotoAndStop(1);
	}

	/// <summary>
	/// Updates only on IngamePage and only while progress does not exceed the threshold. For
	/// example, progress 30 and threshold 120 show "30/120". The bar frame is progress over
	/// threshold, times 100, truncated to int.
	/// </summary>
	public void UpdateLevelBarHUD()
	{
		if (this.State == IngamePage)
		{
			PlayerProfile profile = this.gameplay.GetComponent<PlayerProfile>();
			if (profile.GetPlayerLevelProgress() <= profile.GetPlayerLevelThreshold())
			{
				this.tfXPlevel.text = profile.GetPlayerLevel().ToString();
				this.tfComplete.text = profile.GetPlayerLevelProgress().ToString() + "/" + profile.GetPlayerLevelThreshold().ToString();
				int frame = (int)(profile.GetPlayerLevelProgress() / profile.GetPlayerLevelThreshold() * 100f);
				this.mcIngameBar.gotoAndStop(frame);
			}
		}
	}

	/// <summary>
	/// Inserts the full-screen button into the ingame page at the index of the another-try button.
	/// That puts it just below that button in the display order, so it takes the touches everywhere
	/// else.
	/// </summary>
	public void ShowButtonChangeDiamond(bool value)
	{
		this.SetupButtonGlow(this.mcButtonAnotherTry, value);
		this.mcButtonAnotherTry.visible = value;
		if (value)
		{
			this.mcIngamePage.addChildAt(this.mcButtonAllScreen, this.mcIngamePage.getChildIndex(this.mcButtonAnotherTry));
		}
		else
		{
			this.mcIngamePage.removeChild(this.mcButtonAllScreen);
		}
		this.mcButtonAllScreen.visible = value;
	}

	/// <summary>
	/// Uses the same full-screen button, but on the stage instead of the ingame page.
	/// </summary>
	public void ShowAllScreenButton(bool value)
	{
		if (value)
		{
			this.stage.addChild(this.mcButtonAllScreen);
		}
		else
		{
			this.stage.removeChild(this.mcButtonAllScreen);
		}
		this.mcButtonAllScreen.visible = value;
	}

	public bool IsAllScreenButtonVisible()
	{
		return this.mcButtonAllScreen.visible;
	}

	/// <summary>
	/// Showing makes the clip visible and plays it from frame 1. Hiding sets the direction to -1
	/// and plays from frame 104 without clearing visibility.
	/// </summary>
	public void ShowAnotherTry(bool value)
	{
		if (value)
		{
			this.anotherTryDirection = 1;
			this.mcAnotherTry.gotoAndPlay(1);
			this.mcAnotherTry.visible = value;
			return;
		}
		this.anotherTryDirection = -1;
		this.mcAnotherTry.gotoAndPlay(104);
	}

	/// <summary>
	/// Returns every existing in-game and pause button to "up" when input ends, so none stays drawn
	/// as pressed. A null button is skipped.
	/// </summary>
	public void OnEndInputDown()
	{
		if (this.mcButtonAnotherTry != null)
		{
			this.mcButtonAnotherTry.gotoAndStop("up");
		}
		if (this.btHelpIngame != null)
		{
			this.btHelpIngame.gotoAndStop("up");
		}
		if (this.btStatsIngame != null)
		{
			this.btStatsIngame.gotoAndStop("up");
		}
		if (this.btSkillsIngame != null)
		{
			this.btSkillsIngame.gotoAndStop("up");
		}
		if (this.btMusicOnIngame != null)
		{
			this.btMusicOnIngame.gotoAndStop("up");
		}
		if (this.btMusicOffIngame != null)
		{
			this.btMusicOffIngame.gotoAndStop("up");
		}
		if (this.btSoundOn != null)
		{
			this.btSoundOn.gotoAndStop("up");
		}
		if (this.btHome != null)
		{
			this.btHome.gotoAndStop("up");
		}
		if (this.btSoundOff != null)
		{
			this.btSoundOff.gotoAndStop("up");
		}
		if (this.btOptionsIngame != null)
		{
			this.btOptionsIngame.gotoAndStop("up");
		}
		if (this.btIngameShop != null)
		{
			this.btIngameShop.gotoAndStop("up");
		}
		if (this.btPauseMusicOff != null)
		{
			this.btPauseMusicOff.gotoAndStop("up");
		}
		if (this.btPauseMusicOn != null)
		{
			this.btPauseMusicOn.gotoAndStop("up");
		}
		if (this.btPauseSoundOff != null)
		{
			this.btPauseSoundOff.gotoAndStop("up");
		}
		if (this.btPauseSoundOn != null)
		{
			this.btPauseSoundOn.gotoAndStop("up");
		}
	}

	/// <summary>
	/// Ending input up, left or right resets the buttons in the same way.
	/// </summary>
	public void OnEndInputUp()
	{
		this.OnEndInputDown();
	}

	public void OnEndInputLeft()
	{
		this.OnEndInputDown();
	}

	public void OnEndInputRight()
	{
		this.OnEndInputDown();
	}

	public void OnStartSwipeLeftRight()
	{
		// Swipes are only passed to the swiper in the HelpPage state. MoveSwipe itself is not
		// guarded by state.
		if (this.State == HelpPage)
		{
			this.swiper.StartSwipe();
		}
	}

	public void OnSwipeLeftRight(float deltaX)
	{
		this.swiper.MoveSwipe(deltaX);
	}

	public void OnEndSwipeLeftRight()
	{
		if (this.State == HelpPage)
		{
			this.swiper.EndSwipe();
		}
	}

	/// <summary>
	/// Reports only whether the tutorial is active.
	/// </summary>
	public bool isPopupOnScreen()
	{
		return this.gameplay.GetComponent<TutorialBehaviour>().isTutorialActive;
	}

	/// <summary>
	/// Stays true from a Start...CountAnimation call until the matching Update method resets its
	/// start value to -1.
	/// </summary>
	public bool isRechargingMoney()
	{
		return this.counterCoinsStart >= 0f || this.counterDiamondsStart >= 0f;
	}
}
