/*
 * Gives the game one place to play its audio clips, through AudioSources that Awake adds to this
 * GameObject. One-shot effects are played with PlayOneShot on the shared igSource, or on winSource
 * for the slot win, so they can overlap. Loops each get their own source: the caller sets the clip
 * and loop flag, then hands the source to SoundsManager.PlaySource. Most play methods check
 * SoundsManager.Instance.SoundsActive rather than this class's own mute flags. Interface music
 * fades in and out over several frames: PlayInterfaceLoop and StopInterfaceLoop set fadeIn or
 * fadeOut, and Update moves the volume until it reaches its target.
 */
using UnityEngine;
using DALTETEC.Core;

public class SlotDozerSoundManager: MonoBehaviour {

	public AudioClip coinSounds;//sound when a coin fall in a hole or is pushed by the dozer
	public AudioClip spawnBonusSound;//sound when a bonus is launched
    public AudioClip coinBigSound;//sound when a appear a big coin
    public AudioClip coinRainSound;
    public AudioClip coinWinSound;
    public AudioClip slotLever;
	/// <summary>
	/// Indexed directly by PlaySlotSymbol's argument, so the caller must pass an index inside the
	/// array.
	/// </summary>
	public AudioClip[] slotSymbol;
	public AudioClip slotWin;
	public AudioClip wallDown;
	public AudioClip wallUp;
	public AudioClip coinChange;//sound when the coins of the center change the color
	public AudioClip doubleDozerLoop;
	public AudioClip shake;//sound when a coin row fall
	public AudioClip slotMachineLoop;
	/// <summary>
	/// Indexed by PlayTiltBarLevel with no bounds check.
	/// </summary>
	public AudioClip[] tiltBarLevel;
	/// <summary>
	/// Indexed by PlayTiltShake, which skips negative indexes but does not check the upper bound.
	/// </summary>
	public AudioClip[] tiltShake;
	
	public AudioClip abilityUp;
	public AudioClip win;
	public AudioClip diamond;
	public AudioClip generic;
	public AudioClip levelUp;
	public AudioClip minigame;
	public AudioClip prize;
	public AudioClip slot_buzz;
	public AudioClip coinHole;
	public AudioClip coinOnDozer;
	public AudioClip coinOff;
	public AudioClip barFill;
	public AudioClip panelDown;
	/// <summary>
	/// Needs at least four clips, because PlayGenericSound reads indexes 0 to 3 for the keys
	/// "lettersDown1" to "lettersDown4".
	/// </summary>
	public AudioClip[] lettersDown;
	public AudioClip click;
	public AudioClip counter;
    public AudioClip counterDiamond;
	public AudioClip bomb;
	public AudioClip monumentfall;
    public AudioClip welcome;

    public AudioClip discoLoop;
    public AudioClip diamondsUsed;
    public AudioClip noMoney;
    public AudioClip dropKo;
    public AudioClip discoExplosion;
    public AudioClip monument;

    public AudioClip interfaceMusic;
    /// <summary>
    /// Full interface music volume: the fade-in in Update stops here, and reactivateMusic sets the
    /// volume back to this value.
    /// </summary>
    protected const float interfaceVolume = 0.25f;
	protected AudioSource ogSource;
	protected AudioSource logSource;
	/// <summary>
	/// Shared source for most one-shot effects, so several effects can sound at the same time.
	/// </summary>
	protected AudioSource igSource;
	protected AudioSource winSource;
	
	protected AudioSource slotSource;
    protected AudioSource blinkSource;
	
	protected AudioSource discoSource;
    protected AudioSource dozerSource;
	protected AudioSource whistleSource;
    protected AudioSource counterSource;

	/// <summary>
	/// Read every frame by Update. While fadeIn is true it takes precedence, and fadeOut only acts
	/// after the fade-in has finished.
	/// </summary>
	protected bool fadeIn = false;
	protected bool fadeOut = false;
	
	protected AudioSource interfaceOffgame;
	
	protected float fadeSource;
	protected float fadeTarget;
	protected AudioClip nextBgClip;
	protected float nextBgVolume;
    protected float fadeStartTime = -1;
    protected bool isSoundsMute = false;
    protected bool isMusicMute = false;

	/// <summary>
	/// Set once in Awake and returned by Instance. It stays null until this component has woken.
	/// </summary>
	protected static SlotDozerSoundManager instance = null;
	
