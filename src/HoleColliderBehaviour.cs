/*
 * Caches the scene objects tagged GameplayTag and LevelTag once, when the component wakes, in two
 * protected fields.
 */
using UnityEngine;

public class HoleColliderBehaviour : MonoBehaviour {

	protected GameObject gameplay;
	protected GameObject mainlevel;

	// Use this for initialization
	private void Awake () {
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
	}

	private void OnCollisionEnter(Collision theCollision) {

	}

}
