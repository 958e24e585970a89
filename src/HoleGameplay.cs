/*
 * Runs a timed minigame on the bridge. A start sets the shared static flags, waits 1.5 seconds,
 * opens the hole and schedules the stop after HOLE_TIME. SwitchHole hides one of three bridge
 * blocks and enables the small colliders. CoinInHole counts each coin that falls through. One
 * second after a timed stop, DeactivateCollider uses that count and the postponed-event flags in
 * PlayerProfile to choose exactly one follow-up. The firstHole flag is saved through the save and
 * load components this object registers with.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HoleGameplay : MonoBehaviour, LoadDataInterface, SaveInterface {

	/// <summary>
	/// These flags are static, so every instance shares one value, and they outlive a scene reload
	/// until Start clears them.
	/// </summary>
	public static bool holeGameplayActive = false;
	/// <summary>
	/// Stays true after holeGameplayActive turns false, until DeactivateCollider or
	/// StopHoleGameplayFast clears it, so it also covers the one-second wind-down.
	/// </summary>
	public static bool holeGameplayActiveRetareded = false;
	public static bool holeGameplayActiveBeforeQuit = false;
	/// <summary>
	/// Default duration in seconds, replaced by the config value in DataInitialization.
	/// </summary>
	protected float HOLE_TIME = 10;
	public static bool holeColliderActive = false;
	public static bool holeWaitForActivation = false;		//used

	public static bool holeGameplayWasActive = false;
	public static bool holeGameplayWithWins = false;

	protected GameObject saveComponent;

	protected List<GameObject> blocks;
	protected GameObject dozer;

	private GameObject gameplay;
	private GameObject mainlevel;
	private GameObject fakeCollider;
	private AchievementsBehaviour achievements;
	
	/// <summary>
	/// Index into blocks, 0 to 2; it starts at 0.
	/// </summary>
	protected int currentBlockIdx;

	public float DOZER_SPEED_MULTIPLIER;

	/// <summary>
	/// Handle to the pending stop timer; null when no timed run is pending.
	/// </summary>
	private DelayedExecution.WaitController endGameplayController;

	/// <summary>
	/// Reset on each start and raised by CoinInHole; DeactivateCollider starts the slot machine
	/// only when it is above zero.
	/// </summary>
	public float howManyWon = 0;							//used

	private bool firstHole;

	protected BoxCollider minigameTrigger;
	
	/// <summary>
	/// Each tagged and named object looked up here must exist in the scene, or the calls made on it
	/// throw.
	/// </summary>
	private void Awake(){
		//init save stuff
		GameObject loadObject = GameObject.FindGameObjectWithTag("LoadDataComponentTag");
		loadObject.SendMessage("Register", this);

		saveComponent = GameObject.FindGameObjectWithTag("SaveComponentTag");
		saveComponent.SendMessage ("Register", this);

		//load blocks
		blocks = new List<GameObject>();
		// The list order sets the indices: 0 is bridge_4, 1 is bridge_2 and 2 is bridge_3, which
		// the first hole always uses.
		blocks.Add(GameObject.Find("bridge_4"));
		blocks.Add(GameObject.Find("bridge_2"));
		blocks.Add(GameObject.Find("bridge_3"));
		dozer = GameObject.Find("dozer");
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
		fakeCollider = GameObject.Find("fakeCollider");
		minigameTrigger = GameObject.FindGameObjectWithTag ("MinigameTrigger").GetComponent<BoxCollider> ();
		//achievement
		achievements = gameplay.GetComponent<AchievementsBehaviour>();
	}

	private void Start() {
		ActivateSmallColliders( false );
		holeGameplayActive = false;
		holeGameplayActiveRetareded = false;
		holeColliderActive = false;
	}

	public void DataInitialization() {
		HOLE_TIME = ConfigReader.Instance.GetParameterById( "minigame_duration" );
		DOZER_SPEED_MULTIPLIER = ConfigReader.Instance.GetParameterById( "minigame_dozer_speed_mult" );
	}

	public void StartHoleGameplay() {

		// If the slot machine or disco is busy, or the slot state is not IngamePage, the start is
		// only queued through holeWaitForActivation. Nothing here starts it again later.
		if ( !holeGameplayActive ) {
			if(	SlotInterface.Instance.State == SlotInterface.IngamePage &&
				!SlotMachineComponent.slotMachineActive &&
				!DiscoBehaviour.discoGameplayActive
			) {
				holeWaitForActivation = false;

				//end current effects and all wind
				SpecialEffectsManager.Instance.StopAllEffects();
				SpecialEffectsManager.Instance.StartEffectsByEvent("minigame");

				FlyierManager.Instance.CreateBigFlyier("mcSvolMinigameClass",false);
				holeGameplayActive = true;
				holeGameplayWasActive = true;
				holeGameplayActiveRetareded = true;
				howManyWon = 0;
				StartCoroutine(StartRealGameplay());
			}else {
				holeWaitForActivation = true;
			}
		}

	}


	/// <summary>
	/// Skips the active, slot-state, slot-machine and disco checks, and leaves
	/// holeGameplayWasActive and holeWaitForActivation unchanged.
	/// </summary>
	public void StartHoleGameplayFast() {

		//end current effects and all wind
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent("minigame");

		FlyierManager.Instance.CreateBigFlyier("mcSvolMinigameClass",false);
		holeGameplayActive = true;
		holeGameplayActiveRetareded = true;
		howManyWon = 0;
		StartCoroutine(StartRealGameplay());
	}

	/// <summary>
	/// The stop timer is created only after the 1.5-second delay, so with HOLE_TIME 10 the run
	/// stops about 11.5 seconds after the start.
	/// </summary>
	public IEnumerator StartRealGameplay() {
		SlotInterface.Instance.ShowCounterHUD( true );
		yield return new WaitForSeconds(1.5f);
		holeColliderActive = true;
		endGameplayController = DelayedExecution.DoSomethingLater(this, StopHoleGameplay, HOLE_TIME);
		dozer.SendMessage("SpeedUpDozer", DOZER_SPEED_MULTIPLIER);
	}

	/// <summary>
	/// With true, the three block colliders and the minigame trigger are on and fakeCollider is
	/// off; with false, it is the reverse.
	/// </summary>
	private void ActivateSmallColliders(bool value) {
		fakeCollider.collider.enabled = !value;
		blocks[0].collider.enabled = value;
		blocks[1].collider.enabled = value;
		blocks[2].collider.enabled = value;
		minigameTrigger.enabled = value;
	}

	/// <summary>
	/// Timed stop: holeColliderActive, the retarded flag and the HUD stay as they are until
	/// DeactivateCollider runs one second later. The handle is dropped without being cancelled.
	/// </summary>
	public void StopHoleGameplay() {

		holeGameplayActive = false;
		ActivateSmallColliders( false );
		endGameplayController = null;
		// Every block is shown again, which closes whichever hole SwitchHole opened.
		blocks[0].active = true;
		blocks[1].active = true;
		blocks[2].active = true;
		dozer.SendMessage("SlowDownDozer");
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.CheckForActiveEvents();
		gameplay.SendMessage("CheckForTrappedCoins");
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_EASY );
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_MEDIUM );
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_HARD );
		StartCoroutine(DeactivateCollider());
	}

	/// <summary>
	/// Immediate stop: it clears every flag and hides the HUD at once, and no follow-up from
	/// DeactivateCollider runs.
	/// </summary>
	public void StopHoleGameplayFast() {

		holeGameplayActive = false;
		ActivateSmallColliders( false );
		// The end timer of a run still going is cancelled, so it cannot stop the game a second time.
		if ( endGameplayController != null ) endGameplayController.cancel = true;
		endGameplayController = null;
		blocks[0].active = true;
		blocks[1].active = true;
		blocks[2].active = true;
		dozer.SendMessage("SlowDownDozer");
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.CheckForActiveEvents();
		gameplay.SendMessage("CheckForTrappedCoins");
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_EASY );
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_MEDIUM );
		achievements.ResetAchievement( AchievementsBehaviour.AchievementType.MINIGAME_COINS_HARD );
		SlotInterface.Instance.ShowCounterHUD( false );
		holeColliderActive = false;
		holeGameplayActiveRetareded = false;
		holeGameplayWithWins = false;
	}

	/// <summary>
	/// Only the first true branch runs. For example, with howManyWon 2 and posticipateDisco set,
	/// only the slot machine starts, with -1.
	/// </summary>
	public IEnumerator DeactivateCollider() {
		yield return new WaitForSeconds(1);

		if( howManyWon > 0 ){
			mainlevel.BroadcastMessage("StartSlotMachineGameplay", -1);
		} else if( PlayerProfile.posticipateSlotMachine ){
			PlayerProfile.posticipateSlotMachine = false;
			// The cast is needed because a literal 0 converts to SendMessageOptions and would pick
			// that overload instead of passing 0 as the argument.
			mainlevel.BroadcastMessage("StartSlotMachineGameplay", (object)0);
		} else if( PlayerProfile.posticipateDisco ){
			gameplay.SendMessage("DiscoGameplayStart");
		} else if( PlayerProfile.posticipateDoubleDozer ){
			GameObject.Find("dozer").SendMessage("StartLongerMovement");
		} else if (PlayerProfile.posticipateLevelPassed){
			gameplay.SendMessage("LevelPassedActions");
		} else{
            gameplay.SendMessage("RestarHoleGameplayTimer");
		}

		// The HUD stays visible after a win, when the slot machine is started above.
		if( howManyWon == 0 ){
			SlotInterface.Instance.ShowCounterHUD( false );
		}

		holeColliderActive = false;
		holeGameplayActiveRetareded = false;
		holeGameplayWithWins = false;
	}

	public void CoinInHole( GameObject coin ){

		Vector3 screenPos = GameObject.FindGameObjectWithTag("MainCamera").camera.WorldToScreenPoint(coin.transform.position);
		FlyierManager.Instance.CreateLittleFlyier2( screenPos, "mcSvolazGreatClass" );
		Vector3 minigamePos = coin.GetComponent<ItemBehaviour>().minigamePosition;
		// The hole is chosen from x: with x 0.3 the center hole blinks, with x -1.0 HOLE_3 blinks,
		// and with x 1.0 HOLE_1 blinks.
		if( Mathf.Abs( minigamePos.x ) < 0.6413f ){	//center
			SpecialEffectsManager.Instance.StartBlinkingEffect( SpecialEffectsManager.HOLE_2, 0.5f, SpecialEffectsManager.ALL_TOGHETER );
		} else if( minigamePos.x < 0f ){													//izquierda
			SpecialEffectsManager.Instance.StartBlinkingEffect( SpecialEffectsManager.HOLE_3, 0.5f, SpecialEffectsManager.ALL_TOGHETER );
		} else {																			//derecha
			SpecialEffectsManager.Instance.StartBlinkingEffect( SpecialEffectsManager.HOLE_1, 0.5f, SpecialEffectsManager.ALL_TOGHETER );
		}

		howManyWon++;
		holeGameplayWithWins = true;
		SlotLogger.Instance.LogMinigameCoins();
		// These three counters are reset when the run stops.
		achievements.AchievementEvent( AchievementsBehaviour.AchievementType.MINIGAME_COINS_EASY );
		achievements.AchievementEvent( AchievementsBehaviour.AchievementType.MINIGAME_COINS_MEDIUM );
		achievements.AchievementEvent( AchievementsBehaviour.AchievementType.MINIGAME_COINS_HARD );
	}

	public void SwitchHole(){
		ActivateSmallColliders( true );
		
		// The block opened last time is shown again before a new one is hidden.
		blocks[currentBlockIdx].active = true;
		
		//select random block
		int cBlockIdx;
		// Random.Range with int bounds excludes 3, so the loop picks 0, 1 or 2, different from the
		// current index.
		do {
			cBlockIdx = Random.Range(0, 3);
		} while (currentBlockIdx == cBlockIdx);

		// The first hole is checked after the loop, so the loop's pick is discarded and index 2 is
		// used together with the tutorial popup.
		if ( firstHole ) {
			firstHole = false;
			cBlockIdx = 2;
			StartCoroutine( ShowMinigamePopup() );
		}

		currentBlockIdx = cBlockIdx;

		blocks[currentBlockIdx].active = false;
	}

	public IEnumerator ShowMinigamePopup(){
		yield return new WaitForSeconds(0.5f);
		gameplay.SendMessage("ShowTutorialPopup","popupMinigame");
	}

	public void Save (){
		// bool.ToString gives "True" or "False", which Load and ResetHoleGameplay compare with
		// "True"; a missing key defaults to the first-hole case.
		EncryptedPlayerPrefs.SetString ("firstHole", firstHole.ToString());
	}

	public void Load ( long deltaSeconds ) {
		firstHole = EncryptedPlayerPrefs.GetString("firstHole", "True") == "True";
	}

	public void RefreshFromPause(long deltaSeconds){

	}

	public void ResetHoleGameplay() {
		firstHole = EncryptedPlayerPrefs.GetString("firstHole", "True") == "True";
	}

	/// <summary>
	/// Pause and resume only the pending stop timer; when no timer is pending, both do nothing.
	/// </summary>
	private void PauseHoleGameplay() {
		if ( endGameplayController != null ) {
			endGameplayController.pause = true;
		}
	}

	private void RestartHoleGameplay() {
		if ( endGameplayController != null ) {
			endGameplayController.pause = false;
		}
	}

}
