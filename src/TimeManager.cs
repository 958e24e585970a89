using UnityEngine;

/// <summary>
/// Owner of the game clock. It is created on first use, on its own object that survives level
/// loads, so the clock exists from the first Awake on. The clock stops while the application is
/// paused.
/// </summary>
public class TimeManager : MonoBehaviour
{
	protected static TimeManager instance = null;

	protected TimeSource masterSource = new TimeSource();

	public static TimeManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("TimeManager").AddComponent<TimeManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public TimeSource MasterSource
	{
		get { return masterSource; }
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			masterSource.Pause();
		}
		else
		{
			masterSource.Resume();
		}
	}
}
