/*
 * Runs the slot game's user interface as a state machine whose states are integer page ids, each
 * registered with enter, exec and exit handlers. The constructor registers this object as the
 * single instance and finds the scene objects it needs by tag. It then sizes the overlay stage,
 * adds the page states, and wires Google and GetJar purchase events plus native dispatcher events
 * into the shop. In-app inventory is queried at once when billing is already supported, or later
 * from billingSupportedEvent. A successful query replays owned purchases through purchaseSucceded
 * and copies store prices into the shop items.
 */
using UnityEngine;
using System.Collections.Generic;
using DALTETEC.Core.FSM;
using DALTETEC.Core;
using pumpkin.display;
using pumpkin.text;
using Image = pumpkin.display.Image;
using System;
using CodeTitans.JSon;

using DALTETEC.UI;

public partial class SlotInterface : UIController, LoadDataInterface
{

	public const int LOW_COIN_THRESHOLD	= 10;

	/// <summary>
	/// Page ids used as state keys in AddState and as values for State; Preload is -1 so it stays
	/// apart from the real pages numbered from zero.
	/// </summary>
	public const int	Preload			= -1;
	public const int	StartPage		= 0;
	public const int	IngamePage		= 1;
	public const int	SlotPage		= 2;
	public const int	StatsPage		= 3;
	public const int	ShopPage		= 4;
	public const int	PausePage		= 5;
	public const int	HelpPage		= 6;
	public const int	OptionsPage		= 7;
    public const int    CreditsPage     = 8;
    public const int    TrophiesPage    = 9;
	public const int    RewardPage      = 10;

	public int CASHIN_MULTIPLIER = 2;

	protected bool updatePrevPage = true;
	public string currentButtonPressed = string.Empty; // used like this to avoid multiple touches

	protected float counterCoinsTimer = -1.0f;
	protected float counterDiamondsTimer = -1.0f;
	public bool canShowCashIn = true;
	public float lastButtonClickTime = -1;
	
	protected string SOCIAL_EXP_TEXT_1;
	protected string SOCIAL_EXP_TEXT_2;
	protected string SOCIAL_TROPHY_TEXT;
	protected string SOCIAL_ALL_TROPHIES_TEXT;
	protected string SOCIAL_COMMON_TEXT;
	protected string WAITING_PURCHASE_TEXT;

	protected string ABORTED_PURCHASE_TEXT;
	protected string FAILED_PURCHASE_TEXT;
	protected string SUCCESSFUL_PURCHASE_TEXT;

	/// <summary>
	/// Holds a social popup type to show later; NONE means nothing is waiting.
	/// </summary>
	public SlotInterface.NotificationType posticipateSocialPopup = SlotInterface.NotificationType.NONE;

	protected string FB_FEED_NAME;
	protected string FB_FEED_CAPTION;
	protected string FB_FEED_DESCRIPTION_1;
	protected string FB_FEED_DESCRIPTION_2_PREFIX;
	protected string FB_FEED_DESCRIPTION_2_POSTFIX;
	protected string FB_FEED_DESCRIPTION_3;
	protected string FB_FEED_DESCRIPTION_4;
	
	protected string CREDITS_TITLE;
	protected string CREDITS_TEXT_1;
	protected string CREDITS_TEXT_2;
	protected string CREDITS_TEXT_3;
	
	public static bool DisableCallback				= false;

	public static bool ShowSocialNotificationFlag 	= false;

	public MovieClip mcFps;
	public MovieClip mcVersion;

	protected Stage stage;

	public float ScreenWidth;
	public float ScreenHeight;

	protected int prevPage;
	protected int shopPrevPage;
	protected int skillPrevPage;
	protected int buildingPrevPage;

	protected GameObject gameplay;
	protected GameObject level;
	protected GameObject mainCamera;
	public GameObject tapHere;
	protected PlayerProfile playerProf;

	protected int menuDirection;
	protected int anotherTryDirection;
	protected int statsMenuDirection;
	protected int btPaytableDirection;

	public bool noCoins		= false;
	protected bool noDiamonds = false;
	protected bool fillShakeBar = false;
	protected int showVideoFlag = 0;
	protected bool confirmQuit	= false;
	
