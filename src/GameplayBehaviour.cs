using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table: it spawns the player's coins and the special items, keeps the list of what lies on the
/// table, fills the tilt bar, runs the shake, the level-up sequence, the countdown to the next hole
/// game and the postponed work, and freezes the table while the UI asks for a pause.
/// </summary>
public class GameplayBehaviour : MonoBehaviour
{
	// Tilt bar fill; 1.0 or more is full and lets the player shake.
	public static float tiltBarLevel = 0f;

	public bool levelPassedSequence = false;
	public PlayerAbilities.Abilities posticipateAbilityUpdate = PlayerAbilities.Abilities.NONE;

	// The tap band for coin drops, in screen pixels with y up; only y is used by the input code.
	public Vector2 inputTopLeft = new Vector2(0f, 780f);
	public Vector2 inputBottomRight = new Vector2(640f, 560f);

	// Prefabs: every coin type uses coinPrefab, and ItemBehaviour.type tells them apart.
	public GameObject coinPrefab;
	public GameObject diamondPrefab;
	public GameObject prizePrefab;

	// The table in world units: x across, z from the pusher (far) to the front edge (near).
	public float tableLeftX = -2.7f;
	public float tableRightX = 2.7f;
	public float dropFarZ = -6.0f;
	public float dropNearZ = -3.0f;
	public float dropHeight = 2.0f;
	public float tableHeight = 0.0f;

	public int initialCoinsOnTable = 30;
	public int rainCoins = 10;
	public float bigCoinScale = 2f;
	public float shakeForce = 3f;
	// Seconds of play between two hole games, once the intro tutorials have armed the countdown.
	public float holeGameplayInterval = 90f;
	public float levelPassedDuration = 3f;

	protected List<GameObject> itemsOnTable = new List<GameObject>();
	protected int coinsSinceBonus = 0;
	protected bool gamePaused = false;
	protected bool restoreBuilding = false;
	protected bool tiltTutorialAsked = false;
	protected bool initPopup1Asked = false;
	protected bool initPopup3Asked = false;
	protected string pendingInitPopup = string.Empty;

	protected bool holeTimerArmed = false;
	protected bool holeTimerPaused = false;
	protected float holeTimer = -1f;

	protected GameObject mainlevel;
	protected GameObject dozer;
	protected GameObject walls;
	protected DiscoBehaviour disco;

	public Vector2 InputTopLeft
	{
		get { return inputTopLeft; }
	}

	public Vector2 InputBottomRight
	{
		get { return inputBottomRight; }
	}

	void Awake()
	{
		tiltBarLevel = 0f;
		mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
		walls = GameObject.FindGameObjectWithTag("LateralWallsTag");
		dozer = GameObject.Find("dozer");
		disco = (DiscoBehaviour)FindObjectOfType(typeof(DiscoBehaviour));
	}

