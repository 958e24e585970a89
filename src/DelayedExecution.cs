using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action once, some seconds of game time later, on a coroutine of the given owner.
/// </summary>
public class DelayedExecution
{
	/// <summary>
	/// The handle of a waiting action: pause stops its count while set, cancel drops it for good.
	/// </summary>
	public class WaitController
	{
		public bool pause = false;
		public bool cancel = false;
	}

	public static WaitController DoSomethingLater(MonoBehaviour owner, Action action, float delaySeconds)
	{
		WaitController controller = new WaitController();
		owner.StartCoroutine(Wait(controller, action, delaySeconds));
		return controller;
	}

	/// <summary>
	/// Counts the master clock's frame time while not paused, from the frame after the call on.
	/// The owner's coroutine stops with the owner.
	/// </summary>
	protected static IEnumerator Wait(WaitController controller, Action action, float delaySeconds)
	{
		float elapsed = 0.0f;
		while (elapsed < delaySeconds)
		{
			yield return null;
			if (controller.cancel)
			{
				yield break;
			}
			if (!controller.pause)
			{
				elapsed += TimeManager.Instance.MasterSource.DeltaTime;
			}
		}
		if (!controller.cancel)
		{
			action();
		}
	}
}