	/// <summary>
	/// Asserts that only one manager exists, then creates every source. interfaceOffgame starts at
	/// interfaceVolume here, but PlayInterfaceLoop resets it to 0 before fading in.
	/// </summary>
	void Awake () {
		Asserts.Assert(null == instance);
		instance = this;
        isSoundsMute = false;
        isMusicMute = false;

        interfaceOffgame = gameObject.AddComponent<AudioSource>();
		interfaceOffgame.volume = interfaceVolume;
		interfaceOffgame.loop = true;

        counterSource = gameObject.AddComponent<AudioSource>();
        counterSource.volume = 1f;
        counterSource.loop = false;

        whistleSource = gameObject.AddComponent<AudioSource>();
        whistleSource.volume = 1.0f;
        whistleSource.loop = false;

        dozerSource = gameObject.AddComponent<AudioSource>();
        dozerSource.volume = 1.0f;
        dozerSource.loop = true;

        discoSource = gameObject.AddComponent<AudioSource>();
        discoSource.volume = 1.0f;
        discoSource.loop = true;

        blinkSource = gameObject.AddComponent<AudioSource>();
        blinkSource.volume = 1.0f;
        blinkSource.loop = true;

        slotSource = gameObject.AddComponent<AudioSource>();
		// Slot loop runs at half volume, and reactivateAllSounds restores this same 0.5.
		slotSource.volume = 0.5f;
		slotSource.loop = true;

        ogSource = gameObject.AddComponent<AudioSource>();
        ogSource.volume = 1.0f;
        logSource = gameObject.AddComponent<AudioSource>();
        logSource.volume = 1.0f;
        igSource = gameObject.AddComponent<AudioSource>();
        igSource.volume = 1.0f;
        winSource = gameObject.AddComponent<AudioSource>();
        winSource.volume = 1.0f;

    }

	public static SlotDozerSoundManager Instance{
		get{return instance;}
	}
	
	/// <summary>
	/// Maps a string key to a clip and plays it on igSource. A key that matches no case plays
	/// nothing, and so does any key while SoundsActive is false.
	/// </summary>
	public void PlayGenericSound(string sound){
        if (SoundsManager.Instance.SoundsActive)
        {
            switch (sound)
            {
                case "abilityUp":
                    igSource.PlayOneShot(abilityUp);
                    break;
                case "win":
                    igSource.PlayOneShot(win);
                    break;
                case "diamond":
                    igSource.PlayOneShot(diamond);
                    break;
                case "generic":
                    igSource.PlayOneShot(generic);
                    break;
                case "levelUp":
                    igSource.PlayOneShot(levelUp);
                    break;
                case "minigame":
                    igSource.PlayOneShot(minigame);
                    break;
                case "prize":
                    igSource.PlayOneShot(prize);
                    break;
                case "slot_buzz":
                    igSource.PlayOneShot(slot_buzz);
                    break;
                case "coinHole":
                    igSource.PlayOneShot(coinHole);
                    break;
                case "coinOnDozer":
                    igSource.PlayOneShot(coinOnDozer);
                    break;
                case "coinOff":
                    igSource.PlayOneShot(coinOff);
                    break;
                case "diamondsUsed":
                    igSource.PlayOneShot(diamondsUsed);
                    break;
                case "discoExplosion":
                    igSource.PlayOneShot(discoExplosion);
                    break;
                case "monument":
                    igSource.PlayOneShot(monument);
                    break;
                case "barFill":
                    igSource.PlayOneShot(barFill);
                    break;
                case "panelDown":
                    igSource.PlayOneShot(panelDown);
                    break;
                // The numbered keys map to zero-based indexes: "lettersDown1" reads
                // lettersDown[0], up to "lettersDown4" reading lettersDown[3].
                case "lettersDown1":
                    igSource.PlayOneShot(lettersDown[0]);
                    break;
                case "lettersDown2":
                    igSource.PlayOneShot(lettersDown[1]);
                    break;
                case "lettersDown3":
                    igSource.PlayOneShot(lettersDown[2]);
                    break;
                case "lettersDown4":
                    igSource.PlayOneShot(lettersDown[3]);
                    break;
                case "dropKo":
                    igSource.PlayOneShot(dropKo);
                    break;
                case "click":
                    igSource.PlayOneShot(click);
                    break;
                case "welcome":
                    igSource.PlayOneShot(welcome);
                    break;
                case "counter":
                    igSource.PlayOneShot(counter);
                    break;
                case "counterDiamond":
                    igSource.PlayOneShot(counterDiamond);
                    break;
                case "monumentfall":
                    igSource.PlayOneShot(monumentfall);
                    break;
            }
        }
	}