	protected float mcSlotLeverTimer = -1.0f; // timer countdown when user release the lever, used to fire pressing event
	protected Vector2 leverScreenCoords = new Vector2(0, 0);
	protected Vector2 leverStartEnd	= new Vector2(-61.7f, 388.3f);
	protected float maxLeverExcursion = 450;

	public float mcTapHereAreaTimer = -1;

	protected bool isBlinking	= false;
	protected float blinkTimer	= 0.0f;

	protected MovieClip mcShortcutDiamond;
	protected MovieClip mcShortcutCoin;
	protected MovieClip mcShortcutShop;

	// button with glow currently pressed
	protected int	glowPosIndex		= -1;
	protected int	glowSubPosIndex		= -1;
	protected float	glowTimer			= -1;

	protected int	leverPrevFrame		= 1;

	protected float cashinTimer = -1;
	
	protected bool	ingameEntered		= false;

	protected float vInitTabPosition			= 150.0f;
	protected float vEndTabPosition				= 690.0f;
	
	public ScrollerSWF	scroller			= null;
	public bool			isScrollingUpEvent	= false;
	public bool			directlyFromShortcut	= false;

	protected string shopType = "coins";

	#region pages generic

	protected bool								buttonDisabled				= false;

	#endregion
	
	#region Start page

	protected MovieClip mcStartpage;
	protected MovieClip mcLogoSP;
	protected MovieClip btPlay;
	protected MovieClip btOptions;
	protected MovieClip btShop;
	protected MovieClip btMoreGames;
	protected MovieClip btNews;
	protected MovieClip btScore;
	protected MovieClip btnText;
	protected MovieClip btFreeCoins;
	protected MovieClip mcNewsCounter;

	#endregion

	#region Ingame page

	protected MovieClip mcIngamePage;
	protected MovieClip mcIngameHeaders;
	protected MovieClip mcIngameCoinTimer;
	protected MovieClip mcDiamondIcon;
	protected MovieClip mcMenuIngame;
	protected MovieClip mcMenuIngameSprite;
	protected TextField tfIngameDiamond;
	protected TextField tfIngameCoins;
	protected MovieClip mcStarScoreAnim;
	protected MovieClip mcCoinsBackground;
	protected MovieClip mcCoinsBackStill;
	protected MovieClip mcDiamondsBackground;
	protected MovieClip btOptionsIngame;
	protected MovieClip btIngameShop;
	protected MovieClip btHelpIngame;
	protected MovieClip btStatsIngame;
	protected MovieClip btSkillsIngame;
	protected MovieClip btMusicOffIngame;
	protected MovieClip btMusicOnIngame;
	protected MovieClip btSoundOff;
	protected MovieClip btSoundOn;
	protected MovieClip btHome;
	protected MovieClip btYes;
	protected MovieClip btLater;
	protected MovieClip mcButtonAnotherTry;
	protected MovieClip mcAnotherTry;
	protected MovieClip mcCounter;
	protected MovieClip mcTriesAnim;
	protected MovieClip mcOneMoreTryAnim;
	protected MovieClip mcButtonAllScreen;
	public MovieClip mcPaytableAnim;
	protected MovieClip btExitPaytable;
	protected MovieClip btPaytable;
	protected MovieClip btTempPaytable;
	protected MovieClip mcIngameBar;
	protected TextField tfXPlevel;
	protected TextField tfComplete;
	protected MovieClip mcArrowSlotAnim;
	public MovieClip mcSlotLever;
	protected MovieClip mcSlotLeverAnim;
	protected MovieClip mcLeverHandler;
	protected MovieClip mcLeverStick;
	protected bool leverLocked;
	protected int leverTouchId;
	protected int leverAnimationDir;
	protected bool leverPulled;
	protected Vector2 leverPosition;
	protected float firstYForLever;
	public MovieClip mcShakeBar;
	public MovieClip mcShakeBarButton;
	public MovieClip mcShakeBarLevel;
	protected MovieClip mcAnimHand;
	protected MovieClip mcButtonCashInAnim;
	protected MovieClip mcCashIn;
	public bool glowMustSurvive;
	protected float prevLeverInputY;

