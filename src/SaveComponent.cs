using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the object tagged SaveComponentTag. Everything with saved state registers here from its
/// Awake. At Start each is loaded with the seconds since the last save (-1 when there was none);
/// on pause and on quit each is saved, with the time of the save; on resume each is refreshed with
/// the seconds spent away. The abilities are built when PlayerAbilities registers and are loaded
/// first, since the others read them while loading.
/// </summary>
public class SaveComponent : MonoBehaviour
{
	protected const string LAST_SAVE_KEY = "lastSaveTime";

	// Filled from the field initialiser: Register arrives during the other objects' Awake.
	protected List<SaveInterface> registered = new List<SaveInterface>();
	protected bool loaded = false;
	protected long loadSeconds = -1;

	// Sent by message with the registrant.
	void Register(SaveInterface data)
	{
		PlayerAbilities abilities = data as PlayerAbilities;
		if (abilities != null)
		{
			abilities.InitializeAbilities();
			registered.Insert(0, data);
		}
		else
		{
			registered.Add(data);
		}

		// A late registrant is loaded at once.
		if (loaded)
			data.Load(loadSeconds);
	}

	void Start()
	{
		LoadGame();
	}

	void OnApplicationPause(bool pause)
	{
		if (!loaded)
			return;

		if (pause)
		{
			SaveGame();
		}
		else
		{
			long seconds = SecondsSinceLastSave();
			for (int i = 0; i < registered.Count; i++)
			{
				registered[i].RefreshFromPause(seconds);
			}
			SlotTracking.Instance.NotifySessionStarted();
		}
	}

	void OnApplicationQuit()
	{
		SaveGame();
	}

	public void LoadGame()
	{
		// Reading the abilities makes sure they exist (and are registered) before the loads.
		PlayerAbilities abilities = PlayerAbilities.Instance;

		loadSeconds = SecondsSinceLastSave();
		for (int i = 0; i < registered.Count; i++)
		{
			registered[i].Load(loadSeconds);
		}
		loaded = true;
		SlotTracking.Instance.NotifySessionStarted();
	}

	public void SaveGame()
	{
		if (!loaded)
			return;

		for (int i = 0; i < registered.Count; i++)
		{
			registered[i].Save();
		}
		SlotTracking.Instance.save();

		EncryptedPlayerPrefs.SetString(LAST_SAVE_KEY, Now().ToString());
		EncryptedPlayerPrefs.Save();
	}

	// Whole seconds since the last save, or -1 if the game was never saved.
	protected long SecondsSinceLastSave()
	{
		string lastSave = EncryptedPlayerPrefs.GetString(LAST_SAVE_KEY, string.Empty);
		if (lastSave == string.Empty)
			return -1;
		return Now() - long.Parse(lastSave);
	}

	protected long Now()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}
}
