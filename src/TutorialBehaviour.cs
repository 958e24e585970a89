/*
 * Shows tutorial popups with a pointing hand, and shows each popup id at most once.
 * ShowTutorialPopup pauses the game and resolves the popup through GetPopupDataFromId. That call
 * also records the id as shown and sets per-popup flags: the button to press, shake mode, tap-here
 * mode and hand timing. When the open animation reaches "opened", StopTutorialPopup starts a timer
 * that Update counts down to show the tap text and give input back. OnTutorialTap then either
 * opens the next popup in a chain or resets, and starts hole gameplay once all three init popups
 * have been seen. InitTutorial builds the clips the other methods draw with.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Save writes only tutorialDone; the shown popup ids are written as each popup opens.
/// </summary>
public class TutorialBehaviour : MonoBehaviour, SaveInterface {


	protected string INIT_TEXT_1;
	protected string INIT_TEXT_2;
	protected string INIT_TEXT_3;
	protected string SKILL_PAGE_1;
	protected string SKILL_PAGE_2;
	protected string MINIGAME;
	protected string TILTBAR;
	protected string TROPHY_ROOM;

	/// <summary>
	/// Popup layout set in the inspector; popupPosition is a fraction of screen width and height,
	/// so (0.5, 0.5) centres the popup.
	/// </summary>
	[System.Serializable]
	public class PopupData
	{
		public string id;
		public string text;
		public Vector2 popupPosition = new Vector2(0.5f, 0.5f);
		public Vector2 handPosition = new Vector2(0, 0);
		public Vector2 handFacing = new Vector2(1, 1);
	}

	public struct PopupProperties 
	{
		public string text;
		public Vector2 popupPosition;
		public Vector2 handPosition;
		public bool handVisible;
		public float handHFacing;
		public float handVFacing;
		public PopupProperties(string id)
		{
			text = string.Empty;
			popupPosition = new Vector2(0.5f, 0.5f);
			handPosition = new Vector2(0, 0);
			handVisible = true;
			handHFacing = 1f;
			handVFacing = 1f;
		}
	}

	/// <summary>
	/// Static so other code can read it without an instance; set by the tilt popup and cleared in
	/// Awake and RemoveTutorialPopup.
	/// </summary>
	static public bool shakeBarTutorialActive = false;
	public bool tutorialDone = false;
	protected GameObject gameplay = null;
	protected GameObject level = null;
	protected TrophiesCollectedManager trophiesBehaviour;

	protected pumpkin.display.Stage stage;
	protected pumpkin.display.MovieClip mcTutorialPopup = null;
	protected pumpkin.display.MovieClip mcTutorialPopupPhone = null;
	protected pumpkin.display.MovieClip mcTutorialHand = null;
	protected pumpkin.display.MovieClip mcTapText = null;
	protected string nextPopupId = string.Empty;
	protected bool holeGameplayActivated = false;

	/// <summary>
	/// Negative means idle; otherwise Update counts it down to the moment the tap text appears.
	/// </summary>
	float tutorialTimer = -1;
	/// <summary>
	/// When this many popups are recorded, tutorialDone becomes true.
	/// </summary>
	int howManyPopup = 10;
	protected int maxPopupIndex = 0;
	/// <summary>
	/// -1 ends a popup chain; otherwise OnTutorialTap opens nextPopupId followed by this index plus
	/// one.
	/// </summary>
	protected int nextPopupIndex = 0;

	public List<string> popupsAlreadyShown;
	public bool isTutorialActive;
	public bool isTutorialWasActive;
	public bool isTapHereActive;
	public bool isShakeActive;
	public float tapActiveAfter;
	public bool tapAreatest;
	public bool onTapInactive = false;
	public float onHandVisibilityTimer = 0;
	public bool canHandBeHidden = false;
	public string buttonToBePressed;

	protected string popupTapText;

	public PopupData popupTapHere;
	public List<PopupData> initPopupsSequence;
	public PopupData popupFirstPrize;
	public PopupData popupFirstSkillPage1;
	public PopupData popupFirstSkillPage2;
	public PopupData popupMinigame;
	public PopupData popupTilt;
	public PopupData popupFirstMonument;
	public PopupData popupSecondMonument;
	public PopupData popupSpecialPrizePage;

	private string popupTypeId;

	void InitializeTexts(){
		INIT_TEXT_2 = Localizations.Instance.getString("popup_init_2");
		INIT_TEXT_3 = Localizations.Instance.getString("popup_init_3");
		SKILL_PAGE_1 = Localizations.Instance.getString("popup_skill_page_1");
		SKILL_PAGE_2 = Localizations.Instance.getString("popup_skill_page_2");
		MINIGAME = Localizations.Instance.getString("popup_minigame");
		INIT_TEXT_1 = Localizations.Instance.getString("popup_init_1");
		TILTBAR = Localizations.Instance.getString("popup_tiltbar");
		popupTapText = Localizations.Instance.getString("tutorial_tap");
		TROPHY_ROOM = Localizations.Instance.getString("popup_trophy_room");
	}

	/// <summary>
	/// Registers with the save component through SendMessage and caches the gameplay and level
	/// objects. The static flag is reset here because it would otherwise keep its value from an
	/// earlier instance.
	/// </summary>
	void Awake() 
	{
		GameObject go = GameObject.FindGameObjectWithTag("SaveComponentTag");
		go.SendMessage("Register", this);

		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		level = GameObject.FindGameObjectWithTag("LevelTag");
		trophiesBehaviour = gameplay.GetComponent<TrophiesCollectedManager>();

		shakeBarTutorialActive = false;
		holeGameplayActivated = false;
	}

	/// <summary>
	/// Builds the popup, phone icon, hand and tap text clips, all hidden, with the popup centred,
	/// then fills the tap text.
	/// </summary>
	void InitTutorial()
	{
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		mcTutorialPopup = new pumpkin.display.MovieClip("Flash/slotdozer.swf:mcPopupSmallClass");
		mcTutorialPopup.gotoAndStop("start");
		mcTutorialPopup.visible = false;
		mcTutorialPopup.x = SlotInterface.Instance.ScreenWidth * 0.5f;
		mcTutorialPopup.y = SlotInterface.Instance.ScreenHeight * 0.5f;
		mcTutorialPopupPhone = mcTutorialPopup.getChildByName<pumpkin.display.MovieClip>("mcPopupContent").getChildByName<pumpkin.display.MovieClip>("mcShakeIcoAnim");
		mcTutorialPopupPhone.gotoAndStop(1);
		mcTutorialPopupPhone.visible = false;		
		mcTutorialHand = new pumpkin.display.MovieClip("Flash/slotdozer.swf:mcHandPointerClass");
		mcTutorialHand.visible = false;
		mcTapText = mcTutorialPopup.getChildByName<pumpkin.display.MovieClip>("mcTapText");
		mcTapText.visible = false;
		onHandVisibilityTimer = -1;
		canHandBeHidden = true;
		buttonToBePressed = string.Empty;

		InitializeTexts();
		mcTapText.getChildByName<pumpkin.text.TextField>("tfTapText").text = popupTapText;
	}

	public void InitTiltGlow(pumpkin.display.MovieClip mc) {
	}

	/// <summary>
	/// Returns true and does nothing else if the id was already shown, or false after opening it.
	/// popupTypeId is set even for a skipped call, and RemoveTutorialPopup later checks it.
	/// </summary>
	public bool ShowTutorialPopup(string popupType){	
		popupTypeId = popupType;
		if(popupsAlreadyShown.IndexOf(popupType) >= 0){
			// this popup has already been shown!
			return true;
		}

		// tutorial activated!
		isTutorialActive = true;
		isTutorialWasActive = true;

		// This call also records the id as shown, so the popup counts as seen as soon as it opens.
		PopupProperties popCurrent = GetPopupDataFromId(popupType);
		gameplay.SendMessage("pauseGame");

		// Tap-here mode hides the HUD and shows the tap-here object with the texture scale of its
		// second material set to zero.
		if(isTapHereActive) {
			SlotInterface.Instance.HideAllHUD(true); // hide all huds
			SlotInterface.Instance.tapHere.renderer.materials[1].mainTextureScale = new Vector2( 0, 0 );
			SlotInterface.Instance.tapHere.SetActiveRecursively( true );
		}

		mcTutorialHand.scaleX = popCurrent.handHFacing;
		mcTutorialHand.scaleY = popCurrent.handVFacing;

		// With empty text, only the hand is shown.
		if(popCurrent.text != string.Empty)
			mcTutorialPopup.visible = true;	// set the popup visible
		else
			mcTutorialPopup.visible = false;

		// set the correct positioning for the popup
		mcTutorialPopup.x = popCurrent.popupPosition.x * SlotInterface.Instance.ScreenWidth;
		mcTutorialPopup.y = popCurrent.popupPosition.y * SlotInterface.Instance.ScreenHeight;

		//set the correct positioning of the hand
		mcTutorialHand.visible = true;
		mcTutorialHand.mouseEnabled = false;
		Vector2 handPosition = SlotInterface.Instance.GetHandPosition(popupType);
		mcTutorialHand.x = handPosition.x;
		mcTutorialHand.y = handPosition.y;

		// The shake popup hides the hand and tilts it by 45 degrees.
		if(isShakeActive){
			mcTutorialHand.visible = false;
			mcTutorialHand.rotation = 45f;
		}
		else{
			mcTutorialHand.visible = true;
			mcTutorialHand.rotation = 0f;
		}

		// Popups that wait for a button press leave input enabled so the glowing button can be
		// pressed.
		if(!onTapInactive)
			InputManager.disableInputs = true;

		// These are re-read on every popup from the current Localizations strings; INIT_TEXT_1 and
		// INIT_TEXT_2 keep the values read in InitializeTexts.
		INIT_TEXT_3 = Localizations.Instance.getString("popup_init_3");
		SKILL_PAGE_1 = Localizations.Instance.getString("popup_skill_page_1");
		SKILL_PAGE_2 = Localizations.Instance.getString("popup_skill_page_2");
		MINIGAME = Localizations.Instance.getString("popup_minigame");
		TILTBAR = Localizations.Instance.getString("popup_tiltbar");
		TROPHY_ROOM = Localizations.Instance.getString("popup_trophy_room");

		// Ids not listed below keep the inspector text.
		string tutorialDescription = popCurrent.text;
		switch(popupType) {
		case "initPopup1":
			tutorialDescription = INIT_TEXT_1;
			break;
		case "initPopup2":
			tutorialDescription = INIT_TEXT_2;
			break;
		case "initPopup3":
			tutorialDescription = INIT_TEXT_3;
			break;
		case "popupFirstSkillPage1":
			tutorialDescription = SKILL_PAGE_1;
			break;
		case "popupFirstSkillPage2":
			tutorialDescription = SKILL_PAGE_2;
			break;
		case "popupMinigame":
			tutorialDescription = MINIGAME;
			break;
		case "popupTilt":
			tutorialDescription = TILTBAR;
			break;
		case "popupSpecialPrizePage":
			tutorialDescription = TROPHY_ROOM;
			break;
		} 

		mcTutorialPopup.getChildByName<pumpkin.display.MovieClip>("mcPopupContent").getChildByName<pumpkin.text.TextField>("tfHelp1").text = tutorialDescription;

		mcTutorialPopup.gotoAndPlay("start");
		// The frame script calls StopTutorialPopup when the open animation reaches the "opened"
		// label.
		mcTutorialPopup.addFrameScript("opened", StopTutorialPopup);

		stage.addChild(mcTutorialPopup);
		// Adding the hand at the top index draws it above the popup.
		stage.addChildAt(mcTutorialHand, stage.numChildren);

		if(popupType == "popupFirstMonument") {
			SlotInterface.Instance.OnPopupTutorialShown();
		}

		return false;
	}

	void ShowHideHand(bool visibility){
		mcTutorialHand.visible = visibility;
	}

	void StartInitalPopup(){
		ShowTutorialPopup("initPopup1");
	}
	
	/// <summary>
	/// Called from Update when the tap timer runs out.
	/// </summary>
	public void ShowTutorialTapExit(){
		mcTapText.visible = true;
		InputManager.disableInputs = false;
	}
	
	/// <summary>
	/// The guards run in order. Taps are ignored while a button must be pressed, and shake events
	/// only count for the shake popup. The hand is removed when allowed. An ordinary popup ignores
	/// taps until its tap text shows, and tap-here only accepts taps in the area set by
	/// CheckForTapArea.
	/// </summary>
	public void OnTutorialTap(bool isFromShaking){
		if( buttonToBePressed != string.Empty ) return;
		
		if(isFromShaking && !isShakeActive)
			return;
			
		if(canHandBeHidden && !isTapHereActive){
			mcTutorialHand.visible = false;
			stage.removeChild(mcTutorialHand);
		}

		if(!mcTapText.visible && !isTapHereActive)
			return;

		if(isTapHereActive && !tapAreatest)
			return;

		// Tap-here turns the tap into a coin drop: x, y raised to at least the bottom lock, then
		// the top and bottom locks.
		if(isTapHereActive) {
			isTutorialActive = false;
			Vector2 mousePosition = Input.mousePosition;
			float topDownLock = gameplay.GetComponent<GameplayBehaviour>().InputTopLeft.y;
			float bottomDownLock = gameplay.GetComponent<GameplayBehaviour>().InputBottomRight.y;
			ArrayList arguments = new ArrayList();
			arguments.Add(mousePosition.x);
			arguments.Add(Mathf.Max(mousePosition.y, bottomDownLock));
			arguments.Add(topDownLock);
			arguments.Add(bottomDownLock);
			gameObject.SendMessage("PlayerDropCoin", arguments);
		}


		// After popupFirstSkillPage1 the chain opens "popupFirstSkillPage" + 2; that popup sets
		// the index back to -1, so the next tap resets.
		if(nextPopupIndex < 0){
			ResetTutorial();
			CheckInitHoleGameplay();
		}
		else
			ShowTutorialPopup(nextPopupId + (nextPopupIndex + 1));
	}

	/// <summary>
	/// restartGame is only sent while SlotInterface is in its Game state.
	/// </summary>
	public void ResetTutorial() {
		if(canHandBeHidden)
			mcTutorialHand.visible = false;
		buttonToBePressed = string.Empty;
		// A shake, a press or an early tap can close the popup before its tap timer gave the input back.
		InputManager.disableInputs = false;

		mcTutorialPopup.visible = false;
		mcTutorialPopup.gotoAndStop("start");
		RemoveTutorialPopup();

		if(SlotInterface.Instance.State == SlotInterface.States.Game)
			gameplay.SendMessage("restartGame");
	}

	/// <summary>
	/// Marks a tap as valid when its y is above 60 percent of the screen height.
	/// </summary>
	public void CheckForTapArea(Vector2 position){
		tapAreatest = position.y > Screen.height * 0.6f;
	}

	public void ForcePositionHandPopup(int btnPositionY){
		mcTutorialHand.y = btnPositionY;
	}

	/// <summary>
	/// Only acts for popups that wait for a button; it clears the glow and that mode.
	/// </summary>
	public void ForceRemovePopup( ) {
		if(onTapInactive) {
			SlotInterface.Instance.SetGlowTimer();
			SlotInterface.Instance.ShowGlowButton(false, -1, -1);
			onTapInactive = false;
		}
	}

	/// <summary>
	/// Picks the delay before the tap text appears. Tap-here has none and gives input back at once.
	/// A glow that must survive uses onHandVisibilityTimer, which is 1 second for the monument
	/// popups. Other popups use tapActiveAfter.
	/// </summary>
	public void StopTutorialPopup(pumpkin.events.CEvent evt){
		pumpkin.display.MovieClip mc = evt.currentTarget as pumpkin.display.MovieClip;
		mc.gotoAndStop("opened");
		mcTapText.visible = false;
		
		if(isTapHereActive){
			tutorialTimer = -1;
			mcTapText.visible = false;
			InputManager.disableInputs = false;
		}
		else if(SlotInterface.Instance.glowMustSurvive)
			tutorialTimer = onHandVisibilityTimer;
		else
			tutorialTimer = tapActiveAfter;
	}

	/// <summary>
	/// Undoes tap-here and shake modes, removes the clips and clears the trophy first-click block.
	/// isTutorialActive stays true only after the two monument popups.
	/// </summary>
	public void RemoveTutorialPopup(){
		buttonToBePressed = string.Empty;

		if(isTapHereActive){
			isTapHereActive = false;
			SlotInterface.Instance.HideAllHUD(false); // show all huds
			SlotInterface.Instance.tapHere.SetActiveRecursively( false );			
			SlotInterface.Instance.mcTapHereAreaTimer = 0.5f;
		}

		if(isShakeActive){
			isShakeActive = false;			
			SlotInterface.Instance.SetupButtonGlow(SlotInterface.Instance.mcShakeBar, false);
			gameplay.SendMessage("restartGame");
		}
		
		stage.removeChild(mcTutorialPopup);
		if(canHandBeHidden)
			stage.removeChild(mcTutorialHand);

		trophiesBehaviour.invalidateFirstClick = false;
		shakeBarTutorialActive = false;

		if(popupTypeId == "popupFirstSkillPage2") { 
			isTutorialActive = false;
		}
		else if(popupTypeId != "popupFirstMonument" && popupTypeId != "popupSecondMonument") { 
			isTutorialActive = false;
		}
	}

	/// <summary>
	/// Coroutine that clears isTutorialActive after 0.2 seconds.
	/// </summary>
	public IEnumerator DisabletutorialDelayed(){
		yield return new WaitForSeconds (0.2F);
		isTutorialActive = false;
	}

	/// <summary>
	/// bool.ToString writes "True" or "False", and Load compares with "True".
	/// </summary>
	public void Save(){
		EncryptedPlayerPrefs.SetString("tutorialDone", tutorialDone.ToString());
	}

	public void Load(long deltaSeconds){
        tutorialDone = EncryptedPlayerPrefs.GetString("tutorialDone", "False") == "True";
		LoadPopupShown();
	}

	public void RefreshFromPause(long deltaSeconds){

	}

	/// <summary>
	/// Appends the id and writes it under the next index. The third popup makes the count 3 and
	/// uses key popupShown2. A repeated id also counts toward howManyPopup.
	/// </summary>
	void SavePopupShown(string popupId){
		popupsAlreadyShown.Add(popupId);
		
		EncryptedPlayerPrefs.SetInt("howManyPopupShown", popupsAlreadyShown.Count);
		EncryptedPlayerPrefs.SetString("popupShown" + (popupsAlreadyShown.Count - 1), 
		                               popupId);
		
		if(popupsAlreadyShown.Count == howManyPopup){
			tutorialDone = true;
		}
	} //	SavePopupShown

	/// <summary>
	/// Rebuilds the list from the stored count; a missing key adds an empty string. Hole gameplay
	/// is then started for a player who already saw the init popups.
	/// </summary>
	void LoadPopupShown(){
		popupsAlreadyShown = new List<string>();
		
		int howMany = EncryptedPlayerPrefs.GetInt("howManyPopupShown", 0);
		for(int i = 0; i < howMany; i++){
			popupsAlreadyShown.Add(EncryptedPlayerPrefs.GetString("popupShown" + i, string.Empty));
		}

		CheckInitHoleGameplay();
	} //	LoadPopupShown

	/// <summary>
	/// Sends InitHoleGameplay at most once per component, and only once initPopup1, 2 and 3 are all
	/// recorded.
	/// </summary>
	void CheckInitHoleGameplay() {
		if(!holeGameplayActivated 
		   && popupsAlreadyShown.IndexOf("initPopup1") >= 0 
		   && popupsAlreadyShown.IndexOf("initPopup2") >= 0 
		   && popupsAlreadyShown.IndexOf("initPopup3") >= 0){
			holeGameplayActivated = true;
			gameplay.SendMessage("InitHoleGameplay");
		}
	}	// CheckInitHoleGameplay

	/// <summary>
	/// Deletes the stored keys and zeroes the count but leaves popupsAlreadyShown in memory
	/// unchanged.
	/// </summary>
	void ResetPopupShown(){
		int howMany = EncryptedPlayerPrefs.GetInt("howManyPopupShown", 0);
		for(int i = 0; i < howMany; i++){
			EncryptedPlayerPrefs.DeleteKey("popupShown" + i);
		}
		EncryptedPlayerPrefs.SetInt("howManyPopupShown", 0);
	} //	ResetPopupShown

	/// <summary>
	/// Besides building the properties, this resets and sets the per-popup flags, starts button
	/// glows and records the id as shown.
	/// </summary>
	PopupProperties GetPopupDataFromId(string popupId){
		PopupData popupData = new PopupData();
		PopupProperties currentData = new PopupProperties(popupId);
		canHandBeHidden = false;
		mcTutorialPopupPhone.visible = false;

		if(popupId.StartsWith("initPopup")){
			// Reads the single digit after the prefix: "initPopup2" gives index 1 in
			// initPopupsSequence.
			int index = int.Parse(popupId.Substring("initPopup".Length, 1)) - 1;
			popupData = initPopupsSequence[index];
			nextPopupId = string.Empty;
			nextPopupIndex = -1;
		}
		else{
			nextPopupIndex = -1;
			onTapInactive = false;
			buttonToBePressed = string.Empty;
			switch(popupId){
			case "popupTapHere":
				popupData = popupTapHere;
				tapAreatest = false;
				isTapHereActive = true;
				canHandBeHidden = true;
				break;
			case "popupFirstPrize":
				popupData = popupFirstPrize;
				onTapInactive = true;
				canHandBeHidden = false;
				onHandVisibilityTimer = 1f;
				// Lights the skills button and waits for "btSkills" instead of a tap.
				SlotInterface.Instance.ShowGlowButton(true, (int)SlotInterface.MAIN_HUD_BUTTON.BUTTON_SKILLS, -1);
				buttonToBePressed = "btSkills";
				break;
			case "popupFirstSkillPage1":
				popupData = popupFirstSkillPage1;
				nextPopupId = "popupFirstSkillPage";
				nextPopupIndex = 1;
				maxPopupIndex = 1;
				break;
			case "popupFirstSkillPage2":
				popupData = popupFirstSkillPage2;
				break;
			case "popupMinigame":
				popupData = popupMinigame;
				break;
			case "popupTilt":
				popupData = popupTilt;
				isShakeActive = true;
				buttonToBePressed = "mcShakeBar";
				// The phone icon uses frame 1 on iPhone and frame 2 on other platforms.
				if(Application.platform == RuntimePlatform.IPhonePlayer)
					mcTutorialPopupPhone.gotoAndStop(1);
				else
					mcTutorialPopupPhone.gotoAndStop(2);
				SlotInterface.Instance.SetupButtonGlow(SlotInterface.Instance.mcShakeBar, true);
				shakeBarTutorialActive = true;
				break;
			case "popupFirstMonument":
				popupData = popupFirstMonument;
				onTapInactive = true;
				canHandBeHidden = false;
				onHandVisibilityTimer = 1f;
				SlotInterface.Instance.glowMustSurvive = true;
				SlotInterface.Instance.ShowGlowButton(true, (int)SlotInterface.MAIN_HUD_BUTTON.BUTTON_SETTINGS, 
					(int)SettingsPopupBehaviour.SHOP_OPTIONS.STORE);
				buttonToBePressed = "btOptionsIngame";
				break;
			case "popupSecondMonument":
				popupData = popupSecondMonument;
				onTapInactive = true;
				canHandBeHidden = false;
				onHandVisibilityTimer = 1f;
				SlotInterface.Instance.glowMustSurvive = true;
				buttonToBePressed = "btStats";
				break;
			case "popupSpecialPrizePage":
				popupData = popupSpecialPrizePage;
				trophiesBehaviour.invalidateFirstClick = true;
				break;
			}
		}

		currentData.text = popupData.text;
		currentData.popupPosition = popupData.popupPosition;
		currentData.handPosition = popupData.handPosition;
		currentData.handHFacing = popupData.handFacing.x;
		currentData.handVFacing = popupData.handFacing.y;
		
		SavePopupShown(popupId);
		// hack!
		if(popupId == "popupSecondMonument")
			SavePopupShown("popupFirstMonument");

		return currentData;
	}	// GetPopupDataFromId

	/// <summary>
	/// Both timers run on the TimeManager master delta. The hand timer only counts down while input
	/// is enabled, so the hand can be hidden one second after input returns.
	/// </summary>
	void Update(){

		if(tutorialTimer >= 0) {
			tutorialTimer -= TimeManager.Instance.MasterSource.DeltaTime;
			if(tutorialTimer < 0) {
				tutorialTimer = -1;
				ShowTutorialTapExit();
				canHandBeHidden = true;
			}
		}

		if(!InputManager.disableInputs && onHandVisibilityTimer >= 0) {
			onHandVisibilityTimer -= TimeManager.Instance.MasterSource.DeltaTime;
			if(onHandVisibilityTimer < 0) {
				onHandVisibilityTimer = -1;
				canHandBeHidden = true;
			}
		}
	}
}
