/*
 * Tracks trophies the player has collected. Each one has a countdown, and when the countdown
 * reaches zero its clip can be clicked once to claim a coin or diamond bonus, which restarts the
 * countdown. All state lives in the trophiesCollected dictionary, keyed by enum name. Display
 * clips are matched to enum values through their clip names in GetTrophyListIndex. Update ticks
 * every timer each frame, and UpdateTrophySlot refreshes a clip's label or enables its click
 * handler. Save and Load store four prefs keys per trophy, and Load then subtracts the seconds
 * that passed while away.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.tweener;
using pumpkin.text;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrophiesCollectedManager : MonoBehaviour, SaveInterface
{
    
    /// <summary>
    /// Holds one entry per collected trophy, keyed by trophyEnum.ToString(). A trophy that was
    /// never collected has no key, so direct indexing throws KeyNotFoundException for it.
    /// </summary>
    protected Dictionary<string, trophyCollectedData> trophiesCollected;
    public enum trophyEnum {TROPHY1, TROPHY2, TROPHY3, TROPHY4, TROPHY5, TROPHY6, TROPHY7, TROPHY8, TROPHY9 };
    public List<trophyData> trophiesData; 
    /// <summary>
    /// The order of this array must match the clip-name mapping in GetTrophyListIndex, because an
    /// index from there is looked up here.
    /// </summary>
    protected trophyEnum[] listOfTrophies = { trophyEnum.TROPHY1, trophyEnum.TROPHY2, trophyEnum.TROPHY3, trophyEnum.TROPHY4, trophyEnum.TROPHY5, trophyEnum.TROPHY6, trophyEnum.TROPHY7, trophyEnum.TROPHY8, trophyEnum.TROPHY9 };

    protected GameObject gameplay;
    /// <summary>
    /// Click gate. A negative value means clicks are accepted. 0.5 starts a countdown that Update
    /// runs down to -1, so setting invalidateFirstClick to false blocks clicks for half a second.
    /// </summary>
    protected float isFirstClick;
    public enum bonusTypes {COINS, DIAMONDS};
    public bool invalidateFirstClick { get { return isFirstClick < 0f; } set { if (value) isFirstClick = -1f; else isFirstClick = .5f; } }

    [Serializable]
    public class trophyData
    {
        public string trophyId;
        public trophyEnum trophyType;
    }

    public class trophyCollectedData
    {
        //inizialmente solo il timer poi aggiunte le altre
        public float timer;
        public float waitingTime;
        public bonusTypes bonusType;
        public int bonusQuantity;
    }

    protected List<MovieClip> movableList;

    private void Awake()
    {
        GameObject saveObj = GameObject.FindGameObjectWithTag("SaveComponentTag");

        // This throws NullReferenceException if no object carries the save tag.
        saveObj.SendMessage("Register", this);

        trophiesCollected = new Dictionary<string, trophyCollectedData>();
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
        // -999 is negative, so clicks are accepted from the start.
        isFirstClick = -999f;

        movableList = new List<MovieClip>();
    }

    // Use this for initialization
    void Start ()
    {
    }
    

    /// <summary>
    /// Sets the bonus from how many trophies are already collected. With 0–5 collected, the new one
    /// gets coins: with 3 collected it reads bonus_coins_4 and timer_4. With 6 or more it gets
    /// diamonds: with 6 collected it reads bonus_diamonds_1 and timer_7. Adding the same trophy
    /// twice throws ArgumentException from Dictionary.Add.
    /// </summary>
    public void AddTrophy(trophyEnum trophyName)
    {
        trophyCollectedData tcd = new trophyCollectedData();
        // A timer of -1 is clamped to 0 by the next Update, so a new trophy is ready to claim
        // straight away.
        tcd.timer = -1.0f;
        if (trophiesCollected.Count < 6)
        {
            tcd.bonusQuantity = (int)ConfigReader.Instance.GetParameterById("bonus_coins_" + (trophiesCollected.Count + 1));
            tcd.waitingTime = ConfigReader.Instance.GetParameterById("timer_" + (trophiesCollected.Count + 1));
            tcd.bonusType = bonusTypes.COINS;
        }
        else
        {
            tcd.bonusQuantity = (int)ConfigReader.Instance.GetParameterById("bonus_diamonds_" + (trophiesCollected.Count - 5));
            tcd.waitingTime = ConfigReader.Instance.GetParameterById("timer_" + (trophiesCollected.Count + 1));
            tcd.bonusType = bonusTypes.DIAMONDS;
        }

        trophiesCollected.Add(trophyName.ToString(), tcd);
    }


    public void Save()
    {
        // Writes four keys per collected trophy. The suffixes ti, wt, bt and bq must match the
        // ones Load and ResetTrophies use.
        foreach (KeyValuePair<string, trophyCollectedData> trophyData in trophiesCollected)
        {
            trophyCollectedData trcd = trophyData.Value;
            EncryptedPlayerPrefs.SetFloat(trophyData.Key+"ti", trcd.timer);
            EncryptedPlayerPrefs.SetFloat(trophyData.Key + "wt", trcd.waitingTime);
            EncryptedPlayerPrefs.SetInt(trophyData.Key + "bt", (int)trcd.bonusType);
            EncryptedPlayerPrefs.SetInt(trophyData.Key + "bq", trcd.bonusQuantity);
        }
    }

    /// <summary>
    /// Probes all nine trophy names and restores only those with a stored timer. Calling this when
    /// the dictionary already holds a name throws on Add.
    /// </summary>
    public void Load(long deltaSeconds)
    {
        for (int i = 0; i < listOfTrophies.Length; ++i)
        {
            string trophyName = listOfTrophies[i].ToString();
            // -999 is the "not saved" sentinel. Comparing floats exactly works here because the
            // same literal is the default.
            float timerSeconds = EncryptedPlayerPrefs.GetFloat(trophyName+"ti", -999f);

            if (timerSeconds != -999f)
            {
                trophyCollectedData tcd = new trophyCollectedData();
                tcd.timer = timerSeconds;
                // If the other keys are missing, the defaults are: waiting time equals the timer,
                // type 0 (COINS), quantity 1.
                tcd.waitingTime = EncryptedPlayerPrefs.GetFloat(trophyName + "wt", timerSeconds);
                tcd.bonusType = (bonusTypes) EncryptedPlayerPrefs.GetInt(trophyName + "bt", 0);
                tcd.bonusQuantity = EncryptedPlayerPrefs.GetInt(trophyName + "bq", 1);

                trophiesCollected.Add(trophyName, tcd);
            }
        }
        RefreshFromPause(deltaSeconds);
    }

    /// <summary>
    /// Applies the seconds that passed while away to every timer and floors the result at 0. For
    /// example, a timer of 300 with a delta of 120 becomes 180, and with a delta of 500 it becomes
    /// 0. A delta of -1 or lower leaves the timers unchanged.
    /// </summary>
    public void RefreshFromPause(long deltaSeconds)
    {
        foreach (KeyValuePair<string, trophyCollectedData> trophyData in trophiesCollected)
        {
            trophyCollectedData trcd = trophyData.Value;
            if (deltaSeconds > -1L)
                trcd.timer = Mathf.Max(trcd.timer - deltaSeconds, 0f);
        }
    }

    /// <summary>
    /// Deletes only the stored prefs keys. The in-memory dictionary is left as it is, so a later
    /// Save writes the entries back.
    /// </summary>
    public void ResetTrophies()
    {

        for (int i = 0; i < listOfTrophies.Length; ++i)
        {
            string trophyName = listOfTrophies[i].ToString();
            float timerSeconds = EncryptedPlayerPrefs.GetFloat(trophyName + "ti", -999f);

            if (timerSeconds != -999f)
            {
                EncryptedPlayerPrefs.DeleteKey(trophyName + "ti");
                EncryptedPlayerPrefs.DeleteKey(trophyName + "wt");
                EncryptedPlayerPrefs.DeleteKey(trophyName + "bt");
                EncryptedPlayerPrefs.DeleteKey(trophyName + "bq");
            }
        }
    }

    /// <summary>
    /// Maps a clip's name to its position in listOfTrophies. Any name not listed falls through to
    /// 0, which is TROPHY1.
    /// </summary>
    public int GetTrophyListIndex(MovieClip trophyMc)
    {
        int elemIndex = 0;
        switch (trophyMc.name)
        {
            case "bigbeng": elemIndex = 0; break;
            case "colosseo": elemIndex = 1; break;
            case "japtemple": elemIndex = 2; break;
            case "kremlin": elemIndex = 3; break;
            case "libertystatue": elemIndex = 4; break;
            case "pyramid": elemIndex = 5; break;
            case "tajmahal": elemIndex = 6; break;
            case "temple": elemIndex = 7; break;
            case "toureiffel": elemIndex = 8; break;
        }

        return elemIndex;
    }

    /// <summary>
    /// Linear search of the serialized list. Returns the first entry whose type matches, or null if
    /// there is none.
    /// </summary>
    public trophyData GetTrophyData(trophyEnum trophyName)
    {
        trophyData tdata = null;
        foreach (trophyData trData in trophiesData)
        {
            if (trData.trophyType == trophyName)
            {
                tdata = trData;
                break;
            }
        }

        return tdata;
    }



    /// <summary>
    /// Meant to be called repeatedly for each visible trophy clip. The trophy must already be
    /// collected, or the dictionary lookup throws.
    /// </summary>
    public void UpdateTrophySlot(MovieClip trophyMc)
    {
        int elemIndex = GetTrophyListIndex(trophyMc);

        trophyCollectedData trophyData = trophiesCollected[listOfTrophies[elemIndex].ToString()];

        // Adding 60 seconds rounds the display up by a minute. For example, 90 s left becomes 150
        // s and shows "0h 2m", so a running timer never reads 0m.
        string timeString = GetTimeString(trophyData.timer + 60);

        MovieClip timerSprite = trophyMc.getChildByName<MovieClip>("mcTimer");

        if (trophyData.timer <= 0f)
        {
            // The frame check means the setup runs, and the listener is added, only once per ready
            // period. OnTrophyClick sets the clip back to frame 1, so the next time the timer
            // expires this runs again.
            if (timerSprite.currentFrame != 2)
            {
                timerSprite.gotoAndStop(2);
                switch (trophyData.bonusType)
                {
                    // On the icon clip, frame 1 shows coins and frame 2 shows diamonds.
                    case bonusTypes.COINS: timerSprite.getChildByName<MovieClip>("mcTrophyIcon").gotoAndStop(1); break;
                    case bonusTypes.DIAMONDS: timerSprite.getChildByName<MovieClip>("mcTrophyIcon").gotoAndStop(2); break;
                }

                trophyMc.addEventListener(MouseEvent.CLICK, OnTrophyClick);
            }
        }
        else
        {
            timerSprite.getChildByName<MovieClip>("mcTimerLabel").getChildByName<TextField>("tfTimer").text = timeString;
        }
    }

    /// <summary>
    /// Accepts a claim only while the click gate is open. It removes its own listener so one ready
    /// period pays out once, then restarts the countdown from waitingTime.
    /// </summary>
    private void OnTrophyClick(CEvent evt)
    {
        if (!invalidateFirstClick) return; // sono nella prima entrata, le altre volte posso continuare

        MovieClip elementClicked = evt.currentTarget as MovieClip;
        MovieClip clickedSprite = elementClicked.getChildByName<MovieClip>("mcTimer");
        elementClicked.removeEventListener(MouseEvent.CLICK, OnTrophyClick);

        int elemIndex = GetTrophyListIndex(elementClicked);

        trophyEnum type = listOfTrophies[elemIndex];
        trophyCollectedData trophyData = trophiesCollected[listOfTrophies[elemIndex].ToString()];

      

        bonusTypes prizeType = trophyData.bonusType;
        int prizeQuantity = trophyData.bonusQuantity;

        MovieClip destination;
        if (prizeType == bonusTypes.COINS)
        {
            destination = SlotInterface.Instance.GetCoinsFooterMc();
            // The payout is passed to SpecialFxAnimation along with the source sprite and the
            // footer target. This method adds no currency itself.
            gameplay.GetComponent<SpecialFxAnimation>().StartAnimation(clickedSprite, destination, SpecialFxAnimation.FxType.COINS, 1, .2f, prizeQuantity);
        }
        else //diamonds
        {
            destination = SlotInterface.Instance.GetDiamondsFooterMc();
            gameplay.GetComponent<SpecialFxAnimation>().StartAnimation(clickedSprite, destination, SpecialFxAnimation.FxType.DIAMONDS, 1, .2f, prizeQuantity);
        }

        SlotLogger.Instance.LogBonusFromMonument(type.ToString(), prizeType.ToString(), prizeQuantity);

        clickedSprite.gotoAndStop(1);
        trophyData.timer = trophyData.waitingTime;
    }

    /// <summary>
    /// Creates a coin or diamond sprite on the stage at the trophy's position and tweens it for 0.7
    /// s, after the given delay, to the header icon. RemoveTweenObject receives the sprite, prize
    /// type and quantity as a list.
    /// </summary>
    private void Tweening(MovieClip root, bonusTypes prizeType, int prizeQuantity, float delayTween)
    {
        MovieClip sprite;
        Vector2 arrivePosition;

        if (prizeType == bonusTypes.COINS)
        {
            sprite = new MovieClip("Flash/slotdozer.swf:mcCoinIconClass");
            arrivePosition = GetArriveCoordinates(root, 1);
        }
        else
        {
            sprite = new MovieClip("Flash/slotdozer.swf:mcDiamondSpriteClass");
            arrivePosition = GetArriveCoordinates(root, 2);
        }

        movableList.Add(sprite);

        Vector2 localToGlobalCoord = root.localToGlobal(new Vector2(0, 0));
        sprite.x = localToGlobalCoord.x;
        sprite.y = localToGlobalCoord.y;

        // localToGlobal returns scaled screen coordinates. Dividing by the stage scale turns them
        // into unscaled stage coordinates, and the arrival point is divided the same way so both
        // points share one space.
        sprite.x = sprite.x / root.stage.scaleX;
        sprite.y = sprite.y / root.stage.scaleY;

        arrivePosition.x = arrivePosition.x / root.stage.scaleX;
        arrivePosition.y = arrivePosition.y / root.stage.scaleY;
        root.stage.addChild(sprite);

        float tweenTime = 0.7f;

        Hashtable twConfig = new Hashtable();
        twConfig.Add("time", tweenTime);
        twConfig.Add("x", arrivePosition.x);
        twConfig.Add("y", arrivePosition.y);
        twConfig.Add("delay", delayTween);

        List<object> completeParams = new List<object>();
        completeParams.Add(sprite);
        completeParams.Add(prizeType);
        completeParams.Add(prizeQuantity);
        Tweener.addTween(sprite, twConfig).OnComplete(RemoveTweenObject, completeParams);
    }

    /// <summary>
    /// The list order must match the one built in Tweening: sprite, prize type, then quantity.
    /// </summary>
    private void RemoveTweenObject(object param)
    {
        List<object> parameters = param as List<object>;

        MovieClip objectTweened = parameters[0] as MovieClip;
        bonusTypes prizeType = (bonusTypes) ((int) (parameters[1]));
        int prizeQuantity = (int) parameters[2];

        if (prizeType == bonusTypes.COINS)
        {
            SlotInterface.Instance.PlayCoinGainedAnim();
            SlotDozerSoundManager.Instance.PlayGenericSound("counter");
            // Sends 1 when the quantity is exactly 1, and -1 otherwise.
            gameplay.SendMessage("AddCoins", prizeQuantity == 1 ? 1 : -1);
        }
        else
        {
            SlotInterface.Instance.PlayDiamondGainedAnim();
            SlotDozerSoundManager.Instance.PlayGenericSound("counterDiamond");
            gameplay.SendMessage("CollectDiamondsFromTrophies", prizeQuantity == 1 ? 1 : -1);
        }

        // Removes the sprite from both the tracking list and the stage, so the list holds only
        // sprites still in flight.
        movableList.Remove(objectTweened);
        objectTweened.stage.removeChild(objectTweened);
    }

    /// <summary>
    /// Only hides the sprites. They stay on the stage and in movableList until their tween
    /// completes.
    /// </summary>
    private void RemoveAllTweenObject()
    {
        foreach (MovieClip mc in movableList)
            mc.visible = false;

    }

    /// <summary>
    /// Sends the full quantity straight to the gameplay object, without any animation.
    /// </summary>
    private void AddPrizesQuantity(bonusTypes type, int quantity)
    {
        if (type == bonusTypes.COINS)
        {
            gameplay.SendMessage("AddCoins", quantity);
        }
        else //diamonds
        {
            gameplay.SendMessage("CollectDiamondsFromTrophies", quantity);
        }
    }

    /// <summary>
    /// Negative input gives "--:--". Only the Hours (0–23) and Minutes components are used, so
    /// whole days and seconds are not shown. For example, 3725 s becomes "1h 2m ".
    /// </summary>
    public string GetTimeString(float timeSeconds)
    {
        if (timeSeconds < 0) return "--:--";

        TimeSpan ts = TimeSpan.FromSeconds(timeSeconds);

        int m = ts.Minutes;
        int h = ts.Hours;

        if (m >= 60) { m = 0; h = h + 1; }

        return h + "h " + m + "m "; //per semplicità facciamo così
    }

    /// <summary>
    /// Runs on the master time source's delta, not on Unity's Time.
    /// </summary>
    void Update () {
        float deltaTime = TimeManager.Instance.MasterSource.DeltaTime;

        for (int i = 0; i < listOfTrophies.Length; ++i) {

            if (trophiesCollected.ContainsKey(listOfTrophies[i].ToString()))
            {

                trophyCollectedData trophyData = trophiesCollected[listOfTrophies[i].ToString()];

                float timer = trophyData.timer;
                // A timer at 0 still counts down, to a small negative value, and is set back to 0
                // on the following frame. So a ready timer alternates between 0 and a tiny
                // negative number, and both values pass the <= 0 test in UpdateTrophySlot.
                if (timer >= 0.0f)
                {
                    float newTime = timer - deltaTime;
                    trophiesCollected[listOfTrophies[i].ToString()].timer = newTime;
                }
                else
                    trophiesCollected[listOfTrophies[i].ToString()].timer = 0.0f;
            }
            
        }

        // Runs the half-second click block down. When it passes zero it is fixed at -1, which
        // reopens clicks.
        if (isFirstClick >= 0f) {
            isFirstClick -= deltaTime;
            if (isFirstClick < 0) isFirstClick = -1f;
            return;
        }
    }

    /// <summary>
    /// Returns the global position of the header's coin timer when the type is 1, and of its
    /// diamond icon for any other type. The stage must contain mcTrophiesPage with
    /// mcHeaderTrophies.
    /// </summary>
    private Vector2 GetArriveCoordinates(MovieClip trophy, int trophyType)
    {
        MovieClip trophiesPage = ((MovieClip)trophy.stage.getChildByName("mcTrophiesPage"));

        MovieClip trophiesPageHeader = ((MovieClip)trophiesPage.getChildByName("mcHeaderTrophies"));

        MovieClip destination = trophiesPageHeader.getChildByName<MovieClip>(trophyType == 1 ? "mcCoinTimer" : "mcDiamondIcon");
        
        Vector2 localToGlobalCoord = destination.localToGlobal(new Vector2(0, 0));

        return localToGlobalCoord;
    }

    /// <summary>
    /// Returns the largest remaining timer among collected trophies, which is the wait until every
    /// one is ready. Returns -1 when none are collected.
    /// </summary>
    public float GetMaxTimeCoinReady()
    {
        float maxTime = -1.0f;

        for (int i = 0; i < listOfTrophies.Length; ++i)
        {

            if (trophiesCollected.ContainsKey(listOfTrophies[i].ToString()))
            {

                trophyCollectedData trophyData = trophiesCollected[listOfTrophies[i].ToString()];

                float time = trophyData.timer;
                if (time > maxTime)
                    maxTime = time;
            }

        }

        return maxTime;
    }



}