	#endregion

	#region Stats page

	protected MovieClip mcStatsPage;
	protected MovieClip mcStatsHeader;
	protected MovieClip mcStats;
	protected MovieClip mcCoinStatsTimer;
	protected MovieClip btPlusDiamonds;
	protected MovieClip btPlusCoins;
	protected TextField tfStatsDiamond;
	protected TextField tfStatsCoins;
	protected MovieClip btStatsBack;
	protected MovieClip btStatsUpgrade;
	protected MovieClip mcSkillsCategory;
	protected MovieClip mcPrizesCategory;
	protected List<MovieClip> statsScrollingElements;
	protected MovieClip mcSliderCursor;
	protected float vTabDistance;
	protected MovieClip barToUpgrade;
	protected float nextFrame;
	protected int upgradeChoosen;
	protected MovieClip[] statsTabs;

	#endregion
	
	#region Shop local var

	public bool showHideGlow = false;
	public bool showHideSkillGlow = false;

	protected float initMinSliderPos;
	protected float initMaxSliderPos;

	protected float minSliderPos;
	protected float maxSliderPos;

	#endregion
	
	#region ShopPage


	protected float			counterCoinsStart;
	protected int			counterCoinsEnd;
	protected int			counterCoinsToAdd;
	protected float			coinsToAddPerFrame			= 0.0f;
	protected float			counterCoinsSoundTimer		= 0.0f;

	protected float			counterDiamondsStart;
	protected int			counterDiamondsEnd;
	protected int			counterDiamondsToAdd;
	protected float			diamondsToAddPerFrame		= 0.0f;
	protected float			counterDiamondsSoundTimer	= 0.0f;

	protected MovieClip mcShopPage;
	protected MovieClip mcShop;
	protected MovieClip mcCoinTimer;
	protected TextField tfLabel;
	protected MovieClip btUpgrade;
	protected MovieClip btPlayShop;
	protected MovieClip mcCoinShopTimer;
	protected float initSliderHeight;
	protected float initSliderScale = 1.0f;
	protected MovieClip mcSlideCenter;
	protected MovieClip mcSlideTop;
	protected MovieClip mcSlideBottom;
	protected MovieClip mcBuyExtras;
	protected MovieClip mcBuyCoins;
	protected MovieClip mcBuyDiamonds;
	protected TextField tfShopDiamond;
	protected TextField tfShopCoins;
	protected MovieClip mcCurrentPage;
	protected MovieClip[] shopTabs;
	protected MovieClip[] shopBoostTabs;
	protected bool pricesReceived;
	protected bool shopFirstFrame = true;
	protected bool swapOnce = true;

	#endregion

	#region Pause page

	protected MovieClip mcPanelPage;
	protected MovieClip btCredits;
	protected MovieClip btInfo;
	protected MovieClip btPauseSoundOn;
	protected MovieClip btPauseSoundOff;
	protected MovieClip btPauseMusicOn;
	protected MovieClip btPauseMusicOff;
	protected MovieClip btPauseHelp;
	protected MovieClip btPauseBack;
	protected MovieClip mcOptions;
	protected MovieClip mcButtonRestorePurchases;
	protected MovieClip mcFloatBg;

	#endregion

	#region Help page

	protected MovieClip mcHelpPage;
	protected MovieClip btHelpBack;
	protected MovieClip mcCoinsHelp;
	public MovieClip mcPageChecks;
	protected List<MovieClip> helpScrollingPages;
	protected float initHelpPagePosX;
	protected float maxHelpXPosition;
	protected float minHelpXPosition;
	protected Vector2 easeTarget;
	protected SwiperSWF swiper;
	protected int helpPageIdx;
	protected MovieClip btHelpNext;
	protected MovieClip btHelpPrev;

	#endregion

	#region Credits page

	protected MovieClip mcCreditsPage;
	protected MovieClip btCreditsBack;

	#endregion

	#region Trophies page