	void Update()
	{
		if (restoreBuilding)
		{
			restoreBuilding = false;
			RestoreBuilding();
		}

		// Android back key: SlotInterface closes what is open and says whether the key is left to
		// the caller; in play that asks to quit to the menu, on the start page it quits the app, on
		// another page it goes back as that page's back button does.
		if (Input.GetKeyDown(KeyCode.Escape) && SlotInterface.Instance != null && SlotInterface.Instance.CheckAndroidBackButton())
		{
			SlotInterface ui = SlotInterface.Instance;
			if (ui.State == SlotInterface.IngamePage)
			{
				ui.ShowConfrimQuitPopup();
			}
			else if (ui.State == SlotInterface.StartPage)
			{
				Application.Quit();
			}
			else
			{
				ui.State = ui.State == SlotInterface.ShopPage ? ui.ShopPrevPage : (ui.State == SlotInterface.PausePage ? SlotInterface.StartPage : ui.PrevPage);
			}
		}

		// Countdown to the next hole game, on table time (it stops while the table is frozen).
		if (holeTimer >= 0f && !holeTimerPaused)
		{
			holeTimer -= Time.deltaTime;
			if (holeTimer < 0f)
			{
				holeTimer = -1f;
				ActivateHoleGameplay();
			}
		}

		if (IsFreeForTutorial())
		{
			ShowPostponedTutorial();
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Table

	private void initGameplay()
	{
		for (int i = 0; i < initialCoinsOnTable; i++)
		{
			SpawnItem(coinPrefab, ItemBehaviour.ItemType.COIN, RandomTablePosition());
		}

		// The save is loaded in the registry's Start, which may come after this: the monument is put
		// back on the first frame.
		restoreBuilding = true;
		coinsSinceBonus = 0;
		UpdateTiltBar();
	}

	/// <summary>
	/// A monument that was on the table when the player left is put back.
	/// </summary>
	protected void RestoreBuilding()
	{
		BuildingsBehaviour buildings = GetComponent<BuildingsBehaviour>();
		foreach (BuildingsBehaviour.BuildingItem item in buildings.listOfBuildings)
		{
			if (item.justSpawn && !item.used)
			{
				GameObject model = buildings.GetBuildingForGameInit(item.type);
				buildings.SpawnBuildingFromLoad(item.type);
				GameObject buildingObj = Instantiate(model, RandomTablePosition(), Quaternion.identity) as GameObject;
				buildingObj.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
				buildingObj.transform.localScale = new Vector3(item.scale, item.scale, item.scale);
				buildingObj.AddComponent<ItemCollision>();
				buildingObj.GetComponent<ItemCollision>().isMonument = true;
				buildingObj.rigidbody.mass = 3;
				SpawnBuilding(buildingObj);
				break;
			}
		}
	}

	private void resetGameplay()
	{
		foreach (GameObject item in itemsOnTable)
		{
			Destroy(item);
		}
		itemsOnTable.Clear();
		tiltBarLevel = 0f;
		initGameplay();
	}

	private void pauseGame()
	{
		if (gamePaused)
		{
			return;
		}
		gamePaused = true;
		Time.timeScale = 0f;
		dozer.SendMessage("stopGameplay");
		disco.pauseDiscoTimer(true);
	}

	private void restartGame()
	{
		if (!gamePaused)
		{
			return;
		}
		gamePaused = false;
		Time.timeScale = 1f;
		dozer.SendMessage("restartGameplay");
		disco.pauseDiscoTimer(false);
	}

	protected Vector3 RandomTablePosition()
	{
		return new Vector3(Random.Range(tableLeftX, tableRightX), tableHeight, Random.Range(dropFarZ, dropNearZ));
	}

	protected ItemBehaviour SpawnItem(GameObject prefab, ItemBehaviour.ItemType type, Vector3 position)
	{
		GameObject item = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		ItemBehaviour behaviour = item.GetComponent<ItemBehaviour>();
		behaviour.type = type;
		itemsOnTable.Add(item);
		return behaviour;
	}

	/// <summary>
	/// The player's coin: parameters are the tap's screen x and y (y already clamped into the band)
	/// and the band's top and bottom y. x maps across the table, y from the near drop line (bottom
	/// of the band) to the far one (top).
	/// </summary>
	private void SpawnCoin(ArrayList parameters)
	{
		float x = (float)parameters[0];
		float y = (float)parameters[1];
		float top = (float)parameters[2];
		float bottom = (float)parameters[3];

		float across = Mathf.Clamp01(x / Screen.width);
		float depth = top > bottom ? Mathf.Clamp01((y - bottom) / (top - bottom)) : 0f;
		Vector3 position = new Vector3(tableLeftX + (tableRightX - tableLeftX) * across, dropHeight, dropNearZ + (dropFarZ - dropNearZ) * depth);

		ItemBehaviour coin = SpawnItem(coinPrefab, ItemBehaviour.ItemType.COIN, position);
		SlotDozerSoundManager.Instance.PlayCoinSound();
		gameObject.SendMessage("NotifyDropCoin");

		// With COINS_FOR_TRANSFORM percent the dropped coin becomes a special coin.
		if (Random.Range(0f, 100f) < PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.COINS_FOR_TRANSFORM))
		{
			ItemBehaviour.ItemType special = PlayerAbilities.Instance.GetCoinTransformationType();
			if (special != ItemBehaviour.ItemType.NONE)
			{
				coin.type = special;
				coin.transformed = true;
				SlotDozerSoundManager.Instance.PlayCoinChange();
			}
		}

		// Every COINS_FOR_BONUS dropped coins a wonder coin falls too.
		coinsSinceBonus++;
		if (coinsSinceBonus >= (int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.COINS_FOR_BONUS))
		{
			coinsSinceBonus = 0;
			SpawnBonus();
		}

		// With COINS_FOR_PRIZES tenths of a percent a prize falls too.
		if (Random.Range(0f, 1000f) < PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.COINS_FOR_PRIZES))
		{
			SpawnPrize();
		}

		if (!initPopup1Asked)
		{
			initPopup1Asked = true;
			pendingInitPopup = "initPopup1";
		}
	}

