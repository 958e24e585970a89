using UnityEngine;

/// <summary>
/// Added at run time to a dropped monument (BuildingsBehaviour.DropBuilding). A monument pushed into
/// the tray becomes a trophy; either way the monument countdown starts again.
/// </summary>
public class ItemCollision : MonoBehaviour
{
	public bool isMonument = false;

	protected GameObject gameplay;

	void Awake()
	{
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
	}

	private void OnCollected()
	{
		if (!isMonument)
		{
			return;
		}
		BuildingsBehaviour.BuildingItem building = FindBuilding();
		// The trophy whose id is the building's id; trophy ids are the trophy room clip names.
		TrophiesCollectedManager trophies = gameplay.GetComponent<TrophiesCollectedManager>();
		foreach (TrophiesCollectedManager.trophyData data in trophies.trophiesData)
		{
			if (data.trophyId == building.itemId)
			{
				trophies.AddTrophy(data.trophyType);
				break;
			}
		}
		building.justSpawn = false;
		SlotDozerSoundManager.Instance.PlayGenericSound("monumentfall");
		gameplay.SendMessage("ReactivateBuildingBehaviour", true);
		PlayerProfile.posticipateFirstMonumentPopup = true;
	}

	private void OnLost()
	{
		if (!isMonument)
		{
			return;
		}
		FindBuilding().justSpawn = false;
		gameplay.SendMessage("ReactivateBuildingBehaviour", false);
	}

	/// <summary>
	/// The entry of BuildingsBehaviour.listOfBuildings this monument was made from, by its item type.
	/// </summary>
	protected BuildingsBehaviour.BuildingItem FindBuilding()
	{
		ItemBehaviour.ItemType itemType = GetComponent<ItemBehaviour>().type;
		foreach (BuildingsBehaviour.BuildingItem building in gameplay.GetComponent<BuildingsBehaviour>().listOfBuildings)
		{
			if (building.type == itemType)
			{
				return building;
			}
		}
		return null;
	}
}