	protected MovieClip mcTrophiesPage;
	protected MovieClip mcTrophiesBack;
	protected MovieClip mcTrophies;
	protected MovieClip[] trophies;
	protected MovieClip mcTrophiesHeader;
	protected MovieClip mcTrophiesCoinTimer;
	protected TextField tfTrophiesDiamond;
	protected TextField tfTrophiesCoins;
	protected MovieClip mcTrophiesBackground;
	protected MovieClip mcTrophiesBackStill;
	protected MovieClip mcTrophiesBackDiamonds;
	protected MovieClip mcFooterContainer;

	#endregion

	#region Reward page

	protected MovieClip mcRewardPage;
	protected MovieClip mcRewardPlayAgain;
	protected MovieClip mcRewardSubmit;
	protected int totScore;
	public bool submitDone;

	#endregion
	
	
    protected List<MovieClip> buttonsWGlowActive;

	
	protected TrophiesCollectedManager trophiesManager;
	protected SlotParticlesManager slotParticlesManager;

	protected LocalizationUtils localizationUtils;
	protected string POPUP_NOCOINS_TEXT;
	
	protected string POPUP_VIDEO_TEXT;
	protected string BUTTON_SHOW_VIDEO_TEXT;
	
	protected string NO_DIAMONDS_TEXT;
	protected string WEB_NO_DIAMONDS_TEXT;
    protected string FILL_TILT_BAR_TEXT;
	
	protected string BUTTON_YES_TEXT;
	protected string BUTTON_LATER_TEXT;
	protected string BUTTON_NO_TEXT;
	protected string BUTTON_CONTINUE_TEXT;
	protected string BUTTON_OK_TEXT;
	
	protected string BUTTON_LEADERBOARD;
	protected string BUTTON_ACHIEVEMENT;
	protected string GAMECENTER_TEXT;

    protected SlotInterface.PopupAbilityUp abilityPopup;

    protected SlotNewsIntegration newsIntegration;

	protected string CONFIRM_QUIT_TEXT;

	protected MovieClip currentShopButtonPressed = null;

	protected MovieClip laterSocialButton = null;

	protected Vector2 optionsButtonPos;
	
