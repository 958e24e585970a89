/*
 * Runs a timed bonus that kicks every listed coin on a fixed beat and alternates the floor lights,
 * with lights, smoke, music and effects turned on for its span. StartDiscoGameplay sets the beat
 * count and starts two chains that reschedule themselves: SingleBeat pushes the coins and counts
 * down, and swapLights flips the two floor lights every half beat. When the count passes zero,
 * StopDiscoGameplay cancels both chains, restores the colour, sound and hole timer, and hands
 * control to whichever deferred event the PlayerProfile flags name. Other code can read the static
 * discoGameplayActive flag to see whether the bonus is running.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiscoBehaviour : MonoBehaviour, LoadDataInterface
{
    /// <summary>
    /// Handle of the pending SingleBeat call; setting cancel or pause on it stops or holds the beat
    /// chain.
    /// </summary>
    private DelayedExecution.WaitController delayedCallController;
    /// <summary>
    /// Handle of the pending swapLights call, kept so that the chain can be cancelled.
    /// </summary>
    private DelayedExecution.WaitController swapLightsController;
    protected GameObject gameplay;
    protected GameObject mainlevel;
    private List<GameObject> coinsOnTable;

    [HideInInspector]
    public static bool discoGameplayActive = false;
    /// <summary>
    /// Beats left. SingleBeat decrements before acting, so a value of N gives N coin pushes, and
    /// the bonus ends on the next call, at -1.
    /// </summary>
    protected int howManyBeats;
    public float forwardForce;
    public float upForce;
    public float beatsFrequency;
    public GameObject light_sx;
    public GameObject light_dx;
    public GameObject floor_light_sx;
    public GameObject floor_light_dx;
    public GameObject smoke_sx; 
    public GameObject smoke_dx;
    private AchievementsBehaviour achievements;

    private void Awake()
    {
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
        mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
        achievements = gameplay.GetComponent<AchievementsBehaviour>();
        GameObject loadData = GameObject.FindGameObjectWithTag("LoadDataComponentTag");
        loadData.SendMessage("Register", this);
    }

    private void Start()
    {
        discoGameplayActive = false;
        light_sx.active = false;
        light_dx.active = false;
        floor_light_sx.active = false;
        floor_light_dx.active = false;
        smoke_sx.active = false;
        smoke_dx.active = false;
    }

    /// <summary>
    /// Overwrites the inspector values of the three tunables with config values.
    /// </summary>
    public void DataInitialization()
    {
        beatsFrequency = ConfigReader.Instance.GetParameterById("disco_beats_frequency");
        upForce = ConfigReader.Instance.GetParameterById("disco_up_force");
        forwardForce = ConfigReader.Instance.GetParameterById("disco_forward_force");
    }

    /// <summary>
    /// Starts or restarts the bonus. A pending beat and light swap from an earlier run are cancelled
    /// first, so only one chain of each runs. The list is kept by reference, and coins destroyed later
    /// are skipped as null entries.
    /// </summary>
    public void StartDiscoGameplay(List<GameObject> listOfCoins)
    {
        if (delayedCallController != null)
        {
            delayedCallController.cancel = true;
        }
        if (swapLightsController != null)
        {
            swapLightsController.cancel = true;
        }
        // The cast truncates the config value, so 3.7 becomes 3 beats.
        howManyBeats = (int)ConfigReader.Instance.GetParameterById("disco_beats_number");
        gameplay.SendMessage("pauseHoleGameplayTimer", true);
        SlotDozerSoundManager.Instance.PlayDiscoLoop();
        achievements.AchievementEvent(AchievementsBehaviour.AchievementType.DISCO_MOMENTS);
        light_sx.active = true;
        light_dx.active = true;
        floor_light_sx.active = true;
        // Only the left floor light starts on. swapLights toggles them only while the two differ,
        // so starting them unequal is what makes them alternate.
        floor_light_dx.active = false;
        smoke_sx.active = true;
        smoke_dx.active = true;
        smoke_sx.GetComponent<ParticleSystem>().Play();
        smoke_dx.GetComponent<ParticleSystem>().Play();
        gameplay.SendMessage("ChangeLevelToDiscoColor");
        discoGameplayActive = true;
        coinsOnTable = listOfCoins;
        SpecialEffectsManager.Instance.StopAllEffects();
        SpecialEffectsManager.Instance.StartEffectsByEvent("disco");
        FlyierManager.Instance.CreateBigFlyier("mcSvolazDiscoClass");
        // Both chains start at once, so the first coin push happens immediately. With
        // beatsFrequency 2, the lights flip every 1 and the coins are pushed every 2.
        swapLights();
        SingleBeat();
    }

    /// <summary>
    /// Holds only the beat chain; the floor lights keep alternating while it is paused.
    /// </summary>
    public void pauseDiscoTimer(bool value)
    {
        if (delayedCallController != null)
        {
            delayedCallController.pause = value;
        }
    }

    private void StopDiscoGameplay()
    {
        // SingleBeat calls this only when the count reaches -1, so the guard passes there.
        if (howManyBeats < 0)
        {
            gameplay.SendMessage("ResetLevelColor");
            SlotDozerSoundManager.Instance.StopDiscoLoop();
            SlotDozerSoundManager.Instance.PlayGenericSound("discoExplosion");
            discoGameplayActive = false;
            coinsOnTable = null;
            delayedCallController.cancel = true;
            swapLightsController.cancel = true;
            gameplay.SendMessage("pauseHoleGameplayTimer", false);
            SpecialEffectsManager.Instance.StopAllEffects();
            SpecialEffectsManager.Instance.CheckForActiveEvents();

            // Deferred events run in order of precedence: a postponed slot machine first, else a
            // postponed disco restart, else the double dozer and the level-passed actions, which
            // can both run.
            if (PlayerProfile.posticipateSlotMachine)
            {
                PlayerProfile.posticipateSlotMachine = false;
                mainlevel.BroadcastMessage("StartSlotMachineGameplay", (object)0);
            }
            else
            {
                if (PlayerProfile.posticipateDisco)
                {    
                    gameplay.SendMessage("DiscoGameplayStart");
                }
                else
                {
                    if (PlayerProfile.posticipateDoubleDozer) GameObject.Find("dozer").SendMessage("StartLongerMovement");
                    if (PlayerProfile.posticipateLevelPassed)
                    {
                        gameplay.SendMessage("LevelPassedActions");
                    }
                }
            }                

            light_sx.active = false;
            light_dx.active = false;
            floor_light_sx.active = false;
            floor_light_dx.active = false;

        }
    }

    private void swapLights()
    {
        if (floor_light_sx.active != floor_light_dx.active)
        {
            floor_light_sx.active = !floor_light_sx.active;
            floor_light_dx.active = !floor_light_dx.active;
        }
        // Reschedules itself every half beat with no condition; only cancelling
        // swapLightsController ends the chain.
        swapLightsController = DelayedExecution.DoSomethingLater(this, swapLights, beatsFrequency * 0.5f);
    }

    private void SingleBeat()
    {
        howManyBeats--;
        // With disco_beats_number 2: 2→1 push, 1→0 push, 0→-1 stop, so the stop comes one
        // beatsFrequency after the last push.
        if (howManyBeats == -1)
        {
            StopDiscoGameplay();
        }
        else
        {
            foreach (GameObject coin in coinsOnTable)
            {
                if (coin != null)
                {
                    // VelocityChange adds the vector straight to the velocity and ignores mass, so
                    // every coin gets the same kick; forwardForce goes on the y axis and upForce
                    // on z.
                    coin.rigidbody.AddForce(new Vector3(0, forwardForce, upForce), ForceMode.VelocityChange);
                }
            }
            // The next beat is scheduled only on this branch, so the chain ends by itself once the
            // stop runs.
            delayedCallController = DelayedExecution.DoSomethingLater(this, SingleBeat, beatsFrequency);
        }
    }
}
