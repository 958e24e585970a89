using UnityEngine;

/// <summary>
/// A game clock on the engine's unscaled time, so it keeps running when the table is frozen with
/// Time.timeScale and the menus can still scroll on it. It stops while the application is paused.
/// </summary>
public class TimeSource
{
	protected bool isPaused = false;
	protected float pauseStartTime;
	protected float pausedTime = 0.0f;

	/// <summary>
	/// Seconds since the engine started, without the time spent paused.
	/// </summary>
	public float TotalTime
	{
		get { return (isPaused ? pauseStartTime : Time.unscaledTime) - pausedTime; }
	}

	/// <summary>
	/// Seconds of the current frame; 0 while paused.
	/// </summary>
	public float DeltaTime
	{
		get { return isPaused ? 0.0f : Time.unscaledDeltaTime; }
	}

	public bool IsPaused
	{
		get { return isPaused; }
	}

	public void Pause()
	{
		if (!isPaused)
		{
			isPaused = true;
			pauseStartTime = Time.unscaledTime;
		}
	}

	public void Resume()
	{
		if (isPaused)
		{
			isPaused = false;
			pausedTime += Time.unscaledTime - pauseStartTime;
		}
	}
}