	/// <summary>
	/// Asserts that no other instance exists before claiming the static slot, so only one
	/// controller may be built. The lookups that follow throw if a tagged object is absent, because
	/// their results are used straight away: gameplay feeds the PlayerProfile fetch, and the
	/// Localizations object supplies the listener list and the texts.
	/// </summary>
	public SlotInterface(bool goToStartPage) {
		
		DALTETEC.Core.Asserts.Assert(instance == null);
		instance = this;

		EncryptedPlayerPrefs.SetString("welcome_web", "False");

		GameObject loadDataComponent 		= GameObject.FindGameObjectWithTag("LoadDataComponentTag");
		loadDataComponent.SendMessage("Register", this);
		
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		level = GameObject.FindGameObjectWithTag("LevelTag");
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		tapHere = GameObject.FindGameObjectWithTag("TapHere");

		localizationUtils = GameObject.FindGameObjectWithTag("Localizations").GetComponent<LocalizationUtils>();

		playerProf = gameplay.GetComponent<PlayerProfile>();
		
		// The localization object is added as a listener before InitializeTexts runs.
		Localizations.Instance.listeners.Add(localizationUtils.gameObject);
		InitializeTexts();

		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		// Converts the device resolution into stage units. For example, a 1920-pixel-wide screen
		// with stage scaleX 2 gives ScreenWidth 960. The values are cast to int for the UI rect,
		// so fractions are dropped.
		ScreenWidth     = Screen.width  / stage.scaleX;
		ScreenHeight    = Screen.height / stage.scaleY;
		UIManager.SetCustomScreenRect(0, 0, (int)ScreenWidth, (int)ScreenHeight);
		
		// The slider range starts at 199, and its upper bound is 199 + 496 + 42 = 737.
		initMinSliderPos = 199.0f;
		initMaxSliderPos = initMinSliderPos + 496.0f + 42.0f;

		// -1 marks the coin and diamond counters as not yet started.
		counterCoinsStart		= -1;
		counterDiamondsStart	= -1;
		
		#region Add FSM States
		// No-op handler used for the Preload state's enter, exec and exit, so that state does
		// nothing while it is active.
		DALTETEC.Core.FSM.Object<UIController, int>.Function emptyFunc = delegate(UIController self, float time) {};
		// States must be added before State is assigned below. Otherwise the transition
		// finds no handlers.
		AddState(Preload, emptyFunc, emptyFunc, emptyFunc);

		AddState(StartPage,		OnStartEnter,	OnStartExec,	OnStartExit);
		AddState(IngamePage,	OnIngameEnter,	OnIngameExec,	OnIngameExit);
		AddState(StatsPage,		OnStatsEnter,	OnStatsExec,	OnStatsExit);
		AddState(ShopPage,		OnShopEnter,	OnShopExec,		OnShopExit);
		AddState(PausePage,		OnPauseEnter,	OnPauseExec,	OnPauseExit);
		AddState(HelpPage,		OnHelpEnter,	OnHelpExec,		OnHelpExit);

		AddState(CreditsPage,	OnCreditsEnter,	OnCreditsExec,	OnCreditsExit);
		AddState(TrophiesPage,	OnTrophiesEnter,OnTrophiesExec,	OnTrophiesExit);
		AddState(RewardPage,	OnRewardEnter,	OnRewardExec,	OnRewardExit);

		#endregion

		// The FPS clip is drawn at half size and has mouse input turned off, so it never catches
		// touches meant for the page below it.
		mcFps = new MovieClip("Flash/slotdozer.swf:mcFps");
		mcFps.mouseEnabled = false;
		mcFps.scaleX = 0.5f;
		mcFps.scaleY = 0.5f;
		stage.addChild(mcFps);
		mcVersion = new MovieClip("Flash/slotdozer.swf:mcVersion");

		// The 3D main camera is switched off, and the overlay camera clears only depth. Game input
		// stays disabled until other code turns it back on.
		mainCamera.camera.enabled = false;
		MovieClipOverlayCameraBehaviour.instance.camera.clearFlags = CameraClearFlags.Depth;

		InputManager.disableInputs = true;
		
		// Invisible full-screen button. Its alpha is 0 and it is scaled to cover the whole screen;
		// for example, a clip 100 wide on a 960-unit screen gets scaleX 9.6.
		// ShowAllScreenButton(true) is called before the GetJar and Google purchases below, and
		// the dismiss event hides it again.
		mcButtonAllScreen = new MovieClip("Flash/slotdozer.swf:mcButtonAllScreenClass");
		mcButtonAllScreen.visible = false;
		mcButtonAllScreen.alpha = 0.0f;
		
		mcButtonAllScreen.scaleX = ScreenWidth / mcButtonAllScreen.width;
		mcButtonAllScreen.scaleY = ScreenHeight / mcButtonAllScreen.height;
		mcButtonAllScreen.name = "mcBtnAllScreen";
		SetupButton(mcButtonAllScreen, string.Empty, false);

		// A missing Preloader counts as no billing support, and the news counts are then kept
		// here.
		billingSupported = Preloader.Instance!=null ? Preloader.Instance.IsBillingSupported : false;
		// Without billing, the inventory query waits until billingSupportedEvent fires
		// billingSupportEvent, which sets the flag and runs queryInventory.
		if(!billingSupported)
		{
			GoogleIABManager.billingSupportedEvent += billingSupportEvent;
		}else {
			queryInventory();
		}
		
		// These lambdas are added once here and never removed. A direct purchase success passes
		// showPopup true, unlike the inventory replay.
		GoogleIABManager.purchaseFailedEvent += (string str) => {
			ShowPurchaseFailedPopup();
		};
		
		GoogleIABManager.purchaseSucceededEvent += (GooglePurchase purchase) => {
			purchaseSucceded(true, purchase);
		};
		
		GoogleIABManager.consumePurchaseFailedEvent += (string str) => {
			ShowPurchaseFailedPopup();
		};
		
		// Once a consumable has been consumed, its content is granted using the full product id
		// from the purchase.
		GoogleIABManager.consumePurchaseSucceededEvent += (GooglePurchase purchase) => {
			Shop.Instance.provideContent(purchase.productId);
		};
		
		// Purchases awaiting verification pass their raw data and signature to the shop for
		// validation.
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += (string purchaseData, string signature) => {
			Shop.Instance.validateInAppPurchase(purchaseData,signature);
		};
		
		// The success flag is set before content is provided, so a cancel event that arrives after
		// a success does not show the aborted popup.
		GetJarAndroidManager.Instance.purchaseSucceededEvent += (string name) => {
			getJarReceivedSuccessEvent = true;
			Shop.Instance.provideContent(name);
		};
		
		GetJarAndroidManager.Instance.purchaseCancelledEvent += () => {
			if (!getJarReceivedSuccessEvent) {
				ShowPurchaseAbortedPopup();
			}
		};
		
		GetJarAndroidManager.Instance.purchaseFailedEvent += (string name) => {
			ShowPurchaseFailedPopup();
		};
		
		// Both buy events read foundPurchasing, so it must be set before the native dialog fires
		// them; a null value would throw here.
		ObjCDispatcher.Instance.RegisterEvent("getJarBuyWithGetJar",(string str)=> {
			Instance.ShowAllScreenButton(true);
			string productName = foundPurchasing.ProductName;
			GetJarAndroidManager.Instance.BuyProduct(productName, foundPurchasing.description, foundPurchasing.description);
		});
		
		// If no product matches the name, nothing happens: the all-screen button is not shown and
		// no purchase starts.
		ObjCDispatcher.Instance.RegisterEvent("getJarBuyWithGoogle",(string str)=>{
			string pId = foundPurchasing.ProductName;
			Shop.inAppPurchProduct product =  Shop.Instance.GetProductFromName(pId);
			if(product!=null) {
				Instance.ShowAllScreenButton(true);
				GoogleIAB.purchaseProduct(product.id);
			}
		});
		
		ObjCDispatcher.Instance.RegisterEvent("getJarDismiss", (string str) => {
			Instance.ShowAllScreenButton(false); 
		});

		// Uses the Preloader's news integration when a Preloader exists, and otherwise creates a
		// fresh one.
		newsIntegration = Preloader.Instance != null ? Preloader.Instance.NewsIntegration : new SlotNewsIntegration();

		
		// Assigning State runs the transition into the chosen page, so all states must already be
		// added at this point.
		if(goToStartPage)
			State = StartPage;
		else
			State = Preload;
		
		buttonsWGlowActive = new List<MovieClip>();
		
		// Invoke GameObject's script to init gameplay stuffs related to the target level
		gameplay.SendMessage("initGameplay");
		
		slotParticlesManager = GameObject.FindGameObjectWithTag("SlotParticlesManager").GetComponent<SlotParticlesManager>();
	}
	
