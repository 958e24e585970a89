/*
 * Defines the popup and notification kinds and several popup classes nested in SlotInterface, each
 * built on the Popup base by moving its movie clip to a given position and filling in named child
 * clips. The coin-purchase popup fills six shop slots from the Money category and keeps each slot
 * disabled. A per-frame handler on the slot's loader clip then enables the slot once 1.2 seconds
 * have passed since Show (and, for paid slots, once prices are received), and hides the loader.
 * The in-app purchase popup picks frames for its category and item icon. The ability popup waits
 * until Show to fill its texts and ability icon.
 */
using System.Collections.Generic;
using CodeTitans.JSon;
using UnityEngine;
using DALTETEC;
using DALTETEC.UI;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using DALTETEC.Norronor;

public partial class SlotInterface : UIController, LoadDataInterface {

    public enum PopupType {
		Message,
		AbilityPopup,
		TwoButtons,			
		TwoButtonsBig,
		Tutorial,
		InAppPurchase,
		Waiting,
		Social,
        NoCoins,
        GameCenter
	}

	public enum NotificationType {
		NONE = -1,
		SOCIAL,
		MONUMENT,
		ALL_MONUMENT,
		LEVEL_PASSED 
	}
		
	public partial class PopupManyButtons : Popup {
		
		/// <summary>
		/// The base gets an empty text, and _text goes into tfLabel instead. The Money category
		/// must hold at least six items, or items[i] throws.
		/// </summary>
		public PopupManyButtons (
			PopupType _type,
			string _text, Vector2 _position, 
			float _expiration = -1, int _iconIndex = 1
		) : base (_type, string.Empty, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;
			
			List<Shop.ShopItem> items = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Money);

			MovieClip mcContent = mc.getChildByName<MovieClip>("mcContent");			
			mcContent.getChildByName<TextField>("tfLabel").text = _text;

			// Each slot is renamed from its 1-based clip name to a 0-based one, so btBuy1 becomes
			// btBuy_coins_0. UpdateItemCosts looks slots up by the new names, so it only works
			// after this constructor has run.
			for (int i = 0; i < 6; i++) {
				MovieClip mcShopItem = mcContent.getChildByName<MovieClip>("btBuy"+(i+1));
				mcShopItem.name = "btBuy_coins_"+i;
				mcShopItem.gotoAndStop(1);
				mcShopItem.getChildByName<MovieClip>("mcOwned").visible = false;
				mcShopItem.getChildByName<MovieClip>("mcCoinDiamond").gotoAndStop(3);
				mcShopItem.getChildByName<MovieClip>("mcCoinDiamond").getChildByName<MovieClip>("mcBuyCoinsShop").gotoAndStop(i+1);
				mcShopItem.getChildByName<TextField>("tfItemDescription").text = items[i].description;

				MovieClip mcLoader = mcContent.getChildByName<MovieClip>("mcLoader"+(i+1));
				// Slot 0 is the free item, so its loader waits only on time. The other slots also
				// wait for store prices.
				if(i == 0)
					mcLoader.addEventListener(CEvent.ENTER_FRAME, onEnterFrameFree);
				else
					mcLoader.addEventListener(CEvent.ENTER_FRAME, onEnterFrameInApp);
				// These links let a loader's handler reach its slot button through userData, and
				// the slot carries its shop item.
				mcLoader.userData = mcShopItem;
				mcShopItem.userData = items[i];
				
				// A cost of "-1" means no price is known. The free slot then gets an empty label,
				// and the other slots get "---", with the third argument false in massive test
				// builds.
				string realPriceCost = items[i].cost;
                if (realPriceCost != "-1") {
					Instance.SetupButton(mcShopItem, realPriceCost);
				} else if(i == 0) {
					Instance.SetupButton(mcShopItem, string.Empty);
				} else {
                    Instance.SetupButton(mcShopItem, "---", !MCUtilsBindings.isMassiveTestBuild());
				}
				
				// The slot stays unclickable until its loader's handler enables it.
				mcShopItem.mouseEnabled = false;
			}
			
			MovieClip mcExitPaytable = mc.getChildByName<MovieClip>("btExitPaytable");
			Instance.SetupButton(mcExitPaytable, string.Empty);
		}
		
		void onEnterFrameFree (CEvent e) {
			// Elapsed time is measured from showTime, which Show sets. Example: if the popup is
			// shown at TotalTime 10.0, the slot unlocks on the first frame where TotalTime reaches
			// 11.2.
			float duration = TimeManager.Instance.MasterSource.TotalTime - showTime;
			if(duration >= 1.2f) {
				MovieClip mcLoader = e.currentTarget as MovieClip;
				(mcLoader.userData as MovieClip).mouseEnabled = true;
				mcLoader.visible = false;
				// Removing the listener makes the unlock happen once, and the loader stays hidden
				// afterwards.
				mcLoader.removeEventListener(CEvent.ENTER_FRAME, onEnterFrameFree);
			}
		}
		
