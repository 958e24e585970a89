using System.Collections;
using UnityEngine;

/// <summary>
/// The slot machine on the level object. A session starts from a slot coin, a hole game with wins or
/// a resume; each pull of the lever spends a try and spins three reels, three equal symbols pay the
/// pay table in coins. With no tries left it offers more tries for diamonds; declining, or cashing
/// in, ends the session.
/// </summary>
public class SlotMachineComponent : MonoBehaviour
{
	public static bool slotMachineActive = false;
	public static bool slotMachineActiveBeforQuit = false;
	public static bool slotMachineAnotherTryFlag = false;
	public static bool slotMachineHandleEnable = false;
	public static bool showFirstTimeGlow = true;

	// Tries left in this session; saved as "howManyTriesLeft" for a resume.
	public int slotMachineTry = 0;

	// Tries of a session started by a slot coin, times the SLOT_MACHINE_TRIES ability.
	public int baseTries = 3;

	// Coins paid for three equal symbols, by symbol; the last symbol is the "M".
	public int[] payTable = { 4, 6, 8, 10, 15, 25 };
	// How often each symbol makes a winning line.
	public int[] symbolWeights = { 30, 25, 20, 13, 8, 4 };

	// The slot's reels (optional art), turned to show the symbols.
	public GameObject[] reels;
	// The slot camera animation; its events reach AnimationCallback (start and end).
	public Animation slotAnimation;

	public int[] lastResult = new int[3];
	public int lastWin = 0;

	// Chance of a winning spin, from the SLOT_PROBABILITY ability.
	protected float winChance = 0.6f;
	protected bool spinPending = false;
	protected bool offerShown = false;
	protected int lastAdditionalTries = 0;

	protected GameObject gameplay;
	protected PlayerProfile playerProfile;

	void Awake()
	{
		slotMachineActive = false;
		slotMachineHandleEnable = false;
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		playerProfile = gameplay.GetComponent<PlayerProfile>();
	}