    /// <summary>
    /// Resets the volume to 1 on every call, so this loop is audible again even after muteAllSounds
    /// set it to 0.
    /// </summary>
    public void PlayDiscoLoop()
    {
        discoSource.clip = discoLoop;
        discoSource.loop = true;
        discoSource.volume = 1f;
        if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(discoSource);
    }

    public void StopDiscoLoop()
    {
        discoSource.Stop();
    }

    /// <summary>
    /// Loops the noMoney clip on its own source until StopBlinkLoop. Like the disco loop, it sets
    /// the volume back to 1 on each call.
    /// </summary>
    public void PlayBlinkLoop()
    {
        blinkSource.clip = noMoney;
        blinkSource.loop = true;
        blinkSource.volume = 1f;
        if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(blinkSource);
    }

    public void StopBlinkLoop()
    {
        blinkSource.Stop();
    }

    public void PlaySlotMachineLoop(){
		slotSource.clip = slotMachineLoop;
		slotSource.loop = true;
        if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(slotSource);
	}
	
	/// <summary>
	/// Starts only if the music is not already playing and music is not muted. It starts at volume
	/// 0 with fadeIn set, so Update raises the volume toward interfaceVolume. While a fade-out is
	/// still running the source is still playing, so this call does nothing and the fade-out runs
	/// to its end.
	/// </summary>
	public void PlayInterfaceLoop(){
		if (!interfaceOffgame.isPlaying && !isMusicMute)	{
			fadeIn = true;
			interfaceOffgame.clip = interfaceMusic;
			interfaceOffgame.loop = true;
			interfaceOffgame.volume = 0;
			SoundsManager.Instance.PlayMusicSource(interfaceOffgame);
			// Stores the current music clip on SoundsManager, alongside handing it the source.
			SoundsManager.Instance.musicClip = interfaceMusic;
		}
	}
	
	/// <summary>
	/// Only sets the flag. Update lowers the volume and stops the source once the volume reaches 0.
	/// </summary>
	public void StopInterfaceLoop(){
		fadeOut = true;
	}
	
	public void PlayDoubleDozerLoop(){
		dozerSource.clip = doubleDozerLoop;
		dozerSource.loop = true;
        if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(dozerSource);
	}

	public void StopDozerLoop(){
		dozerSource.Stop();
	}

	public void PlayWhistleSound(){
		whistleSource.clip = bomb;
		whistleSource.loop = false;
        if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(whistleSource);
	}

	public void StopWhistleSound(){
		whistleSource.Stop();
	}

	/// <summary>
	/// Any type other than "coin" picks the diamond counter clip. The call is ignored while the
	/// counter is already playing, so switching type needs StopCounterSound first. The clip loops
	/// until it is stopped.
	/// </summary>
	public void PlayCounterSound(string type){
		if (!counterSource.isPlaying)	{
            if (type == "coin")
            {
                counterSource.clip = counter;
            }
            else
            {
                counterSource.clip = counterDiamond;
            }
			counterSource.loop = true;
            if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(counterSource);
		}
	}

	public void StopCounterSound(){
		counterSource.Stop();
	}

	public void StopSlotSource(){
		if(slotSource.isPlaying){
			slotSource.Stop();
		}
	}

	public void PlayCoinSound(float vol = 1.0f){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(coinSounds, vol);
	}

	public void PlayCoinWinSound(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(coinWinSound);
	}
	
	public void PlayTiltShake(int index){
        // Only negative indexes are skipped here: -1 plays nothing, while an index past the end of
        // tiltShake still reaches the array.
        if (SoundsManager.Instance.SoundsActive && index >= 0) igSource.PlayOneShot(tiltShake[index]);
	}
	
	public void PlayTiltBarLevel(int index)	{
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(tiltBarLevel[index]);
	}
	
	public void PlaySpawnBonusCoin(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(spawnBonusSound);
	}
	
	public void PlayCoinBigSound(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(coinBigSound);
	}
	
	public void PlayShake(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(shake);
	}
	
