/*
 * Holds the player's upgradeable abilities and picks which bonus coin or prize type to spawn next.
 * A lazily created singleton survives scene loads. Its Awake registers with the tagged save
 * component and builds two weighted coin tables from the legacy coin names. InitializeAbilities
 * must fill the ability array before any getter, update, Save or Load reaches it. Coin picks skip
 * types already present in gameplay. Prize picks avoid types recorded in prizesOnTable, which
 * callers keep current through UpdatePrizesOnTable and OnPrizeFalled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAbilities : MonoBehaviour, SaveInterface
{
    /// <summary>
    /// Values index the abilities array directly; COUNT sizes it and bounds every loop, and NONE is
    /// -1 so it is never a valid index.
    /// </summary>
    public enum Abilities
    {
        NONE = -1,
        WALLS_TIMER = 0,
        SLOT_PROBABILITY = 1,
        COINS_FOR_BONUS = 2,
        COINS_FOR_TRANSFORM = 3,
        COINS_FOR_PRIZES = 4,
        DOZER_SPEED = 5,
        COINS_FOR_TILT_LEVEL = 6,
        MAX_PLAYER_COINS = 7,
        SLOT_MACHINE_TRIES = 8,
        DOUBLE_XP = 9,
        DOUBLE_PRIZES = 10,
        DOUBLE_SLOT_WIN = 11,
        COUNT = 12
    };
    
    protected static PlayerAbilities instance = null;
    /// <summary>
    /// Creating the GameObject with the component type runs Awake at once, which stores the
    /// component in instance; the assert checks that. The object is kept across scene loads, and
    /// OnDestroy clears the field so the next access builds a new one.
    /// </summary>
    public static PlayerAbilities Instance
    {
        get
        {
            if (null == instance)
            {
                var go = new GameObject("__playerAbilities", typeof(PlayerAbilities));
                DontDestroyOnLoad(go);
              
                DALTETEC.Core.Asserts.Assert(instance!=null);
            }
           return instance;
        }
    }

    /// <summary>
    /// Keys for both coin tables; each one is matched by a case in GetItemTypeFromString.
    /// </summary>
    protected string[] coinOldNames = { "coin_xp", "coin_slot", "coin_walls", "coin_rain", "coin_tilt", "coin_dozer", "coin_attack", "coin_disco" };
    protected OrderedDictionary spawningBonusList;
    protected OrderedDictionary transformCoinList;

    protected GameObject gameplay;

    //intial_list
    protected float[] spawningProbabilities = { 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f };
    /// <summary>
    /// Relative weights paired with coinOldNames by position; only their ratios matter, because
    /// GetCoinType draws within the sum of the eligible weights.
    /// </summary>
    protected float[] transformProbabilities = { 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f, 11.1f };

    //Abilities
    protected Ability[] abilities = new Ability[(int)Abilities.COUNT];
	// ItemType
	protected ItemBehaviour.ItemType[] prizesNames = { ItemBehaviour.ItemType.PRIZE1, ItemBehaviour.ItemType.PRIZE2, ItemBehaviour.ItemType.PRIZE3, ItemBehaviour.ItemType.PRIZE4, ItemBehaviour.ItemType.PRIZE5, ItemBehaviour.ItemType.PRIZE6, ItemBehaviour.ItemType.PRIZE7 };
    protected ItemBehaviour.ItemType[] coinNames = { ItemBehaviour.ItemType.COIN_XP, ItemBehaviour.ItemType.COIN_WALLS, ItemBehaviour.ItemType.COIN_RAIN, ItemBehaviour.ItemType.COIN_TILT, ItemBehaviour.ItemType.COIN_DOZER, ItemBehaviour.ItemType.COIN_ATTACK, ItemBehaviour.ItemType.COIN_DISCO };
    /// <summary>
    /// Prize types currently on the table; it can hold repeats, and OnPrizeFalled removes one
    /// occurrence per call.
    /// </summary>
    protected List<ItemBehaviour.ItemType> prizesOnTable;

    private AchievementsBehaviour achievements;

    /// <summary>
    /// Needs objects tagged SaveComponentTag and GameplayTag in the scene; without them the Find
    /// calls return null and the calls that follow throw.
    /// </summary>
    private void Awake()
    {
        instance = this;

        var save = GameObject.FindGameObjectWithTag("SaveComponentTag");
        save.SendMessage("Register", this);

        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");

        spawningBonusList = new OrderedDictionary(coinOldNames, spawningProbabilities);
        // Both tables are sorted by weight once here, and GetCoinType reads them by index.
        spawningBonusList.SortByValues();

        transformCoinList = new OrderedDictionary(coinOldNames, transformProbabilities);
        transformCoinList.SortByValues();

        prizesOnTable = new List<ItemBehaviour.ItemType>();

        achievements = gameplay.GetComponent<AchievementsBehaviour>();
    }

    /// <summary>
    /// Every slot starts as a fresh Ability. Until this runs the slots are null, and among the
    /// methods here only GetAbilityLevel tolerates that.
    /// </summary>
    public void InitializeAbilities()
    {
        for (int i = 0; i < (int)Abilities.COUNT; i++)
        {
            abilities[i] = new Ability((Abilities)i, 1.0f, 0.0f);
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public ItemBehaviour.ItemType GetCoinTransformationType()
    {
        return GetCoinType(transformCoinList);
    }

    public ItemBehaviour.ItemType GetNextBonusType()
    {
        return GetCoinType(spawningBonusList);
    }

    /// <summary>
    /// While fewer entries than prize types are recorded, keeps drawing PRIZE1 plus a random offset
    /// of 0 to 6 until it lands on a type not in prizesOnTable. With fewer than seven entries at
    /// least one type is absent, so the loop ends. Once the list holds seven or more entries, any
    /// draw is accepted. The offset arithmetic requires the seven prize types to follow PRIZE1
    /// consecutively.
    /// </summary>
    public ItemBehaviour.ItemType GetNextPrizeType()
    {
        int newTypeIdx = 0;
        if (prizesOnTable.Count >= prizesNames.Length)
        {
            newTypeIdx = ((int)ItemBehaviour.ItemType.PRIZE1) + UnityEngine.Random.Range(0, prizesNames.Length);
        }
        else
        {
            do
            {
                newTypeIdx = ((int)ItemBehaviour.ItemType.PRIZE1) + UnityEngine.Random.Range(0, prizesNames.Length);

            } while (prizesOnTable.Contains((ItemBehaviour.ItemType)newTypeIdx));
        }
        
        return (ItemBehaviour.ItemType)newTypeIdx;
    }

    public void UpdatePrizesOnTable(ItemBehaviour.ItemType itemId)
    {
        prizesOnTable.Add(itemId);
    }

    public void OnPrizeFalled(ItemBehaviour.ItemType itemId)
    {
        prizesOnTable.Remove(itemId);
    }

    /// <summary>
    /// Roulette-wheel pick in two stages: a random point in the summed weights of eligible types
    /// chooses a weight value, then one type carrying exactly that weight is picked uniformly. With
    /// all weights at 11.1 and three types eligible, the sum is 33.3. A draw of 20 passes 11.1 and
    /// stops at 22.2, so bestProb is 11.1 and each of the three is equally likely. If every type is
    /// already present, the sum is 0, no candidate matches and NONE is returned.
    /// </summary>
    protected ItemBehaviour.ItemType GetCoinType(OrderedDictionary selectedList)
    {
        // Deletions go to the copy, so the stored table keeps every type for the next call.
        var coinsList = selectedList.clone();

        float bestProb = selectedList.GetValueAt(0);
        // Set NONE as result item.
        ItemBehaviour.ItemType coinFinalId = ItemBehaviour.ItemType.NONE;


        // Walks backwards so that deleting index i in the copy leaves the lower indexes still
        // aligned with selectedList.
        for (int i = selectedList.Lenght - 1; i >= 0; i--)
        {
            var coin_name = selectedList.GetKeyAt(i);
            var coinType = GetItemTypeFromString(coin_name);
            var coinsPresent = gameplay.GetComponent<GameplayBehaviour>().GetHowManyCoins(coinType);
            // A type already on the table is removed; only types with none there stay eligible.
            if (coinsPresent >= 1)
            {
                coinsList.deleteAt(i);
            }
        }

        //Total sum of probabilities
        float tot_prob = 0.0f;
        for (int i = 0; i < coinsList.Lenght; i++)
        {
            tot_prob += coinsList.GetValueAt(i);
        }

        //Shuffle wheel of probabilities
        float random_value = UnityEngine.Random.Range(0.0f, tot_prob);

        //Choose the probability hit by the wheel
        float prob_sum = 0.0f;
        for (int i = 0; i < coinsList.Lenght; i++)
        {

            prob_sum += coinsList.GetValueAt(i);
            // If no slot is passed, bestProb keeps the first value of the full table.
            if (random_value < prob_sum)
            {
                bestProb = coinsList.GetValueAt(i);
                break;
            }
        }

        var candidates = new List<ItemBehaviour.ItemType>();
        for (int i = coinsList.Lenght - 1; i >= 0; i--)
        {
            if (coinsList.GetValueAt(i) == bestProb)
            {
                candidates.Add(GetItemTypeFromString(coinsList.GetKeyAt(i)));
            }
        }
        if (candidates.Count > 0)
        {
            var typeIndex = UnityEngine.Random.Range(0, candidates.Count);
            coinFinalId = candidates[typeIndex];   
        }
        return coinFinalId;
    }

    public bool HasBoughtPermanentAbility(Abilities ability)
    {
        return abilities[(int)ability].GetLevelReached() > 1;
    }

    /// <summary>
    /// Counts how many of the seven upgradeable abilities checked below have reached levels 2, 5
    /// and 10. Each tier's achievement event fires only when all seven meet it, and fires again on
    /// every later call while that stays true.
    /// </summary>
    public void CheckForAbilitiesAchievements()
    {
        int totalAbilitiesCount = 7;
        int currentEasyAchievementsCount = 0;
        int currentMediumAchievementsCount = 0;
        int currentHardAchievementsCount = 0;
        for (int i = 0; i < (int)Abilities.COUNT; i++)
        {
            Abilities abilityType = abilities[i].GetType();
            if (
                abilityType == Abilities.WALLS_TIMER ||
                abilityType == Abilities.SLOT_PROBABILITY ||
                abilityType == Abilities.COINS_FOR_BONUS ||
                abilityType == Abilities.COINS_FOR_TRANSFORM ||
                abilityType == Abilities.COINS_FOR_PRIZES ||
                abilityType == Abilities.DOZER_SPEED ||
                abilityType == Abilities.COINS_FOR_TILT_LEVEL
                )
            {
                if (abilities[i].GetLevelReached() >= 2) currentEasyAchievementsCount++;
                if (abilities[i].GetLevelReached() >= 5) currentMediumAchievementsCount++;
                if (abilities[i].GetLevelReached() >= 10) currentHardAchievementsCount++;
            }
        }

        if (currentEasyAchievementsCount == totalAbilitiesCount)
            achievements.AchievementEvent(AchievementsBehaviour.AchievementType.ABILITIES_EASY);

        if (currentMediumAchievementsCount == totalAbilitiesCount)
            achievements.AchievementEvent(AchievementsBehaviour.AchievementType.ABILITIES_MEDIUM);
       
        if (currentHardAchievementsCount == totalAbilitiesCount)
            achievements.AchievementEvent(AchievementsBehaviour.AchievementType.ABILITIES_HARD);
       
    }

    /// <summary>
    /// MAX_PLAYER_COINS and SLOT_MACHINE_TRIES jump straight to their next level, while every other
    /// ability only has its progress updated. Achievements are rechecked after either path.
    /// </summary>
    public void UpdateAbility(Abilities abilityId)
    {
        if (abilityId == Abilities.MAX_PLAYER_COINS || abilityId == Abilities.SLOT_MACHINE_TRIES)
        {
            abilities[(int)abilityId].UpdateToNextLevel(-1, -1);
        }
        else
        {
            abilities[(int)abilityId].UpdateProgress(-1, -1);
        }

        CheckForAbilitiesAchievements();
    }

    public void UpdateAbilityToNextLevel(Abilities abilityId)
    {
        abilities[(int)abilityId].UpdateToNextLevel(-1, -1);

        CheckForAbilitiesAchievements();
    }

    /// <summary>
    /// Unlike UpdateAbility, this passes an explicit level and value and does not recheck
    /// achievements.
    /// </summary>
    public void UpdateMaxCoins(int nextLevel, float nextValue)
    {
        abilities[(int)Abilities.MAX_PLAYER_COINS].UpdateToNextLevel(nextLevel, nextValue);
    }

    public Ability GetAbilityById(Abilities abilityId)
    {
        return abilities[(int)abilityId];
    }

    public string GetAbilityName(Abilities abilityId)
    {
        return abilities[(int)abilityId].GetName();
    }

    public float GetAbility(Abilities abilityId)
    {
        return abilities[(int)abilityId].GetValue();
    }

    /// <summary>
    /// Returns 0 when the slot is still null, before InitializeAbilities has run.
    /// </summary>
    public int GetAbilityLevel(Abilities abilityId)
    {
        if(abilities[(int)abilityId] is Ability)
                return (int)abilities[(int)abilityId].GetLevelReached();

        return 0;     
    }

    public int GetAbilityProgress(Abilities abilityId)
    {
        return (int)abilities[(int)abilityId].GetProgress();
    }

    public void Save()
    {
            for (int i = 0; i < (int)Abilities.COUNT; i++)
            {
                abilities[i].SaveAbility();
            }  
    }

    /// <summary>
    /// deltaSeconds is unused; each Ability restores its own stored state.
    /// </summary>
    public void Load(long deltaSeconds)
    {
        for (int i = 0; i < (int)Abilities.COUNT; i++)
        {
            abilities[i].LoadAbility();
        }
    }

    /// <summary>
    /// Left empty: no ability state here depends on time spent paused.
    /// </summary>
    public void RefreshFromPause(long deltaSeconds)
    {
    }

    /*Old Coin Types*/
    public ItemBehaviour.ItemType GetItemTypeFromString(string name)
    {
        // Any name outside the eight cases below falls through to NONE.
        ItemBehaviour.ItemType itemType = ItemBehaviour.ItemType.NONE;

        switch (name)
        {
        case "coin_xp":
            itemType = ItemBehaviour.ItemType.COIN_XP;
            break;

        case "coin_slot":
            itemType = ItemBehaviour.ItemType.COIN_SLOT;
                break;

        case "coin_walls":
            itemType = ItemBehaviour.ItemType.COIN_WALLS;
                break;

        case "coin_rain":
            itemType = ItemBehaviour.ItemType.COIN_RAIN;
                break;

        case "coin_tilt":
            itemType = ItemBehaviour.ItemType.COIN_TILT;
                break;

        case "coin_dozer":
            itemType = ItemBehaviour.ItemType.COIN_DOZER;
                break;

        case "coin_attack":
            itemType = ItemBehaviour.ItemType.COIN_ATTACK;
                break;

        case "coin_disco":
            itemType = ItemBehaviour.ItemType.COIN_DISCO;
                break;

        default:
            break;
        }
        return itemType;
    }
}
