/*
 * Tracks one player ability's level, upgrade progress and effect value. The constructor takes a
 * starting value and name from the type and ConfigReader, then derives the items needed for the
 * next level and the upgrade cost. Each UpdateProgress call adds one item; when the count reaches
 * the need, the level rises, the need grows and the value changes by a per-type step, usually with
 * an upgrade popup. The cost is rebuilt after each change and drops for each full tenth of the
 * progress bar. SaveAbility and LoadAbility keep value, level and progress under a key built from
 * the name, so loading must follow construction.
 */
using System.Globalization;
using UnityEngine;
using DALTETEC.Core.FSM;
using DALTETEC.UI;

public class Ability {

	protected string name;
	protected string description;
	protected int upgradeCost;
	protected PlayerAbilities.Abilities type;
	protected float level;
	/// <summary>
	/// Eleven unless the constructor lowers it for the type; once level equals it, UpdateProgress
	/// adds no more progress or levels.
	/// </summary>
	protected float maxLevel = 11;
	protected float progress;
	protected float nextLevelProgress;
	protected float value;
	protected GameObject mainlevel;
	protected int baseUpgradeItems;
	protected int incrementUpgradeItems;

	/// <summary>
	/// Reads the item counts from ConfigReader, picks the starting value and name by type, then
	/// takes the given level and progress; a type with no case keeps value 0.
	/// </summary>
	public Ability(PlayerAbilities.Abilities _type, float _level, float _progress){
		baseUpgradeItems = (int)ConfigReader.Instance.GetParameterById("base_ability_upgrade_items");
		incrementUpgradeItems = (int)ConfigReader.Instance.GetParameterById("inc_ability_upgrade_items");

		type = _type;

		switch(type){
		case PlayerAbilities.Abilities.WALLS_TIMER:
			value = ConfigReader.Instance.GetParameterById("walls_duration");
			name = "Walls Timer";
			description = Localizations.Instance.getString("skills_desc_walls");
			upgradeCost = 20;
			break;
		case PlayerAbilities.Abilities.SLOT_PROBABILITY:
			value = 40;
			name = "Slot Probability";
			description = Localizations.Instance.getString("skills_desc_slot");
			break;
		case PlayerAbilities.Abilities.COINS_FOR_BONUS:
			value = ConfigReader.Instance.GetParameterById("coins_for_wonder_coin");
			name = "Coins for bonus";
			description = Localizations.Instance.getString("skills_desc_wonder");
			break;
		case PlayerAbilities.Abilities.COINS_FOR_TRANSFORM:
			value = ConfigReader.Instance.GetParameterById("coins_for_transform");
			name = "Coins for transform";
			description = Localizations.Instance.getString("skills_desc_coins");
			break;
		case PlayerAbilities.Abilities.COINS_FOR_PRIZES:
			value = ConfigReader.Instance.GetParameterById("coins_for_prize");
			name = "Coins for prize";
			description = Localizations.Instance.getString("skills_desc_prizes");
			break;
		case PlayerAbilities.Abilities.DOZER_SPEED:
			value = 1;
			name = "Dozer speed";
			description = Localizations.Instance.getString("skills_desc_dozer");
			break;
		case PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL:
			value = ConfigReader.Instance.GetParameterById("coins_for_shakebar_fill");
			name = "Coins for tilt level";
			description = Localizations.Instance.getString("skills_desc_tiltbar");
			break;
		case PlayerAbilities.Abilities.MAX_PLAYER_COINS: // special case, not viewed in skills page!!!
			value = 45;
			name = "Max coins";
			maxLevel = 5;
			description = string.Empty;
			break;
		case PlayerAbilities.Abilities.SLOT_MACHINE_TRIES:
			value = 1;
			name = "Slot tries";
			maxLevel = 2;
			description = string.Empty;
			break;
		case PlayerAbilities.Abilities.DOUBLE_XP:
			value = 1;
			name = "Double xp";
			maxLevel = 2;
			description = string.Empty;
			break;
		case PlayerAbilities.Abilities.DOUBLE_PRIZES:
			value = 1;
			name = "Double prizes";
			maxLevel = 2;
			description = string.Empty;
			break;
		case PlayerAbilities.Abilities.DOUBLE_SLOT_WIN:
			value = 1;
			name = "Double slot win";
			maxLevel = 2;
			description = string.Empty;
			break;
		}

		level = _level;
		progress = _progress;

		// The need is set before the cost because ComputeUpgradeCost divides progress by it;
		// LoadAbility later rebuilds it from the saved level.
		nextLevelProgress = (float)baseUpgradeItems;
		upgradeCost = ComputeUpgradeCost();
	}