	/// <summary>
	/// Backing field for Instance; the constructor fills it and asserts that it was empty before.
	/// </summary>
	protected static SlotInterface instance = null;
	public static SlotInterface Instance {
		get { return instance; }
	}
	
	public int PrevPage {
		get { return prevPage; }
	}

	public int ShopPrevPage {
		get { return shopPrevPage; }
	}

	/// <summary>
	/// Set by the GetJar success event so that a later cancel event can tell the purchase had
	/// already succeeded.
	/// </summary>
	protected bool                     getJarReceivedSuccessEvent = false;
	
	protected bool                     billingSupported  = false;
	protected bool                     queryInventoryOk  = false;
	/// <summary>
	/// True while an inventory query is waiting for its success or failure callback.
	/// </summary>
	protected bool                     queryInventoryLock= false;

	protected bool                     socialNotificationActive = false;

	protected SlotInterface.NotificationType currentNotificationType;

	protected bool                     processing 		= false;

	protected bool processingPopupActive = false;

	public SlotInterface.Popup currentPopup;

	public List<SlotInterface.Popup> backupPopupList = new List<SlotInterface.Popup>();

	/// <summary>
	/// The shop item for the GetJar or Google choice; both dispatcher buy events read its
	/// ProductName.
	/// </summary>
	protected Shop.ShopItem foundPurchasing;
	