	public void PlayCoinChange(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(coinChange);
	}
	
	public void PlayCoinRainSound(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(coinRainSound);
	}

	public void PlaySlotLever(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(slotLever);
	}

	public void PlaySlotSymbol(int index){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(slotSymbol[index]);
	}

	public void PlaySlotWin(){
        // Uses its own winSource rather than igSource.
        if (SoundsManager.Instance.SoundsActive) winSource.PlayOneShot(slotWin);
	}

	public void PlayWallDown(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(wallDown);
	}

	public void PlayWallUp(){
        if (SoundsManager.Instance.SoundsActive) igSource.PlayOneShot(wallUp);
	}
	
	private void Start () {
		
	}

	/// <summary>
	/// Only changes the local flag, which isSoundsActive reads back. Whether effects play is
	/// decided by SoundsManager.Instance.SoundsActive.
	/// </summary>
	public void SetSoundsActive(bool value){
		isSoundsMute = !value;
	}

	public void SetMusicActive(bool value){
		isMusicMute = !value;
	}

	public bool isSoundsActive(){
		return !isSoundsMute;
	}

	public bool isMusicActive(){
		return !isMusicMute;
	}

	/// <summary>
	/// Keeps the source playing at volume 0, so reactivateMusic usually only has to restore the
	/// volume.
	/// </summary>
	public void muteMusic(){
		isMusicMute = true;
		// A fade-in still running would raise the volume again.
		fadeIn = false;
		interfaceOffgame.volume = 0;
	}

	/// <summary>
	/// Restarts the loop only if it has stopped, through PlaySource and gated on SoundsActive. It
	/// then jumps straight to interfaceVolume with no fade.
	/// </summary>
	public void reactivateMusic(){
      	if (!interfaceOffgame.isPlaying)	{
			interfaceOffgame.clip = interfaceMusic;
			interfaceOffgame.loop = true;
            if (SoundsManager.Instance.SoundsActive) SoundsManager.Instance.PlaySource(interfaceOffgame);
		}
		isMusicMute = false;
		interfaceOffgame.volume = interfaceVolume;
	}

	/// <summary>
	/// Silences sources by zeroing their volumes, so running loops keep playing without being
	/// heard. interfaceOffgame is not touched here; music has its own mute.
	/// </summary>
	public void muteAllSounds(){
		isSoundsMute = true;
		counterSource.volume = 0;
		whistleSource.volume = 0;
		dozerSource.volume = 0;
		discoSource.volume = 0;
		blinkSource.volume = 0;
		slotSource.volume = 0;		
		ogSource.volume = 0;
		logSource.volume = 0;
		igSource.volume = 0;
		winSource.volume = 0;
	}

	/// <summary>
	/// Restores the same volumes that Awake set, including 0.5 for the slot source.
	/// </summary>
	public void reactivateAllSounds(){
		isSoundsMute = false;
		counterSource.volume = 1;
		whistleSource.volume = 1;
		dozerSource.volume = 1;
		discoSource.volume = 1;
		blinkSource.volume = 1;
		slotSource.volume = 0.5f;
		ogSource.volume = 1;
		logSource.volume = 1;
		igSource.volume = 1;
		winSource.volume = 1;
	}

	/// <summary>
	/// Fades interfaceOffgame at 0.8 volume per second of TimeManager's master delta time. It
	/// clamps to interfaceVolume at the top of a fade-in and stops the source when a fade-out
	/// reaches 0.
	/// </summary>
	void Update(){
		if (fadeIn){
			// Example: at 60 frames per second the delta is about 0.0167, so each step adds about
			// 0.0133. Reaching 0.25 then takes about 19 frames, roughly 0.31 s.
			interfaceOffgame.volume += TimeManager.Instance.MasterSource.DeltaTime * 0.8f;
			if (interfaceOffgame.volume >= interfaceVolume){
				fadeIn = false;
				interfaceOffgame.volume = interfaceVolume;
			}
		}else if (fadeOut){
			interfaceOffgame.volume -= TimeManager.Instance.MasterSource.DeltaTime * 0.8f;
			if (interfaceOffgame.volume <= 0){
				fadeOut = false;
				// Stopping the source here lets a later PlayInterfaceLoop or reactivateMusic see
				// isPlaying as false and start the music again.
				interfaceOffgame.Stop();
			}
		}
	}
}
