/*
 * Builds and runs three pages of the slot interface: the shop (boosts, coins or diamonds), the
 * options panel and the swipeable help pages. Each page has Enter, Exec and Exit callbacks. Enter
 * adds the page's movie clip to the stage and wires its buttons. Exec runs each frame while the
 * page is open. Exit removes the clip and clears the per-visit scroller or swiper. The shop fills
 * pooled tab clips from Shop.Instance items and hands them to a ScrollerSWF; the hit-test and
 * reset helpers later find those tabs again by the "tab"+index and "btBuy_" names set here.
 * GoToShopPage, GoToSkillPage and GoToSpecialPrizesPage change State after saving the page to
 * return to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;
using DALTETEC.UI;
using DALTETEC.Norronor;

public partial class SlotInterface : UIController
{
	#region Page_Shop

	void OnShopEnter (UIController self, float time)
	{
		
		SlotLogger.Instance.LogPage("SHOPPAGE");

		// The key defaults to 1, so the alert shows on the first shop visit only; it is then saved
		// as 0.
		if( EncryptedPlayerPrefs.GetInt("showRemoveAds", 1) == 1 )
		{
			AlertViewBindings.AlertBox(string.Empty, "Any purchase will remove ads!", "OK");
			EncryptedPlayerPrefs.SetInt("showRemoveAds", 0);
			EncryptedPlayerPrefs.Save();
		}
		
		// The page clip is created once and reused on later visits, but its child references below
		// are fetched again on every entry.
		if (mcShopPage == null)
		{
			mcShopPage = new MovieClip("Flash/slotdozer.swf:mcShopPageClass");


		}

		stage.addChild(mcShopPage);
		// Moving mcFps to the last index keeps it drawn above the page that was just added.
		stage.setChildIndex(mcFps, stage.numChildren);
		
		mcShop 		   = mcShopPage.getChildByName<MovieClip>("mcShop");
		btPlayShop     = mcShopPage.getChildByName<MovieClip>("btButtonBack");

		mcBuyExtras    = mcShopPage.getChildByName<MovieClip>("mcShopHeader").getChildByName<MovieClip>("mcBuyExtras");
		mcBuyCoins     = mcShopPage.getChildByName<MovieClip>("mcShopHeader").getChildByName<MovieClip>("mcBuyCoins");
		mcBuyDiamonds  = mcShopPage.getChildByName<MovieClip>("mcShopHeader").getChildByName<MovieClip>("mcBuyDiamonds");

		SetupFooter(mcShopPage.getChildByName<MovieClip>("mcShortcuts"));
		
		MovieClip shopCaps = mcShopPage.getChildByName<MovieClip>("mcShopHeader").getChildByName<MovieClip>("mcCapTop");
		shopCaps.mouseEnabled = false;
		
		shopCaps = mcShop.getChildByName<MovieClip>("mcCapBottom");
		shopCaps.mouseEnabled = false;

		vInitTabPosition = 135f;
		// Only the shop type uses the fixed 240 spacing; the other types get a spacing recomputed
		// from screen height further down.
		vEndTabPosition = mcShop.y + 675f + vInitTabPosition;

		if (shopType != "shop")
		{
			vTabDistance = 215f;
		}
		else
		{
			vTabDistance = 240f;
		}

		MovieClip rightSideSlider = mcShop.getChildByName<MovieClip>("mcRightSideSlider");
		rightSideSlider.y = 180f - mcShop.y;
		// The slider track starts 3 units below the right-side slider and is 538 units long; both
		// are measured in mcShop's coordinates, so mcShop.y is subtracted.
		initMinSliderPos = 180f - mcShop.y + 3f;
		initMaxSliderPos = initMinSliderPos + 538f;
		
		List<Shop.ShopItem> shopList;
		float vShopHeight;
		
		if (shopType == "shop")
		{
			btPlayShop.visible = true;
			shopList = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Shop);
			
			UnSetupButton(mcBuyExtras);
			mcBuyExtras.gotoAndStop("dn");
			
			SetupButton(mcBuyDiamonds, string.Empty, false);
			SetupButton(mcBuyCoins, string.Empty, false);
			
			// Boost items stack one per row at 155 units each.
			vShopHeight = shopList.Count * 155;
		}
		else if (shopType == "coins")
		{
			btPlayShop.visible = true;
			shopList = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Money);
			
			UnSetupButton(mcBuyCoins);
			mcBuyCoins.gotoAndStop("dn");
			
			SetupButton(mcBuyDiamonds, string.Empty, false);
			SetupButton(mcBuyExtras, string.Empty, false);
			
			// Coins and diamonds show two items per row at 260 units. The integer division drops
			// the count of a lone last item, so 5 items give 2 * 260 = 520.
			vShopHeight = (shopList.Count / 2) * 260;
		}
		else
		{
			btPlayShop.visible = true;
			shopList = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Diamonds);
			
			UnSetupButton(mcBuyDiamonds);
			mcBuyDiamonds.gotoAndStop("dn");
			
			SetupButton(mcBuyExtras, string.Empty, false);
			SetupButton(mcBuyCoins, string.Empty, false);
			
			vShopHeight = (shopList.Count / 2) * 260;
		}
		
		// This replaces the earlier end value, so the scroll area runs from vInitTabPosition to
		// mcShop.y plus the content height.
		vEndTabPosition = mcShop.y + vShopHeight;
		
		scroller = new ScrollerSWF(mcShop.getChildByName<MovieClip>("mcTabContainer"),
									"shopItems_" + shopType, 
									new Rect(0f, vInitTabPosition, ScreenWidth, vEndTabPosition - vInitTabPosition),
									vTabDistance,
									100f);
		
		// Only the boost list scrolls; the coin and diamond grids are laid out statically.
		scroller.Active = shopType == "shop";
		
		localizationUtils.AddTranslationText(mcBuyCoins.getChildByName<TextField>("tfCoins"), "{shop_coins}");
		localizationUtils.AddTranslationText(mcBuyDiamonds.getChildByName<TextField>("tfDiamonds"), "{shop_diamonds}");
		localizationUtils.AddTranslationText(mcBuyExtras.getChildByName<TextField>("tfBoosts"), "{shop_boosts}");
		
		// The two-slot tab pool is built once and sized to hold the largest of the first three
		// categories, so any shop type fits.
		if (shopTabs == null)
		{
			int maxCap = 0;
			for (int s = 0; s < 3; s++)
			{
				maxCap = Mathf.Max(maxCap, Shop.Instance.GetShopItemsByCategory((Shop.ShopCategory) s).Count);
			}
			// This rounds half the count up, so 7 items need 4 two-item tabs.
			maxCap = (maxCap + 1) >> 1;
			
			shopTabs = new MovieClip[maxCap];
			
			for (int s = 0; s < maxCap; s++)
			{
				shopTabs[s] = new MovieClip("Flash/slotdozer.swf:mcShopTabClass");
				shopTabs[s].userData = new MovieClip[] {shopTabs[s].getChildByName<MovieClip>("btBuy"), shopTabs[s].getChildByName<MovieClip>("btBuy2") };
			}
		}
		
		// This runs after the scroller was built, so the scroller keeps the earlier spacing value
		// while the tab y positions below use the recomputed one.
		if (shopType != "shop" )
		{
			float vStartPosition = mcShopPage.getChildByName<MovieClip>("mcShopHeader").y + ScreenHeight / 100 * 6f;
			float vEndPosition = mcShopPage.getChildByName<MovieClip>("mcShortcuts").y - ScreenHeight / 100 * 11f;
			
			vInitTabPosition = vStartPosition;
			// Tabs share the space between 6% of screen height below the header and 11% above the
			// shortcuts, split in three, with a floor of 210. With a header at 100, shortcuts at
			// 900 and a height of 1000, that gives (790 - 160) / 3 = 210.
			vTabDistance = Mathf.Max( (vEndPosition - vStartPosition) / 3 , 210);

			Debug.Log(vTabDistance);
		}
		
		// The boost tab pool has one tab per item in the Shop category and is created once, so
		// shopBoostTabs[u] below is valid for every u of that list.
		if (shopBoostTabs == null)
		{
			int boostCount = 0;
			int tabIndex = 0;
			
			boostCount = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Shop).Count;
				
			shopBoostTabs = new MovieClip[boostCount];
				
			for (tabIndex = 0; tabIndex < shopBoostTabs.Length; tabIndex++)
			{
				shopBoostTabs[tabIndex] = new MovieClip("Flash/slotdozer.swf:mcShopBoostClass");
				shopBoostTabs[tabIndex].userData = new MovieClip[] {shopBoostTabs[tabIndex].getChildByName<MovieClip>("btBuy") };
			}
		}


		int upCounter = 0;
		MovieClip tabSprite = null;
		MovieClip[] buttonDn = null;
		
		bool isBoost = false;
        bool isClear = false;

		for (int u = 0; u < shopList.Count; u++)
		{

			// isClear is reset for each item, so in the paired layout a tab is added to the
			// scroller only on its first (even) item. An odd item reuses tabSprite and buttonDn
			// left from the previous iteration.
			isClear = false;
			if (shopType == "shop")
			{
				isBoost = true;
				isClear = true;

				tabSprite 				= shopBoostTabs[u];
				tabSprite.x 			= 0;
				// Boost tabs are one per item, placed at vInitTabPosition + u * vTabDistance.
				tabSprite.y				= vInitTabPosition + u * vTabDistance;
				
				tabSprite.name 			= shopList[u].id;
					
					
				buttonDn = (MovieClip[])tabSprite.userData;
				buttonDn[0].visible 			= true;
					
				UnSetupButton(buttonDn[0]);
			}
			else if (u%2==0)
			{
				isBoost = false;
				isClear = true;

				// upCounter counts tabs used so far. Items 0 and 1 go to tab 0, and items 2 and 3
				// go to tab 1.
				upCounter++;
				tabSprite 				= shopTabs[upCounter-1];
				tabSprite.x 			= 0;
				tabSprite.y				= vInitTabPosition + (upCounter - 1) * vTabDistance;
				
				// The tab is named after its first item, the one at u.
				tabSprite.name 			= shopList[u].id;
				
				buttonDn = (MovieClip[])tabSprite.userData;
				
				buttonDn[0].visible 	= true;
				buttonDn[1].visible 	= true;
				
				UnSetupButton(buttonDn[0]);
				UnSetupButton(buttonDn[1]);
				
				// This happens once for the whole object, on the first paired tab filled. It swaps
				// that tab's two button entries, so item 0 fills the btBuy2 clip and item 1 fills
				// btBuy.
				if (!swapOnce) 
				{
					swapOnce = true;
					
					MovieClip saveSprite = buttonDn[0];
					buttonDn[0] = buttonDn[1];
					buttonDn[1] = saveSprite;
				}
			}
			
			MovieClip slotSprite 	= null;
			MovieClip cdSprite		= null;
			if (isBoost)
			{

				slotSprite = buttonDn[0];

                if ( slotSprite.getChildByName<MovieClip>("mcOwned") != null )
                {
				    slotSprite.getChildByName<MovieClip>("mcOwned").visible = false;
                }
				cdSprite = slotSprite.getChildByName<MovieClip>("mcCoinDiamond");
			} 
			else
			{
				// The even item takes slot 0 and the odd item takes slot 1 of the current tab's
				// buttons.
				slotSprite =  buttonDn[u%2];

                if (slotSprite.getChildByName<MovieClip>("mcOwned") != null)
                {
                    slotSprite.getChildByName<MovieClip>("mcOwned").visible = false;
                }
				cdSprite = slotSprite.getChildByName<MovieClip>("mcCoinDiamond");
			}
			
			
			// The buy button carries its ShopItem in userData, and it is then renamed with the
			// item's index.
			slotSprite.userData = shopList[u];
			
			if (shopType == "shop")
			{
				// The first three boost items show icon frames 1 to 3. Every later item shares
				// frame 4, which displays the item name in tfCoinNumber.
				int iconFrame 			= Mathf.Min(u + 1, 4);
				cdSprite.gotoAndStop(iconFrame);
				
				if (iconFrame == 4)
				{
					TextField coinNumber = cdSprite.getChildByName<TextField>("tfCoinNumber");
					
					if (coinNumber != null)
					{
						coinNumber.text = shopList[u].name;
					}
				}
			}
			else if (shopType == "coins")
			{
				// Coins use frame 3 and diamonds use frame 1 of the coin/diamond icon; the inner
				// clip then shows frame u + 1, one per item.
				cdSprite.gotoAndStop(3);
            	((cdSprite.getChildAt(0) as MovieClip)).gotoAndStop(u + 1);
			}
			else if (shopType == "diamonds")
			{
				cdSprite.gotoAndStop(1);

            	((cdSprite.getChildAt(0) as MovieClip)).gotoAndStop(u + 1);
			}

			TextField shopDescription = slotSprite.getChildByName<TextField>("tfItemDescription");
			shopDescription.text = shopList[u].description;
			
			// The name follows the pattern "btBuy_<type>_<item index>". DisableButtonPressed and
			// CheckPreviousButtonPressed rebuild this name to find the button again.
			slotSprite.name = "btBuy_" + shopType + "_" + u;

			string shopCost = shopList[u].cost;
			
			// A cost of "-1" means no price. The first coins item then gets a blank label with
			// false as the third argument; other unpriced items get "---" and pass false only in a
			// massive test build.
			if (shopCost != "-1")
			{
				SetupButton (slotSprite, shopList[u].cost);
            }
            else
			{
				if (shopType == "coins" && u == 0)
				{
					SetupButton(slotSprite, " ", false);
				}
				else
				{
					SetupButton(slotSprite, "---", MCUtilsBindings.isMassiveTestBuild() ? false : true );
				}
			}
			
			CheckForItemPurchased(slotSprite);
			
			if (isBoost)
			{
				scroller.AddElement("tab"+u, tabSprite);
			}
            else if (isClear)
			{
				scroller.AddElement("tab" + (upCounter-1), tabSprite);
			}
		}
		
		// The tab container is centred horizontally and inserted at child index 2 of the page, so
		// clips above that index draw over it.
		scroller.tabContainer.x = ScreenWidth * (0.5f);
		mcShopPage.addChildAt(scroller.tabContainer, 2); 

		scroller.OffsetVelocity = Vector2.zero;
		
		minSliderPos = initMinSliderPos;
		maxSliderPos = initMaxSliderPos;
		
		mcSliderCursor 		= mcShop.getChildByName<MovieClip>("mcSliderCursor");
		mcSlideCenter 		= mcSliderCursor.getChildByName<MovieClip>("mcSliderCenter");
		mcSlideTop 			= mcSliderCursor.getChildByName<MovieClip>("mcSliderTop");
		mcSlideBottom 		= mcSliderCursor.getChildByName<MovieClip>("mcSliderBottom");
		// The slider's centre scale is 13.5 times the visible fraction of the list, clamped to 0
		// to 13.5. A 500-high scroll area over 1000 of content gives 6.75.
		initSliderScale = 13.5f * (scroller.ScrollArea.height / scroller.TotalArea.height);
		initSliderScale = Mathf.Clamp(initSliderScale, 0f, 13.5f);
		mcSlideCenter.scaleY = initSliderScale;
		initSliderHeight 	= mcSlideCenter.height;
		
		mcSlideTop.y 		= mcSlideCenter.y - (mcSlideCenter.height * (0.5f));
		mcSlideBottom.y 	= mcSlideCenter.y + (mcSlideCenter.height * (0.5f));
		
		// The cursor limits are pulled in by half its height, so the whole cursor stays inside the
		// 538-unit track.
		minSliderPos 		+= mcSlideCenter.height * (0.5f);
		maxSliderPos 		-= mcSlideCenter.height * (0.5f);
		
		mcSliderCursor.y 	= minSliderPos;
		
		mcSliderCursor.visible = scroller.Active;
		rightSideSlider.visible = scroller.Active;
		
		SetupButton (btPlayShop);
		InputManager.disableInputs = false;
		
		// Unity's SendMessage calls ResetScroller on the components of the gameplay object.
		gameplay.SendMessage("ResetScroller");

        shopFirstFrame = true;
	}
	
	void OnShopExec (UIController self, float time)
	{
		UpdateInAppPopupsAndLogics(time);

        // On the first Exec frame after Enter, the active header tab is put on its "dn" frame
        // again.
        if (shopFirstFrame)
        {
            if (shopType == "shop")
            {
                mcBuyExtras.gotoAndStop("dn");
            }
            else if (shopType == "coins")
            {
                mcBuyCoins.gotoAndStop("dn");
            }
            else
            {
                mcBuyDiamonds.gotoAndStop("dn");
            }
			shopFirstFrame          = false;
        }
				
		UpdateFooter(mcFooterContainer);

		// The scroller and slider only update for the boost list, since Enter activates the
		// scroller only for that type.
		if (scroller.Active)
		{
			bool isDragging = false;
			for (int u = 0; u < 4; u++)
			{
				isDragging = isDragging || scroller.isDragging;
			}
			
			scroller.Update(TimeManager.Instance.MasterSource.DeltaTime, isDragging);
			UpdateSlider();
		}
		
		UpdateCounterAnimation(tfStatsCoins);
		UpdateCounterDiamondAnimation(tfStatsDiamond);
	}
	
	void OnShopExit (UIController self, float time)
	{
		// The container is detached and the scroller dropped, so the next Enter builds a new
		// scroller for whichever shop type is then chosen.
		mcShopPage.removeChild(scroller.tabContainer); 
		scroller = null;
		
		// A caller can clear updatePrevPage to keep prevPage unchanged for one exit; the flag is
		// set back to true right after.
		if (updatePrevPage)
		{
			prevPage = (int)Pages.Shop;
		}
		
		updatePrevPage = true;
		
		stage.removeChild(mcShopPage);
		
		// Inputs stay off between pages until the next page's Enter turns them back on.
		InputManager.disableInputs = true;
	}

	
	public bool ShopButtonPressed (Vector2 position)
	{
		bool buttonPressed = false;
		
		int u, j;
		
		// Tabs are looked up by the names "tab0", "tab1" and so on up to the container's child
		// count. The check only acts while State is the Upgrade page.
		for (u = 0, j = 0; u < scroller.tabContainer.numChildren; u++)
		{
            MovieClip tabSprite;
            if (this.State == (int)Pages.Upgrade)
            {
                tabSprite = scroller.GetElementByName("tab" + u.ToString());

                MovieClip upgradeButton = tabSprite.getChildByName<MovieClip>("btUpgrade" + u);

                // Button x and y are centre points, so half the size is subtracted to get the
                // top-left corner. The container's y is added so the scrolled position is used.
                float px = tabSprite.x + upgradeButton.x - upgradeButton.width * 0.5f;
                float py = tabSprite.y + upgradeButton.y - upgradeButton.height * 0.5f + scroller.tabContainer.y;

                bool isUpgradeActive = (upgradeButton.visible && CheckPositionInsideArea(position, new Rect(px, py, upgradeButton.width, upgradeButton.height)));
                if (isUpgradeActive)
                {
                    buttonPressed = true;
                    break;
                }
            }

			j++;
		}
		
		return buttonPressed;
	}
	
	public void DisableButtonPressed (Vector2 position)
	{
		int u, j;
		
		// In the shop branch, j tracks the item index. A paired tab advances j twice, so tab 1
		// checks items 2 and 3; for the boost type, j stays equal to u.
		for (u = 0, j = 0; u < scroller.tabContainer.numChildren; u++)
		{
            MovieClip tabSprite;
            if (this.State == (int)Pages.Upgrade)
            {
                tabSprite = scroller.GetElementByName("tab" + u.ToString());

                MovieClip upgradeButton = tabSprite.getChildByName<MovieClip>("btUpgrade" + u);

                if (upgradeButton.visible)
                {
                    upgradeButton.gotoAndStop("up");
                    currentButtonPressed = string.Empty;
                }
            }
            else
            {
                tabSprite = scroller.GetElementByName("tab" + u.ToString());
                MovieClip buttonUp = tabSprite.getChildByName<MovieClip>("btBuy_" + shopType + "_" + j);
                if (buttonUp.visible)
                {
                    buttonUp.gotoAndStop("up");
                    CheckForItemPurchased(buttonUp);
                    currentButtonPressed = string.Empty;
                }

                if (shopType != "shop")
                {
                    j++;
                    MovieClip buttonUp2 = tabSprite.getChildByName<MovieClip>("btBuy_" + shopType + "_" + j);
                    // The null check covers the last tab of an odd-length list, which has no
                    // second item named for it.
                    if (buttonUp2 != null && buttonUp2.visible)
                    {
                        buttonUp2.gotoAndStop("up");
                        CheckForItemPurchased(buttonUp2);
                        currentButtonPressed = string.Empty;
                    }
                }
            }

			j++;
		}
	}

	public bool CheckPositionInsideArea(Vector2 position, Rect area)
	{
		// Edges count as inside, because both comparisons are inclusive.
		return (position.x >= area.x && position.y >= area.y && position.x <= (area.x + area.width) && position.y <= (area.y + area.height));
	}
	
	public void CheckPreviousButtonPressed()
	{
		// The first pass finds the highest tab index whose Spins or Max_Cap item button is hidden.
		// The second pass then hides the buttons of the same item types at lower indices. The
		// names use u for both tab and item, which matches the one-item-per-tab boost layout.
		int previousTab = -1;
		
		for (int u = 0; u < scroller.tabContainer.numChildren; u++)
		{
			Shop.ShopItem shopItem = Shop.Instance.GetShopItemById(scroller.GetElementByName("tab" + u).name);
			
			if (shopItem.type == Shop.ShopType.Spins || shopItem.type == Shop.ShopType.Max_Cap_1 || shopItem.type == Shop.ShopType.Max_Cap_2)
			{
				MovieClip purchaseButton = scroller.GetElementByName("tab" + u).getChildByName<MovieClip>("btBuy_"+shopType+"_" + u);
				if (!purchaseButton.visible)
				{
					previousTab = u;
				}
			}
		}
		
		if (previousTab != -1)
		{
			for (int u = 0; u < scroller.tabContainer.numChildren; u++)
			{
				Shop.ShopItem shopItem = Shop.Instance.GetShopItemById(scroller.GetElementByName("tab" + u).name);
				
				if (shopItem.type == Shop.ShopType.Spins || shopItem.type == Shop.ShopType.Max_Cap_1 || shopItem.type == Shop.ShopType.Max_Cap_2)
				{
					if (u < previousTab)
					{
						DisableShopButton(scroller.GetElementByName("tab" + u).getChildByName<MovieClip>("btBuy_"+shopType+"_"+ u));
					}
				}
			}
		}
	}
	
	public void GoToShopPage(string type, bool fromShortcut = false, bool forceShopPage = false)
	{
		// While the slot machine is active, the shop only opens when forceShopPage is set. A
		// request for the shop type already open does nothing.
		if (SlotMachineComponent.slotMachineActive && !forceShopPage)
		{
			return;
		}
		
		if (State == (int)Pages.Shop && type == shopType)
		{
			return;
		}
		
		// shopPrevPage is only recorded when arriving from another page, so switching between shop
		// types keeps the original return page.
		if (State != (int)Pages.Shop)
		{
			shopPrevPage = State;
		}

		shopType 	= type;
		State 		= (int)Pages.Shop;
	}
	
	public void GoToSkillPage()
	{
		skillPrevPage = State;
		State = (int)Pages.Upgrade;
	}
	
	public void GoToSpecialPrizesPage()
	{
		buildingPrevPage = State;
		State = (int)Pages.SpecialPrizes;
	}
	
	public void DisableShopButton(MovieClip button)
	{
		button.visible = false;
	}


	#endregion

	#region Page_Options

	void OnPauseEnter (UIController self, float time)
	{
		SlotLogger.Instance.LogPage("OPTIONSPAGE");
		// Setup panel elements
		if (mcPanelPage == null)
		{
			mcPanelPage = new MovieClip("Flash/slotdozer.swf:mcPanelPageClass");


		}

		stage.addChild(mcPanelPage);
		stage.setChildIndex(mcFps, stage.numChildren);

		mcOptions 				 = mcPanelPage.getChildByName<MovieClip>("mcOptions");
		mcFloatBg 				 = mcPanelPage.getChildByName<MovieClip>("mcFloatBg");

		MovieClip mcHeader 		 = mcPanelPage.getChildByName<MovieClip>("mcHeader");

		btInfo 					 = mcOptions.getChildByName<MovieClip>("btInfo");
		btPauseSoundOn 		 	 = mcOptions.getChildByName<MovieClip>("btPauseSoundOn");
		btPauseSoundOff 		 = mcOptions.getChildByName<MovieClip>("btPauseSoundOff");
		btPauseMusicOn 		 	 = mcOptions.getChildByName<MovieClip>("btMusicOn");
		btPauseMusicOff 		 = mcOptions.getChildByName<MovieClip>("btMusicOff");
		btCredits 				 = mcOptions.getChildByName<MovieClip>("btCredits");
		btPauseHelp 			 = mcOptions.getChildByName<MovieClip>("btHelp");
		btPauseBack 			 = mcPanelPage.getChildByName<MovieClip>("mcButtonBack");


        mcButtonRestorePurchases = mcPanelPage.getChildByName<MovieClip>("mcButtonRestorePurchases");


        mcHeader.getChildByName<TextField> ("tfLabel").text = Localizations.Instance.getString("opt_title");


		SetupButton(btInfo);
		SetupButton(btPauseSoundOn);
		SetupButton(btPauseSoundOff);
		SetupButton(btPauseMusicOn);
		SetupButton(btPauseMusicOff);
		SetupButton(btCredits, Localizations.Instance.getString("opt_credits"));
		SetupButton(btPauseHelp, Localizations.Instance.getString("opt_help"));
		SetupButton(btPauseBack);

        SetupButton(mcButtonRestorePurchases);

        mcButtonRestorePurchases.getChildByName<MovieClip>("mcTfLabel").getChildByName<TextField>("tfLabel").text = Localizations.Instance.getString("opt_restore");

		// Sound buttons sit at x -166 and music buttons at x 25. Each on/off pair shares one
		// position, and only one of the pair is visible.
		btPauseSoundOn.x 	 	 = -166;
		btPauseSoundOff.x 	 	 = -166;
		btPauseMusicOn.x 	 	 = 25;
		btPauseMusicOff.x 	 	 = 25;

		btInfo.visible 		 	= false;

        // The info and restore-purchases buttons are wired up but hidden.
        mcButtonRestorePurchases.visible = false;

		// The button shown tells the state: while sound is muted, the "off" button is visible.
		if (!SlotDozerSoundManager.Instance.isSoundsActive())
		{
			btPauseSoundOn.visible 		= false;
			btPauseSoundOff.visible 	= true;
		}
		else
		{
			btPauseSoundOn.visible 	= true;
			btPauseSoundOff.visible = false;
		}
		
		if (!SlotDozerSoundManager.Instance.isMusicActive())
		{
			btPauseMusicOn.visible 	= false;
			btPauseMusicOff.visible = true;
		}
		else
		{
			btPauseMusicOn.visible 	= true;
			btPauseMusicOff.visible = false;
		}
	}
	
	void OnPauseExec (UIController self, float time)
	{
		UpdateInAppPopupsAndLogics(time);
	}
	
	void OnPauseExit (UIController self, float time)
	{
		// Unlike the shop exit, this always records Options as the previous page.
		prevPage = (int)Pages.Options;
		
		stage.removeChild(mcPanelPage);
	}

	
	#endregion
	
	#region Page_Help


	
	void InitHelpPageTexts(MovieClip page, int index)
	{
		// Localization keys are 1-based, so index 0 reads "help_title_1" and "help_text_1_1" to
		// "help_text_1_8".
		int pageNumber = index + 1;
		
		page.getChildByName<TextField>("tfTitle" + pageNumber).text = Localizations.Instance.getString("help_title_" + pageNumber);
		for (int ip = 1; ip <= 8; ip++)
		{
			TextField textField = page.getChildByName<TextField>("tfText" + ip);
			// Each page layout may have fewer than eight text fields, so missing ones are skipped.
			if (textField != null)
			{
				textField.text = Localizations.Instance.getString("help_text_" + pageNumber + "_" + ip);
			}
		}
		
		// Only the fifth page has the postscript clip, filled from key "help_text_5_3".
		if (pageNumber == 5)
		{
			page.getChildByName<MovieClip>("mcPostScriptumText").getChildByName<TextField>("tfText").text = Localizations.Instance.getString("help_text_5_3");
		}
	}
	
	void OnHelpEnter (UIController self, float time)
	{
		SlotLogger.Instance.LogPage("HELPPAGE");
		if( mcHelpPage == null )
		{
			mcHelpPage = new MovieClip("Flash/slotdozer.swf:mcHelpPageClass");


		}

		stage.addChild( mcHelpPage );
		stage.setChildIndex(mcFps, stage.numChildren);
		
		
		btHelpBack = mcHelpPage.getChildByName<MovieClip>("btButtonBack");
		SetupButton(btHelpBack);
		
		mcPageChecks = mcHelpPage.getChildByName<MovieClip>("mcPageChecks");
		mcPageChecks.gotoAndStop(1);
		
		btHelpNext = mcHelpPage.getChildByName<MovieClip>("btHelpNext");
		SetupButton(btHelpNext);
		btHelpPrev = mcHelpPage.getChildByName<MovieClip>("btHelpPrev");
		SetupButton(btHelpPrev);
		
		btHelpNext.visible = false;
		btHelpPrev.visible = false;
		
		// pageCount must match the number of frames in mcCoinsHelpClass, because page u shows frame u + 1.
		int pageCount = 6;
		
		// The help page clips are created once and reused; each visit re-positions them and
		// refills their texts.
		if (helpScrollingPages == null)
		{
			helpScrollingPages = new System.Collections.Generic.List<MovieClip>();

			for (int u = 0; u < pageCount; u++)
			{
				MovieClip helpPage = new MovieClip("Flash/slotdozer.swf:mcCoinsHelpClass");
				helpScrollingPages.Add(helpPage);
			}
		}
		
		swiper = new SwiperSWF("helpPage", ScreenWidth, mcPageChecks);
		
		for (int u = 0; u < pageCount; u++)
		{
			// Pages are laid side by side one screen width apart, so page 2 starts at x = 2 *
			// ScreenWidth.
			helpScrollingPages[u].x = u * ScreenWidth;
			helpScrollingPages[u].y = 0;
			helpScrollingPages[u].visible = true;
			
			helpScrollingPages[u].gotoAndStop(u + 1);
			
			InitHelpPageTexts(helpScrollingPages[u], u);
			
			swiper.AddElement("page" + u, helpScrollingPages[u]);
		}
		
		// The swiper's container goes at child index 1 of the help page, below the layers at
		// higher indices.
		mcHelpPage.addChildAt(swiper.pagesContainer, 1);
		
		easeTarget = new Vector2(0,0);
		
		// These bounds run from half a screen width right of the origin to one and a half widths
		// left of it.
		maxHelpXPosition = ScreenWidth * 0.5f;
		minHelpXPosition = ScreenWidth * -1.5f;

		
		InputManager.disableInputs = false;
	}
	
	void OnHelpExec (UIController self, float time)
	{
		UpdateInAppPopupsAndLogics(time);
		
		// The swiper only updates while isActive reports true.
		if (swiper.isActive())
		{
			swiper.Update();
		}
	}
	
	void OnHelpExit (UIController self, float time)
	{
		// The swiper is dropped so the next Enter creates a new one over the reused page clips.
		mcHelpPage.removeChild( swiper.pagesContainer );
		swiper = null;
		
		InputManager.disableInputs = true;
		
		stage.removeChild( mcHelpPage );
	}
	
	#endregion
}
