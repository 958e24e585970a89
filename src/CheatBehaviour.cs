/*
 * Draws an OnGUI debug panel whose buttons trigger gameplay actions directly, mostly through
 * SendMessage or BroadcastMessage. Targets are the objects found by tag in Awake or components on
 * this same GameObject. Both button columns start at a fifth of the screen height, and a bottom
 * row holds save, restore and reset.
 */
using UnityEngine;
using DALTETEC.ChartBoost;
using UnityEngine.SocialPlatforms.GameCenter;

////////////////////////////////////////////////////////////////////////////////
public class CheatBehaviour: MonoBehaviour
{
	private GameObject level;
	private GameObject walls;
	private GameObject gameplay;
	private Vector2 buttonDimensions;
	float leftColumnInit;
	float rightColumnInit;

    ////////////////////////////////////////////////////////////////////////////
    void Awake()
    {
        level = GameObject.FindGameObjectWithTag("LevelTag");
        walls = GameObject.FindGameObjectWithTag("LateralWallsTag");
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
    }
	
	////////////////////////////////////////////////////////////////////////////
	void OnGUI()
	{
		// Each button is 100 by 50, so row n of a column sits n*50 pixels below the column's
		// start.
		buttonDimensions=new Vector2( 100, 50);
		// The layout is recomputed on every call so it follows the screen size; for example, at a
		// height of 1000 both columns start at y 200, DISCO! sits at 250 and HOLE at 300.
		leftColumnInit=Screen.height*.2f;
		rightColumnInit=Screen.height*.2f;
        
        // Despite its label, this button calls CheckAndroidBackButton.
        if (GUI.Button(new Rect(Screen.width-100, rightColumnInit, buttonDimensions.x, buttonDimensions.y), "MONUMENT"))
        {
            SlotInterface.Instance.CheckAndroidBackButton();
        }
		
		if (GUI.Button(new Rect(Screen.width-100, rightColumnInit+buttonDimensions.y, buttonDimensions.x, buttonDimensions.y), "DISCO!"))
		{
			gameplay.SendMessage("LevelPassedActions");
		}
		
		if (GUI.Button(new Rect(Screen.width-100, rightColumnInit+buttonDimensions.y*2, buttonDimensions.x, buttonDimensions.y), "HOLE"))
		{
			gameplay.SendMessage("ActivateHoleGameplay");
		}

		// Wider 170-pixel buttons in rows 8 to 12 of the right column trigger the social
		// notifications and the achievement calls.
		if (GUI.Button(new Rect(Screen.width-170, rightColumnInit+buttonDimensions.y*8, 170f, buttonDimensions.y), "SOCIAL LEVEL"))
		{
			SlotInterface.Instance.ShowSocialNotifications(SlotInterface.NotificationType.LEVEL_PASSED);
		}

		if (GUI.Button(new Rect(Screen.width-170, rightColumnInit+buttonDimensions.y*9, 170f, buttonDimensions.y), "SOCIAL MONUMENT"))
		{
			SlotInterface.Instance.ShowSocialNotifications(SlotInterface.NotificationType.MONUMENT);
		}
		if (GUI.Button(new Rect(Screen.width-170, rightColumnInit+buttonDimensions.y*10, 170f, buttonDimensions.y), "SOCIAL ALL MONUMENT"))
		{
			SlotInterface.Instance.ShowSocialNotifications(SlotInterface.NotificationType.ALL_MONUMENT);
		}

		if (GUI.Button(new Rect(Screen.width-170, rightColumnInit+buttonDimensions.y*11f, 170f, buttonDimensions.y), "ACHIEVEMENT"))
		{
			SlotSocial.Instance.ReportAchievement(AchievementsBehaviour.AchievementType.DISCO_MOMENTS);
		}

		if (GUI.Button(new Rect(Screen.width-170, rightColumnInit+buttonDimensions.y*12f, 170f, buttonDimensions.y), "RESET ACHIVEMENTS"))
		{
            // The empty callback ignores the result of the reset.
            GameCenterPlatform.ResetAllAchievements( success => { } );
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y, buttonDimensions.x, buttonDimensions.y), "WALLS"))
		{
			// The walls object is activated first because Unity does not deliver messages to
			// inactive objects.
			walls.active=true;
			walls.BroadcastMessage("MoveWalls");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*3, buttonDimensions.x, buttonDimensions.y), "SLOT"))
		{
			// During the shake-bar tutorial the slot start is deferred by setting a flag instead
			// of starting it now.
			if(TutorialBehaviour.shakeBarTutorialActive){
				PlayerProfile.posticipateSlotMachine = true;
			} else{
				// The cast to object matters: a bare literal 0 converts implicitly to
				// SendMessageOptions, so the options overload would be chosen and no argument
				// sent.
				level.BroadcastMessage("StartSlotMachineGameplay", (object)0);
			}
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit, buttonDimensions.x, buttonDimensions.y), "DOUBLE DOZER"))
		{
			// GameObject.Find returns null when no active object is named dozer, and this call
			// then throws.
			GameObject.Find("dozer").SendMessage("StartLongerMovement");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*5, buttonDimensions.x, buttonDimensions.y), "ENLARGE COIN"))
		{
			// These messages go to this GameObject, so their receivers must be components on it;
			// by default SendMessage logs an error when nothing receives a message.
			gameObject.SendMessage("EnlargeCoin");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*2, buttonDimensions.x, buttonDimensions.y), "SHAKE PHONE"))
		{
			gameObject.SendMessage("ShakeMachine");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*4, buttonDimensions.x, buttonDimensions.y), "BONUS"))
		{
			gameObject.SendMessage("SpawnBonus");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*6, buttonDimensions.x, buttonDimensions.y), "BIG COIN"))
		{
			gameObject.SendMessage("SpawnBigCoin");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*7, buttonDimensions.x, buttonDimensions.y), "PRIZE"))
		{
			gameObject.SendMessage("SpawnPrize");
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*8, buttonDimensions.x, buttonDimensions.y), "50 COINS"))
		{
			gameplay.SendMessage("AddCoins",50);
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*9, buttonDimensions.x, buttonDimensions.y), "50 DIAMONDS"))
		{
			gameplay.SendMessage("AddDiamonds",50);
		}
		
		if (GUI.Button(new Rect(5, leftColumnInit+buttonDimensions.y*10, buttonDimensions.x, buttonDimensions.y), "EXIT SLOT"))
		{
			// Acts only while a slot session is running: it hides the slot buttons, ends the
			// gameplay and resets the tries.
			if(SlotMachineComponent.slotMachineActive){
				SlotInterface.Instance.ShowButtonChangeDiamond(false);
				SlotInterface.Instance.ShowAnotherTry(false);
				SlotInterface.Instance.ShowHideTempButton(false);
				level.BroadcastMessage("EndSlotMachineGameplay");
				level.BroadcastMessage("ResetSlotTries");
			}
		}
		
		// The bottom row sits 55 pixels above the lower edge, at x 10, 110 and 210.
		if (GUI.Button(new Rect(10, Screen.height-45-10, buttonDimensions.x, buttonDimensions.y), "SAVE"))
		{
			gameObject.SendMessage("TestSaveGame");
		}

		if (GUI.Button(new Rect(110, Screen.height-45-10, buttonDimensions.x, buttonDimensions.y), "RESTORE"))
		{
			gameObject.SendMessage("TestLoadGame");
		}
		
		if (GUI.Button(new Rect(210, Screen.height-45-10, buttonDimensions.x, buttonDimensions.y), "RESET"))
		{
			gameObject.SendMessage("TestResetGame");
		}
	}
}