		void onEnterFrameInApp (CEvent e) {
			float duration = TimeManager.Instance.MasterSource.TotalTime - showTime;
			// If prices never arrive, a paid slot stays disabled and its loader stays visible.
			if(duration >= 1.2f && Instance.PricesReceived) {
				MovieClip mcLoader = e.currentTarget as MovieClip;
				(mcLoader.userData as MovieClip).mouseEnabled = true;
				mcLoader.visible = false;
                mcLoader.removeEventListener(CEvent.ENTER_FRAME, onEnterFrameInApp);
			}
		}
		
		/// <summary>
		/// Refreshes the price labels of slots 1 to 5. Slot 0 is skipped because it is the free
		/// slot.
		/// </summary>
		public void UpdateItemCosts() {
			List<Shop.ShopItem> items = Shop.Instance.GetShopItemsByCategory(Shop.ShopCategory.Money);
			MovieClip mcContent = mc.getChildByName<MovieClip>("mcContent");
			for (int i = 0; i < 6; i++) {
				MovieClip mcShopItem = mcContent.getChildByName<MovieClip>("btBuy_coins_"+i);
				if(i != 0)
					Instance.UpdateButton(mcShopItem, items[i].cost);
			}
		}
		
		#region implemented abstract members of SlotInterface.Popup
		public override void Show ()
		{
			// Set before base.Show so the loader handlers measure from the moment of showing.
			showTime = TimeManager.Instance.MasterSource.TotalTime;
			base.Show ();
		}
		public override void StopPopupAnimation (CEvent evt)
		{
			base.StopPopupAnimation (evt);
		}
		public override void Destroy ()
		{
			base.Destroy ();
		}
		#endregion
		
	}
		
	public class PopupInAppPurchase : Popup {
		
		public PopupInAppPurchase(
			PopupType _type,
			string _text, string _textButton, Vector2 _position,
			float _expiration = -1, Shop.ShopItem _shopItem = null,
			Shop.ShopCategory _shopType = Shop.ShopCategory.Shop,
            Shop.ShopType _iconType = Shop.ShopType.NONE
		) : base(_type, _text, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;
			
			MovieClip mcPopupContent = mc.getChildByName<MovieClip>("mcPopupContent");
			MovieClip mcCoinDiamond = mcPopupContent.getChildByName<MovieClip>("mcCoinDiamond");
			mcCoinDiamond.visible = true;

			switch(_shopType) {
			case Shop.ShopCategory.Shop:
				mcCoinDiamond.gotoAndStop(2); //tube
				break;
			case Shop.ShopCategory.Money:
				mcCoinDiamond.gotoAndStop(3); //coins
				break;
			case Shop.ShopCategory.Diamonds:
				mcCoinDiamond.gotoAndStop(1); //diamonds
				break;
			default:
				break;
			}
			
			// The index selects a frame of the category clip's first child. The numbers repeat
			// across categories: Coins_0 and Diamonds_1 both use 2, and every Max_Cap type uses 4.
			// Types not listed, including NONE, leave it at 0.
			int coinDiamondIndex = 0;
			switch(_iconType) {
			case Shop.ShopType.Coins_free:
				coinDiamondIndex = 1;
				break;
			case Shop.ShopType.Coins_0:
				coinDiamondIndex = 2;
				break;
			case Shop.ShopType.Coins_1:
				coinDiamondIndex = 3;
				break;
			case Shop.ShopType.Coins_2:
				coinDiamondIndex = 4;
				break;
			case Shop.ShopType.Coins_3:
				coinDiamondIndex = 5;
				break;
			case Shop.ShopType.Coins_4:
				coinDiamondIndex = 6;
				break;
			case Shop.ShopType.Double_xp:
				coinDiamondIndex = 1;
				break;
			case Shop.ShopType.Double_slot_win:
				coinDiamondIndex = 2;
				break;
			case Shop.ShopType.Double_prizes:
				coinDiamondIndex = 3;
				break;
			case Shop.ShopType.Max_Cap_0:
				coinDiamondIndex = 4;
				break;
			case Shop.ShopType.Max_Cap_1:
				coinDiamondIndex = 4;
				break;
			case Shop.ShopType.Max_Cap_2:
				coinDiamondIndex = 4;
				break;
			case Shop.ShopType.Diamonds_0:
				coinDiamondIndex = 1;
				break;
			case Shop.ShopType.Diamonds_1:
				coinDiamondIndex = 2;
				break;
			case Shop.ShopType.Diamonds_2:
				coinDiamondIndex = 3;
				break;
			case Shop.ShopType.Diamonds_3:
				coinDiamondIndex = 4;
				break;
			case Shop.ShopType.Diamonds_4:
				coinDiamondIndex = 5;
				break;
			case Shop.ShopType.Diamonds_5:
				coinDiamondIndex = 6;
				break;
			}
			mcCoinDiamond.getChildAt<MovieClip>(0).gotoAndStop(coinDiamondIndex);
			// For Max_Cap items, the item's name is written into tfCoinNumber when that field
			// exists. This dereferences _shopItem, so these types need a non-null shop item.
			switch(_iconType) {
			case Shop.ShopType.Max_Cap_0:
			case Shop.ShopType.Max_Cap_1:
			case Shop.ShopType.Max_Cap_2:
				TextField tf = (mcCoinDiamond.getChildAt(0) as MovieClip).getChildByName<TextField>("tfCoinNumber");
				if(null != tf) {
					tf.text = _shopItem.name;
				}
				break;
			}
			
			MovieClip btInApp = mc.getChildByName<MovieClip>("btInApp");
			Instance.SetupButton(btInApp, _textButton);
		}

		#region implemented abstract members of SlotInterface.Popup

		/// <summary>
		/// Tells the controller the in-app popup closed before the base teardown runs.
		/// </summary>
		public override void Destroy ()
		{
			Instance.InAppPopupWasClosed ();
			base.Destroy ();
		}

		#endregion
	}
		
	/// <summary>
	/// Adds nothing beyond positioning; text and expiration are handled by the base.
	/// </summary>
	public class PopupWaiting : Popup {
		
		public PopupWaiting(
			PopupType _type,
			string _text, Vector2 _position,
			float _expiration = -1
		) : base(_type, _text, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;
		}
	}

	public class PopupAbilityUp : Popup {

		/// <summary>
		/// Stored by the constructor and read only in Show, where the icon frame is chosen.
		/// </summary>
		protected PlayerAbilities.Abilities ability = PlayerAbilities.Abilities.NONE;
		protected string text_bottom;

		public PopupAbilityUp(
			PopupType _type,
			string _text,string _text2,
			string _textButton1,
			PlayerAbilities.Abilities _ability,
			Vector2 _position,
			float _expiration = -1	
		) : base(_type, _text, _expiration, true) {
			mc.x = _position.x;
			mc.y = _position.y;

			text_bottom = _text2;
			ability = _ability;
			Instance.SetupButton(mc.getChildByName<MovieClip>("mcBonusCoins"), _textButton1);
		}
		
		/// <summary>
		/// Texts and the icon are applied after base.Show. tfText1 receives the base's text, which
		/// came from _text.
		/// </summary>
		public override void Show () {
			base.Show();

			MovieClip mcPopupAbilityContent = mc.getChildByName<MovieClip>("mcPopupAbilityContent");
			mcPopupAbilityContent.getChildByName<TextField>("tfText1").text = text;
			mcPopupAbilityContent.getChildByName<TextField>("tfText2").text = text_bottom;
			
			// Abilities not listed, including NONE, fall back to frame 1, the same frame as
			// WALLS_TIMER.
			int abilityFrame = 1;
			switch(ability) {
				case PlayerAbilities.Abilities.WALLS_TIMER :
				abilityFrame = 1;
				break;
				case PlayerAbilities.Abilities.SLOT_PROBABILITY :
				abilityFrame = 2;
				break;
				case PlayerAbilities.Abilities.COINS_FOR_BONUS :
				abilityFrame = 3;
				break;
				case PlayerAbilities.Abilities.COINS_FOR_TRANSFORM :
				abilityFrame = 4;
				break;
				case PlayerAbilities.Abilities.COINS_FOR_PRIZES :
				abilityFrame = 5;
				break;
				case PlayerAbilities.Abilities.DOZER_SPEED :
				abilityFrame = 6;
				break;
				case PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL :
				abilityFrame = 7;
				break;
			}
			
			mcPopupAbilityContent.getChildByName<MovieClip>("mcAbility").gotoAndStop(abilityFrame);			
		}
		
		public override void StopPopupAnimation (CEvent evt)
		{
			base.StopPopupAnimation (evt);
		}
		
		public override void Destroy ()
		{				
			base.Destroy();
		}
		
	}

}