	/// <summary>
	/// Handler for a late billing-supported signal. It records support and starts the inventory
	/// query that the constructor skipped.
	/// </summary>
	protected void billingSupportEvent() 
	{
		billingSupported = true;
		queryInventory();
	}
	
	/// <summary>
	/// Builds the SKU list from every shop item with a non-null ProductName, putting a fixed
	/// package prefix before the name. Both callbacks are added before the query is issued so the
	/// reply cannot be missed, and each callback removes both of them. As a result, each query is
	/// answered once, and a second query adds fresh subscriptions.
	/// </summary>
	protected void queryInventory() 
	{
		List<string> arr = new List<string>();
		foreach( Shop.ShopItem item in Shop.Instance.ShopItems)
		{
			if(item.ProductName == null)
				continue;
			//Checking if is owned 
			arr.Add("com.norronor.slotdozer."+item.ProductName);
		}
		queryInventoryLock = true;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceded;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailed;
		GoogleIAB.queryInventory(arr.ToArray());
	}
	
	/// <summary>
	/// On failure only the lock is cleared and the handlers are removed. queryInventoryOk stays
	/// false and the item costs keep their earlier values.
	/// </summary>
	protected void queryInventoryFailed(string error)
	{
		queryInventoryLock = false;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceded;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailed;
	}
	
	/// <summary>
	/// Stores the SKU data in the shop, then replays every owned purchase without a popup. Next,
	/// each item's cost is filled from its product's price, or set to "-1" when no product matches
	/// the name. UpdateShopPrices then refreshes the display, and finally both handlers are
	/// removed.
	/// </summary>
	protected void queryInventorySucceded(List<GooglePurchase> purchases, List<GoogleSkuInfo> infos)
	{
		queryInventoryLock = false;
		queryInventoryOk = true;
		Shop.Instance.SetInventory(infos);
		foreach(GooglePurchase purchase in purchases) {
			purchaseSucceded(false, purchase);
		}
		foreach(Shop.ShopItem s in Shop.Instance.ShopItems)
		{
			Shop.inAppPurchProduct prod = Shop.Instance.GetProductFromName(s.ProductName);
			if (prod!=null)
				s.cost = prod.price;
			else
				s.cost = "-1";
		}
		UpdateShopPrices();
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceded;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailed;
	}
	
	/// <summary>
	/// Keeps only the text after the last dot of the product id, so "a.b.coins" becomes "coins". An
	/// id with no dot gives LastIndexOf -1, and Substring(0) returns the whole id. Purchases with
	/// no matching product are ignored.
	/// </summary>
	protected void purchaseSucceded(bool showPopup, GooglePurchase purchase)
	{
		string pId = purchase.productId.Substring(purchase.productId.LastIndexOf('.') +1);
		Shop.inAppPurchProduct p =  Shop.Instance.GetProductFromName(pId);
		if(p!=null)
		{
			// Consumables are consumed with the store, and the consume-success event then grants
			// the content.
			if(p.isConsumable == true)
			{
				GoogleIAB.consumeProduct(p.id);
			}
			else
			{
				Shop.ShopItem item = Shop.Instance.GetShopItemByProductId(p.id);
				// A non-consumable is granted only when none is owned yet, so replaying an owned
				// purchase after an inventory query does not grant it twice. A live purchase goes
				// through provideContent with the short id; a replayed one goes to
				// onPurchaseSuccessful with the full id.
				if(item.NumOwn == 0) {
					if(showPopup)
					{
						pId = p.id.Substring(p.id.LastIndexOf('.') +1);
						Shop.Instance.provideContent(pId);
					} else {
						Shop.Instance.onPurchaseSuccessful(p.id, true);
					}
				}
				
			}
		}
	}

	public void RestoreInapp(string productId) { 
    }


	/// <summary>
	/// Fetches the PlayerProfile from the gameplay object again, replacing the reference taken in
	/// the constructor.
	/// </summary>
	protected void updatePlayerInfo() {
		playerProf = gameplay.GetComponent<PlayerProfile>();
	}
}
