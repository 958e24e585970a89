/*
 * Queues Flash banners and plays them on the UI stage: big banners one at a time from a shared
 * queue, little banners in two side slots. The create methods build a movie clip and queue it, and
 * the Show methods put the next clip on stage. Each frame, Update checks the playing clips; when
 * one reaches its last frame, or a big banner's class is marked for hiding, it removes that clip
 * and starts the next. When a big banner ends through StopFlyer, the buttons are re-enabled, the
 * ability-up or tutorial popups can open, and the camera speed resets after the last banner during
 * the slot machine. The static Instance is the last object to wake.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyierManager : MonoBehaviour
{
	private GameObject mainlevel = null;
	private GameObject gameplay = null;

	protected pumpkin.display.Stage stage;
	protected pumpkin.display.MovieClip currentBigFlyier;
	protected pumpkin.display.MovieClip currentLittleFlyier_1;
	protected pumpkin.display.MovieClip currentLittleFlyier_2;
	/// <summary>
	/// Queue of big banners. The banner on screen stays in it until it ends or is killed, so counts
	/// include it.
	/// </summary>
	protected List<pumpkin.display.MovieClip> redFlyiersList;
	/// <summary>
	/// Waiting little banners; a clip leaves this list when it is put into a slot.
	/// </summary>
	protected List<pumpkin.display.MovieClip> whiteFlyiersList;
	protected List<pumpkin.display.MovieClip> greatFlyiersList;
	protected static FlyierManager instance = null;

	public static FlyierManager Instance { get { return instance; } }

	/// <summary>
	/// isWelcome and isDiamond are set by the latest CreateBigFlyier call and read when any big
	/// banner ends.
	/// </summary>
	protected bool isWelcome = false;
	protected bool isDiamond = false;

	protected pumpkin.display.MovieClip abilityUpFlyier = null;

	/// <summary>
	/// Class name that Update matches against the current big banner's name.
	/// </summary>
	protected string svolazToHide = string.Empty;

	private void Awake()
	{
		instance = this;
		redFlyiersList = new List<pumpkin.display.MovieClip>();
		whiteFlyiersList = new List<pumpkin.display.MovieClip>();
		greatFlyiersList = new List<pumpkin.display.MovieClip>();

		mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
    }

	public void CreateMiniFlyier(string flyierClass = null, bool maxPriority = false)
	{
		// Each create call points the overlay at the UI camera and fetches the stage again before
		// it builds the clip.
		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		pumpkin.display.MovieClip _miniFlyier = new pumpkin.display.MovieClip("Flash/slotdozer.swf:" + flyierClass);
		_miniFlyier.x = SlotInterface.Instance.ScreenWidth * 0.5f;
		_miniFlyier.y = SlotInterface.Instance.ScreenHeight;
		// Goes into the big-banner queue like any big banner, only placed at the bottom centre.
		redFlyiersList.Add(_miniFlyier);
		ShowNextBigFlyier(maxPriority);
	}
	
	public void CreateBigFlyier(string flyierClass = null, bool maxPriority = false)
	{
		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		pumpkin.display.MovieClip _bigFlyier = new pumpkin.display.MovieClip("Flash/slotdozer.swf:" + flyierClass);
		_bigFlyier.x = SlotInterface.Instance.ScreenWidth * 0.5f;
		_bigFlyier.y = SlotInterface.Instance.ScreenHeight * 0.5f;
        _bigFlyier.name = flyierClass;
        // A new banner of a class that was hidden earlier plays again.
        if (flyierClass == svolazToHide) svolazToHide = string.Empty;
		redFlyiersList.Add(_bigFlyier);
		ShowNextBigFlyier(maxPriority);
		isDiamond = false;
		isWelcome = false;

		if (flyierClass == "mcSvolazGoodLuckClass")
		{
			isWelcome = true; 
		}
		else if (flyierClass == "mcSvolazAbilityupClass")
		{
			// The buttons stay disabled until this banner ends in StopFlyer or is killed.
			SlotInterface.Instance.DisableButtons(true);
			abilityUpFlyier = _bigFlyier;
		}
		else if (flyierClass == "mcSvolazDiamondClass")
		{
			isDiamond = true;
		}
	}

	public bool IsAbilityUpSequenceActive()
	{
		return !(abilityUpFlyier == null); 
	}

	/// <summary>
	/// Placed at the given coordinates and given no name, so RemoveSpecificFlyer cannot match it;
	/// only isWelcome is reset here.
	/// </summary>
	public void CreatePurchasedFlyier(string flyierClass = null, float xPos = 0.0f, float yPos = 0.0f)
	{
		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		pumpkin.display.MovieClip _bigFlyier = new pumpkin.display.MovieClip("Flash/slotdozer.swf:" + flyierClass);
		_bigFlyier.x = xPos;
		_bigFlyier.y = yPos;
		redFlyiersList.Add(_bigFlyier);
		ShowNextBigFlyier(false);
		isWelcome = false;
	}

	/// <summary>
	/// Priority path: the shown banner comes off the stage. If it has played past half, as at frame
	/// 30 of 50, it leaves the queue; at frame 20 of 50 it stays and will restart later. The newest
	/// queued banner then plays at once. Normal path: the queue head plays, with a sound, only when
	/// nothing is on screen.
	/// </summary>
	private void ShowNextBigFlyier(bool maxPriority)
	{
		if (maxPriority)
		{
			if (currentBigFlyier != null)
			{
				currentBigFlyier.stop();
                stage.removeChild(currentBigFlyier);
				float progress = (float)currentBigFlyier.currentFrame / (float)currentBigFlyier.totalFrames;
				if (progress > 0.5) redFlyiersList.Remove(currentBigFlyier);				
			}
            currentBigFlyier = redFlyiersList[redFlyiersList.Count - 1];
            currentBigFlyier.gotoAndPlay(1);
            // During a purchase popup the banner is inserted below the top two stage children
            // rather than on top.
            if (SlotInterface.Instance.State == SlotInterface.StateSlotInterfacce.PURCHASE && SlotInterface.Instance.isPopupOnScreen())  stage.addChildAt(currentBigFlyier, stage.numChildren - 2); 
            else stage.addChild(currentBigFlyier);
		}
		else if (redFlyiersList.Count > 0 && currentBigFlyier == null)
		{
			SlotDozerSoundManager.Instance.PlayGenericSound("generic");
			currentBigFlyier = redFlyiersList[0];
            if (SlotInterface.Instance.State == SlotInterface.StateSlotInterfacce.PURCHASE && SlotInterface.Instance.isPopupOnScreen()) stage.addChildAt(currentBigFlyier, stage.numChildren - 2);
            else stage.addChild(currentBigFlyier);
            currentBigFlyier.gotoAndPlay(1); 
		}
	}

    public int GetQueuingBigFlyiers()
    {
        return redFlyiersList.Count;
    }

    public void RemoveSpecificFlyer(string _flyerName)
    {
        svolazToHide = _flyerName;
    }

	public void CreateLittleFlyier2(Vector3 position, string flyierClass = null)
	{
		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		pumpkin.display.MovieClip _littleFlyier = new pumpkin.display.MovieClip("Flash/slotdozer.swf:" + flyierClass);
        // Dividing by the stage scale turns the given screen position into stage coordinates.
        _littleFlyier.x = position.x / stage.scaleX;
        _littleFlyier.y = position.y / stage.scaleY;

        stage.addChild(_littleFlyier);
        _littleFlyier.gotoAndPlay(1);
        // At frame 60, StopLittleFlyier freezes the clip at frame 61 and takes it off the stage.
        // These clips never enter a queue or a slot.
        _littleFlyier.addFrameScript(60, StopLittleFlyier);
	}

    public void StopLittleFlyier(pumpkin.events.CEvent evt)
    {
        pumpkin.display.MovieClip _littleFlyier = evt.currentTarget as pumpkin.display.MovieClip;
        _littleFlyier.gotoAndStop(61);
        stage.removeChild(_littleFlyier);
    }
	
	public void CreateLittleFlyier(string flyierClass = null)
	{
		MovieClipOverlayCameraBehaviour.overlayCameraName = "UICamera";
		stage = MovieClipOverlayCameraBehaviour.instance.stage;
		pumpkin.display.MovieClip _littleFlyier = new pumpkin.display.MovieClip("Flash/slotdozer.swf:" + flyierClass);
		_littleFlyier.x = SlotInterface.Instance.ScreenWidth * 0.5f;
		_littleFlyier.y = SlotInterface.Instance.ScreenHeight;
		whiteFlyiersList.Add(_littleFlyier);
		ShowNextLittleFlyier();
	}


	/// <summary>
	/// Fills the left slot, at a quarter of the width, first, then the right slot at three
	/// quarters; with both slots busy the clip waits in the list.
	/// </summary>
	private void ShowNextLittleFlyier()
	{
		if (whiteFlyiersList.Count > 0)
		{
            if (currentLittleFlyier_1 == null)
            {
                currentLittleFlyier_1 = whiteFlyiersList[0];
                whiteFlyiersList.Remove(currentLittleFlyier_1);
                stage.addChild(currentLittleFlyier_1);
                currentLittleFlyier_1.x = SlotInterface.Instance.ScreenWidth * 0.25f;
                currentLittleFlyier_1.gotoAndPlay(1);
            }
            else if (currentLittleFlyier_2 == null)
            {
                currentLittleFlyier_2 = whiteFlyiersList[0];
                whiteFlyiersList.Remove(currentLittleFlyier_2);
                stage.addChild(currentLittleFlyier_2);
                currentLittleFlyier_2.x = SlotInterface.Instance.ScreenWidth * 0.75f;
                currentLittleFlyier_2.gotoAndPlay(1);
            }
		}
	}
	
	private void StopFlyer()
	{
        // Checked before currentBigFlyier is cleared, so the popup opens only when the ability-up
        // banner itself ends.
        if (abilityUpFlyier == currentBigFlyier)
        {
            abilityUpFlyier = null; 
            SlotInterface.Instance.OpenPopupAbilityUp(); 
        }

		if (currentBigFlyier != null)
		{
			currentBigFlyier.stop();
			redFlyiersList.Remove(currentBigFlyier);
            stage.removeChild(currentBigFlyier);
		}

        currentBigFlyier = null;

            // Starts the next queued banner, if any, now that no banner is current.
            ShowNextBigFlyier(false);

        // The buttons are re-enabled after every banner, not just the ability-up one.
        SlotInterface.Instance.DisableButtons(false);

		if (SlotMachineComponent.slotMachineActive && redFlyiersList.Count == 0)
			mainlevel.BroadcastMessage("resetCameraSpeed");
			
		if (isWelcome) 
		{
			isWelcome = false;
			InputManager.disableInputs = false;
			gameplay.SendMessage("ShowTutorialPopup", "popupTapHere");
		}

		if (isDiamond) {
		
			isDiamond = false;
			gameplay.SendMessage("ShowTutorialPopup", "initPopup2");
		}
	}

	private void Update()
	{		
	    // Matched by name: a banner of the hidden class is stopped, until CreateBigFlyier queues a
	    // new banner of that class and clears svolazToHide.
	    if (currentBigFlyier != null && currentBigFlyier.name == svolazToHide) StopFlyer();
		
        if (currentBigFlyier != null && currentBigFlyier.currentFrame == currentBigFlyier.totalFrames)
		{
			StopFlyer();
		}
		// Only one little slot is freed per frame; a second finished clip is handled on the next
		// frame.
		if (currentLittleFlyier_1 != null && currentLittleFlyier_1.currentFrame == currentLittleFlyier_1.totalFrames)
		{
			currentLittleFlyier_1.stop();
            stage.removeChild(currentLittleFlyier_1);
            currentLittleFlyier_1 = null;
            ShowNextLittleFlyier();
		}
		else if (currentLittleFlyier_2 != null && currentLittleFlyier_2.currentFrame == currentLittleFlyier_2.totalFrames)
		{
			currentLittleFlyier_2.stop();
            stage.removeChild(currentLittleFlyier_2);
            currentLittleFlyier_2 = null;
			ShowNextLittleFlyier();
		}
	}

	public bool IsBigFlyierListEmpty()
	{
		return (redFlyiersList.Count <= 0);
	}
	
	public bool IsLittleFlyierListEmpty()
	{
		return (whiteFlyiersList.Count <= 0);
	}

	/// <summary>
	/// Removes the current banner without starting the next one and without running the
	/// end-of-banner popups.
	/// </summary>
	public void KillNextBigFlyier()
	{
		if (currentBigFlyier != null)
		{
			// An ability-up banner cut off here no longer holds the buttons and shortcuts.
			if (abilityUpFlyier == currentBigFlyier)
			{
				abilityUpFlyier = null;
				SlotInterface.Instance.DisableButtons(false);
			}
			currentBigFlyier.stop();
			redFlyiersList.Remove(currentBigFlyier);
            stage.removeChild(currentBigFlyier);
			currentBigFlyier = null;
		}
	}

	public void KillNextLittleFlyier()
	{
		if (currentLittleFlyier_1 != null)
		{
			currentLittleFlyier_1.stop();
			whiteFlyiersList.Remove(currentLittleFlyier_1);
            stage.removeChild(currentLittleFlyier_1);
			currentLittleFlyier_1 = null;
		}
		
		if (currentLittleFlyier_2 != null)
		{
			currentLittleFlyier_2.stop();
			whiteFlyiersList.Remove(currentLittleFlyier_2);
            stage.removeChild(currentLittleFlyier_2);
			currentLittleFlyier_2 = null;
		}
	}

	/// <summary>
	/// Shows queued banners again, for example after the Kill methods have emptied the slots; a big
	/// banner already on screen is left as it is.
	/// </summary>
	public void ShowLastFlyier()
	{
		if (!IsBigFlyierListEmpty())
		{
			ShowNextBigFlyier(false);
		}
		if (!IsLittleFlyierListEmpty())
		{
			ShowNextLittleFlyier();
		}
	}
}
