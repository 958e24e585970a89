using UnityEngine;

/// <summary>
/// On the object tagged LateralWallsTag: the side walls rise for WALLS_TIMER seconds so no coin
/// falls off the sides, then go down again.
/// </summary>
public class LateralWallsBehaviour : MonoBehaviour
{
	// How far the walls rise.
	public float wallsHeight = 1f;

	protected bool wallsUp = false;
	protected float wallsTimer = -1f;
	protected Vector3 downPosition;

	void Awake()
	{
		downPosition = transform.position;
	}

	void Update()
	{
		// Table time: the walls wait while the table is frozen.
		if (wallsTimer >= 0f)
		{
			wallsTimer -= Time.deltaTime;
			if (wallsTimer < 0f)
			{
				LowerWalls();
			}
		}
	}

	private void MoveWalls()
	{
		// A second wall coin while the walls are up starts the time again.
		wallsTimer = PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.WALLS_TIMER);
		if (!wallsUp)
		{
			wallsUp = true;
			transform.position = downPosition + new Vector3(0f, wallsHeight, 0f);
			SlotDozerSoundManager.Instance.PlayWallUp();
		}
	}

	private void ResetWallsWeb()
	{
		LowerWalls();
	}

	protected void LowerWalls()
	{
		wallsTimer = -1f;
		if (wallsUp)
		{
			wallsUp = false;
			transform.position = downPosition;
			SlotDozerSoundManager.Instance.PlayWallDown();
		}
	}
}
