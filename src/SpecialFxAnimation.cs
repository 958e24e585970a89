using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// Flies coin or diamond icons from one clip to another on the UI stage and credits the amount they
/// carry. The credit is given when the animation starts, so it does not depend on the page or the
/// slot machine still being there when the icons arrive.
/// </summary>
public class SpecialFxAnimation : MonoBehaviour
{
	public enum FxType
	{
		COINS,
		DIAMONDS,
		CASHIN
	};

	// Seconds an icon takes to fly.
	public float flightTime = 0.5f;

	protected class FlyingIcon
	{
		public MovieClip icon;
		public Vector2 from;
		public Vector2 to;
		public float wait;
		public float time;
	}

	protected List<FlyingIcon> icons = new List<FlyingIcon>();
	protected GameObject gameplay;

	void Awake()
	{
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
	}

	/// <summary>
	/// count icons leave from, one every delay seconds, towards to; quantity is credited.
	/// </summary>
	public void StartAnimation(MovieClip from, MovieClip to, FxType type, int count, float delay, int quantity)
	{
		Stage stage = MovieClipOverlayCameraBehaviour.instance.stage;
		Vector2 start = from.localToGlobal(new Vector2(0f, 0f));
		Vector2 end = to.localToGlobal(new Vector2(0f, 0f));
		for (int i = 0; i < count; i++)
		{
			FlyingIcon flying = new FlyingIcon();
			if (type == FxType.DIAMONDS)
			{
				flying.icon = new MovieClip("Flash/slotdozer.swf:mcDiamondSpriteClass");
			}
			else
			{
				flying.icon = new MovieClip("Flash/slotdozer.swf:mcCoinIconClass");
			}
			flying.icon.x = start.x;
			flying.icon.y = start.y;
			flying.icon.mouseEnabled = false;
			flying.from = start;
			flying.to = end;
			flying.wait = i * delay;
			flying.time = 0f;
			stage.addChild(flying.icon);
			icons.Add(flying);
		}

		if (type == FxType.DIAMONDS)
		{
			gameplay.SendMessage("CollectDiamondsFromTrophies", quantity);
			SlotDozerSoundManager.Instance.PlayGenericSound("counterDiamond");
			SlotInterface.Instance.PlayDiamondGainedAnim();
		}
		else
		{
			gameplay.SendMessage("AddCoins", quantity);
			SlotDozerSoundManager.Instance.PlayGenericSound("counter");
			SlotInterface.Instance.PlayCoinGainedAnim();
		}
	}

	void Update()
	{
		float dt = TimeManager.Instance.MasterSource.DeltaTime;
		for (int i = icons.Count - 1; i >= 0; i--)
		{
			FlyingIcon flying = icons[i];
			if (flying.wait > 0f)
			{
				flying.wait -= dt;
				continue;
			}
			flying.time += dt;
			float t = Mathf.Clamp01(flying.time / flightTime);
			flying.icon.x = flying.from.x + (flying.to.x - flying.from.x) * t;
			flying.icon.y = flying.from.y + (flying.to.y - flying.from.y) * t;
			if (t >= 1f)
			{
				if (flying.icon.parent != null)
				{
					flying.icon.parent.removeChild(flying.icon);
				}
				icons.RemoveAt(i);
			}
		}
	}
}
