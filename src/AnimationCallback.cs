/*
 * At an animation's start it broadcasts CameraInStartPosition; at its end it restores the slot
 * controls and raises a DOUBLE_WINS popup event.
 */
using UnityEngine;

public class AnimationCallback : MonoBehaviour {
	protected GameObject mainlevel;	
	protected GameObject gameplay;

	void Awake(){
        mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
	}

	private void AnimationEnded(){
		if(!SlotInterface.DisableCallback){
			gameplay.SendMessage("OnPushPopupEventOccurred", PushPopupsManager.PushPopupType.DOUBLE_WINS);

			SlotMachineComponent.slotMachineHandleEnable = true;
			SlotInterface.Instance.ShowHideTempButton(true);
			SlotInterface.Instance.ShowSlotGlow();
			mainlevel.BroadcastMessage("DeactivateBlink");
		}

		// The flag is cleared on every call, so setting DisableCallback suppresses a single
		// ending.
		SlotInterface.DisableCallback = false;
	}

	private void AnimationStarted(){
		mainlevel.BroadcastMessage("CameraInStartPosition");
	}
}
