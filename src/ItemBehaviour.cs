using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on every coin, diamond, prize and monument on the table. It says what the item is and pays
/// it out when the item reaches the tray (OnCollected) or handles its loss (OnLost); the gameplay
/// component destroys it right after.
/// </summary>
public class ItemBehaviour : MonoBehaviour
{
	/// <summary>
	/// Unity keeps enum fields by number, so the order must not change. PRIZE1..PRIZE7 must stay
	/// consecutive (PlayerAbilities builds a prize as PRIZE1 + k). The monuments follow the order
	/// of the trophy clips.
	/// </summary>
	public enum ItemType
	{
		NONE = -1,
		COIN = 0,
		COIN_XP,
		COIN_SLOT,
		COIN_WALLS,
		COIN_RAIN,
		COIN_TILT,
		COIN_DOZER,
		COIN_ATTACK,
		COIN_DISCO,
		PRIZE1,
		PRIZE2,
		PRIZE3,
		PRIZE4,
		PRIZE5,
		PRIZE6,
		PRIZE7,
		DIAMOND,
		BIG_COIN,
		BIGBENG,
		COLOSSEO,
		JAPTEMPLE,
		KREMLIN,
		LIBERTYSTATUE,
		PYRAMID,
		TAJMAHAL,
		TEMPLE,
		TOUREIFFEL
	};

	public ItemType type = ItemType.COIN;

	// Set when the coin crosses the hole trigger; ColliderBehaviour clears it.
	public bool minigameFlag = false;
	public Vector3 minigamePosition;

	// A plain coin that was turned into a special coin when it was dropped.
	public bool transformed = false;

	public int coinValue = 1;
	public int xpValue = 1;
	public int bigCoinValue = 10;
	public int bonusXp = 10;
	public int prizeCoins = 15;
	public int prizeXp = 5;

	protected GameObject gameplay;
	protected GameObject mainlevel;

	void Awake()
	{
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
	}

	// The hole mini-game's trigger box sits over the open holes: a coin crossing it is in a hole.
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "MinigameTrigger")
		{
			minigameFlag = true;
			minigamePosition = transform.position;
		}
	}

	public bool IsSpecialCoin()
	{
		return type >= ItemType.COIN_XP && type <= ItemType.COIN_DISCO;
	}

	public bool IsPrize()
	{
		return type >= ItemType.PRIZE1 && type <= ItemType.PRIZE7;
	}

	private void GainCoins(int coins, int xp)
	{
		// The double-XP boost doubles the experience of everything collected.
		if (PlayerAbilities.Instance.HasBoughtPermanentAbility(PlayerAbilities.Abilities.DOUBLE_XP))
		{
			xp *= 2;
		}
		ArrayList parameters = new ArrayList();
		parameters.Add(coins);
		parameters.Add(xp);
		gameplay.SendMessage("PlayerGainCoin", parameters);
	}

	/// <summary>
	/// The item reached the tray.
	/// </summary>
	private void OnCollected()
	{
		GameplayBehaviour behaviour = gameplay.GetComponent<GameplayBehaviour>();

		if (type == ItemType.COIN)
		{
			GainCoins(coinValue, xpValue);
			SlotTracking.Instance.ReportMostEarnedCoins();
			behaviour.OnItemCollected(this);
			return;
		}

		if (type == ItemType.BIG_COIN)
		{
			GainCoins(bigCoinValue, bigCoinValue);
			SlotTracking.Instance.ReportMostEarnedCoins();
			behaviour.OnItemCollected(this);
			return;
		}

		if (type == ItemType.DIAMOND)
		{
			gameplay.SendMessage("PlayerGainDiamond");
			SlotTracking.Instance.ReportMostEarnedDiamonds();
			// The end of the diamond banner brings the second intro tutorial.
			FlyierManager.Instance.CreateBigFlyier("mcSvolazDiamondClass", false);
			return;
		}

		if (IsPrize())
		{
			int coins = prizeCoins;
			if (PlayerAbilities.Instance.HasBoughtPermanentAbility(PlayerAbilities.Abilities.DOUBLE_PRIZES))
			{
				coins *= 2;
			}
			SlotDozerSoundManager.Instance.PlayGenericSound("prize");
			SpecialEffectsManager.Instance.StartEffectsByEvent("prize");
			GainCoins(coins, prizeXp);
			PlayerAbilities.Instance.OnPrizeFalled(type);
			PlayerAbilities.Instance.UpdateAbility(PlayerAbilities.Abilities.COINS_FOR_PRIZES);
			SlotTracking.Instance.ReportMostEarnedPrizes();
			gameplay.SendMessage("OnPushPopupEventOccurred", PushPopupsManager.PushPopupType.DOUBLE_PRIZES);
			PlayerProfile.posticipateFirstPrizePopup = true;
			behaviour.OnItemCollected(this);
			return;
		}

		if (IsSpecialCoin())
		{
			GainCoins(coinValue, xpValue);
			behaviour.OnSpecialCoinCollected(this);
			behaviour.OnItemCollected(this);
		}
		// Monuments are handled by their ItemCollision.
	}

	/// <summary>
	/// The item fell off a side.
	/// </summary>
	private void OnLost()
	{
		if (IsPrize())
		{
			PlayerAbilities.Instance.OnPrizeFalled(type);
		}
	}
}