	public string GetName(){
		return name;
	}

	/// <summary>
	/// Example with base 100, increment 20 and reduction 5: level 3 costs 100 + 2 * 20 = 140;
	/// progress 7 of 15 is 46.7%, so cohort 4; each cohort takes 1.4 * 5 = 7, so 28 off, giving
	/// 112.
	/// </summary>
	public int ComputeUpgradeCost() {
		int base_value = (int)ConfigReader.Instance.GetParameterById("ability_cost");
		int cost_inc = (int)ConfigReader.Instance.GetParameterById("ability_cost_increment");
		float reduction = ConfigReader.Instance.GetParameterById("ability_cost_reduction");
		// The cast truncates level - 1 before multiplying, so a level of 3.5 is priced as level 3.
		int costAbility = base_value + (int)(level - 1) * cost_inc;

		// Cohort counts each full 10 percent of progress: 46% gives 4, and a full bar gives 10.
		int cohort = Mathf.FloorToInt(GetProgressPercentage() / 10.0f);
		float percentageReductionValue = ((float)costAbility / 100f) * reduction;
		float totalReductionValue = (float)cohort * percentageReductionValue;

		// The reduction is truncated toward zero before it is subtracted.
		return costAbility - (int)totalReductionValue;
	}

	public void UpdateNextLevelProgress() {

		// The items needed start at the base count on level 1 and grow by the increment on each
		// level, e.g. level 3 with base 5 and increment 5 needs 15.
		nextLevelProgress = baseUpgradeItems + (level - 1) * (float)incrementUpgradeItems;
		
	}

	public int GetUpgradeCost(){
		return upgradeCost;
	}

	public string GetDescription(){
		return description;
	}

	public float GetValue(){
		return value;
	}

	public float GetLevelReached(){
		return level;
	}

	public PlayerAbilities.Abilities GetType(){
		return type;
	}

	public float GetMaxLevel() {
		return maxLevel;
	}

	/// <summary>
	/// At max level both progress and the need are 10, so this returns 100.
	/// </summary>
	public float GetProgressPercentage(){
		return (progress / nextLevelProgress) * 100f;
	}

	public float GetProgress(){
		return progress;
	}

	public float GetMaxProgress() {
		return nextLevelProgress;
	}

	/// <summary>
	/// Filling progress to the need lets UpdateProgress's single increment cross the threshold, so
	/// one call raises a level below maxLevel by one. forceLevel and parameter are only used by
	/// MAX_PLAYER_COINS.
	/// </summary>
	public void UpdateToNextLevel(int forceLevel = -1, float parameter = -1){
		progress = nextLevelProgress;

		UpdateProgress(forceLevel, parameter);
	}

