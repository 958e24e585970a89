/*
 * Counts gameplay events for each shop-promotion popup type, decides when a popup is due, and
 * holds it back until no blocking mode or social notification is active. Callers report events
 * through OnPushPopupEventOccurred, which marks a type as pending once its threshold is met.
 * Update polls CheckPushPopupMoment each frame and shows the pending popup. RemovePushPopup tears
 * the popup down, restarts gameplay and clears the static pushPopupActive flag half a second
 * later, while CheckForCoinsPopup separately rate-limits the coin prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PushPopupsManager : MonoBehaviour
{
	public enum PushPopupType
	{
		NONE = -1,
		DOUBLE_XP = 0,
		DOUBLE_WINS,
		DOUBLE_PRIZES,
		COIN,
		COUNT
	};

	/// <summary>
	/// Static, so other components can read it; set in ShowPushPopup and cleared only by ResetFlag.
	/// </summary>
	public static bool pushPopupActive = false;

	/// <summary>
	/// Also used as the tries count for DOUBLE_WINS and the event count for DOUBLE_PRIZES.
	/// </summary>
	protected const int MIN_COIN_LEVEL = 20;
	/// <summary>
	/// Measured in the units of TimeManager's master TotalTime and compared with a strict
	/// greater-than.
	/// </summary>
	protected const float MIN_COIN_TIME_DELTA = 15 * 60f;	// 15 minutes

	protected float last_coin_check_time;
	/// <summary>
	/// A later trigger overwrites a type that is still waiting, so only one popup can be pending.
	/// </summary>
	protected PushPopupType showPopupWhenReady = PushPopupType.NONE;
	protected SlotInterface.PopupTwoButtons currentPushPopup = null;
	public PushPopupType currentPushPopupType;

	// Localizations
	protected string PUSH_PERMANENT_1;
	protected string PUSH_PERMANENT_2;
	protected string PUSH_PERMANENT_3;
	protected string PUSH_COINS;
	protected string PUSH_COMMON_TEXT;
	protected string PUSH_COMMON_TEXT_COIN;
	protected string BUTTON_SHOP_TEXT;
	protected string BUTTON_LATER_TEXT;
	// Localizations

	protected GameObject gameplay;

	/// <summary>
	/// Indexed by the enum value, so NONE (-1) or COUNT passed to OnPushPopupEventOccurred would
	/// index out of range.
	/// </summary>
	protected List<int> popupFlagList;

	protected int currentTries = 0;

	private void InitializeTexts()
	{
		PUSH_PERMANENT_1 = Localizations.Instance.getString("push_permanent_1");
		PUSH_PERMANENT_2 = Localizations.Instance.getString("push_permanent_2");
		PUSH_PERMANENT_3 = Localizations.Instance.getString("push_permanent_3");
		PUSH_COINS = Localizations.Instance.getString("push_coins");
		PUSH_COMMON_TEXT = Localizations.Instance.getString("push_common");
		PUSH_COMMON_TEXT_COIN = Localizations.Instance.getString("push_common_coin");
		BUTTON_SHOP_TEXT = Localizations.Instance.getString("popup_btn_shop");
		BUTTON_LATER_TEXT = Localizations.Instance.getString("popup_btn_later");
	}

	private void Awake() 
	{
		currentPushPopup = null;

		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");

		popupFlagList = new List<int>();

		for(int i = 0; i < (int)PushPopupType.COUNT; i++)
			popupFlagList.Add(0);

		last_coin_check_time = 0f;

		showPopupWhenReady = PushPopupType.NONE;

		InitializeTexts();
	}

	private void Update()
	{
		// Cleared after showing, so each trigger produces one popup.
		if (showPopupWhenReady != PushPopupType.NONE)
			if (CheckPushPopupMoment())
			{
				ShowPushPopup(showPopupWhenReady);
				showPopupWhenReady = PushPopupType.NONE;
			}
	}

	public void ShowPushPopup(PushPopupType type)
	{
		pushPopupActive = true;

		string defaultMessage = string.Empty;

		switch (type)
		{
		case PushPopupType.DOUBLE_XP:
			{
				defaultMessage = PUSH_PERMANENT_1;
			}
			break;
		case PushPopupType.DOUBLE_WINS:
			{
				defaultMessage = PUSH_PERMANENT_2;
			}
			break;
		case PushPopupType.DOUBLE_PRIZES:
			{
				defaultMessage = PUSH_PERMANENT_3;
			}
			break;
		case PushPopupType.COIN:
			{
				defaultMessage = PUSH_COINS;
			}
			break;
		default:
			break;
		}

		currentPushPopupType = type;

		// NONE or COUNT reach the default case and show an empty title.
		currentPushPopup = new SlotInterface.PopupTwoButtons(SlotInterface.PopupType.TwoButtonsBig,
		                                                     defaultMessage,
		                                                     type == PushPopupType.COIN 
		                                                     		? PUSH_COMMON_TEXT_COIN 
		                                                     		: PUSH_COMMON_TEXT,
		                                                     BUTTON_SHOP_TEXT,
		                                                     BUTTON_LATER_TEXT, 
		                                                     new Vector2(SlotInterface.Instance.ScreenWidth * 0.5f, 
		                                                            SlotInterface.Instance.ScreenHeight * 0.35f), 
		                                                     -1.0f, 
		                                                     (int)type + 1);

		currentPushPopup.Show();
		SlotLogger.Instance.LogPushShopPopup(type.ToString());
	}

	public void RemovePushPopup()
	{
		SlotInterface.Instance.ShowAllScreenButton(false);
		gameplay.SendMessage("restartGame");
		currentPushPopup.Destroy();
		currentPushPopup = null;

		// pushPopupActive stays true for 0.5 seconds after the popup is destroyed.
		StartCoroutine(ResetFlag());
	}

	IEnumerator ResetFlag()
	{
		yield return new WaitForSeconds(0.5f);

		pushPopupActive = false;
	}

	public void UpdateTriesValue(int triesToAdd)
	{
		currentTries += triesToAdd;
	}

	public bool CheckForCoinsPopup(int currCoins)
	{
		bool ret = false;

		float now = TimeManager.Instance.MasterSource.TotalTime;

		if(currCoins < MIN_COIN_LEVEL)
		{
			// A zero timestamp lets the first low-coin check pass at once; after that, a check at
			// 100 blocks until now exceeds 1000, since 900 is not greater than 900.
			if(now - last_coin_check_time > MIN_COIN_TIME_DELTA || last_coin_check_time == 0)
			{
				last_coin_check_time = now;
				ret = true;
			}
		}

		return ret;
	}

	public void OnPushPopupEventOccurred(PushPopupType type)
	{
		// The counter is raised before the threshold test, so the first event already counts as 1.
		popupFlagList[(int)type]++;

		bool isTriggerEvent = false;
		int flagPopupValue = popupFlagList[(int)type];

		switch (type)
		{
		case PushPopupType.DOUBLE_XP:
		{
			// Triggers on every event while the ability value equals 1.0.
			if(flagPopupValue >= 1 && PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.DOUBLE_XP) == 1.0f)
			{
				isTriggerEvent = true;
			}
			break;
		}
		case PushPopupType.DOUBLE_WINS:
		{
			// Uses currentTries from UpdateTriesValue, not the event counter: adding 12 and then 9
			// gives 21, which passes the threshold and resets tries to 0.
			if(currentTries >= MIN_COIN_LEVEL
			   && PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.DOUBLE_SLOT_WIN) == 1.0f)
			{
				isTriggerEvent = true;
				currentTries = 0;
			}
			break;
		}
		case PushPopupType.DOUBLE_PRIZES:
		{
			// Needs 20 reported events while the ability value equals 1.0.
			if(flagPopupValue >= MIN_COIN_LEVEL
			   && PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.DOUBLE_PRIZES) == 1.0f)
			{
				isTriggerEvent = true;
			}
			break;
		}
		case PushPopupType.COIN:
		{
			if(flagPopupValue >= 1)
			{
				isTriggerEvent = true;
			}
			break;
		}
		default:
			break;
		}

		if(isTriggerEvent)
		{
			// The counter resets only on a trigger; otherwise it keeps growing.
			popupFlagList[(int)type] = 0;
			showPopupWhenReady = type;
		}
	}

	public bool CheckPushPopupMoment()
	{
		bool ret = true;

		// Any one of these active modes or social notifications blocks the popup until a later
		// frame.
		if(DiscoBehaviour.discoGameplayActive 
		   || HoleGameplay.holeGameplayActive 
		   || SlotMachineComponent.slotMachineActive
		   || SlotInterface.Instance.IsSocialNotificationsActive()
		   || SlotInterface.Instance.posticipateSocialPopup != SlotInterface.NotificationType.NONE)
			ret = false;
		
		return ret;
	}
}
