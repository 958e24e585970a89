/*
 * Decides when to ask the player for a store rating and saves that state per app version. Awake
 * restores counters under keys suffixed with the version and counts a new session. Each dropped
 * coin may arm the popup. ShowPopup pauses gameplay, shows a native alert and registers two
 * dispatcher callbacks; those callbacks remove themselves, resume gameplay and, for the rate
 * button, open the store page. Asserts in Awake and OnDestroy allow only one instance at a time.
 */
using System;
using UnityEngine;
using DALTETEC.Core;
using DALTETEC.Norronor;

[AddComponentMenu("CoinDozer/SlotRateIt")]
public class SlotRateIt : MonoBehaviour
{
	protected static SlotRateIt instance;
	/// <summary>
	/// Static, so it outlives a destroyed and recreated instance and blocks a second popup in the
	/// same run.
	/// </summary>
	protected static bool shownInCurrentSession = false;

	protected string gameVersion;
	protected int coinsCounter;
	protected int shownCounter = 0;  
	protected int sessionCounter = 0; //nb of sessions played
	protected int inSessionCoinsCounter = 0; //coins in session counter
	protected int inSessionCoinsThreshold = 30; //minimum number of coins in a session before starting to check
	/// <summary>
	/// Saved, so an armed popup survives a restart; once set, it stays true until ShowPopup clears
	/// it.
	/// </summary>
	protected bool showPopup = false;

	protected bool buttonClicked = false;
	protected GameObject gameplay;

	protected int coinsThreshold = 70;
	protected static int maxShown = 3;
	/// <summary>
	/// Overwritten in Awake from config; each popup moves coinsThreshold this far past the current
	/// coin count.
	/// </summary>
	protected static int thresholdIncrement = 70;



	protected string rateItAppId { get { return "com.norronor.slotdozer";} }


	public static SlotRateIt Instance
	{
		get
		{
			return instance;
		}
	}

	public bool ShouldShowPopup
	{
		get
		{
			return showPopup;
		}
	}




	protected void SaveData()
	{
		EncryptedPlayerPrefs.SetInt ("rip_coinsCounter_" + gameVersion, coinsCounter);
		EncryptedPlayerPrefs.SetInt ("rip_coinsThreshold_" + gameVersion, coinsThreshold);
		EncryptedPlayerPrefs.SetInt ("rip_shownCounter_" + gameVersion, shownCounter);
		EncryptedPlayerPrefs.SetInt ("rip_showPopup_" + gameVersion, showPopup ? 1 : 0);
		EncryptedPlayerPrefs.SetInt ("rip_sessionCounter_" + gameVersion, sessionCounter);
	}

	private void OnStartGame()
	{
	}

	private void NotifyDropCoin()
	{
		inSessionCoinsCounter++;
		coinsCounter++;
		
		// Both gates must pass: the lifetime count for this version reaches the moving threshold,
		// and this session has dropped enough coins. The popup then also needs fewer than maxShown
		// showings, a session count above 1 and no showing yet in this run.
		if (coinsCounter >= coinsThreshold && inSessionCoinsCounter >= inSessionCoinsThreshold)
		{
			showPopup = (shownCounter < maxShown && sessionCounter > 1 && !shownInCurrentSession);
		}
		
		// Saving on every coin keeps coinsCounter current even if the app closes mid-session.
		SaveData();

		if(showPopup)
		{
			ShowPopup();
		}
	}

	private void onRateItAlertButtonClicked(string btnIdx)
	{
		// Removed on the first call so later alerts don't reach this handler.
		ObjCDispatcher.Instance.RemoveEvent( "alertButtonClicked");
		
		// Tells the dismissal handler that gameplay was already resumed here, so it isn't
		// restarted twice.
		buttonClicked = true;

		gameplay.SendMessage("restartGame");
		
		if (btnIdx == "Rate")
		{
			SlotLogger.Instance.LogClick("RATE_IT_DONE");
			
			// Setting the count to maxShown makes the shownCounter < maxShown check fail from now
			// on for this version.
			shownCounter = maxShown;
			
			SaveData();
			
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + rateItAppId);
		}

	}

	private void onRateItAlertPopupDismissed(string actionStr)
	{
		ObjCDispatcher.Instance.RemoveEvent( "alertPopupDismissed");

		if(!buttonClicked)
		{
			gameplay.SendMessage("restartGame");
		}
		
	}

	public void ShowPopup()
	{
		Asserts.Assert(showPopup);
		// Cleared first so the next coin doesn't reopen the alert. Example: shown at coinsCounter
		// 75 with an increment of 70, the next chance comes at 145 coins.
		showPopup = false;
		buttonClicked = false;
		shownInCurrentSession = true;

		shownCounter++;
		coinsThreshold = coinsCounter + thresholdIncrement;
		SaveData();

		SlotLogger.Instance.LogClick("RATE_IT");
		
		AlertViewBindings.AlertBox("Love Slot Dozer?", "Please rate it on the Play Store!", "Later", new string[]{"Rate"}, false);

		ObjCDispatcher.Instance.RegisterEvent( "alertButtonClicked", new Action<string>(onRateItAlertButtonClicked));
		ObjCDispatcher.Instance.RegisterEvent( "alertPopupDismissed", new Action<string>(onRateItAlertPopupDismissed));

		gameplay.SendMessage("pauseGame");
	}

	// function called when rate game button is clicked
	public void onRateUsClicked()
	{
		SlotLogger.Instance.LogClick("RATE_IT_DONE");
		
		gameplay.SendMessage("restartGame");
		
		shownCounter = maxShown;
		
		SaveData();
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + rateItAppId);
	}

	private void Awake()
	{
		Asserts.Assert (null == instance);

		instance = this;
		gameVersion = iOSUtils.GetAppVersion();
		// The current field values act as defaults, so a version with nothing saved starts at zero
		// coins and a threshold of 70.
		coinsCounter = EncryptedPlayerPrefs.GetInt ("rip_coinsCounter_" + gameVersion, coinsCounter);
		coinsThreshold = EncryptedPlayerPrefs.GetInt ("rip_coinsThreshold_" + gameVersion, coinsThreshold);
		shownCounter = EncryptedPlayerPrefs.GetInt ("rip_shownCounter_" + gameVersion, shownCounter);
		showPopup = 1 == EncryptedPlayerPrefs.GetInt ("rip_showPopup_" + gameVersion, showPopup ? 1 : 0);
		sessionCounter = EncryptedPlayerPrefs.GetInt ("rip_sessionCounter_" + gameVersion, 0);
		
		// Counted and saved at once, so the first Awake of a version gives 1 and the popup can
		// first appear in the second session.
		sessionCounter++;
		EncryptedPlayerPrefs.SetInt ("rip_sessionCounter_" + gameVersion, sessionCounter);

		thresholdIncrement = (int)ConfigReader.Instance.GetParameterById("threshold_increment");
		inSessionCoinsThreshold = (int)ConfigReader.Instance.GetParameterById("in_session_coins_threshold");

		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
	}

	private void OnDestroy()
	{
		Asserts.Assert (this == instance);
		instance = null;
	}
}