	/// <summary>
	/// The key is built from the display name, so each type gets its own slot only while names
	/// differ.
	/// </summary>
	public void SaveAbility(){
		// The values are written and read in the invariant float format, so a decimal comma of
		// the device's locale never meets the commas between them.
		EncryptedPlayerPrefs.SetString("Ability_" + name, value.ToString(CultureInfo.InvariantCulture) + "," + level.ToString(CultureInfo.InvariantCulture) + "," + progress.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A missing or empty entry keeps the constructor's values; otherwise the parts are read as
	/// value, level, progress, and the need and cost are rebuilt for the loaded level.
	/// </summary>
	public void LoadAbility(){
		string savedStats = EncryptedPlayerPrefs.GetString("Ability_" + name, string.Empty);

		if(savedStats != string.Empty){
			string[] stats = savedStats.Split(',');
			value = float.Parse(stats[0], CultureInfo.InvariantCulture);
			level = float.Parse(stats[1], CultureInfo.InvariantCulture);
			progress = float.Parse(stats[2], CultureInfo.InvariantCulture);
			UpdateNextLevelProgress();
			upgradeCost = ComputeUpgradeCost();

			// Pins a maxed ability to a full bar, matching UpdateProgress.
			if(level == maxLevel) {
				progress = 10;
				nextLevelProgress = 10;
			}
		}
	}

	/// <summary>
	/// Finds the gameplay object by tag on each call. During a level-passed sequence or the
	/// tutorial, it only stores the type in posticipateAbilityUpdate, with no popup, sound or
	/// flyer.
	/// </summary>
	public void ShowFeedback(){
		GameplayBehaviour gb = GameObject.FindGameObjectWithTag("GameplayTag").GetComponent<GameplayBehaviour>();
		bool isTutorialActive = gb.GetComponent<TutorialBehaviour>().isTutorialActive;

		if(gb.levelPassedSequence || isTutorialActive) {
			gb.posticipateAbilityUpdate = type;
		}
		else {
			SlotInterface.Instance.SetupPopupAbilityUp("CONGRATULATIONS!\n\n You have just upgraded this ability to level " + 
				GetLevelReached(), "\n\n" + description, type);
			SlotDozerSoundManager.Instance.PlayGenericSound("abilityUp");
			FlyierManager.Instance.CreateBigFlyier("mcSvolazAbilityupClass", false);
		}
	}

	/// <summary>
	/// Example with base 5 and increment 5: at level 1, the fifth call resets progress to 0, raises
	/// the level to 2 and sets the need to 10.
	/// </summary>
	public void UpdateProgress(float forceNextLevel = -1, float parameter = -1){

		if(level < maxLevel)
			progress ++;

		if(progress >= nextLevelProgress && level < maxLevel) {
			progress = 0;
			level++;			


			// Keeps level within 0..maxLevel after the increment.
			level = Mathf.Clamp(level, 0, maxLevel);
			UpdateNextLevelProgress();

			// The level object is looked up once and cached; only SLOT_PROBABILITY broadcasts to
			// it.
			if(mainlevel == null)
				mainlevel = GameObject.FindGameObjectWithTag("LevelTag");

			switch(type){
				case PlayerAbilities.Abilities.WALLS_TIMER:
					value += ConfigReader.Instance.GetParameterById("walls_duration_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.SLOT_PROBABILITY:
					// Slot probability steps down by one per level from its starting 40.
					value--;
					mainlevel.BroadcastMessage("OnSlotMachineAbilityChanged");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.COINS_FOR_BONUS:
					value -= ConfigReader.Instance.GetParameterById("coins_for_wonder_coin_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.COINS_FOR_TRANSFORM:
					value += ConfigReader.Instance.GetParameterById("coins_for_transform_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.COINS_FOR_PRIZES:
					value += ConfigReader.Instance.GetParameterById("coins_for_prize_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.DOZER_SPEED:
					value += ConfigReader.Instance.GetParameterById("dozer_speed_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.COINS_FOR_TILT_LEVEL:
					value += ConfigReader.Instance.GetParameterById("coins_for_shakebar_fill_inc");
					ShowFeedback();
					break;
				case PlayerAbilities.Abilities.MAX_PLAYER_COINS: // special case, not viewed in skills page!!!
					// Level and value come from the arguments rather than being stepped, and no
					// feedback is shown.
					level = forceNextLevel;
					value = parameter;
					break;
				case PlayerAbilities.Abilities.SLOT_MACHINE_TRIES:
					value ++;
					ShowFeedback();
					break;
				// The DOUBLE_ types add 100 per level and level up without feedback.
				case PlayerAbilities.Abilities.DOUBLE_XP:
					value += 100;
					break;
				case PlayerAbilities.Abilities.DOUBLE_PRIZES:
					value += 100;
					break;
				case PlayerAbilities.Abilities.DOUBLE_SLOT_WIN:
					value += 100;
					break;
			}//	switch
		}

		// The cost is rebuilt on every call, before the max-level override, so on a level-up it
		// uses the reset progress of 0.
		upgradeCost = ComputeUpgradeCost();

		// Setting both to 10 makes GetProgressPercentage report a full bar at max level.
		if(level == maxLevel) {
			progress = 10;
			nextLevelProgress = 10;
		}
	}
}
