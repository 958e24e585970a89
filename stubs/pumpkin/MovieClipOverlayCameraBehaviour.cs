// Stand-in for uniSWF's MovieClipOverlayCameraBehaviour (global namespace): the component on the UI
// camera that owns the Stage and plays it. `instance` is the component on the camera object named
// overlayCameraName (looked up, and added there if missing, on first use). Every engine frame (Update)
// it advances the stage (timelines, frame scripts, ENTER_FRAME) and the running tweens.
using pumpkin.display;
using pumpkin.tweener;
using UnityEngine;

public class MovieClipOverlayCameraBehaviour : MonoBehaviour
{
	public static string overlayCameraName;

	static MovieClipOverlayCameraBehaviour _instance;
	Stage _stage;

	public static MovieClipOverlayCameraBehaviour instance
	{
		get
		{
			if(_instance == null && overlayCameraName != null)
			{
				GameObject go = GameObject.Find(overlayCameraName);
				if(go != null)
				{
					_instance = go.GetComponent<MovieClipOverlayCameraBehaviour>();
					if(_instance == null)
						_instance = go.AddComponent<MovieClipOverlayCameraBehaviour>();
				}
			}
			return _instance;
		}
	}

	public Stage stage
	{
		get
		{
			if(_stage == null)
				_stage = new Stage();
			return _stage;
		}
	}

	void Awake()
	{
		if(_instance == null)
			_instance = this;
	}

	void Update()
	{
		stage.AdvanceFrame();
		Tweener.Advance(Time.deltaTime);
	}
}