	void Update()
	{
		// An offer taken away by the no-diamonds popup comes back once that popup is closed.
		if (slotMachineActive && offerShown && !slotMachineAnotherTryFlag && SlotInterface.Instance.State == SlotInterface.IngamePage
			&& SlotInterface.Instance.currentPopup == null && !SlotInterface.Instance.IsAllScreenButtonVisible())
		{
			ShowUseDiamondButton();
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Session

	/// <summary>
	/// mode 0: a slot coin, the cheat or a postponed start, with the base tries. mode -1: after a
	/// hole game with wins or its resume, with the tries won (PlayerProfile.additionalSlotTries).
	/// </summary>
	private void StartSlotMachineGameplay(int mode)
	{
		if (slotMachineActive)
		{
			// Another slot coin during a session adds its tries.
			if (mode == 0)
			{
				slotMachineTry += GetBaseTries();
				SaveTries();
				SlotInterface.Instance.UpdateSlotCounter(slotMachineTry);
			}
			return;
		}
		if (HoleGameplay.holeGameplayActive || DiscoBehaviour.discoGameplayActive || TutorialBehaviour.shakeBarTutorialActive || gameplay.GetComponent<GameplayBehaviour>().levelPassedSequence)
		{
			PlayerProfile.posticipateSlotMachine = true;
			return;
		}
		if (mode == -1)
		{
			slotMachineTry = playerProfile.additionalSlotTries;
		}
		else
		{
			slotMachineTry = GetBaseTries();
		}
		BeginSession("slotmachine");
		FlyierManager.Instance.CreateBigFlyier("mcSvolSlotMachineClass", false);
		GameObject.FindGameObjectWithTag("SlotParticlesManager").SendMessage("PlayGoToSlotParticles");
		PlaySlotAnimation();
	}

	/// <summary>
	/// Resume of a session that was running when the player left: no intro, the saved tries.
	/// </summary>
	private void StartSlotMachineGameplayFast(int mode)
	{
		if (slotMachineActive)
		{
			return;
		}
		slotMachineTry = EncryptedPlayerPrefs.GetInt("howManyTriesLeft", 0);
		BeginSession("slotmachine_fixed");
		slotMachineHandleEnable = true;
		SlotInterface.Instance.ShowHideTempButton(true);
		SlotInterface.Instance.ShowSlotGlow();
	}

	protected void BeginSession(string effects)
	{
		slotMachineActive = true;
		slotMachineActiveBeforQuit = true;
		slotMachineHandleEnable = false;
		spinPending = false;
		offerShown = false;
		lastAdditionalTries = playerProfile.additionalSlotTries;
		OnSlotMachineAbilityChanged();
		SaveTries();
		SlotInterface.Instance.canShowCashIn = true;
		SlotInterface.Instance.HideHUD(true);
		SlotInterface.Instance.ShowCounterHUD(true);
		SlotInterface.Instance.UpdateSlotCounter(slotMachineTry);
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent(effects);
		SlotDozerSoundManager.Instance.PlaySlotMachineLoop();
		gameplay.SendMessage("pauseHoleGameplayTimer", true);
	}

	private void EndSlotMachineGameplay()
	{
		slotMachineActive = false;
		slotMachineHandleEnable = false;
		slotMachineActiveBeforQuit = false;
		spinPending = false;
		offerShown = false;
		showFirstTimeGlow = false;
		SlotInterface.Instance.HideHUD(false);
		SlotInterface.Instance.ShowCounterHUD(false);
		SlotDozerSoundManager.Instance.StopSlotSource();
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.CheckForActiveEvents();
		gameplay.SendMessage("pauseHoleGameplayTimer", false);

		// What waited for the slot machine, one at a time as the disco does it.
		if (PlayerProfile.posticipateDisco)
		{
			gameplay.SendMessage("DiscoGameplayStart");
		}
		else
		{
			if (PlayerProfile.posticipateDoubleDozer) GameObject.Find("dozer").SendMessage("StartLongerMovement");
			if (PlayerProfile.posticipateLevelPassed) gameplay.SendMessage("LevelPassedActions");
		}
		if (HoleGameplay.holeWaitForActivation)
		{
			SendMessage("StartHoleGameplay");
		}
	}

	private void ResetSlotTries()
	{
		slotMachineTry = 0;
		playerProfile.additionalSlotTries = 0;
		lastAdditionalTries = 0;
		SaveTries();
	}

	protected int GetBaseTries()
	{
		return baseTries * (int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.SLOT_MACHINE_TRIES);
	}

	protected void SaveTries()
	{
		EncryptedPlayerPrefs.SetInt("howManyTriesLeft", slotMachineTry);
	}

	/// <summary>
	/// SLOT_PROBABILITY starts at 40 and drops by one a level: the percent of losing spins.
	/// </summary>
	private void OnSlotMachineAbilityChanged()
	{
		winChance = 1f - PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.SLOT_PROBABILITY) / 100f;
	}

	protected void PlaySlotAnimation()
	{
		slotAnimation.Play();
	}

	////////////////////////////////////////////////////////////////////////////
	// Spin

	/// <summary>
	/// The lever was pulled all the way.
	/// </summary>
	private void OnEndInputDown()
	{
		if (!slotMachineActive || !slotMachineHandleEnable || slotMachineTry <= 0)
		{
			return;
		}
		slotMachineHandleEnable = false;
		SlotInterface.Instance.ShowHideTempButton(false);
		SlotInterface.Instance.HideGlowHUD();
		SlotDozerSoundManager.Instance.PlaySlotLever();

		slotMachineTry--;
		// Won and bought tries are spent from PlayerProfile's store as well.
		if (playerProfile.additionalSlotTries > 0)
		{
			playerProfile.UseAdditionalTry();
		}
		lastAdditionalTries = playerProfile.additionalSlotTries;
		SaveTries();
		SlotInterface.Instance.UpdateSlotCounter(slotMachineTry);
		gameplay.GetComponent<PushPopupsManager>().UpdateTriesValue(1);

		Spin();
		ShowReels();
		spinPending = true;
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent("slotmachine_try");
		PlaySlotAnimation();
	}

	/// <summary>
	/// A winning spin shows three equal symbols, drawn by symbolWeights; a losing one shows three
	/// symbols that are not all equal.
	/// </summary>
	public void Spin()
	{
		int symbols = payTable.Length;
		if (Random.Range(0f, 1f) < winChance)
		{
			int total = 0;
			foreach (int weight in symbolWeights)
			{
				total += weight;
			}
			int pick = Random.Range(0, total);
			int symbol = 0;
			while (pick >= symbolWeights[symbol])
			{
				pick -= symbolWeights[symbol];
				symbol++;
			}
			lastResult[0] = symbol;
			lastResult[1] = symbol;
			lastResult[2] = symbol;
		}
		else
		{
			lastResult[0] = Random.Range(0, symbols);
			lastResult[1] = Random.Range(0, symbols);
			lastResult[2] = Random.Range(0, symbols);
			if (lastResult[0] == lastResult[1] && lastResult[1] == lastResult[2])
			{
				lastResult[2] = (lastResult[2] + 1 + Random.Range(0, symbols - 1)) % symbols;
			}
		}
		lastWin = GetWin(lastResult);
	}

	/// <summary>
	/// Coins for a line: three equal symbols pay their pay-table entry, doubled with the
	/// double-slot-win boost; anything else pays nothing.
	/// </summary>
	public int GetWin(int[] result)
	{
		if (result[0] != result[1] || result[1] != result[2])
		{
			return 0;
		}
		int win = payTable[result[0]];
		if (PlayerAbilities.Instance.HasBoughtPermanentAbility(PlayerAbilities.Abilities.DOUBLE_SLOT_WIN))
		{
			win *= 2;
		}
		return win;
	}

	protected void ShowReels()
	{
		if (reels == null)
		{
			return;
		}
		for (int i = 0; i < reels.Length && i < lastResult.Length; i++)
		{
			reels[i].transform.rotation = Quaternion.Euler(new Vector3(lastResult[i] * 360f / payTable.Length, 0, 0));
		}
	}

	/// <summary>
	/// Broadcast at the end of the slot animation: the reels have stopped, the blinking of the spin
	/// ends and the line is paid. With no tries left the extra-try offer comes up.
	/// </summary>
	private void DeactivateBlink()
	{
		if (!spinPending)
		{
			return;
		}
		spinPending = false;
		SpecialEffectsManager.Instance.StopAllEffects();
		SpecialEffectsManager.Instance.StartEffectsByEvent("slotmachine_fixed");
		for (int i = 0; i < lastResult.Length; i++)
		{
			SlotDozerSoundManager.Instance.PlaySlotSymbol(i);
		}
		Debug.Log("Slot machine: " + lastResult[0] + " " + lastResult[1] + " " + lastResult[2] + " wins " + lastWin + ", tries left " + slotMachineTry);
		if (lastWin > 0)
		{
			SlotDozerSoundManager.Instance.PlaySlotWin();
			SlotDozerSoundManager.Instance.PlayGenericSound("win");
			GameObject.FindGameObjectWithTag("SlotParticlesManager").SendMessage("PlayWinParticles");
			ArrayList parameters = new ArrayList();
			parameters.Add(lastWin);
			parameters.Add(0);
			gameplay.SendMessage("PlayerGainCoin", parameters);
			if (lastResult[0] == payTable.Length - 1)
			{
				gameplay.GetComponent<AchievementsBehaviour>().AchievementEvent(AchievementsBehaviour.AchievementType.SLOT_M_COMBINATION);
			}
		}
		else
		{
			SlotDozerSoundManager.Instance.PlayGenericSound("slot_buzz");
		}
		if (slotMachineTry <= 0)
		{
			slotMachineHandleEnable = false;
			SlotInterface.Instance.ShowHideTempButton(false);
			SlotInterface.Instance.HideLever();
			ShowUseDiamondButton();
		}
	}

	////////////////////////////////////////////////////////////////////////////
	// Tries

	/// <summary>
	/// Refreshes the counter. PlayerProfile's store of won or bought tries may have grown since the
	/// last look (a paid extra try adds to it); delta is added on top (-1 on a re-offer).
	/// </summary>
	private void UpdateSlotTries(int delta)
	{
		int stored = playerProfile.additionalSlotTries;
		if (slotMachineActive)
		{
			slotMachineTry = Mathf.Max(0, slotMachineTry + (stored - lastAdditionalTries) + delta);
			SaveTries();
			SlotInterface.Instance.UpdateSlotCounter(slotMachineTry);
		}
		else if (HoleGameplay.holeGameplayActive)
		{
			// The counter shows one less than it is given during the hole game.
			SlotInterface.Instance.UpdateSlotCounter(stored + 1);
		}
		lastAdditionalTries = stored;
	}

	/// <summary>
	/// A try was paid with diamonds. It arrives twice for one purchase (on the click and after the
	/// diamonds are taken); the click's one adds the try, PlayerProfile adds the others to its store.
	/// </summary>
	private void OnAnotherTryAdded()
	{
		if (offerShown)
		{
			offerShown = false;
			slotMachineTry++;
			SaveTries();
		}
		slotMachineHandleEnable = true;
		SlotInterface.Instance.UpdateSlotCounter(slotMachineTry);
	}

	private void UsedDiamond()
	{
		slotMachineActiveBeforQuit = true;
		SaveTries();
	}

	private void ShowUseDiamondButton()
	{
		offerShown = true;
		SlotInterface.Instance.ShowButtonChangeDiamond(true);
		SlotInterface.Instance.ShowAnotherTry(true);
	}

	/// <summary>
	/// The player tapped away from the offer: the session ends as a cash-in of no tries.
	/// </summary>
	private void HideUseDiamondButton()
	{
		if (!offerShown)
		{
			return;
		}
		offerShown = false;
		SlotInterface.Instance.ShowButtonChangeDiamond(false);
		SlotInterface.Instance.ShowAnotherTry(false);
		SlotInterface.Instance.ShowHideTempButton(false);
		SlotInterface.Instance.HideLever();
		EndSlotMachineGameplay();
		ResetSlotTries();
		SlotInterface.Instance.UpdateSlotCounter(0);
		FlyierManager.Instance.RemoveSpecificFlyer("mcSvolSlotMachineClass");
		GameObject.FindGameObjectWithTag("SlotParticlesManager").SendMessage("StopGoToSlotParticles");
	}
}
