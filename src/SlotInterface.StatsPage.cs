/*
 * Runs the skills page of the slot interface. OnStatsEnter builds the page from SWF clips, lays
 * seven ability tabs into a ScrollerSWF, fills each one through GetAbilityIndex and UpdateShopTab,
 * and sizes the scroll-bar cursor. OnStatsExec then advances the scroller, the upgrade-bar
 * animation and the slider every frame, and OnStatsExit drops the scroller and removes the page.
 * The scroller field is also read by UpdateShopPrices, which refreshes buy buttons only on the
 * Shop state and otherwise updates an open NoCoins popup. GetHandPosition supplies tutorial hand
 * coordinates, and CheckForItemPurchased shows or hides the owned marker on buy buttons from
 * ability levels.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using System;
using System.Collections.Generic;
using DALTETEC.UI;
using DALTETEC.Norronor;
using System.Linq;

using PopupType = SlotInterface.PopupType;

public partial class SlotInterface : UIController, LoadDataInterface
{
	#region Tutorial
	/// <summary>
	/// Builds a screen point by adding each child clip's offset to its parent's position, since
	/// child x and y are parent-relative. Unknown ids return (-1, -1). The two skill-page cases
	/// read statsScrollingElements[0], so they only work after OnStatsEnter has filled that list.
	/// </summary>
	public Vector2 GetHandPosition(string popupType)
	{
		Vector2 pos = new Vector2(-1f, -1f);

		switch(popupType)
		{

		case "initPopup1":
			pos = new Vector2(mcIngameHeaders.x + mcCoinsBackground.x, mcIngameHeaders.y + mcCoinsBackground.y);
			break;

		case "initPopup2":
			pos = new Vector2(mcIngameHeaders.x + mcDiamondsBackground.x, mcIngameHeaders.y + mcDiamondsBackground.y);
			break;

		case "initPopup3":
			pos = new Vector2(mcIngameHeaders.x + mcIngameBar.x + mcIngameBar.width * 0.5f, mcIngameHeaders.y + mcIngameBar.y);
			break;

		case "popupTapHere":
			pos = new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.4f);
			break;

		case "popupFirstPrize":
			pos = new Vector2(btSkillsIngame.x, btSkillsIngame.y);
			break;

		case "popupFirstSkillPage1":
			pos = new Vector2(statsScrollingElements[0].width * 0.5f + statsScrollingElements[0].getChildByName<MovieClip>("mcAbility").x + 50f, statsScrollingElements[0].y + statsScrollingElements[0].getChildByName<MovieClip>("mcAbility").y);
			break;

		case "popupFirstSkillPage2":
			pos = new Vector2(statsScrollingElements[0].width * 0.5f + statsScrollingElements[0].getChildByName<MovieClip>("btUpgrade0").x, statsScrollingElements[0].y + statsScrollingElements[0].getChildByName<MovieClip>("btUpgrade0").y);
			break;

		case "popupMinigame":
			pos = new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.45f);
			break;

		case "popupFirstMonument":
			pos = new Vector2(btOptionsIngame.x, btOptionsIngame.y);
			break;

		case "popupSecondMonument":
			pos = new Vector2(mcMenuIngame.x + mcMenuIngameSprite.x + mcMenuIngameSprite.width * 0.5f, mcMenuIngame.y - 283.65f);
			break;

		case "popupSpecialPrizePage":
			// Puts the hand a hundred screen widths to the left, well off screen.
			pos = new Vector2(ScreenWidth * -100f, 0f);
			break;

		default:
			break;
		}

		return pos;
	}
	#endregion




	/// <summary>
	/// Writes one ability's labels, level, description and bar into a tab. oneAbilityUp is only
	/// ever set, never cleared, so across OnStatsEnter's loop it ends true if any ability has
	/// progress.
	/// </summary>
	protected void UpdateShopTab(MovieClip tab, PlayerAbilities.Abilities abilityIndex, int tabIndex, ref bool oneAbilityUp)
	{
		Ability ability = PlayerAbilities.Instance.GetAbilityById(abilityIndex);

		if(ability.GetProgress() > 0f)
		{
			oneAbilityUp = true;
		}

		tab.getChildByName<MovieClip>("btUpgrade" + tabIndex).getChildByName<TextField>("tfLabel1").text = Localizations.Instance.getString("skills_button_1");
		tab.getChildByName<MovieClip>("btUpgrade" + tabIndex).getChildByName<TextField>("tfLabel2").text = Localizations.Instance.getString("skills_button_2") + " " + ability.GetUpgradeCost();

		if(ability.GetLevelReached() == ability.GetMaxLevel())
		{
			tab.getChildByName<MovieClip>("mcTfLabelSkill").getChildByName<TextField>("tfLabel").visible = false;
		}

		// The text is still written at max level; only its visibility was turned off above.
		tab.getChildByName<MovieClip>("mcTfLabelSkill").getChildByName<TextField>("tfLabel").text = ability.GetProgress() + "/" + ability.GetMaxProgress();

		tab.getChildByName<TextField>("tfLevel").text = ability.GetLevelReached().ToString();
		tab.getChildByName<MovieClip>("mcTfDesc").getChildByName<TextField>("tfDesc").text = ability.GetDescription();

		// The button is hidden at level 10 itself, not at GetMaxLevel.
		if(ability.GetLevelReached() == 10)
		{
			tab.getChildByName<MovieClip>("btUpgrade" + tabIndex).visible = false;
		}
		else
		{
			tab.getChildByName<MovieClip>("btUpgrade" + tabIndex).visible = true;
		}

		// The percentage is truncated, then clamped to frames 1 to 99: 0% shows frame 1, 37.8%
		// shows frame 37, and 100% shows frame 99.
		int framePercent = Mathf.Clamp((int)ability.GetProgressPercentage(), 1, 99);
		tab.getChildByName<MovieClip>("mcShopBar").gotoAndStop(framePercent);
	}


	/// <summary>
	/// Maps a tab's position (0 to 6) to its ability; OnStatsEnter shows frame i + 1 of mcAbility
	/// for tab i, so this order and the art's frame order must match. Anything else gives NONE.
	/// </summary>
	protected PlayerAbilities.Abilities GetAbilityIndex(int tabIndex)
	{
		switch(tabIndex)
		{
			case 0:
				return PlayerAbilities.Abilities.WALLS_TIMER;

			case 1:
				return PlayerAbilities.Abilities.SLOT_PROBABILITY;

			case 2:
				return PlayerAbilities.Abilities.COINS_FOR_BONUS;

			case 3:
				return PlayerAbilities.Abilities.COINS_FOR_TRANSFORM;

			case 4:
				return PlayerAbilities.Abilities.COINS_FOR_PRIZES;

			case 5:
				return PlayerAbilities.Abilities.DOZER_SPEED;

			case 6:
				return PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL;

			default:
				return PlayerAbilities.Abilities.NONE;
		}
	}

	protected void UpdateSlider()
	{
		// The fraction runs from 0 at the top to 1 at the bottom, since Offset.y turns negative as
		// the list scrolls down. For example, with scrollMaxHeight 1500 and vTabDistance 210 the
		// divisor is 1017, so an offset of -508.5 gives 0.5 and puts the cursor halfway between
		// minSliderPos and maxSliderPos.
		float scrollFraction = (-scroller.Offset.y) / (scroller.scrollMaxHeight - vTabDistance * 2.3f);

		mcSliderCursor.y = minSliderPos + ((maxSliderPos - minSliderPos) * Mathf.Clamp(scrollFraction, 0f, 1f));

		// Overscroll past the top makes scrollFraction negative; the cursor's centre piece shrinks
		// by 3 scale units per unit of overscroll, down to a minimum of 0.3, and the cursor is
		// pinned to the top end.
		if(scrollFraction < 0f)
		{
			float scaleValue = initSliderScale + scrollFraction * 3f;
			mcSlideCenter.scaleY = Mathf.Clamp(scaleValue, 0.3f, 100f);
			mcSlideBottom.y = mcSlideCenter.y + mcSlideCenter.height * 0.5f;
			mcSlideTop.y = mcSlideCenter.y - mcSlideCenter.height * 0.5f;
			mcSliderCursor.y = minSliderPos - initSliderHeight * 0.5f + mcSlideCenter.height * 0.5f;
		}
		else if(scrollFraction > 1f)
		{
			// Overscroll past the bottom, mirroring the top case: with initSliderScale 5 and a
			// fraction of 1.1, the scale becomes 5 - 0.3 = 4.7, and the cursor is pinned so its
			// bottom edge stays at the bottom end.
			float scaleValue = initSliderScale + (1f - scrollFraction) * 3f;
			mcSlideCenter.scaleY = Mathf.Clamp(scaleValue, 0.3f, 100f);
			mcSlideBottom.y = mcSlideCenter.y + mcSlideCenter.height * 0.5f;
			mcSlideTop.y = mcSlideCenter.y - mcSlideCenter.height * 0.5f;
			mcSliderCursor.y = maxSliderPos + initSliderHeight * 0.5f - mcSlideCenter.height * 0.5f;
		}
	}

	/// <summary>
	/// Sets up the skills page on entry. The page clip and the tab clips are created once and kept,
	/// but every entry resets their positions, frames and texts.
	/// </summary>
	private void OnStatsEnter(UIController self, float time)
	{
		SlotLogger.Instance.LogPage("SKILLSPAGE");
		
		if(mcStatsPage == null)
		{
			mcStatsPage = new MovieClip("Flash/slotdozer.swf:mcStatsPageClass");
		}

		stage.addChild(mcStatsPage);
		// Moves the fps counter back above the page just added.
		stage.setChildIndex(mcFps, stage.numChildren);

		mcStats = mcStatsPage.getChildByName<MovieClip>("mcSkills");
		mcStatsHeader = mcStatsPage.getChildByName<MovieClip>("mcStatsHeader");
		SetupFooter(mcStatsPage.getChildByName<MovieClip>("mcShortcuts"));

		// The plus buttons live inside the coin and diamond backgrounds of the shared in-game
		// header.
		btPlusDiamonds = mcDiamondsBackground.getChildByName<MovieClip>("mcDiamBgAnim").getChildByName<MovieClip>("btPlusIngame");
		btPlusCoins = mcCoinsBackground.getChildByName<MovieClip>("mcDiamBgAnim").getChildByName<MovieClip>("btPlusIngame");
		SetupButton(btPlusDiamonds, "", false);
		SetupButton(btPlusCoins, "", false);

		
		btStatsBack = mcStatsPage.getChildByName<MovieClip>("btButtonBack");
		mcStatsPage.getChildByName<MovieClip>("mcBackgroundTrophies").visible = false;

		mcSkillsCategory = mcStatsHeader.getChildByName<MovieClip>("mcSkillsCategory");
		mcPrizesCategory = mcStatsHeader.getChildByName<MovieClip>("mcPrizesCategory");

		mcSkillsCategory.gotoAndStop("dn");
		SetupButton(mcPrizesCategory, "", false);

		localizationUtils.AddTranslationText(mcSkillsCategory.getChildByName<TextField>("tfUpgrades"), "{skills_upgrades}");
		localizationUtils.AddTranslationText(mcPrizesCategory.getChildByName<TextField>("tfPrizes"), "{trophies_title}");

		MovieClip mask = mcStatsHeader.getChildByName<MovieClip>("mcCapTop");
		mask.mouseEnabled = false;
		
		mask = mcStats.getChildByName<MovieClip>("mcCapBottom");
		mask.mouseEnabled = false;

		vInitTabPosition = 135f;
		vEndTabPosition = mcStats.y + 675f + 135f; //Magic Numbers... please YOLO!!
		vTabDistance = 210f;
		// The slider track is placed at a fixed height of 180 on screen, offset by the skills
		// clip's own y so it lands there in that clip's space.
		mcStats.getChildByName<MovieClip>("mcRightSideSlider").y = 180 - mcStats.y;

		initMinSliderPos = 180 - mcStats.y + 2; //Magic Numbers... please YOLO!!
		// The cursor can travel over 538 units of track before its own height is taken off below.
		initMaxSliderPos = initMinSliderPos + 538; //Magic Numbers... please YOLO!!

		// The visible scroll rect spans from vInitTabPosition to vEndTabPosition across the full
		// screen width.
		scroller = new ScrollerSWF(mcStats.getChildByName<MovieClip>("mcTabContainer"), "statsItems", new Rect(0, vInitTabPosition, ScreenWidth, vEndTabPosition - vInitTabPosition), vTabDistance, 180f);
		
		statsScrollingElements = new List<MovieClip>();
		int totalAbilities = 7; //MAGIC NUMBER
		bool oneAbilityUp = false;

		if(statsTabs == null)
		{
			statsTabs = new MovieClip[totalAbilities];
			
			for(int i = 0; i < totalAbilities; i++)
			{
				statsTabs[i] = new MovieClip("Flash/slotdozer.swf:mcStatsTabClass");
				MovieClip button = statsTabs[i].getChildByName<MovieClip>("btUpgrade");
				// Each upgrade button is renamed with its tab index, so UpdateShopTab and
				// GetHandPosition can look it up by that index.
				button.name = "btUpgrade" + i;
				SetupButton(button, "", false);
			}
		}

		for(int i = 0; i < totalAbilities; i++)
		{
			MovieClip tabItem = statsTabs[i];
			tabItem.addFrameScript(100, null);
			tabItem.x = 0;
			tabItem.y = vInitTabPosition + (i * vTabDistance);

			MovieClip upgradeButton = tabItem.getChildByName<MovieClip>("btUpgrade" + i);
			upgradeButton.gotoAndStop("up");
			MovieClip ability = tabItem.getChildByName<MovieClip>("mcAbility");
			ability.gotoAndStop(i + 1);
			
			PlayerAbilities.Abilities abilityIndex = GetAbilityIndex(i);
			
			UpdateShopTab(tabItem, abilityIndex, i, ref oneAbilityUp);
			tabItem.getChildByName<MovieClip>("mcShopBar").getChildByName<MovieClip>("mcSparklesBar").visible = false;
			
			statsScrollingElements.Add(tabItem);

			tabItem.getChildByName<MovieClip>("mcShopBar").getChildByName<MovieClip>("mcSparklesBar").visible = false;
			
			scroller.AddElement("tab" + i, tabItem);
		}

		scroller.tabContainer.x = ScreenWidth * 0.5f;
		// The tab container goes in at child index 3 of the page clip.
		mcStatsPage.addChildAt(scroller.tabContainer, 3);

		scroller.OffsetVelocity = Vector2.zero;
		minSliderPos = initMinSliderPos;
		maxSliderPos = initMaxSliderPos;
		mcSliderCursor = mcStats.getChildByName<MovieClip>("mcSliderCursor");

		mcSlideCenter = mcSliderCursor.getChildByName<MovieClip>("mcSliderCenter");
		mcSlideTop = mcSliderCursor.getChildByName<MovieClip>("mcSliderTop");
		mcSlideBottom = mcSliderCursor.getChildByName<MovieClip>("mcSliderBottom");

		// The cursor's centre piece is scaled by the share of content that is visible, with 12.5
		// as full scale: a visible area half the total height gives 6.25. The clamp keeps short
		// lists from exceeding full scale.
		initSliderScale = 12.5f * (scroller.ScrollArea.height / scroller.TotalArea.height);
		initSliderScale = Mathf.Clamp(initSliderScale, 0f, 12.5f);
		mcSlideCenter.scaleY = initSliderScale;
		initSliderHeight = mcSlideCenter.height;
		mcSlideTop.y = mcSlideCenter.y - mcSlideCenter.height * 0.5f;
		mcSlideBottom.y = mcSlideCenter.y + mcSlideCenter.height * 0.5f;
		// The travel range shrinks by half the cursor height at each end, so the cursor's centre
		// never leaves the track.
		minSliderPos += mcSlideCenter.height * 0.5f;
		maxSliderPos -= mcSlideCenter.height * 0.5f;
		mcSliderCursor.y = minSliderPos;

		SetupButton(btStatsBack, "", false);

		easeTarget = new Vector2(0f, 0f);
		InputManager.disableInputs = false;

		// The first skill tutorial popup is requested only when at least one ability has progress.
		if(oneAbilityUp)
		{
			gameplay.SendMessage("ShowTutorialPopup", "popupFirstSkillPage1");
		}
	}
	
	/// <summary>
	/// Per-frame update of the skills page while it is active.
	/// </summary>
	private void OnStatsExec(UIController self, float time)
	{

		UpdateInAppPopupsAndLogics(time);
		
		if(barToUpgrade != null)
		{
			// An upgrading bar advances 90 frames per second, and its sparkles clip is kept on the
			// same frame.
			nextFrame += TimeManager.Instance.MasterSource.DeltaTime * 90f;
			barToUpgrade.gotoAndStop((int)nextFrame);

			if(barToUpgrade != null)
			{
				barToUpgrade.getChildByName<MovieClip>("mcSparklesBar").gotoAndStop(barToUpgrade.currentFrame);
			}
		}

		UpdateFooter(mcFooterContainer);
		
		if(scroller.Active)
		{
			bool isSwiping = false;
			for(int i = 0; i < 4; i++)
			{
				// isSwiping ends up as the scroller's current dragging state.
				isSwiping = isSwiping || scroller.isDragging;
			}

			scroller.Update(TimeManager.Instance.MasterSource.DeltaTime, isSwiping);
		}

		// The slider is refreshed every frame, even when the scroller is inactive.
		UpdateSlider();

		UpdateCounterAnimation(tfStatsCoins);
		UpdateCounterDiamondAnimation(tfStatsDiamond);
	}
	
	private void OnStatsExit(UIController self, float time)
	{
		// The scroller is cleared on exit; UpdateShopPrices uses a null scroller to decide whether
		// to refresh the NoCoins popup instead.
		scroller = null;

		// Records this page as the previous page before removing it. Inputs stay disabled until an
		// enter handler turns them back on, as OnStatsEnter does.
		prevPage = StatsPage;
		stage.removeChild(mcStatsPage);
		InputManager.disableInputs = true;
	}

	public void StopRollingSlot(CEvent evt)
	{
		MovieClip target = evt.currentTarget as MovieClip;
		// Stops whichever clip raised the event on frame 29.
		target.gotoAndStop(29);
	}

	/// <summary>
	/// The diamond and coin shortcuts are required in the header, while the shop shortcut is
	/// optional and wired only if present.
	/// </summary>
	protected void SetupHeaderShortcuts(MovieClip header)
	{
		mcShortcutDiamond = header.getChildByName<MovieClip>("mcShortcutDiamond");
		SetupButton(mcShortcutDiamond, "", false);

		mcShortcutCoin = header.getChildByName<MovieClip>("mcShortcutCoin");
		SetupButton(mcShortcutCoin, "", false);

		mcShortcutShop = header.getChildByName<MovieClip>("mcShortcutShop");

		if(mcShortcutShop != null)
			SetupButton(mcShortcutShop, "", false);
	}

	public bool PricesReceived
	{
		get
		{
			// Massive test builds count as having prices without waiting for them.
			return MCUtilsBindings.isMassiveTestBuild() || pricesReceived;
		}
	}

	public void UpdateShopPrices()
	{
		// The flag is set before the refresh, so PricesReceived is true even when no page or popup
		// is showing.
		pricesReceived = true;
		// Only the shop page's scroller holds buy buttons; the skills page has its own.
		if(scroller != null && State == (int)Pages.Shop)
		{
			List<Shop.ShopItem> items;

			// Any shopType other than "shop" or "coins" falls through to the diamond items.
			if(shopType == "shop")
			{
				items = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Shop);
			}
			else if(shopType == "coins")
			{
				items = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Money);
			}
			else //diamonds
			{
				items = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Diamonds);
			}

			for(int i = 0; i < scroller.GetElementsNumber(); i++)
			{
				MovieClip tab = scroller.GetElementByName("tab" + i);

				// Shop tabs hold one button per item, while coin and diamond tabs hold two. Tab i
				// uses items 2i and 2i+1, so tab 1 drives btBuy_coins_2 and btBuy_coins_3. A cost
				// of "-1" is shown as an empty label.
				if(shopType == "shop")
				{
					MovieClip button = tab.getChildByName<MovieClip>("btBuy_" + shopType + "_" + i);
					UpdateButton(button, items[i].cost, false);
				}
				else
				{
					MovieClip button = tab.getChildByName<MovieClip>("btBuy_" + shopType + "_" + i * 2);
					string cost = items[i * 2].cost;
					UpdateButton(button, cost == "-1" ? string.Empty : cost, false);

					button = tab.getChildByName<MovieClip>("btBuy_" + shopType + "_" + (i * 2 + 1));
					cost = items[i * 2 + 1].cost;
					UpdateButton(button, cost == "-1" ? string.Empty : cost, false);
				}
			}
		}
		else
		{
			if(currentPopup != null && currentPopup.type == PopupType.NoCoins)
			{
				(currentPopup as PopupManyButtons).UpdateItemCosts();
			}
		}
	}

	/// <summary>
	/// Shows the owned marker on a buy button whose item has already been bought, and unwires that
	/// button. Buttons without an mcOwned child are left untouched.
	/// </summary>
	protected void CheckForItemPurchased(MovieClip btBuy)
	{
		if(btBuy.getChildByName<MovieClip>("mcOwned") == null)
			return;

		// Inside an open NoCoins popup the marker starts hidden, but the shop-button cases below
		// can still turn it back on.
		if(btBuy.name.StartsWith("btBuy") && currentPopup != null && currentPopup.type == PopupType.NoCoins)
		{
			btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
		}

		// Coin and diamond packs never show as owned.
		if(btBuy.name.Contains("_coins_"))
		{
			btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
		}
		else if(btBuy.name.Contains("_diamonds_"))
		{
			btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
		}
		else
		{
			switch(btBuy.name)
			{
				// Shop items 0 to 2 count as owned once their ability is above level 1. Unwiring
				// the button through UnSetupButton stops a second purchase from the shop tab.
				case "btBuy_shop_0":
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.DOUBLE_XP) > 1)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;

				case "btBuy_shop_2":
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.DOUBLE_PRIZES) > 1)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;

				case "btBuy_shop_1":
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.DOUBLE_SLOT_WIN) > 1)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;

				case "btBuy_shop_3":
					// Items 3, 4 and 5 are successive tiers of MAX_PLAYER_COINS, owned once that
					// ability is above levels 1, 2 and 3.
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.MAX_PLAYER_COINS) > 1)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;

				case "btBuy_shop_4":
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.MAX_PLAYER_COINS) > 2)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;

				case "btBuy_shop_5":
					if(PlayerAbilities.Instance.GetAbilityLevel(PlayerAbilities.Abilities.MAX_PLAYER_COINS) > 3)
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = true;
						UnSetupButton(btBuy);
					}
					else
					{
						btBuy.getChildByName<MovieClip>("mcOwned").visible = false;
					}
					break;
			}
		}
	}
}
