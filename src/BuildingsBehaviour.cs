/*
 * Turns coin drops into a countdown toward spawning a random monument that has not yet been
 * collected, tracks which monuments were caught, and stores that progress. Awake registers the
 * component with the load and save components. DataInitialization reads the coin ranges, and each
 * NotifyDropCoin lowers the countdown until DropBuilding spawns a model and hands it to the
 * gameplay object. ReactivateBuildingBehaviour then records a catch through lastSpawn and either
 * restarts the countdown or, once every monument is collected, fires the completion rewards.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BuildingsBehaviour : MonoBehaviour, LoadDataInterface, SaveInterface
{
	/// <summary>
	/// One collectable monument: used means it was caught, and justSpawn marks it as spawned into
	/// the scene.
	/// </summary>
	[Serializable]
	public class BuildingItem
	{
		public string itemId;
		public ItemBehaviour.ItemType type;
		public bool used;
		public bool justSpawn;
		public GameObject model; 
        public float scale = 1;
	}
	
	public List<BuildingItem> listOfBuildings;
	/// <summary>
	/// Cleared when a monument drops so that further coin drops do not count down again until
	/// ReactivateBuildingBehaviour runs.
	/// </summary>
	protected bool Active = true;
	protected GameObject gameplay;
	
	/// <summary>
	/// The item spawned most recently, so that a later catch marks the right entry as used.
	/// </summary>
	protected BuildingItem lastSpawn;
	protected GameObject lastGO_cheat;
	
	/// <summary>
	/// Coin-count ranges for the countdown; they are filled from the config in DataInitialization.
	/// </summary>
	public int CoinsForFirstBuildingMin;
	public int CoinsForFirstBuildingMax;
	public int CoinsForOtherBuildingsMin;
	public int CoinsForOtherBuildingsMax;
	public int CoinsLostBuildingsMin;
	public int CoinsLostBuildingsMax;
	
	protected int nextBuildingCounter;
	/// <summary>
	/// The number of monuments caught, or -1 once all of them have been collected, which stops the
	/// completion rewards from firing again.
	/// </summary>
	public int howManyBuildingCollected;
	
	private AchievementsBehaviour achievements;
	
	public static int HOW_MANY_MONUMENT = 9;
	
	void Awake()
	{
		nextBuildingCounter = GetNextBuildingCounter(false, true);
		howManyBuildingCollected = 0;
		
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		GameObject loadDataComponent = GameObject.FindGameObjectWithTag("LoadDataComponentTag");
		loadDataComponent.SendMessage("Register", this);
		
		GameObject saveComponent = GameObject.FindGameObjectWithTag("SaveComponentTag");
		saveComponent.SendMessage("Register", this);
		
		achievements = gameplay.GetComponent<AchievementsBehaviour>();
	}
	
	void Start ()
	{
	
	}
	
	public void DataInitialization()
	{
		CoinsForFirstBuildingMin = (int)ConfigReader.Instance.GetParameterById("first_min_coins");
		CoinsForFirstBuildingMax = (int)ConfigReader.Instance.GetParameterById("first_max_coins");
		CoinsForOtherBuildingsMin = (int)ConfigReader.Instance.GetParameterById("others_min_coins");
		CoinsForOtherBuildingsMax = (int)ConfigReader.Instance.GetParameterById("others_max_coins");
		CoinsLostBuildingsMin = (int)ConfigReader.Instance.GetParameterById("lost_min_coins");
		CoinsLostBuildingsMax = (int)ConfigReader.Instance.GetParameterById("lost_max_coins");
	}
	
	/// <summary>
	/// Each item's flags are stored as "True"/"False" strings keyed by itemId, the same format that
	/// Load parses back.
	/// </summary>
	public void Save()
	{	
		EncryptedPlayerPrefs.SetInt("nextBuildingCounter", nextBuildingCounter);
		
		foreach(BuildingItem item in listOfBuildings)
		{
			EncryptedPlayerPrefs.SetString(item.itemId + "_used", item.used.ToString());
			EncryptedPlayerPrefs.SetString(item.itemId + "_spawn", item.justSpawn.ToString());
		}
	}
	
	public void Load(long deltaSeconds)
	{
		nextBuildingCounter = EncryptedPlayerPrefs.GetInt("nextBuildingCounter", GetNextBuildingCounter(false, true));
		
		foreach(BuildingItem item in listOfBuildings)
		{
			// A missing key defaults to "False", so an item that was never saved loads as
			// uncollected.
			item.used = (EncryptedPlayerPrefs.GetString(item.itemId + "_used", "False") == "True");
			item.justSpawn = (EncryptedPlayerPrefs.GetString(item.itemId + "_spawn", "False") == "True");
			
			// This adds to the value Awake reset to 0, so it counts the saved items that are
			// marked used.
			if(item.used) howManyBuildingCollected++;
		}
			
		if(howManyBuildingCollected == HOW_MANY_MONUMENT)
		{
			howManyBuildingCollected = -1;
		}
	}
	
	public void RefreshFromPause(long deltaSeconds)
	{

	}
	
	/// <summary>
	/// Unity's int Random.Range excludes its maximum, so a range of 50 and 80 gives 50 to 79. The
	/// first range applies while nothing is collected yet or when forced. After that, a caught
	/// monument and a lost one use different ranges.
	/// </summary>
	private int GetNextBuildingCounter(bool monumentCaught, bool forceFirstMonument = false)
	{
		bool firstIteration = true;
		
		foreach(BuildingItem item in listOfBuildings)
		{
			if(item.used)
			{
				firstIteration = false;
				break;
			}
				
		}
		
		if(firstIteration || forceFirstMonument)
			return UnityEngine.Random.Range(CoinsForFirstBuildingMin, CoinsForFirstBuildingMax);

		if(monumentCaught)
			return UnityEngine.Random.Range(CoinsForOtherBuildingsMin, CoinsForOtherBuildingsMax);
		else
			return UnityEngine.Random.Range(CoinsLostBuildingsMin, CoinsLostBuildingsMax);
	}
	
	/// <summary>
	/// Counts down only while active and while neither the hole nor the disco gameplay is running.
	/// Only an exact hit on zero triggers a drop.
	/// </summary>
	void NotifyDropCoin()
	{
		
		if(Active == true && !HoleGameplay.holeGameplayActive && !DiscoBehaviour.discoGameplayActive)
		{
			nextBuildingCounter -= 1;
			if (nextBuildingCounter == 0)
			{
				Active = false;
				DropBuilding(); 
			}
		}
	}
	
	/// <summary>
	/// Called once a spawned monument is either caught or lost.
	/// </summary>
	void ReactivateBuildingBehaviour(bool monumentCaught)
	{
		if(monumentCaught == true)
		{
			if(lastSpawn != null)
			{
				howManyBuildingCollected = howManyBuildingCollected + 1;
				
				lastSpawn.used = true;
				SlotLogger.Instance.LogMonumentCollected(lastSpawn.type.ToString(), howManyBuildingCollected);
				
				// The first catch only sets a flag, while later catches show the notification
				// right away.
				if(howManyBuildingCollected < HOW_MANY_MONUMENT)
				{
					if(howManyBuildingCollected > 1)
						SlotInterface.Instance.ShowSocialNotifications(SlotInterface.NotificationType.MONUMENT);
					else
						SlotInterface.ShowSocialNotificationFlag = true;
					
					achievements.AchievementEvent(AchievementsBehaviour.AchievementType.FIRST_MONUMENT);
				}
				
			}
		}
		
		// The -1 sentinel also passes this check, so the countdown keeps restarting after
		// completion without repeating the rewards.
		if(howManyBuildingCollected < HOW_MANY_MONUMENT)
		{
			Active = true;
			nextBuildingCounter = GetNextBuildingCounter(monumentCaught, false);
		}
		else if(howManyBuildingCollected != -1)
		{
			howManyBuildingCollected = -1;
			FlyierManager.Instance.CreateBigFlyier("mcSvolazAllPrizesClass", false);
			SlotInterface.Instance.ShowSocialNotifications(SlotInterface.NotificationType.ALL_MONUMENT);
			achievements.AchievementEvent(AchievementsBehaviour.AchievementType.ALL_MONUMENT);
		}
	}
	
	/// <summary>
	/// Fisher–Yates shuffle in place. With 3 items, n becomes 2 and swaps with index 0–2, then n
	/// becomes 1 and swaps with 0–1.
	/// </summary>
	public void Shuffle<T>(IList<T> list)
    { 
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
	
	public void DropBuilding()
	{
		SlotDozerSoundManager.Instance.PlayGenericSound("monument");

		Vector3 spawnPosition = new Vector3(UnityEngine.Random.Range(-0.6f, 0.6f), 6.496784f,2.3351676f);
		Quaternion spawnRotation = new Quaternion(0, 0, 0, 0);

		GameObject lastBuilding = null;

		// Shuffling before taking the first unused item picks a random uncollected monument. If
		// every item is used, nothing spawns.
		Shuffle(listOfBuildings);
		foreach (BuildingItem item in listOfBuildings)
		{
			if(item.used == false)
			{
                        lastSpawn = item;
				item.justSpawn = true;
				lastBuilding = item.model;
				break;
			}
		}
		
		if(lastBuilding != null)
		{
			GameObject buildingObj = Instantiate(lastBuilding, spawnPosition, spawnRotation) as GameObject;
			// This rotation replaces the all-zero quaternion passed to Instantiate.
			buildingObj.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
			buildingObj.transform.localScale = new Vector3 (lastSpawn.scale, lastSpawn.scale, lastSpawn.scale);
			buildingObj.AddComponent<ItemCollision> ();
			buildingObj.GetComponent<ItemCollision> ().isMonument = true;
			buildingObj.rigidbody.mass = 3;
			// The gameplay object receives the new monument through SendMessage.
			gameplay.SendMessage ("SpawnBuilding", buildingObj);
			
			lastGO_cheat = buildingObj;
			
        }
	}
	
	/// <summary>
	/// Restores lastSpawn for a monument that is already in a loaded scene, so that catching it
	/// marks it used.
	/// </summary>
	public void SpawnBuildingFromLoad(ItemBehaviour.ItemType itemType)
	{
		foreach(BuildingItem item in listOfBuildings)
		{
			if(item.type == itemType)
			{
				lastSpawn = item;
				item.justSpawn = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the model prefab of the first item with the matching type, or null if none matches.
	/// </summary>
	public GameObject GetBuildingForGameInit(ItemBehaviour.ItemType itemType)
	{
		GameObject buildingToReturn = null;
		
		foreach(BuildingItem item in listOfBuildings)
		{
			if(item.type == itemType)
			{
				item.justSpawn = true;
				buildingToReturn = item.model;
				break;
			}
		}
		
		return buildingToReturn;
	}
	
	public bool GetCollectedBuilding(string mcName)
	{
		foreach(BuildingItem item in listOfBuildings)
		{
			if(item.itemId == mcName)
			{
				return item.used;
			}
		}
		
		// An id that is not in the list is reported as collected.
		return true;
	}
}