	private void SpawnBonus()
	{
		ItemBehaviour.ItemType bonus = PlayerAbilities.Instance.GetNextBonusType();
		if (bonus == ItemBehaviour.ItemType.NONE)
		{
			return;
		}
		SpawnItem(coinPrefab, bonus, RandomDropPosition());
		SlotDozerSoundManager.Instance.PlaySpawnBonusCoin();
	}

	private void SpawnBigCoin()
	{
		ItemBehaviour coin = SpawnItem(coinPrefab, ItemBehaviour.ItemType.BIG_COIN, RandomDropPosition());
		coin.transform.localScale = new Vector3(bigCoinScale, bigCoinScale, bigCoinScale);
		SlotDozerSoundManager.Instance.PlayCoinBigSound();
	}

	private void SpawnPrize()
	{
		ItemBehaviour.ItemType prize = PlayerAbilities.Instance.GetNextPrizeType();
		SpawnItem(prizePrefab, prize, RandomDropPosition());
		PlayerAbilities.Instance.UpdatePrizesOnTable(prize);
	}

	protected void SpawnDiamond()
	{
		SpawnItem(diamondPrefab, ItemBehaviour.ItemType.DIAMOND, RandomDropPosition());
	}

	/// <summary>
	/// Cheat: the newest plain coin on the table becomes a big coin.
	/// </summary>
	private void EnlargeCoin()
	{
		for (int i = itemsOnTable.Count - 1; i >= 0; i--)
		{
			ItemBehaviour coin = itemsOnTable[i].GetComponent<ItemBehaviour>();
			if (coin.type == ItemBehaviour.ItemType.COIN)
			{
				coin.type = ItemBehaviour.ItemType.BIG_COIN;
				coin.transform.localScale = new Vector3(bigCoinScale, bigCoinScale, bigCoinScale);
				SlotDozerSoundManager.Instance.PlayCoinBigSound();
				return;
			}
		}
	}

	protected Vector3 RandomDropPosition()
	{
		return new Vector3(Random.Range(tableLeftX, tableRightX), dropHeight, Random.Range(dropFarZ, dropNearZ));
	}

	private void SpawnBuilding(GameObject building)
	{
		itemsOnTable.Add(building);
	}

	private void DestroyCoin(GameObject coin)
	{
		// ColliderBehaviour can send this twice for the same coin.
		if (itemsOnTable.Remove(coin))
		{
			Destroy(coin);
		}
	}

	public int GetHowManyCoins(ItemBehaviour.ItemType type)
	{
		int count = 0;
		foreach (GameObject item in itemsOnTable)
		{
			if (item.GetComponent<ItemBehaviour>().type == type)
			{
				count++;
			}
		}
		return count;
	}

	private void ShowWalletFx(ArrayList parameters)
	{
		SlotDozerSoundManager.Instance.PlayCoinWinSound();
	}

