/*
 * Switches and animates a scene's lighting objects (rays, light holes, bulbs, pink neons, window
 * lights and a slot-machine neon line), which Awake finds by name and keeps in effectsDictionary.
 * StartBlinkingEffect and StartEffectsByEvent start effects, mostly by adding CountDownTimer
 * components to this object with the name StopEffect or SwitchBlink. SwitchBlink toggles an object
 * and adds a fresh timer each time, so a blink runs until its effectsEnable flag is false or its
 * timer is destroyed. StopAllEffects and StopEffect remove those timers and switch objects off.
 * Update spins the back rays, moves the palace window lights up and down, and counts down the rain
 * event, whose end calls StopAllEffects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialEffectsManager : MonoBehaviour {

	/// <summary>
	/// Scene objects keyed by the exact name passed to GameObject.Find in Awake; looking up an
	/// unregistered key throws KeyNotFoundException.
	/// </summary>
	protected Dictionary<string, GameObject> effectsDictionary;
	/// <summary>
	/// Per-object blink permission read by SwitchBlink: false makes the next step turn the object
	/// off and stop adding timers. Awake seeds only the bulbs and pink neons, and StopAllEffects
	/// adds other names through the indexer setter.
	/// </summary>
	protected Dictionary<string, bool> effectsEnable;
	/// <summary>
	/// When set, Update turns BackRays each frame; StartBlinkingEffect sets it and StartEffect
	/// clears it, so a steadily lit BackRays does not rotate.
	/// </summary>
	protected bool backRaysRotationActive;
	/// <summary>
	/// When set, Update moves palace_win_lights between its two height bounds.
	/// </summary>
	protected bool wallDXActive;

	#region Singleton
	protected static SpecialEffectsManager instance = null;
	public static SpecialEffectsManager Instance { get { return instance; } }
	#endregion

	/// <summary>
	/// Each construction overwrites instance, so with several managers Instance returns the last
	/// one created.
	/// </summary>
	public SpecialEffectsManager() {
		instance = this;
	}


	#region effectConstants
	/// <summary>
	/// Effect IDs taken by StartBlinkingEffect, StartEffect and StopEffect; the per-object IDs 14
	/// to 19 and 26 to 30 come from GetIDFromName instead.
	/// </summary>
	public const int BACK_RAYS = 0;
	public const int FRONT_RAYS = 1;
	public const int HOLE_1 = 2;
	public const int HOLE_2 = 3;
	public const int HOLE_3 = 4;
	public const int WALLS_UP = 5;
	public const int WALLS_FIXED = 6;
	public const int WALLS = 7;
	public const int SLOT_MACHINE = 8;
	public const int BULB = 9;

	/// <summary>
	/// Offset patterns for the effectType argument, read by GetTimersByEffect.
	/// </summary>
	public const int ALL_TOGHETER = 0;
	public const int SEQUENCE = 1;
	public const int BLOCKS = 2;

	/// <summary>
	/// Step between start offsets. StartBlinkingEffect overwrites these with its duration before
	/// computing offsets, and SwitchBlink uses PINK_NEON_TIMER times five as the pink neon blink
	/// period.
	/// </summary>
	public float BULB_TIMER = .05f;
	public float PINK_NEON_TIMER = .05f;
	#endregion

	/// <summary>
	/// Sign of the vertical motion of palace_win_lights in Update: -1 down, 1 up.
	/// </summary>
	protected float wallDXDirection = -1;

	// Use this for initialization
	void Awake () {
		effectsDictionary = new Dictionary<string, GameObject>();
		effectsEnable = new Dictionary<string, bool>();


		// Each object below must exist and be active when Awake runs: GameObject.Find only returns
		// active objects, and a null entry throws as soon as its active flag is set.
		effectsDictionary.Add("BackRays", GameObject.Find("BackRays"));
		effectsDictionary["BackRays"].active = false;

		effectsDictionary.Add("FrontRays", GameObject.Find("FrontRays"));
		effectsDictionary["FrontRays"].active = false;

		effectsDictionary.Add("LightHoles01", GameObject.Find("LightHoles01"));
		effectsDictionary["LightHoles01"].active = false;

		effectsDictionary.Add("pink_neon_1", GameObject.Find("pink_neon_1"));
		effectsDictionary["pink_neon_1"].active = false;
		// Only the blinking bulbs and neons get an enable flag here, all starting true.
		effectsEnable.Add("pink_neon_1", true);

		effectsDictionary.Add("pink_neon_2", GameObject.Find("pink_neon_2"));
		effectsDictionary["pink_neon_2"].active = false;
		effectsEnable.Add("pink_neon_2", true);

		effectsDictionary.Add("pink_neon_3", GameObject.Find("pink_neon_3"));
		effectsDictionary["pink_neon_3"].active = false;
		effectsEnable.Add("pink_neon_3", true);

		effectsDictionary.Add("pink_neon_4", GameObject.Find("pink_neon_4"));
		effectsDictionary["pink_neon_4"].active = false;
		effectsEnable.Add("pink_neon_4", true);

		effectsDictionary.Add("pink_neon_5", GameObject.Find("pink_neon_5"));
		effectsDictionary["pink_neon_5"].active = false;
		effectsEnable.Add("pink_neon_5", true);
		
		effectsDictionary.Add("palace_win_lights", GameObject.Find("palace_win_lights"));
		effectsDictionary["palace_win_lights"].active = false;

		// palace_neon_lights, walls_neonlights and neonline019 keep whatever active state they
		// have in the scene.
		effectsDictionary.Add("palace_neon_lights", GameObject.Find("palace_neon_lights"));

		effectsDictionary.Add("walls_winlights", GameObject.Find("walls_winlights"));
		effectsDictionary["walls_winlights"].active = false;

		effectsDictionary.Add("walls_neonlights", GameObject.Find("walls_neonlights"));

		effectsDictionary.Add("neonline019", GameObject.Find("neonline019"));
		
		effectsDictionary.Add("bulb_light1", GameObject.Find("bulb_light1"));
		effectsDictionary["bulb_light1"].active = false;
		effectsEnable.Add("bulb_light1", true);

		effectsDictionary.Add("bulb_light2", GameObject.Find("bulb_light2"));
		effectsDictionary["bulb_light2"].active = false;
		effectsEnable.Add("bulb_light2", true);

		effectsDictionary.Add("bulb_light3", GameObject.Find("bulb_light3"));
		effectsDictionary["bulb_light3"].active = false;
		effectsEnable.Add("bulb_light3", true);

		effectsDictionary.Add("bulb_light4", GameObject.Find("bulb_light4"));
		effectsDictionary["bulb_light4"].active = false;
		effectsEnable.Add("bulb_light4", true);

		effectsDictionary.Add("bulb_light5", GameObject.Find("bulb_light5"));
		effectsDictionary["bulb_light5"].active = false;
		effectsEnable.Add("bulb_light5", true);

		effectsDictionary.Add("bulb_light6", GameObject.Find("bulb_light6"));
		effectsDictionary["bulb_light6"].active = false;
		effectsEnable.Add("bulb_light6", true);

		// -1 means no rain countdown is running; Update only counts while the value is zero or
		// above.
		rainTimer = -1f;
	}

	/// <summary>
	/// Maps an object name to an ID by substring match, tested in this order, so the first matching
	/// branch wins. For example, pink_neon_3 gives 28, and a name matching none gives -1. The bulb
	/// and neon numbers equal the first Init argument used for their timers, and StopEffect
	/// compares each timer's id against this result.
	/// </summary>
	public int GetIDFromName(string name) {
		int ret = -1;

		if(name.Contains("neonline019")) {
			ret = SLOT_MACHINE;
		}
		else if(name.Contains("BackRays")) {
			ret = BACK_RAYS;
		}
		else if(name.Contains("walls_winlights")) {
			ret = WALLS;
		}
		else if(name.Contains("bulb_light1")) {
			ret = 14;
		}
		else if(name.Contains("bulb_light2")) {
			ret = 15;
		}
		else if(name.Contains("bulb_light3")) {
			ret = 16;
		}
		else if(name.Contains("bulb_light4")) {
			ret = 17;
		}
		else if(name.Contains("bulb_light5")) {
			ret = 18;
		}
		else if(name.Contains("bulb_light6")) {
			ret = 19;
		}
		else if(name.Contains("pink_neon_1")) {
			ret = 26;
		}
		else if(name.Contains("pink_neon_2")) {
			ret = 27;
		}
		else if(name.Contains("pink_neon_3")) {
			ret = 28;
		}
		else if(name.Contains("pink_neon_4")) {
			ret = 29;
		}
		else if(name.Contains("pink_neon_5")) {
			ret = 30;
		}

		return ret;
	}

	/// <summary>
	/// Throws KeyNotFoundException rather than returning null when the name was not registered in
	/// Awake.
	/// </summary>
	public GameObject GetObjectFromName(string name) {
		GameObject ret = null;

		ret = effectsDictionary[name];

		return ret;
	}

	/// <summary>
	/// Starts one effect by ID. The ray, hole and fixed-wall cases light their object and add a
	/// timer naming StopEffect; the slot machine, bulbs, pink neons and walls add timers naming
	/// SwitchBlink, one per bulb or neon. effectType only matters for BULB and WALLS_UP, where
	/// duration becomes the offset step. An unknown ID does nothing.
	/// </summary>
	public void StartBlinkingEffect(int effectID, float duration, int effectType = ALL_TOGHETER) {
		switch(effectID) {
			case FRONT_RAYS:
				gameObject.AddComponent<CountDownTimer>().Init(FRONT_RAYS, duration, "StopEffect", effectsDictionary["FrontRays"], FRONT_RAYS);
				effectsDictionary["FrontRays"].active = true;
				break;

			case BACK_RAYS :
				// BackRays gets -1 instead of duration, and its rotation starts.
				gameObject.AddComponent<CountDownTimer>().Init(BACK_RAYS, -1, "StopEffect", effectsDictionary["BackRays"], BACK_RAYS);
				effectsDictionary["BackRays"].active = true;
				backRaysRotationActive = true;
				break;

			case SLOT_MACHINE :
				gameObject.AddComponent<CountDownTimer>().Init(SLOT_MACHINE, .2f, "SwitchBlink", effectsDictionary["neonline019"]);
				// StopAllEffects clears this flag too, as for the bulbs below.
				effectsEnable["neonline019"] = true;
				break;

			case BULB :
				// Must be set before GetTimersByEffect, which builds the per-bulb start offsets
				// from it.
				BULB_TIMER = duration;

				// effectType must be one of the three patterns: any other value returns an empty
				// list, and timers[0] then throws ArgumentOutOfRangeException.
				List<float> timers = GetTimersByEffect(BULB, effectType);

				// Each bulb's timer gets its GetIDFromName ID and its offset from timers. With
				// SEQUENCE and duration .1, the six offsets are 0, .1, .2, .3, .4 and .5.
				gameObject.AddComponent<CountDownTimer>().Init(14, .2f, "SwitchBlink", effectsDictionary["bulb_light1"], -1, timers[0]);
				gameObject.AddComponent<CountDownTimer>().Init(15, .2f, "SwitchBlink", effectsDictionary["bulb_light2"], -1, timers[1]);
				gameObject.AddComponent<CountDownTimer>().Init(16, .2f, "SwitchBlink", effectsDictionary["bulb_light3"], -1, timers[2]);
				gameObject.AddComponent<CountDownTimer>().Init(17, .2f, "SwitchBlink", effectsDictionary["bulb_light4"], -1, timers[3]);
				gameObject.AddComponent<CountDownTimer>().Init(18, .2f, "SwitchBlink", effectsDictionary["bulb_light5"], -1, timers[4]);
				gameObject.AddComponent<CountDownTimer>().Init(19, .2f, "SwitchBlink", effectsDictionary["bulb_light6"], -1, timers[5]);
				// Turns blinking back on for bulbs whose flags StopAllEffects left false.
				effectsEnable["bulb_light1"] = true;
				effectsEnable["bulb_light2"] = true;
				effectsEnable["bulb_light3"] = true;
				effectsEnable["bulb_light4"] = true;
				effectsEnable["bulb_light5"] = true;
				effectsEnable["bulb_light6"] = true;
				break;

			case WALLS_UP :
				// Sets the step for the offsets below and for the pink neon blink period in
				// SwitchBlink.
				PINK_NEON_TIMER = duration;
				timers = GetTimersByEffect(WALLS_UP, effectType);
				gameObject.AddComponent<CountDownTimer>().Init(26, 0, "SwitchBlink", effectsDictionary["pink_neon_1"], -1, timers[0]);
				gameObject.AddComponent<CountDownTimer>().Init(27, 0, "SwitchBlink", effectsDictionary["pink_neon_2"], -1, timers[1]);
				gameObject.AddComponent<CountDownTimer>().Init(28, 0, "SwitchBlink", effectsDictionary["pink_neon_3"], -1, timers[2]);
				gameObject.AddComponent<CountDownTimer>().Init(29, 0, "SwitchBlink", effectsDictionary["pink_neon_4"], -1, timers[3]);
				gameObject.AddComponent<CountDownTimer>().Init(30, 0, "SwitchBlink", effectsDictionary["pink_neon_5"], -1, timers[4]);
				effectsEnable["pink_neon_1"] = true;
				effectsEnable["pink_neon_2"] = true;
				effectsEnable["pink_neon_3"] = true;
				effectsEnable["pink_neon_4"] = true;
				effectsEnable["pink_neon_5"] = true;
				break;
			
			case HOLE_1 :
				// All three holes share LightHoles01, and each case only moves it to a different
				// position, so starting a second hole moves the one already lit.
				gameObject.AddComponent<CountDownTimer>().InitWithInt(HOLE_1, duration, "StopEffect", effectsDictionary["LightHoles01"], HOLE_1);
				effectsDictionary["LightHoles01"].transform.position = new Vector3(1.339295f, 0.06387329f, -1.446428f);
				
				effectsDictionary["LightHoles01"].active = true;
				break;

			case HOLE_2 :
				gameObject.AddComponent<CountDownTimer>().InitWithInt(HOLE_2, duration, "StopEffect", effectsDictionary["LightHoles01"], HOLE_2);
				effectsDictionary["LightHoles01"].transform.position = new Vector3(0f, 0.06387329f, -1.446428f);
				effectsDictionary["LightHoles01"].active = true;
				break;
			
			case HOLE_3 :
				gameObject.AddComponent<CountDownTimer>().InitWithInt(HOLE_3, duration, "StopEffect", effectsDictionary["LightHoles01"], HOLE_3);
				effectsDictionary["LightHoles01"].transform.position = new Vector3(-1.339295f, 0.06387329f, -1.446428f);
				effectsDictionary["LightHoles01"].active = true;
				break;

			case WALLS_FIXED :
				gameObject.AddComponent<CountDownTimer>().Init(WALLS_FIXED, duration, "StopEffect", effectsDictionary["palace_win_lights"], WALLS_FIXED);
				effectsDictionary["palace_win_lights"].active = true;
				// Starts the bobbing in Update heading down.
				wallDXDirection = -1;
				wallDXActive = true;
				break;

			case WALLS :
				// walls_winlights has no enable flag and StopAllEffects skips its timer, so this
				// blink keeps going until a StopEffect call destroys the timer.
				gameObject.AddComponent<CountDownTimer>().Init(WALLS, .2f, "SwitchBlink", effectsDictionary["walls_winlights"]);
				break;
		}
	}

	/// <summary>
	/// Returns per-object start offsets: six for BULB, scaled by BULB_TIMER, or five for WALLS_UP,
	/// scaled by PINK_NEON_TIMER. Any other ID or pattern gives an empty list. With BULB_TIMER .1,
	/// BLOCKS gives 0, .3, .1, .4, .2, .5, so the first, third and fifth bulbs start ahead of the
	/// second, fourth and sixth.
	/// </summary>
	public List<float> GetTimersByEffect(int effectID, int effect) {
		List<float> ret = new List<float>();

		switch(effectID) {
			case BULB :
				switch(effect) {
					case ALL_TOGHETER :
						for(int i = 0; i < 6; i++) {
							ret.Add(0);
						}
						break;

					case SEQUENCE :
						for(int i = 0; i < 6; i++) {
							ret.Add(BULB_TIMER * i);
						}
						break;

					case BLOCKS :
						ret.Add(0);
						ret.Add(BULB_TIMER * 3);
						ret.Add(BULB_TIMER);
						ret.Add(BULB_TIMER * 4);
						ret.Add(BULB_TIMER * 2);
						ret.Add(BULB_TIMER * 5);
						break;
				}
				break;

			case WALLS_UP :
				switch(effect) {
					case ALL_TOGHETER :
						for(int i = 0; i < 5; i++) {
							ret.Add(0);
						}
						break;
					
					case SEQUENCE :
						for(int i = 0; i < 5; i++) {
							ret.Add(PINK_NEON_TIMER * i);
						}
						break;
					
					// Symmetric pattern: the third neon starts first, the second and fourth one
					// step later, and the first and fifth two steps later.
					case BLOCKS :
						ret.Add(PINK_NEON_TIMER * 2);
						ret.Add(PINK_NEON_TIMER);
						ret.Add(0);
						ret.Add(PINK_NEON_TIMER);
						ret.Add(PINK_NEON_TIMER * 2);
						break;
				}
				break;
		}

		return ret;
	}

	/// <summary>
	/// Lights an effect steadily with no timers, so nothing here switches it off again. It ignores
	/// effectsEnable, and other IDs do nothing.
	/// </summary>
	public void StartEffect(int effectID) {
		switch(effectID) {
			case FRONT_RAYS :
				effectsDictionary["FrontRays"].active = true;
				break;
			
			case BACK_RAYS :
				effectsDictionary["BackRays"].active = true;
				backRaysRotationActive = false;
				break;
			
			case SLOT_MACHINE :
				effectsDictionary["neonline019"].active = true;
				break;
			
			case BULB :
				effectsDictionary["bulb_light1"].active = true;
				effectsDictionary["bulb_light2"].active = true;
				effectsDictionary["bulb_light3"].active = true;
				effectsDictionary["bulb_light4"].active = true;
				effectsDictionary["bulb_light5"].active = true;
				effectsDictionary["bulb_light6"].active = true;
				break;
			
			case WALLS_UP :
				effectsDictionary["pink_neon_1"].active = true;
				effectsDictionary["pink_neon_2"].active = true;
				effectsDictionary["pink_neon_3"].active = true;
				effectsDictionary["pink_neon_4"].active = true;
				effectsDictionary["pink_neon_5"].active = true;
				break;

			case WALLS_FIXED :
				effectsDictionary["palace_win_lights"].active = true;
				// Snaps the window lights to the upper bound used by Update, keeping x and z;
				// wallDXActive is not set, so they stay still.
				effectsDictionary["palace_win_lights"].transform.position = new Vector3(effectsDictionary["palace_win_lights"].transform.position.x, -1.20513f, effectsDictionary["palace_win_lights"].transform.position.z);
				break;
		}
	}

	/// <summary>
	/// One blink step, reached only through the SwitchBlink name given to timers. It toggles the
	/// object, then adds a new timer for the next step, so each call keeps the blink alive.
	/// </summary>
	protected void SwitchBlink(Object parameter) {
		// Objects without an enable entry, such as walls_winlights, never stop through this check;
		// neonline019 gets its entry when its blink starts.
		if(effectsEnable.ContainsKey((parameter as GameObject).name) && effectsEnable[(parameter as GameObject).name] == false) {
			(parameter as GameObject).active = false;
			return;
		}
		(parameter as GameObject).active = !(parameter as GameObject).active;

		// Default period is .2 seconds; pink neons use PINK_NEON_TIMER times five, for example .5
		// seconds when the event passed .1.
		float newTimer = .2f;
		switch(GetIDFromName((parameter as GameObject).name)) {
			case 26:
			case 27:
			case 28:
			case 29:
			case 30:
				newTimer = PINK_NEON_TIMER * 5;
				break;
		}

		// The new timer reuses the object's GetIDFromName ID, so StopEffect can still match it.
		gameObject.AddComponent<CountDownTimer>().Init(GetIDFromName((parameter as GameObject).name), newTimer, "SwitchBlink", parameter);
	}

	/// <summary>
	/// Maps an event name to a set of effects; an unknown name starts nothing. Calling it while
	/// blinks run adds further timers for the same objects.
	/// </summary>
	public void StartEffectsByEvent(string whichEvent) {
		switch(whichEvent) {
			case "disco" :
				StartBlinkingEffect(BULB, .05f);
				StartBlinkingEffect(WALLS_UP, .1f);
				break;
			
			case "dozer" :
				// With duration 0, every bulb offset is 0 whatever the pattern.
				StartBlinkingEffect(BULB, 0);
				break;
			
			case "minigame" :
				StartBlinkingEffect(BULB, .1f, BLOCKS);
				StartBlinkingEffect(WALLS_UP, .1f, BLOCKS);
				break;
			
			case "slotmachine" :
				StartBlinkingEffect(BULB, .1f);
				StartBlinkingEffect(WALLS_UP, .1f);
				StartBlinkingEffect(SLOT_MACHINE, 0);
				StartBlinkingEffect(BACK_RAYS, 2);
				StartBlinkingEffect(WALLS_FIXED, -1);
				break;

			case "slotmachine_fixed" :
				StartBlinkingEffect(SLOT_MACHINE, 0);
				StartEffect(BULB);
				StartEffect(WALLS_UP);
				StartEffect(WALLS_FIXED);
				break;

			case "slotmachine_try" :
				StartBlinkingEffect(BULB, .1f, BLOCKS);
				break;
			
			case "prize" :
				StartBlinkingEffect(WALLS_UP, .1f);
				StartBlinkingEffect(WALLS_FIXED, 2);
				StartBlinkingEffect(FRONT_RAYS, 2);
				break;

			case "rain" :
				StartBlinkingEffect(BULB, .1f);
				StartBlinkingEffect(WALLS_UP, .1f);
				// Update counts this down with master delta time and calls StopRainSpecialEffect
				// once it drops below zero, about two seconds later.
				rainTimer = 2;
				break;

			case "levelUp" :
				StartBlinkingEffect(BULB, .1f, SEQUENCE);
				StartBlinkingEffect(WALLS_UP, .1f, SEQUENCE);
				StartBlinkingEffect(SLOT_MACHINE, 0);
				StartBlinkingEffect(BACK_RAYS, 2);
				StartBlinkingEffect(WALLS_FIXED, -1);
				break;
		}
	}

	/// <summary>
	/// Ends the rain event by stopping every effect, not only those rain started.
	/// </summary>
	protected void StopRainSpecialEffect() {
		StopAllEffects();
	}

	/// <summary>
	/// True only when none of the hole, disco or double dozer modes is on.
	/// </summary>
	public bool CheckForActivation() {
		return !HoleGameplay.holeGameplayActive && !DiscoBehaviour.discoGameplayActive && !DozerBehaviour.doubleDozerActive;
	}

	/// <summary>
	/// Restarts the lights of the first active mode in this order, so hole wins over disco and
	/// disco over dozer; with none active it does nothing.
	/// </summary>
	public void CheckForActiveEvents() {
		if(HoleGameplay.holeGameplayActive) {
			StartEffectsByEvent("minigame");
		}
		else if(DiscoBehaviour.discoGameplayActive) {
			StartEffectsByEvent("disco");
		}
		else if(DozerBehaviour.doubleDozerActive) {
			StartEffectsByEvent("dozer");
		}
	}

	/// <summary>
	/// Walks the timers from the end, skipping the walls_winlights blinker and any timer without a
	/// target. For each other timer it switches the object off, sets its enable flag false and
	/// destroys the timer; Unity applies Destroy at the end of the frame. The indexer setter adds
	/// false flags for names Awake did not seed, such as neonline019. The window lights stop
	/// whether or not a timer held them.
	/// </summary>
	public void StopAllEffects() {
		CountDownTimer[] effects = gameObject.GetComponents<CountDownTimer>();
		for(int i = effects.Length - 1; i >= 0; i--) {
			CountDownTimer effect = effects[i];
			if(effect.GetTimerObject() != null && effect.GetTimerObject() != effectsDictionary["walls_winlights"]) {
				(effect.GetTimerObject() as GameObject).active = false;
				effectsEnable[(effect.GetTimerObject() as GameObject).name] = false;
				Destroy(effect);
			}
		}
		wallDXActive = false;
		effectsDictionary["palace_win_lights"].active = false;
	}

	/// <summary>
	/// Destroys timers whose id equals effectID. Whatever effectID is, it also destroys every timer
	/// whose id equals its object's GetIDFromName value (the bulb, neon, slot-machine and walls
	/// blinkers) and switches that object off. Enable flags are left unchanged.
	/// </summary>
	public void StopEffect(int effectID) {
		CountDownTimer[] effects = gameObject.GetComponents<CountDownTimer>();

		for(int i = effects.Length - 1; i >= 0; i--) {
			// These switches sit inside the loop, so they run only when this object has at least
			// one timer component.
			if(effectID == WALLS_FIXED) {
				wallDXActive = false;
				effectsDictionary["palace_win_lights"].active = false;
			}
			else if(effectID == BACK_RAYS) {
				effectsDictionary["BackRays"].active = false;
			}
			else if(effectID == FRONT_RAYS) {
				effectsDictionary["FrontRays"].active = false;
			}

			CountDownTimer effect = effects[i];
			if(effect.id == effectID) {
				(effect.GetTimerObject() as GameObject).active = false;
				Destroy(effect);
			}
			else if(effect.GetTimerObject() != null && effect.id == GetIDFromName((effect.GetTimerObject() as GameObject).name)) {
				GetObjectFromName((effect.GetTimerObject() as GameObject).name).active = false;
				Destroy(effect);
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// Both motions run only at a time scale of exactly 1. The rays turn 2 degrees about z per
		// frame, so their speed follows the frame rate.
		if(backRaysRotationActive && Time.timeScale == 1) {
			effectsDictionary["BackRays"].transform.rotation *= Quaternion.AngleAxis(2, Vector3.forward);
		}
		if(wallDXActive && Time.timeScale == 1) {
			// Bounces between y -1.20513 and -4.305635 at 5 units per second of master time. For
			// example, at y -1.0 the direction becomes -1 and the lights move down; between the
			// bounds the direction is kept.
			if(effectsDictionary["palace_win_lights"].transform.position.y > -1.20513f)
				wallDXDirection = -1;
			else if(effectsDictionary["palace_win_lights"].transform.position.y < -4.305635f)
				wallDXDirection = 1;

			effectsDictionary["palace_win_lights"].transform.position += new Vector3(0, wallDXDirection * TimeManager.Instance.MasterSource.DeltaTime * 5, 0);
		}

		if(rainTimer >= 0) {
			rainTimer -= TimeManager.Instance.MasterSource.DeltaTime;
			if(rainTimer < 0) {
				// -1 is restored before stopping, so the stop runs once per countdown.
				rainTimer = -1;
				StopRainSpecialEffect();
			}
		}

	}

	/// <summary>
	/// Seconds left in the rain event, or -1 when none is running.
	/// </summary>
	protected float rainTimer;
}
