using UnityEngine;

public class UICameraBehaviour : MonoBehaviour
{
	protected pumpkin.ui.UserInputHelper userHelper;

	void Start()
	{
		Preloader preloader = FindObjectOfType(typeof(Preloader)) as Preloader;
		if(preloader != null)
			preloader.OnMainLevelLoaded();

		// A missing Preloader makes this true, presumably for direct scene launches; the
		// constructed instance is reached through SlotInterface.Instance.
		SlotInterface slotInterface = new SlotInterface(preloader == null);
		userHelper = new pumpkin.ui.UserInputHelper(MovieClipOverlayCameraBehaviour.instance.stage);
	}

	void Update()
	{
		SlotInterface.Instance.Update();
		userHelper.handleUserInput();	//	Any MovieClip that need to track press or release during its states should be attached to the UserInputHelper
	}
}
