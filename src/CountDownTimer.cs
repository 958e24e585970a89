using UnityEngine;

/// <summary>
/// A timer component: after its start delay and then its duration, both in game time, it sends
/// its callback message to its own object and removes itself. The message carries the int
/// parameter when one was given (0 or more), else the target object. A negative duration never
/// fires.
/// </summary>
public class CountDownTimer : MonoBehaviour
{
	public int id;

	protected float duration;
	protected string callback;
	protected Object target;
	protected int param;
	protected bool sendParam;
	protected float delay;
	protected float elapsed = 0.0f;

	public void Init(int id, float duration, string callback, Object target, int param = -1, float delay = 0)
	{
		this.id = id;
		this.duration = duration;
		this.callback = callback;
		this.target = target;
		this.param = param;
		this.delay = delay;
		sendParam = param >= 0;
	}

	/// <summary>
	/// As Init, but the message always carries param.
	/// </summary>
	public void InitWithInt(int id, float duration, string callback, Object target, int param)
	{
		Init(id, duration, callback, target, param);
		sendParam = true;
	}

	public Object GetTimerObject()
	{
		return target;
	}

	void Update()
	{
		if (duration < 0)
		{
			return;
		}
		elapsed += TimeManager.Instance.MasterSource.DeltaTime;
		if (elapsed >= delay + duration)
		{
			if (sendParam)
			{
				gameObject.SendMessage(callback, param);
			}
			else
			{
				gameObject.SendMessage(callback, target);
			}
			Destroy(this);
		}
	}
}