	/// <summary>
	/// Sent for an item that fell off a side (ColliderBehaviour's "lost" branch).
	/// </summary>
	private void OnCoinLost()
	{
		SlotDozerSoundManager.Instance.PlayGenericSound("coinOff");
	}

	/// <summary>
	/// After a hole game the bridge blocks are solid again: items that sank below the table where a
	/// hole was are put back on it.
	/// </summary>
	private void CheckForTrappedCoins()
	{
		foreach (GameObject item in itemsOnTable)
		{
			Vector3 position = item.transform.position;
			if (position.y < tableHeight)
			{
				item.transform.position = new Vector3(position.x, tableHeight, position.z);
			}
		}
	}

	protected void PushCoins(float force)
	{
		foreach (GameObject item in itemsOnTable)
		{
			item.rigidbody.AddForce(new Vector3(Random.Range(-0.5f, 0.5f), force * 0.5f, force), ForceMode.VelocityChange);
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Collected items

	/// <summary>
	/// Every coin or prize reaching the tray fills the tilt bar by COINS_FOR_TILT_LEVEL percent.
	/// </summary>
	public void OnItemCollected(ItemBehaviour item)
	{
		if (tiltBarLevel >= 1f)
		{
			return;
		}
		tiltBarLevel = Mathf.Min(1f, tiltBarLevel + PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL) / 100f);
		UpdateTiltBar();
		SlotDozerSoundManager.Instance.PlayTiltBarLevel(Mathf.FloorToInt(3f * tiltBarLevel));
		if (tiltBarLevel >= 1f && !tiltTutorialAsked)
		{
			tiltTutorialAsked = true;
			PlayerProfile.posticipatePopupTilt = true;
		}
	}

	/// <summary>
	/// The effect of a special coin, and progress for its skill.
	/// </summary>
	public void OnSpecialCoinCollected(ItemBehaviour item)
	{
		PlayerAbilities.Abilities skill = PlayerAbilities.Abilities.COINS_FOR_BONUS;
		switch (item.type)
		{
		case ItemBehaviour.ItemType.COIN_XP:
			ArrayList parameters = new ArrayList();
			parameters.Add(0);
			parameters.Add(item.bonusXp);
			gameObject.SendMessage("PlayerGainCoin", parameters);
			break;
		case ItemBehaviour.ItemType.COIN_SLOT:
			skill = PlayerAbilities.Abilities.SLOT_PROBABILITY;
			if (TutorialBehaviour.shakeBarTutorialActive)
			{
				PlayerProfile.posticipateSlotMachine = true;
			}
			else
			{
				mainlevel.BroadcastMessage("StartSlotMachineGameplay", (object)0);
			}
			break;
		case ItemBehaviour.ItemType.COIN_WALLS:
			skill = PlayerAbilities.Abilities.WALLS_TIMER;
			walls.active = true;
			walls.BroadcastMessage("MoveWalls");
			break;
		case ItemBehaviour.ItemType.COIN_RAIN:
			for (int i = 0; i < rainCoins; i++)
			{
				SpawnItem(coinPrefab, ItemBehaviour.ItemType.COIN, RandomDropPosition());
			}
			SlotDozerSoundManager.Instance.PlayCoinRainSound();
			SpecialEffectsManager.Instance.StartEffectsByEvent("rain");
			break;
		case ItemBehaviour.ItemType.COIN_TILT:
			skill = PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL;
			UpdateTiltBarAtMax();
			break;
		case ItemBehaviour.ItemType.COIN_DOZER:
			skill = PlayerAbilities.Abilities.DOZER_SPEED;
			if (IsModeActive())
			{
				PlayerProfile.posticipateDoubleDozer = true;
			}
			else
			{
				dozer.SendMessage("StartLongerMovement");
			}
			break;
		case ItemBehaviour.ItemType.COIN_ATTACK:
			SlotDozerSoundManager.Instance.PlayWhistleSound();
			PushCoins(shakeForce);
			break;
		case ItemBehaviour.ItemType.COIN_DISCO:
			gameObject.SendMessage("DiscoGameplayStart");
			break;
		}
		if (item.transformed)
		{
			skill = PlayerAbilities.Abilities.COINS_FOR_TRANSFORM;
		}
		PlayerAbilities.Instance.UpdateAbility(skill);

		if (!initPopup3Asked)
		{
			initPopup3Asked = true;
			pendingInitPopup = "initPopup3";
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Tilt bar and shake

	/// <summary>
	/// HUD frames 1 to 4; 4 is the full bar.
	/// </summary>
	private void UpdateTiltBar()
	{
		if (SlotInterface.Instance != null)
		{
			SlotInterface.Instance.UpdateShakeBarHUD(1 + Mathf.FloorToInt(3f * Mathf.Clamp01(tiltBarLevel)));
		}
	}

	private void UpdateTiltBarAtMax()
	{
		tiltBarLevel = 1f;
		UpdateTiltBar();
		SlotDozerSoundManager.Instance.PlayGenericSound("barFill");
	}

	private void ShakeMachine()
	{
		PushCoins(shakeForce);
		SlotDozerSoundManager.Instance.PlayTiltShake(Mathf.FloorToInt(3f * tiltBarLevel));
		tiltBarLevel = 0f;
		UpdateTiltBar();
		SlotDozerSoundManager.Instance.PlayShake();
		gameObject.SendMessage("NotifyShake");
	}

	private void UpdateAbilityAfterUpgrade(PlayerAbilities.Abilities ability)
	{
		// The thresholds are read from PlayerAbilities at each use; a new wonder-coin threshold
		// starts a fresh count, a new tilt step shows on the bar.
		if (ability == PlayerAbilities.Abilities.COINS_FOR_BONUS)
		{
			coinsSinceBonus = 0;
		}
		UpdateTiltBar();
	}

	////////////////////////////////////////////////////////////////////////////
	// Level passed and postponed work

	private void StartLevelPassedSequence()
	{
		StartCoroutine(LevelPassedSequence());
	}

	protected IEnumerator LevelPassedSequence()
	{
		levelPassedSequence = true;
		SlotDozerSoundManager.Instance.PlayGenericSound("levelUp");
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent("levelUp");
		GameObject.FindGameObjectWithTag("SlotParticlesManager").SendMessage("PlayLevelUpParticles");
		// A level is worth a diamond on the table.
		SpawnDiamond();
		SlotInterface.Instance.posticipateSocialPopup = SlotInterface.NotificationType.LEVEL_PASSED;
		yield return new WaitForSeconds(levelPassedDuration);
		levelPassedSequence = false;
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.CheckForActiveEvents();
		AfterLevelPassedCheck();
	}

	/// <summary>
	/// Runs the first piece of postponed work: an ability-up popup, then a mode that waited for the
	/// table to be free. The popups' buttons call this again, so the rest follows in turn; the
	/// postponed tutorials are shown from Update once nothing else is on screen.
	/// </summary>
	public void AfterLevelPassedCheck()
	{
		if (levelPassedSequence)
		{
			return;
		}
		if (posticipateAbilityUpdate != PlayerAbilities.Abilities.NONE)
		{
			PlayerAbilities.Abilities ability = posticipateAbilityUpdate;
			posticipateAbilityUpdate = PlayerAbilities.Abilities.NONE;
			PlayerAbilities.Instance.GetAbilityById(ability).ShowFeedback();
			return;
		}
		if (IsModeActive())
		{
			return;
		}
		if (PlayerProfile.posticipateSlotMachine)
		{
			PlayerProfile.posticipateSlotMachine = false;
			mainlevel.BroadcastMessage("StartSlotMachineGameplay", (object)0);
		}
		else if (PlayerProfile.posticipateDisco)
		{
			DiscoGameplayStart();
		}
		else if (PlayerProfile.posticipateDoubleDozer)
		{
			dozer.SendMessage("StartLongerMovement");
		}
		else if (PlayerProfile.posticipateLevelPassed)
		{
			gameObject.SendMessage("LevelPassedActions");
		}
	}

	// The slot machine or a mini-game holds the table.
	protected static bool IsModeActive()
	{
		return SlotMachineComponent.slotMachineActive || HoleGameplay.holeGameplayActive || DiscoBehaviour.discoGameplayActive;
	}

	protected bool IsFreeForTutorial()
	{
		return SlotInterface.Instance != null && SlotInterface.Instance.State == SlotInterface.IngamePage && SlotInterface.Instance.currentPopup == null
			&& !GetComponent<TutorialBehaviour>().isTutorialActive && !levelPassedSequence
			&& !IsModeActive()
			&& FlyierManager.Instance.IsBigFlyierListEmpty();
	}

	protected void ShowPostponedTutorial()
	{
		TutorialBehaviour tutorial = GetComponent<TutorialBehaviour>();
		if (PlayerProfile.posticipatePopupTilt)
		{
			PlayerProfile.posticipatePopupTilt = false;
			tutorial.ShowTutorialPopup("popupTilt");
		}
		else if (PlayerProfile.posticipateFirstPrizePopup)
		{
			PlayerProfile.posticipateFirstPrizePopup = false;
			tutorial.ShowTutorialPopup("popupFirstPrize");
		}
		else if (PlayerProfile.posticipateFirstMonumentPopup)
		{
			PlayerProfile.posticipateFirstMonumentPopup = false;
			tutorial.ShowTutorialPopup("popupFirstMonument");
		}
		else if (pendingInitPopup == "initPopup1")
		{
			pendingInitPopup = string.Empty;
			gameObject.SendMessage("StartInitalPopup");
		}
		else if (pendingInitPopup != string.Empty)
		{
			string popup = pendingInitPopup;
			pendingInitPopup = string.Empty;
			tutorial.ShowTutorialPopup(popup);
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Disco

	private void DiscoGameplayStart()
	{
		if (SlotMachineComponent.slotMachineActive || HoleGameplay.holeGameplayActive)
		{
			PlayerProfile.posticipateDisco = true;
			return;
		}
		PlayerProfile.posticipateDisco = false;
		disco.StartDiscoGameplay(new List<GameObject>(itemsOnTable));
	}

	////////////////////////////////////////////////////////////////////////////
	// Countdown to the hole game

	/// <summary>
	/// The intro tutorials are done: the countdown starts for the first time (also during loading).
	/// </summary>
	private void InitHoleGameplay()
	{
		holeTimerArmed = true;
		holeTimer = holeGameplayInterval;
	}

	private void ActivateHoleGameplay()
	{
		SlotDozerSoundManager.Instance.PlayGenericSound("minigame");
		mainlevel.SendMessage("StartHoleGameplay");
	}

	private void StopHoleGameplayTimer()
	{
		holeTimer = -1f;
	}

	private void RestarHoleGameplayTimer()
	{
		if (holeTimerArmed)
		{
			holeTimer = holeGameplayInterval;
		}
	}

	private void pauseHoleGameplayTimer(bool pause)
	{
		holeTimerPaused = pause;
		// The slot session or disco that followed a hole game ended: the countdown starts again.
		if (!pause && holeTimer < 0f && !HoleGameplay.holeWaitForActivation)
		{
			RestarHoleGameplayTimer();
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Cheats: save, load and reset through the save registry

	private void TestSaveGame()
	{
		GameObject.FindGameObjectWithTag("SaveComponentTag").SendMessage("SaveGame");
	}

	private void TestLoadGame()
	{
		GameObject.FindGameObjectWithTag("SaveComponentTag").SendMessage("LoadGame");
	}

	private void TestResetGame()
	{
		GetComponent<AchievementsBehaviour>().Reset();
		GetComponent<TrophiesCollectedManager>().ResetTrophies();
		gameObject.SendMessage("ResetPopupShown");
		mainlevel.SendMessage("ResetHoleGameplay");
		gameObject.SendMessage("ResetPlayerProfile");
		resetGameplay();
	}
}
