/*
 * Keeps the player's coins, diamonds, experience level and extra slot tries, persists them through
 * EncryptedPlayerPrefs, and regenerates coins up to the cap set by the MAX_PLAYER_COINS ability.
 * Awake caches scene objects and registers with the tagged load and save components, which call
 * Load and Save. DataInitialization supplies configured defaults that Load and the threshold clamp
 * read. Coins are credited for time away in RefreshFromPause and during live play in Update, at
 * different rates. Most changes arrive as SendMessage calls from gameplay objects, and most of
 * them refresh the HUD through SlotInterface.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class PlayerProfile : MonoBehaviour, LoadDataInterface, SaveInterface
{
    protected const float LEVELS_FOR_DIAMOND = 15.0f;
    // Experience per level.
    protected const int BASE_LEVELS_XP = 25;
    /// <summary>
    /// ComputeNextLevleThreshold starts at BASE_LEVELS_XP and adds INCREMENTAL_LEVELS_XP for every
    /// INCREMENTAL_LEVELS_DELTA levels, fractions included.
    /// </summary>
    protected const int INCREMENTAL_LEVELS_XP = 25;
    protected const int INCREMENTAL_LEVELS_DELTA = 5;
    /// <summary>
    /// Seconds of live play per regenerated coin in Update; offline credit uses nine minutes per
    /// coin instead.
    /// </summary>
    protected float TIME_FOR_COIN = 30.0f;
    public int DIAMONDS_FOR_TRIES = 1;
    public int TRIES_FOR_DIAMONDS = 3;
    public int DIAMONDS_TO_FILL_TILT_BAR = 3;

    private DelayedExecution.WaitController gotoRewardTimer;

    public bool gameOverSequence = false;

    public int initialCoins;
    public int initialDiamonds;

    /// <summary>
    /// Upper bound, read from config, for the XP threshold of any level.
    /// </summary>
    public int max_xp_for_level_passed;

    protected int CurrentCoins;
    protected int CurrentDiamonds;
    protected int LevelReached;
    /// <summary>
    /// Experience gathered toward the next level; it resets to 0 on level up.
    /// </summary>
    protected float CurrentLevelProgress;
    protected int nextLevelThresholdIdx;
    /// <summary>
    /// XP needed to pass the current level; it is persisted and recomputed only on every fifth
    /// level.
    /// </summary>
    protected int levelsThreshold;
    public int additionalSlotTries = 0;
    /// <summary>
    /// Failed drops left before the no-coins popup appears; see PlayerDropCoin.
    /// </summary>
    private int showNoCoinsPopupCounter = 2;

    //POSTICIPAZIONE LEVEL PASSED
    public static Boolean posticipateLevelPassed = false;
    public static Boolean posticipateDoubleDozer = false;
    public static Boolean posticipateSlotMachine = false;
    public static Boolean posticipateDisco = false;
    public static Boolean posticipateFirstMonumentPopup = false;
    public static Boolean posticipateFirstPrizePopup = false;
    public static Boolean posticipatePopupTilt = false;

    //PUSH POPUPS
    protected int score_web = 0;



    /// <summary>
    /// Seconds accumulated toward the next live coin; GetNextCoinPercentage reports this as a
    /// fraction.
    /// </summary>
    protected float coinsTimer = 0f;

    private GameObject mainlevel;
	private GameObject gameplay;
    private GameplayBehaviour gameplayBehaviour;
    private PushPopupsManager pushManager;
    private AchievementsBehaviour achievements;

    /// <summary>
    /// Requires objects tagged LevelTag, GameplayTag, LoadDataComponentTag and SaveComponentTag.
    /// The threshold computed here uses the default LevelReached of 0 and is replaced when Load
    /// runs.
    /// </summary>
    void Awake()
    {
       
        mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
        gameplayBehaviour = gameplay.GetComponent<GameplayBehaviour>();
        levelsThreshold = ComputeNextLevleThreshold();
        nextLevelThresholdIdx = 0;
        additionalSlotTries = 0;
        // The static deferral flags outlive the instance, so each new instance clears them.
        posticipateLevelPassed = false;
        posticipateDoubleDozer = false;
        posticipateSlotMachine = false;
        posticipateDisco = false;
        posticipateFirstMonumentPopup = false;
        posticipateDisco = false;
        posticipateFirstPrizePopup = false;
        posticipatePopupTilt = false;

        coinsTimer = 0f;

        achievements = gameplay.GetComponent<AchievementsBehaviour>();

        score_web = 0;

        // Check if something changed from last pause
		var loadComp = GameObject.FindGameObjectWithTag("LoadDataComponentTag");
		loadComp.SendMessage("Register",this);
		var save = GameObject.FindGameObjectWithTag("SaveComponentTag");
		save.SendMessage("Register",this);

    }

    /// <summary>
    /// Overwrites the public defaults with configured values. Load's fallbacks and the clamp in
    /// ComputeNextLevleThreshold read these fields, so they see config values only after this has
    /// run.
    /// </summary>
    public void DataInitialization()
    {
        initialCoins = (int)ConfigReader.Instance.GetParameterById("start_coins");
        initialDiamonds = (int)ConfigReader.Instance.GetParameterById("start_diamonds");
        DIAMONDS_FOR_TRIES = (int)ConfigReader.Instance.GetParameterById("additional_try_diamonds");
        TRIES_FOR_DIAMONDS = (int)ConfigReader.Instance.GetParameterById("additional_try_tries");
        DIAMONDS_TO_FILL_TILT_BAR = (int)ConfigReader.Instance.GetParameterById("fill_shakebar_diamonds");
        max_xp_for_level_passed = (int)ConfigReader.Instance.GetParameterById("max_xp_for_levelup");
    }

    /// <summary>
    /// Float division keeps the fractional step: level 1 gives 25, level 5 gives 25 + 25 × 0.8 =
    /// 45, and level 10 gives 70. The result is clamped between 0 and max_xp_for_level_passed.
    /// </summary>
    private int ComputeNextLevleThreshold()
    {
        int levelsThreshold = (int)(BASE_LEVELS_XP + INCREMENTAL_LEVELS_XP * ((((float)LevelReached - 1) / INCREMENTAL_LEVELS_DELTA)));
        return Mathf.Clamp(levelsThreshold, 0, max_xp_for_level_passed);
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The live hole-minigame flag is copied into holeGameplayActiveBeforeQuit before being
    /// written, so the stored isInMinigame reflects the state at save time. Booleans are stored as
    /// their ToString text, which Load compares with True.
    /// </summary>
    public void Save()
    {
			EncryptedPlayerPrefs.SetInt ("playerCoins", CurrentCoins);
			EncryptedPlayerPrefs.SetInt ("playerDiamonds", CurrentDiamonds);
			EncryptedPlayerPrefs.SetInt ("playerLevel", LevelReached);
            EncryptedPlayerPrefs.SetInt("additionalSlotTries", additionalSlotTries);
			EncryptedPlayerPrefs.SetFloat ("playerLevelProgress", CurrentLevelProgress);
            EncryptedPlayerPrefs.SetInt("levelsThreshold", levelsThreshold);
            EncryptedPlayerPrefs.SetString("wasMinigameActive", HoleGameplay.holeGameplayWasActive.ToString());
            EncryptedPlayerPrefs.SetString("isInSlotMachine", SlotMachineComponent.slotMachineActiveBeforQuit.ToString());
            HoleGameplay.holeGameplayActiveBeforeQuit = HoleGameplay.holeGameplayActive;
            EncryptedPlayerPrefs.SetString("isInMinigame", HoleGameplay.holeGameplayActiveBeforeQuit.ToString());
    }

    /// <summary>
    /// LevelReached is read before levelsThreshold, so the fallback threshold is computed for the
    /// loaded level. After reading, RefreshFromPause credits coins for deltaSeconds of absence.
    /// </summary>
    public void Load(long deltaSeconds)
    {
			CurrentCoins = EncryptedPlayerPrefs.GetInt ("playerCoins", initialCoins);
			CurrentDiamonds = EncryptedPlayerPrefs.GetInt ("playerDiamonds", initialDiamonds);
			LevelReached = EncryptedPlayerPrefs.GetInt ("playerLevel", 1);
            // Stored tries are held to the range 0 to 1000.
            additionalSlotTries = Mathf.Clamp(EncryptedPlayerPrefs.GetInt("additionalSlotTries", 0), 0, 1000);
			CurrentLevelProgress = EncryptedPlayerPrefs.GetFloat ("playerLevelProgress", 0.0f);
            levelsThreshold = EncryptedPlayerPrefs.GetInt("levelsThreshold", ComputeNextLevleThreshold());
            SlotMachineComponent.slotMachineActiveBeforQuit = EncryptedPlayerPrefs.GetString("isInSlotMachine", "False") == "True";
            //check for extra-tries in order to prevent exceptions
            if (additionalSlotTries > 0)
            {
                HoleGameplay.holeGameplayActiveBeforeQuit = EncryptedPlayerPrefs.GetString("isInMinigame", "False") == "True";
            }
            else
            {
                HoleGameplay.holeGameplayActiveBeforeQuit = false;
            }
            HoleGameplay.holeGameplayWasActive = EncryptedPlayerPrefs.GetString("wasMinigameActive", "False") == "True";
            RefreshFromPause(deltaSeconds);
    }

    /// <summary>
    /// Credits offline coins only while below the cap, then clamps the balance to the range 0 to
    /// cap; a player already at or above the cap keeps their balance. It reads the cap through
    /// PlayerAbilities.GetAbility, so the abilities must already be initialized.
    /// </summary>
    public void RefreshFromPause(long deltaSeconds)
    {
        var maxCoins = (int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS);
        if (CurrentCoins < maxCoins)
        {
            CurrentCoins += GetCoinFromLastTime(deltaSeconds);
            CurrentCoins = Mathf.Clamp(CurrentCoins, 0, maxCoins);
        }
        if (SlotInterface.Instance != null)
        {
            SlotInterface.Instance.UpdateCurrencyHUD();
        }
    }

    /// <summary>
    /// Writes starting values for coins, diamonds, level and progress, then reloads with -1
    /// seconds, which GetCoinFromLastTime turns into 0 coins. The levelsThreshold and
    /// additionalSlotTries keys keep their stored values.
    /// </summary>
    private void ResetPlayerProfile()
    {
			EncryptedPlayerPrefs.SetInt ("playerCoins", initialCoins);
			EncryptedPlayerPrefs.SetInt ("playerDiamonds", initialDiamonds);
			EncryptedPlayerPrefs.SetInt ("playerLevel", 1);
			EncryptedPlayerPrefs.SetFloat ("playerLevelProgress", 0.0f);
			EncryptedPlayerPrefs.SetString ("firstHole", "True");
			Load (-1);
    }

    private int GetCoinFromLastTime(long deltaSeconds)
    {
        /*
         * Come funzione:
         * 1 Coin ogni 9 min complessivi.
         * Se facciamo tutti calcoli secondo le formule
         * giuste, togliendo perdita di precisione, dovrebbe
         * venire fuori una cosa del tipo:
         * c = (int) dt[minuto] / 9[minuti].
         * Le divisioni con il modulo sono inesatte.
         * */

        int coins = Mathf.FloorToInt((float)(deltaSeconds / 60.0));
        // Takes whole minutes, then divides by nine as an integer: 1000 s is 16 minutes and gives
        // 1 coin, and one hour gives 60 / 9 = 6. A delta of -1 s floors to -1 minute and yields 0.
        coins = (coins > -1) ? coins / 9 : 0;
        return coins;
    }

    /** Spawns a coin when the player has coins left,
      * otherwise shows the no-coins popup.
      */
    private void PlayerDropCoin(ArrayList parameters)
    {
        // The counter drops by one per failed drop only while no popup is showing and no recharge
        // is running, so the popup appears on every second such attempt. A successful drop resets
        // it to 2.
        if (CurrentCoins > 0)
        {
            showNoCoinsPopupCounter = 2;
            gameObject.SendMessage("SpawnCoin", parameters);
        }
        else
        {
            SlotDozerSoundManager.Instance.PlayGenericSound("dropKo");
            if (!SlotInterface.Instance.isPopupOnScreen() && !SlotInterface.Instance.isRechargingMoney())
            {
                showNoCoinsPopupCounter--;
                if (showNoCoinsPopupCounter <= 0)
                {
                    SlotInterface.Instance.ShowNoCoinsPopup();
                    showNoCoinsPopupCounter = 2;
                }
            }
        }
    }

    /// <summary>
    /// Clears the game-over flag and cancels gotoRewardTimer before switching SlotInterface to the
    /// reward page with submitDone reset.
    /// </summary>
    private void GoToReward()
    {
        gameOverSequence  =  false;
        gotoRewardTimer.cancel = true;
        SlotInterface.Instance.submitDone = false;
        SlotInterface.Instance.State = SlotInterface.RewardPage;
    }

    // Called when player loses a Coin.
    private void NotifyDropCoin()
    {
        CurrentCoins--;

        SlotInterface.Instance.UpdateCurrencyHUD();

        // Fetched on the first drop and then cached.
        if (pushManager == null)
        {
            pushManager = gameplay.GetComponent<PushPopupsManager>();
        }

        if (pushManager.CheckForCoinsPopup(CurrentCoins))
        {
            gameplay.SendMessage("OnPushPopupEventOccurred", PushPopupsManager.PushPopupType.COIN);
        }


        // Achievements event.
        achievements.AchievementEvent(AchievementsBehaviour.AchievementType.COINS_FALLED);
    }

    // Called when player gains a Coin.
    private void PlayerGainCoin(ArrayList parameters)
    {

        // parameters[0] is the coin count and parameters[1] the XP, both unboxed as int, so
        // senders must box ints. A level-up happens at most once per call, and any XP above the
        // threshold is dropped when progress resets. During slot, hole or disco play the level-up
        // is deferred by setting posticipateLevelPassed.
        SlotInterface.Instance.PlayCoinGainedAnim();
        AddCoins((int)parameters[0]);
        CurrentLevelProgress += (int)parameters[1];
        SlotInterface.Instance.UpdateLevelBarHUD();

        if (CurrentLevelProgress >= levelsThreshold)
        {
            if (!SlotMachineComponent.slotMachineActive && !HoleGameplay.holeGameplayActive && !DiscoBehaviour.discoGameplayActive)
                LevelPassedActions();
            else
                posticipateLevelPassed = true;
        }
    }

    /// <summary>
    /// Clears the deferral flag, raises the level, notifies the level object, reports to social,
    /// logging and tracking, and sends all three level achievement events. On every fifth level the
    /// threshold is recomputed, so levels 5 to 9 need 45 XP. From level 15 on, those fifth-level
    /// steps also trigger the DOUBLE_XP push popup.
    /// </summary>
    private void LevelPassedActions()
    {
        posticipateLevelPassed = false;

        // Player completed the required experience,
        // reset progress
        CurrentLevelProgress = 0;
        LevelReached++;
        // Now the player look for the next experience
        // reward threshold.
        nextLevelThresholdIdx++;

        // GODMODE dialog
        gameObject.SendMessage("StartLevelPassedSequence");

        gameObject.SendMessage("ChangeLevelColor");

        if (SlotSocial.Instance != null)
        {
            SlotSocial.Instance.ReportMostExp(LevelReached);
        }
        // Game log
        SlotLogger.Instance.LogExpIncreased(LevelReached);

        // Math.Round rounds halves to even, so 150 s is 2.5 minutes and logs 2.
        int minutesToLevelUp = (int)Math.Round(SlotTracking.Instance.GetTimeElapsedSinceLastLevelUp() / 60f);
        SlotLogger.Instance.LogMixpanelLevelUpTime(minutesToLevelUp);
        SlotTracking.Instance.ResetLevelUpTimeCounters();
        // Achievements event.
        achievements.AchievementEvent(AchievementsBehaviour.AchievementType.LEVEL_REACHED_EASY);
        achievements.AchievementEvent(AchievementsBehaviour.AchievementType.LEVEL_REACHED_MEDIUM);
        achievements.AchievementEvent(AchievementsBehaviour.AchievementType.LEVEL_REACHED_HARD);

        if (LevelReached % 5 == 0)
        {
            levelsThreshold = ComputeNextLevleThreshold();

            if (LevelReached > 10)
            {
                gameplay.SendMessage("OnPushPopupEventOccurred", PushPopupsManager.PushPopupType.DOUBLE_XP);
            }
        }

        SlotInterface.Instance.UpdateLevelBarHUD();
    }

    /**
      * Update player score.
      */
    public void UpdatePlayerScore(int delta)
    {
        // score_web is kept for the session only: it is never saved, and both Awake and
        // ResetPlayerData set it to 0.
        score_web += delta;
        SlotInterface.Instance.UpdateScore();
    }

    public int GetPlayerScore()
    {
        return score_web;
    }

    public void ResetPlayerScore()
    {
        score_web = 0;
    }

    /// <summary>
    /// Restores the configured start balances but leaves level, progress and tries untouched.
    /// </summary>
    public void ResetPlayerData()
    {
        CurrentCoins = (int)ConfigReader.Instance.GetParameterById("start_coins");
        CurrentDiamonds = (int)ConfigReader.Instance.GetParameterById("start_diamonds");
        gameOverSequence = false;
        ResetPlayerScore();
        coinsTimer = 0f;

        if (SlotInterface.Instance != null)
        {
            SlotInterface.Instance.UpdateCurrencyHUD();
        }
    }

    public int GetPlayerCoins()
    {
        return CurrentCoins;
    }

    public int GetPlayerDiamonds()
    {
        return CurrentDiamonds;
    }

    public int GetPlayerLevel()
    {
        return LevelReached;
    }

    public float GetPlayerLevelProgress()
    {
        return CurrentLevelProgress;
    }

    public float GetPlayerLevelThreshold()
    {
        return levelsThreshold;
    }

    private void PlayerGainDiamond()
    {
        SlotInterface.Instance.PlayDiamondGainedAnim();
        SlotDozerSoundManager.Instance.PlayGenericSound("diamond");

        CurrentDiamonds += 1;

        SlotInterface.Instance.UpdateCurrencyHUD();
    }

    /// <summary>
    /// A count of -1 leaves coins unchanged. The balance never goes below 0, so adding -5 to 3
    /// coins gives 0.
    /// </summary>
    private void AddCoins(int coinsCount)
    {
        if (coinsCount == -1)
        {
            CurrentCoins += 0;
        }
        else
        {
            CurrentCoins += coinsCount;
        }

        if (CurrentCoins < 0)
        {
            CurrentCoins = 0;
        }

        SlotInterface.Instance.UpdateCurrencyHUD();
    }

    /// <summary>
    /// Any negative count reports its absolute value through NotifyDiamondSpent, so -3 sends 3; the
    /// balance is then floored at 0.
    /// </summary>
    private void AddDiamonds(int diamondsCount)
    {
        if (diamondsCount == -1)
        {
            CurrentDiamonds += 0;
        }
        else
        {
            CurrentDiamonds += diamondsCount;
        }

        if (diamondsCount < 0)
        {
            gameplay.SendMessage("NotifyDiamondSpent", Mathf.Abs(diamondsCount));
        }

        if (CurrentDiamonds < 0)
        {
            CurrentDiamonds = 0;
        }

        SlotInterface.Instance.UpdateCurrencyHUD();
    }

    /// <summary>
    /// Same update as AddDiamonds, but it sends no spend notification.
    /// </summary>
    private void CollectDiamondsFromTrophies(int diamondsCount)
    {
        if (diamondsCount == -1)
        {
            CurrentDiamonds += 0;
        }
        else
        {
            CurrentDiamonds += diamondsCount;
        }

        if (CurrentDiamonds < 0)
        {
            CurrentDiamonds = 0;
        }

        SlotInterface.Instance.UpdateCurrencyHUD();
    }

    /// <summary>
    /// Runs only when the balance is above 0. It deducts DIAMONDS_FOR_TRIES and adds
    /// TRIES_FOR_DIAMONDS - 1 tries, which is 2 with the default of 3.
    /// </summary>
    private void ChangeDiamondToTry()
    {
        // Test che i diamanti non siano <0
        if (CurrentDiamonds > 0)
        {
            gameplay.SendMessage("NotifyDiamondSpent", DIAMONDS_FOR_TRIES);
            // Modifico i diamondi.
            CurrentDiamonds -= DIAMONDS_FOR_TRIES;
            // Sommo i nuovi tries.
            AddAdditionalTry(TRIES_FOR_DIAMONDS - 1);
            mainlevel.SendMessage("UsedDiamond");
            mainlevel.SendMessage("OnAnotherTryAdded");
            SlotInterface.Instance.UpdateCurrencyHUD();
            SlotInterface.Instance.ShowLever();
            // Game log
            SlotLogger.Instance.LogMixpanelDiamondSpent("Retry Slot Machine");
        }
    }

    /// <summary>
    /// Spends a fixed 10 diamonds and does nothing below that. Coins are not changed here; instead
    /// the count animation is given the cap value.
    /// </summary>
    private void ChangeDiamondToCoins()
    {
        // Test che i diamanti non siano <0
        if (CurrentDiamonds >= 10)
        {
            // Current cap in diamonds first
            SlotLogger.Instance.LogDiamondsCap((int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS));

            SlotDozerSoundManager.Instance.PlayGenericSound("diamondsUsed");

            gameplay.SendMessage("NotifyDiamondSpent", 10);
            CurrentDiamonds -= 10;
            SlotInterface.Instance.StartCoinCountAnimation((int) PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS));
        }
    }

    /// <summary>
    /// Deducts without checking the balance, so callers must ensure the player holds at least
    /// DIAMONDS_TO_FILL_TILT_BAR diamonds.
    /// </summary>
    private void ChangeDiamondToTiltBar()
    {
        CurrentDiamonds -= DIAMONDS_TO_FILL_TILT_BAR;
        gameplay.SendMessage("NotifyDiamondSpent", DIAMONDS_TO_FILL_TILT_BAR);
        SlotInterface.Instance.UpdateCurrencyHUD();
        gameplay.SendMessage("UpdateTiltBarAtMax");
        // Game log
        SlotLogger.Instance.LogMixpanelDiamondSpent("Refill Shake Bar");
    }

	private void AddAdditionalTry(int value){
		additionalSlotTries += value;
		mainlevel.SendMessage("UpdateSlotTries",(object)0); // added to refresh slotmachine text
	}

    /// <summary>
    /// Floors at 0, so extra decrements are harmless.
    /// </summary>
    public void UseAdditionalTry()
    {
        additionalSlotTries--;
        if (additionalSlotTries < 0)
        {
            additionalSlotTries = 0;
        }
    }

    /// <summary>
    /// Fraction of TIME_FOR_COIN elapsed: 15 s of 30 gives 0.5, and the value stays 0 at the cap.
    /// </summary>
    public float GetNextCoinPercentage()
    {
        return coinsTimer/TIME_FOR_COIN;
    }

    /// <summary>
    /// Uses the offline rate of nine minutes per coin, not TIME_FOR_COIN: being 5 coins below the
    /// cap gives 5 × 540 = 2700 s. The result is negative above the cap.
    /// </summary>
    public float GetCapReachedTime()
    {
        //calculate seconds needed to reach the cap of coins
        float cap = (int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS);
        float coinsDifference = cap - CurrentCoins;
        return coinsDifference * 60 * 9;
    }

    // Update is called once per frame
    void Update()
    {

        // At or above the cap the timer is held at 0, so regeneration restarts from zero once
        // coins drop. Otherwise it advances by TimeManager's master delta, and once it passes 30 s
        // one coin is added and any overshoot is discarded.
        if (CurrentCoins >= (int)PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.MAX_PLAYER_COINS))
        {
            coinsTimer = 0;
        }
        else
        {
            coinsTimer += TimeManager.Instance.MasterSource.DeltaTime;

            if (coinsTimer > TIME_FOR_COIN)
            {
                coinsTimer = 0;
                CurrentCoins++;

                if (SlotInterface.Instance != null)
                {
                    SlotInterface.Instance.UpdateCurrencyHUD();
                }
            }
        }
    }
}
