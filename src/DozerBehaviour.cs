/*
 * Moves the pusher back and forth along z between two fixed points, easing toward each end and
 * capping each step by the current speed. A double-dozer mode moves the front end further forward
 * for a timed span, raises the speed by a player ability and blinks an effect. Hole gameplay
 * raises the speed through SpeedUpDozer and gets a SwitchHole broadcast at each front turn.
 * stopGameplay and restartGameplay freeze and resume movement, and the wait and double-dozer
 * timers count down only while movement is not paused.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class DozerBehaviour : MonoBehaviour, LoadDataInterface
{
    /// <summary>
    /// z positions: the rear turning point, the normal front turning point, and the front turning
    /// point in double-dozer mode.
    /// </summary>
    protected const float START_POS = -7.954545f;
    protected const float END_POS = -4.080849f;
    protected const float LONGER_END_POS = -2.82f;
    public static bool doubleDozerActive = false;
    /// <summary>
    /// Set by SpeedUpDozer and cleared by SlowDownDozer. It decides whether front turns broadcast
    /// SwitchHole and whether ending double dozer resets the speed.
    /// </summary>
    protected bool holeGameplayActive;
    public float speed;

    protected float currentSpeed;
    protected GameObject mainlevel;
    protected GameObject gameplay;

    protected float waitTimer;
    /// <summary>
    /// Seconds left in double-dozer mode; a negative value means the mode is off.
    /// </summary>
    protected float longerMovementTimer;
    protected bool pauseMovement;
    protected float timeLongerMovement;
    protected bool direction;

    protected GameObject doubleDozerEffect;

    private void Awake()
    {
        pauseMovement = false;
        direction = true;
        longerMovementTimer = -1.0f;
        mainlevel = GameObject.FindGameObjectWithTag("LevelTag");
        gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
        GameObject loadData = GameObject.FindGameObjectWithTag("LoadDataComponentTag");
        loadData.SendMessage("Register", this);
    }

    private void Start()
    {
        currentSpeed = speed;
        // Places the pusher at z -8, slightly behind START_POS, with the direction already
        // forward.
        rigidbody.MovePosition(new Vector3(transform.position.x, transform.position.y, -8.0f));
        doubleDozerEffect = GameObject.Find("dozer_frontfx1");
        doubleDozerEffect.active = false;
        holeGameplayActive = false;
        // The pusher stays still for half a second of master time before it moves.
        waitTimer = 0.5f;
    }

    public void DataInitialization()
    {
        speed = ConfigReader.Instance.GetParameterById("dozer_speed");
        timeLongerMovement = ConfigReader.Instance.GetParameterById("double_dozer_duration");
    }

    private void SpeedUpDozer(float speedMult)
    {
        holeGameplayActive = true;
        // Replaces currentSpeed outright, which drops any double-dozer multiplier on it.
        currentSpeed = speed * speedMult;
    }

    private void SlowDownDozer()
    {
        holeGameplayActive = false;
        currentSpeed = speed;
    }

    private void Update()
    {
        if (!pauseMovement)
        {
            if (waitTimer > 0.0f)
            {
                waitTimer -= TimeManager.Instance.MasterSource.DeltaTime;
                return;
            }
            float endPos = END_POS;
            if (longerMovementTimer >= 0.0f)
            {
                longerMovementTimer -= TimeManager.Instance.MasterSource.DeltaTime;
                // When the timer runs out the mode ends, yet this frame still uses LONGER_END_POS.
                if (longerMovementTimer < 0.0f)
                {
                    StopLongerMovement();
                    gameplay.SendMessage("RestarHoleGameplayTimer");
                }
                endPos = LONGER_END_POS;
            }
            float newMov;
            if (direction)
            {
                // Eases toward endPos: the step is 0.6 times the remaining distance for a 1/40 s
                // frame and scales with frame time. Example: at z -4.58 heading for -4.08 at 1/40
                // s, the step is 0.3 before clamping.
                newMov = -((this.rigidbody).transform.position.z - endPos) * 0.6f * (TimeManager.Instance.MasterSource.DeltaTime * 40.0f);
                // A step this small means the front end has been reached or passed, so the
                // direction flips, and hole gameplay switches its hole on each such turn.
                if (newMov < 0.0001)
                {
                    direction = !direction;
                    if (holeGameplayActive)
                        mainlevel.BroadcastMessage("SwitchHole");
                }
            }
            else
            {
                newMov = -((this.rigidbody).transform.position.z - START_POS) * 0.6f * (TimeManager.Instance.MasterSource.DeltaTime * 40.0f);
                if (newMov > -0.0001)
                {
                    direction = !direction;
                }
            }
            // The clamp bounds the step by currentSpeed both ways, and the step is then doubled
            // when applied. Example: with currentSpeed 0.05, the pusher moves at most 0.1 along z
            // per frame.
            newMov = Mathf.Clamp(newMov, -currentSpeed, currentSpeed);

            rigidbody.MovePosition(transform.position + new Vector3(0.0f, 0.0f, newMov * 2));
        }        
    }

    protected void StartLongerMovement()
    {
        // A new start while the mode is running only resets the timer, to a fixed 12 seconds
        // rather than the configured duration.
        if (longerMovementTimer < 0.0f)
        {
            doubleDozerActive = true;
            mainlevel.BroadcastMessage("PauseHoleGameplay");
            SpecialEffectsManager.Instance.StopAllEffects();
            SpecialEffectsManager.Instance.StartEffectsByEvent("dozer");
            PlayerProfile.posticipateDoubleDozer = false;
            float speedBooster = PlayerAbilities.Instance.GetAbility(PlayerAbilities.Abilities.DOZER_SPEED);
            // The ability multiplier is floored at 1 so it never slows the pusher. It multiplies
            // the current speed, so it stacks on a hole speed-up.
            if (speedBooster < 1.0f) speedBooster = 1.0f;
            currentSpeed = currentSpeed * speedBooster;
            longerMovementTimer = timeLongerMovement;
            StartCoroutine(StartBlinkEffect());
            if (!SlotMachineComponent.slotMachineActive)
                SlotDozerSoundManager.Instance.PlayDoubleDozerLoop();
        }
        else
        {
            longerMovementTimer = 12f;
        }
    }

    /// <summary>
    /// Toggles the effect every 0.1 s and restarts itself while the timer is positive. The timer
    /// does not fall during a pause, so blinking continues then; StopLongerMovement switches the
    /// effect off.
    /// </summary>
    private IEnumerator StartBlinkEffect()
    {
        yield return new WaitForSeconds(0.1f);
        if (longerMovementTimer > 0.0f)
        {
            doubleDozerEffect.active = !doubleDozerEffect.active;
            StartCoroutine(StartBlinkEffect());
        }
    }
    private void StopLongerMovement()
    {
        SlotDozerSoundManager.Instance.StopDozerLoop();
        longerMovementTimer = -1.0f;
        doubleDozerEffect.active = false;
        doubleDozerActive = false;
        SpecialEffectsManager.Instance.StopAllEffects();
        SpecialEffectsManager.Instance.CheckForActiveEvents();
        // While hole gameplay runs, the boosted speed stays until SlowDownDozer.
        if (!holeGameplayActive)
        {
            currentSpeed = speed;
        }
    }

    private void stopGameplay()
    {
        SlotDozerSoundManager.Instance.StopDozerLoop();
        pauseMovement = true;
        mainlevel.BroadcastMessage("PauseHoleGameplay");
    }

    private void restartGameplay()
    {
        // Resumes the double-dozer effects and sound that stopGameplay stopped, if the mode still
        // has time left.
        if (longerMovementTimer > 0.0f)
        {
            SpecialEffectsManager.Instance.StopAllEffects();
            SpecialEffectsManager.Instance.StartEffectsByEvent("dozer");
            SlotDozerSoundManager.Instance.PlayDoubleDozerLoop();
        }        
        mainlevel.BroadcastMessage("RestartHoleGameplay");
        pauseMovement = false;
    }

}
