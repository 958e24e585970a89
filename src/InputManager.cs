/*
 * Reads touch, mouse and accelerometer input each frame and turns it into scroller drags with
 * fling velocity, coin drops, shop shortcuts, phone-shake events and directional swipe messages.
 * Update runs its stages in a fixed order: tutorial taps on the first touch's release, per-finger
 * scroller dragging, a mouse-click path and a first-touch-release path that may open the shop or
 * send PlayerDropCoin, an accelerometer shake check, then a swipe tracker that emits
 * OnBeginInput*, OnEndInput* and OnUndoInput through SendMessage. Awake must find the object
 * tagged GameplayTag before Start disables its CheatBehaviour. State carries across frames in
 * per-finger arrays indexed by fingerId 0 to 3, the shared scrPrevPos, and the swipe fields
 * deltaX, deltaY, deltaMag, dir and waitClear. Several early returns skip every later stage for
 * that frame.
 */
using System;
using System.Collections;
using pumpkin;
using DALTETEC.Math;
using DALTETEC.UI;
using DALTETEC.Core;
using UnityEngine;
using pumpkin.events;


public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Axis a swipe resolves to; None means the accumulated movement has not passed beginInputZone.
	/// </summary>
	public enum Direction {
		None,
		Up,
		Down,
		Right,
		Left
	}

    /// <summary>
    /// Vertical fling speed, in scroller offset units per second, above which a released scroller
    /// gets justReleaseDrag.
    /// </summary>
    public static float MIN_SCROLL_SPEED = 250;

    /// <summary>
    /// disableInputs blocks only the coin-drop and in-game tutorial tap branches; disableScroll
    /// stops a drag from starting on Began; disableShake skips the accelerometer block.
    /// </summary>
    public static bool disableInputs = false;
    public static bool disableScroll = false;
    public static bool disableShake = false;

	/// <summary>
	/// Start sets this to true; no other code here reads or writes it.
	/// </summary>
	public static bool hideHUD;

	public enum Tilt {
		Center,
		Right,
		Left,
		Count
	}
	
	public enum TiltInputType {
	    Absolute,
	    Relative,
	    Velocity,
	    Direct
	}

	protected ScrollerSWF scrollerUnderMouse = null;
	/// <summary>
	/// Length 4 matches the fingerId filter in Update, which skips any finger outside 0 to 3.
	/// </summary>
	protected ScrollerSWF[] scrollerUnderFinger = new ScrollerSWF[4];

	protected Vector2 scrollerLastMousePos;
	/// <summary>
	/// Per finger, the last frame's drag offset (used for fling velocity on release) and the
	/// running total since the drag began.
	/// </summary>
	protected Vector2[] scrollerLastDelta = new Vector2[4];
	protected Vector2[] scrollerTotalDelta = new Vector2[4];
	/// <summary>
	/// Running HelpPage horizontal swipe; zeroed when a touch begins and when it ends or is
	/// canceled.
	/// </summary>
	protected Vector2 swipeTotalDelta = Vector2.zero;
	/// <summary>
	/// Previous touch position in device pixels, used both for scroller drags and for the HelpPage
	/// swipe.
	/// </summary>
	protected Vector2 scrPrevPos;

	protected Vector2 prevPos;			// holds the last position of the input system
	protected bool touchStarted;		// for measuring the time between actuations
	protected float touchStartTime;		// for measuring the time between actuations
	protected float deltaX;				// delta x pixels
	protected float deltaY;				// delta y pixels
	protected static bool isiPad = false;
	protected float deltaMag;			// this is the current magnitude of the movement
	protected Direction dir;				// the current axial direction the finger has moved to
	protected bool waitClear;				// for waiting for the touch release before tracking input again
	
	/// <summary>
	/// Blend rate per second for tilt; at 60 fps interp is min(1, 60 × 1/60) = 1, so tilt takes the
	/// raw sample whenever the frame time is 1/60 s or longer.
	/// </summary>
	protected static float tiltSmooth = 60.0f;
	
	/// <summary>
	/// Swipe thresholds in device pixels, fixed when the static fields first initialize: with
	/// height at least 800 they are 233 × 0.05 = 11.65 and 233 × 0.20 = 46.6, otherwise 8.15 and
	/// 32.6.
	/// </summary>
	protected static float beginInputZone = (Screen.height >= 800 ? 233 : 163) * 0.05f;
	protected static float endInputZone = (Screen.height >= 800 ? 233 : 163) * 0.20f;
	protected static float tiltLoInputZone = 0.135f;
	protected static float tiltHiInputZone = 0.165f;

	protected static float tiltRelLoInputZone = 0.04f;
	protected static float tiltRelHiInputZone = 0.16f;

	protected TiltInputType tiltInputType = TiltInputType.Direct;
	protected float tilt;
	protected float smoothTilt;
	protected float tiltZero;
	protected Tilt tiltDir;
	protected float tiltTimer;
	protected float tiltZeroTimer;
	protected bool tiltTimerOn;
	
	protected bool updateInputs;
	protected bool aiEnabled;
	protected bool beginInputSent;					// sent when beginInput state, not sent when previous input condition is reversed (i.e. swipe down to swipe up)
	
	protected float tiltSlider;
	
	/// <summary>
	/// Set when a touch begins on a shop button; a later move of more than 10 pixels turns it into
	/// a scroller drag, and Ended or Canceled clears it.
	/// </summary>
	public static bool startFromButton = false;
	
	// Shake parameters
	private float accelerometerUpdateInterval = 1.0f / 60.0f;
	// The greater the value of LowPassKernelWidthInSeconds, the slower the
	// filtered value will converge towards current input sample (and vice versa).
	private float lowPassKernelWidthInSeconds = 1.0f;
   	/// <summary>
   	/// Squared in Start (1.8 → 3.24) so it can be compared with sqrMagnitude without a square root.
   	/// </summary>
   	private float shakeDetectionThreshold = 1.8f;
	// Low pass filter params..
	private float lowPassFilterFactor;
	/// <summary>
	/// Filtered acceleration; each shaking frame moves it lowPassFilterFactor = (1/60) / 1 ≈ 0.0167
	/// of the way toward the new sample.
	/// </summary>
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
	
	private GameObject gameplay = null;
	private GameplayBehaviour behaviour = null;
	private CheatBehaviour cheats = null;
	protected bool scrollActive = false;
	
	/// <summary>
	/// FindGameObjectWithTag returns null when nothing carries the tag, and the GetComponent call
	/// then throws.
	/// </summary>
	void Awake() {
		gameplay = GameObject.FindGameObjectWithTag("GameplayTag");
		behaviour = (GameplayBehaviour)gameplay.GetComponent(typeof(GameplayBehaviour));
		cheats = (CheatBehaviour)gameplay.GetComponent(typeof(CheatBehaviour));
	}
	
	/// <summary>
	/// Seeding lowPassValue with the current reading keeps the first filtered delta small, so the
	/// first frames are not read as a shake.
	/// </summary>
	void Start() {
		hideHUD = true;
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds; // tweakable
   		shakeDetectionThreshold *= shakeDetectionThreshold;
   		lowPassValue = UnityEngine.Input.acceleration;
	    cheats.enabled = false;
	}
	
	/// <summary>
	/// Clears only the mouse scroller; per-finger scrollers are left as they are.
	/// </summary>
	public void ResetScroller() {
		scrollerUnderMouse = null;
	}
	
	/// <summary>
	/// Set to 1 when a drag is released; Update increments it the same frame (2) and on the next
	/// frame (3), then forces the current scroller's isDragging off and resets to 0. A new Began or
	/// a deferred drag start sets it back to 0.
	/// </summary>
	int waitingForAFrameCounter = 0;
	void Update() 
    {
		bool shortcutClick = false;
		bool isCheckForTapArea = gameplay.GetComponent<TutorialBehaviour>().isTapHereActive;
		bool isTutorialActive = gameplay.GetComponent<TutorialBehaviour>().isTutorialActive;
		
		// On the Help, Stats and Shop pages the mouse-click and first-touch-release paths below
		// are skipped.
		bool isSelectingUI = SlotInterface.Instance.State == SlotInterface.HelpPage || SlotInterface.Instance.State == SlotInterface.StatsPage || SlotInterface.Instance.State == SlotInterface.ShopPage;
		
		// bail out if the game is paused
		if (TimeManager.Instance.MasterSource.IsPaused && !isTutorialActive)
		{
			return;
		}
		
		// Since dragging sometimes activates the touch tapping, this has to be checked first.
		if (UnityEngine.Input.touchCount > 0) {
			Touch touch = UnityEngine.Input.GetTouch(0);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				// During the tutorial or tap-here mode, the first touch's release goes to the
				// gameplay object and Update returns, so the finger loop, swipe tracking and shake
				// check do not run this frame.
				if (isTutorialActive || isCheckForTapArea) {	// Is this TUT tap?
					gameplay.SendMessage("CheckForTapArea", touch.position);
					gameplay.SendMessage("OnTutorialTap", false);
					if (isCheckForTapArea) {
						shortcutClick = true;
					}
					return;	// nothing else to do here. tutorial tap resolution is on need basis.
				}
			}
		}
		
		// Any popup stops all later stages, swipe tracking included.
		if (SlotInterface.Instance.IsPopupOnStage()) {
			return;
		}

		for (int i = 0; i < UnityEngine.Input.touchCount; ++i)
		{
			Touch touch = UnityEngine.Input.GetTouch(i);
			if(touch.fingerId < 0 || touch.fingerId >= 4)
			{
				continue;
			}
			
			// Converts to interface coordinates: y flipped to a top-left origin, then both axes
			// scaled; e.g. on a 1080-pixel-wide screen with ScreenWidth 540, x = 800 becomes 400.
			Vector2 touchMousePos = touch.position;
			touchMousePos.y = Screen.height - touchMousePos.y;
			touchMousePos.x = touchMousePos.x * SlotInterface.Instance.ScreenWidth / (float)Screen.width;
			touchMousePos.y = touchMousePos.y * SlotInterface.Instance.ScreenHeight / (float)Screen.height;			
			
			// A scroller that has become invisible releases its finger.
			if(scrollerUnderFinger[touch.fingerId] != null && !scrollerUnderFinger[touch.fingerId].IsVisible)
			{
				scrollerUnderFinger[touch.fingerId] = null;
			}
			
			ScrollerSWF newScroller = null;
			switch (touch.phase) {
			case TouchPhase.Began:
				{
					// The only candidate is the interface's current scroller.
					newScroller = SlotInterface.Instance.scroller;
					if(newScroller != null) 
					{
						Vector2 screenMousePos = touch.position;
						screenMousePos.y = Screen.height-screenMousePos.y;		// Flip mouse y to screen coordinates
						screenMousePos.x = (screenMousePos.x) * (SlotInterface.Instance.ScreenWidth /(float)Screen.width);
						screenMousePos.y = (screenMousePos.y) * (SlotInterface.Instance.ScreenHeight /(float)Screen.height);						

						bool scrollon = SlotInterface.Instance.scroller.ScrollArea.Contains(screenMousePos);
						// This returns from Update, not just the case, so remaining fingers, the
						// HelpPage swipe start and every later stage are skipped this frame.
						if (!scrollon || disableScroll) {
							return;
						}
						
						// A touch on a shop button does not start a drag; it records the start so
						// the Moved case can begin one after 10 pixels.
						if (!SlotInterface.Instance.ShopButtonPressed(touchMousePos)) {
							newScroller.isDragging = true;
							newScroller.OffsetVelocity = Vector2.zero;
							scrollerUnderFinger[touch.fingerId] = newScroller;
							scrollerLastDelta[touch.fingerId] = Vector2.zero;
							scrollerTotalDelta[touch.fingerId] = Vector2.zero;
							scrPrevPos = touch.position;
							newScroller.justReleaseDrag = false;
							waitingForAFrameCounter = 0;
						}
						else {						
						scrollerLastMousePos = touchMousePos;
						// The Moved case measures the move from here.
						scrPrevPos = touch.position;
						startFromButton = true;
						}
					}
	
					// swipe scrolling on the select menu
					if (SlotInterface.Instance.State == SlotInterface.HelpPage)	
					{	
						scrollActive = true;
						scrPrevPos = touch.position;
						scrollerLastMousePos = touchMousePos;
						swipeTotalDelta = new Vector2(0.0f, 0.0f);
						SlotInterface.Instance.OnStartSwipeLeftRight();
					}
				}
				break;
			case TouchPhase.Stationary:
				{
					// A held, unmoving finger stops any momentum.
					newScroller = scrollerUnderFinger[touch.fingerId];
					if (newScroller != null) {
						newScroller.OffsetVelocity = Vector2.zero;
					} 
				}
				break;
			case TouchPhase.Moved:
			{
				
				newScroller = scrollerUnderFinger[touch.fingerId];
				if(newScroller != null)
				{
					// scrPrevPos is shared by all fingers and also by the HelpPage swipe below.
					// With several fingers down, the deltas mix.
					Vector2 loffset = touch.position - scrPrevPos;
					scrPrevPos = touch.position;
					// Only y is flipped and scaled into interface units; x stays in device pixels.
					// E.g. a 40-pixel upward move on a 1920-high screen with ScreenHeight 960
					// gives y = -40 × 0.5 = -20.
					loffset.y = -loffset.y;
	
					loffset.y = loffset.y * SlotInterface.Instance.ScreenHeight / (float)Screen.height;
					
					newScroller.Offset += loffset;
					scrollerLastDelta[touch.fingerId] = loffset;
					scrollerTotalDelta[touch.fingerId] += loffset;

					// A per-frame move above 20 cancels any pending button press.
					if (loffset.magnitude > 20 ) {SlotInterface.Instance.DisableButtonPressed(touchMousePos);}

					
				}
				else if(startFromButton)
				{
					// scrPrevPos still holds the Began position, so this is the distance from
					// where the touch started.
					Vector2 diff = touch.position - scrPrevPos;
					if(diff.magnitude > 10)
					{
						SlotInterface.Instance.DisableButtonPressed(touchMousePos);
						SlotInterface.Instance.scroller.isDragging = true;
						SlotInterface.Instance.scroller.OffsetVelocity = Vector2.zero;
						scrollerUnderFinger[touch.fingerId] = SlotInterface.Instance.scroller;
						scrollerLastDelta[touch.fingerId] = Vector2.zero;
						scrollerTotalDelta[touch.fingerId] = Vector2.zero;
						scrPrevPos = touch.position;
						
						SlotInterface.Instance.scroller.justReleaseDrag = false;
						waitingForAFrameCounter = 0;
					}
				}
				
				//Slide the popup button bar
				if (SlotInterface.Instance.State == SlotInterface.HelpPage)	
				{
					// The x offset is negated and scaled to interface width, and the running
					// total, not the frame delta, is passed to OnSwipeLeftRight.
					Vector2 offset = touch.position - scrPrevPos;
					scrPrevPos = touch.position; 
					offset.x = -offset.x;
					offset.x = offset.x * SlotInterface.Instance.ScreenWidth / (float)Screen.width;
					
					swipeTotalDelta = swipeTotalDelta + offset;
					scrollerLastMousePos = touchMousePos;
					SlotInterface.Instance.OnSwipeLeftRight(swipeTotalDelta.x);
				}
				
				break;
			}
			case TouchPhase.Ended:
			{
				newScroller = scrollerUnderFinger[touch.fingerId];
				if(newScroller != null)
				{
					if (newScroller.isDragging) {
						newScroller.isDragging = false;
						waitingForAFrameCounter = 1;
		
						// Fling velocity adds last frame's delta over frame time: a delta of (0,
						// -10) at 0.016 s adds (0, -625), above 250, so justReleaseDrag is set.
						Vector2 lastDelta = scrollerLastDelta[touch.fingerId];
						newScroller.OffsetVelocity += 
							lastDelta / TimeManager.Instance.MasterSource.DeltaTime * 1.0f;
						
						Vector2 tempVel = newScroller.OffsetVelocity;
						if (Mathf.Abs(tempVel.y) > MIN_SCROLL_SPEED) {
							// Give it bounce back effect
							newScroller.justReleaseDrag = true;
						}
					}
				}
				
				// Cleared whether or not a drag took place.
				scrollerUnderFinger[touch.fingerId] = null;
				startFromButton = false;
				
				if (SlotInterface.Instance.State == SlotInterface.HelpPage)	
				{
				    scrollActive = false;
					scrollerLastMousePos = touchMousePos;
					swipeTotalDelta = new Vector2(0.0f, 0.0f);
					SlotInterface.Instance.OnEndSwipeLeftRight();
					SlotInterface.Instance.isScrollingUpEvent = true;
				}

				// Called on the interface for every finger release; separate from the
				// OnEndInputDown message the swipe tracker sends to this GameObject.
				SlotInterface.Instance.OnEndInputDown();
				break;
			}
			// Handled the same way as Ended.
			case TouchPhase.Canceled:
				{
					newScroller = scrollerUnderFinger[touch.fingerId];
					if(newScroller != null)
					{
						if (newScroller.isDragging) {
							newScroller.isDragging = false;
							waitingForAFrameCounter = 1;
			
							Vector2 lastDelta = scrollerLastDelta[touch.fingerId];
							newScroller.OffsetVelocity += 
								lastDelta / TimeManager.Instance.MasterSource.DeltaTime * 1.0f;
							
							Vector2 tempVel = newScroller.OffsetVelocity;
							if (Mathf.Abs(tempVel.y) > MIN_SCROLL_SPEED) {
								// Give it bounce back effect
								newScroller.justReleaseDrag = true;
							}
							
						}
					}
					
					scrollerUnderFinger[touch.fingerId] = null;
					startFromButton = false;
				
				if (SlotInterface.Instance.State == SlotInterface.HelpPage)	
				{
				    scrollActive = false;
					scrollerLastMousePos = touchMousePos;
					swipeTotalDelta = new Vector2(0.0f, 0.0f);
					SlotInterface.Instance.OnEndSwipeLeftRight();
					SlotInterface.Instance.isScrollingUpEvent = true;
				}

				SlotInterface.Instance.OnEndInputDown();
				}
				break;
			}
		}
		
		if(waitingForAFrameCounter > 0)
		{
			++waitingForAFrameCounter;
			if(waitingForAFrameCounter == 3 &&
				SlotInterface.Instance.scroller != null)
			{
				SlotInterface.Instance.scroller.isDragging = false;
				waitingForAFrameCounter = 0;
			}
		}

		// mouse input on non-mobile platforms
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android && !isSelectingUI && Input.GetMouseButtonDown(0))
		{
			Vector2 mousePos = Input.mousePosition;
			Vector2 mouseScreenPos = mousePos;
			mouseScreenPos.y = Screen.height - mouseScreenPos.y;
			// Hit tests use device pixels with y flipped but not scaled; a hit opens the shop and
			// returns, skipping the shake check and swipe tracking.
			if (!shortcutClick && SlotInterface.Instance.isShortcutAvailable()) {
				if (SlotInterface.Instance.IngameCoinTimer.getObjectUnderPoint(mouseScreenPos) != null || SlotInterface.Instance.IngameCoinArea.getObjectUnderPoint(mouseScreenPos) != null) {
					SlotInterface.Instance.GoToShopPage("coins", true, false);
					return;
				} else if (SlotInterface.Instance.DiamondIcon.getObjectUnderPoint(mouseScreenPos) != null) {
					SlotInterface.Instance.GoToShopPage("diamonds", true, false);
					return;
				}
			}
			
			if (!disableInputs && SlotInterface.Instance.State == SlotInterface.IngamePage)
			{
				// Coin drops need the handle off, the machine idle, the pointer off the plus
				// button and the shake bar, and inside the menu area.
				if (SlotMachineComponent.slotMachineHandleEnable) {
				}
				else if (!SlotMachineComponent.slotMachineActive) {
					if (!SlotInterface.Instance.IsOverPlusButton(mousePos)) {
						if (SlotInterface.Instance.mcShakeBar.getObjectUnderPoint(mouseScreenPos) == null) {
							bool onScreen = SlotInterface.Instance.IsInMenuArea(mousePos.x, mousePos.y);
							if (onScreen) {
								Vector2 topLeft = behaviour.InputTopLeft;
								float topY = topLeft.y;
								Vector2 bottomRight = behaviour.InputBottomRight;
								float bottomY = bottomRight.y;
								
								// norm lies in [-0.5, 0.5] for any x on screen. y uses Unity's
								// bottom-up pixels: with height 1920 and bottomY 600, valid y runs
								// from 600 - 82.56 = 517.44 up to 1830.
								float norm = mousePos.x / Screen.width - 0.5f;
								float btnTop = bottomY - Screen.height * 0.043f;
								if (Mathf.Abs(norm) <= 0.5f && mousePos.y >= btnTop && mousePos.y < Screen.height - 90f) {
									// PlayerDropCoin receives, in order, x, y clamped to at least
									// bottomY, topY and bottomY; SendMessage here requires a
									// receiver on this GameObject.
									ArrayList parms = new ArrayList();
									parms.Add(mousePos.x);
									parms.Add(Mathf.Max(mousePos.y, bottomY));  // don't allow on the panel
									parms.Add(topY);
									parms.Add(bottomY);
									
									gameObject.SendMessage("PlayerDropCoin", parms);
								}
							}
						}
					}
				}
			}
		}
		
		// The touch path repeats the mouse logic on the release of the first touch, in device
		// pixels as well.
		if(Input.touchCount > 0 && !isSelectingUI) {
			Touch input = UnityEngine.Input.GetTouch(0);
			if (input.phase == TouchPhase.Ended) {
				var touchPos = input.position;
				var touchMousePos = touchPos;
				touchMousePos.y = Screen.height - touchMousePos.y;
				if (!shortcutClick && SlotInterface.Instance.isShortcutAvailable()) {
					if (SlotInterface.Instance.IngameCoinTimer.getObjectUnderPoint(touchMousePos) != null || SlotInterface.Instance.IngameCoinArea.getObjectUnderPoint(touchMousePos) != null) {
						SlotInterface.Instance.GoToShopPage("coins", true, false);
						return;
					} else if (SlotInterface.Instance.DiamondIcon.getObjectUnderPoint(touchMousePos) != null) {
						SlotInterface.Instance.GoToShopPage("diamonds", true, false);
						return;
					}
				}
				float w = (float)Screen.width;
				float h = (float)Screen.height;
				if (!disableInputs && SlotInterface.Instance.State == SlotInterface.IngamePage)
				{
					// An in-game tutorial tap goes to the tutorial instead of dropping a coin.
					if (isTutorialActive) {
						gameplay.SendMessage("CheckForTapArea", touchPos);
						gameplay.SendMessage("OnTutorialTap", false);
					}
					else {
						
						if (SlotMachineComponent.slotMachineHandleEnable) {
						}
						else if (!SlotMachineComponent.slotMachineActive) {
							
						    
							if(!SlotInterface.Instance.IsOverPlusButton(touchPos)) {
								if (SlotInterface.Instance.mcShakeBar.getObjectUnderPoint(touchMousePos) == null) {
									bool onScreen = SlotInterface.Instance.IsInMenuArea(touchPos.x, touchPos.y);
									if (onScreen) {
										Vector3 topLeft = behaviour.InputTopLeft;
										float topY = topLeft.y;
										Vector3 bottomRight = behaviour.InputBottomRight;
										float bottomY = bottomRight.y;
										
										if (Mathf.Abs(touchPos.x/w - 0.5f) <= 0.5f && touchPos.y >= bottomY - h*0.043f && touchPos.y < h - 90) {
											ArrayList parms = new ArrayList();
											parms.Add(touchPos.x);
											parms.Add(Mathf.Max(touchPos.y, bottomY));  // don't allow on the panel
											parms.Add(topY);
											parms.Add(bottomY);
											
											gameObject.SendMessage("PlayerDropCoin", parms);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// phonetilt
        if (GameplayBehaviour.tiltBarLevel >= 1.0f  && !disableShake)
        {
		    acceleration = UnityEngine.Input.acceleration;
		    // Low pass filter
		    lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		    deltaAcceleration = acceleration - lowPassValue;
	        // A shake is accepted only when the tilt bar is full, the machine is idle and the
	        // interface is on IngamePage. While the phone keeps moving, this can fire on several
	        // frames in a row.
	        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold &&
	            !SlotMachineComponent.slotMachineActive &&
	            SlotInterface.Instance.State == SlotInterface.IngamePage )
	        {
	            SlotLogger.Instance.LogShakePhone();
	            gameplay.SendMessage("OnTutorialTap", true);
	            gameObject.SendMessage("ShakeMachine");
	            gameplay.GetComponent<TutorialBehaviour>().ResetTutorial();
	        }	
        }

	    float delta = TimeManager.Instance.MasterSource.DeltaTime;
	    float interp = DALTETECMath.Min(1.0f, tiltSmooth * delta); 
		float invInterp = 1.0f - interp;
		
		// tilt is a blend of its old value and the negated y acceleration, weighted by interp.
		tilt = tilt * invInterp - UnityEngine.Input.acceleration.y * interp;
		
		if (Input.touchCount > 0)
		{
			Touch touch = UnityEngine.Input.GetTouch(0);
			TouchPhase phase = touch.phase;
			// After a completed swipe, movement is ignored until the first touch begins, ends or
			// is canceled; then the accumulators restart from its position.
			if (waitClear)
			{
				touchStarted = false;
				beginInputSent = false;
				if (phase == TouchPhase.Began || phase == TouchPhase.Canceled || phase == TouchPhase.Ended)
				{
					deltaX = deltaY = 0.0f;
					waitClear = false;
					prevPos = Input.GetTouch(0).position;
				}
			}
			else if (phase == TouchPhase.Moved || phase == TouchPhase.Ended || phase == TouchPhase.Stationary)
			{
				float currTime = TimeManager.Instance.MasterSource.TotalTime;

				// touchStartTime is taken on the first counted frame of a gesture.
				if (touchStarted == false)
				{
					touchStartTime = currTime;
					touchStarted = true;
				}
				
				if (touchStarted)
				{
					Vector2 currpos = Input.GetTouch(0).position;
					Vector2 touchDelta = currpos - prevPos;
					prevPos = currpos;
					
					deltaX += touchDelta.x;
					deltaY += touchDelta.y;
				}
			}
			else
			{
				deltaX = deltaY = 0.0f;
				touchStarted = false;
				beginInputSent = false;
				prevPos = Input.GetTouch(0).position;
			}
		}
		else
		{
	        // With no touches, all tracking resets, including waitClear.
	        deltaX = deltaY = 0.0f;
			touchStarted = false;
			beginInputSent = false;
			waitClear = false;
		}
		
		// contiously update the magnitude		
		float mag = DALTETECMath.Sqrt(deltaX*deltaX + deltaY*deltaY);
	    Direction direction = Direction.None;
		
		if (mag > beginInputZone)
		{
			float absX = DALTETECMath.Abs(deltaX);
			float absY = DALTETECMath.Abs(deltaY);
			
			// Unity touch y grows upward, so deltaY > 0 is an upward move. isiPad is false unless
			// set elsewhere; when true, upward moves compare the Atan angle in radians with a
			// fixed threshold instead of the larger axis.
			if (isiPad && deltaY > 0.0f)
			{
				if (absX > float.Epsilon)
				{
					float angle = Mathf.Atan(absY/absX);
					
					if (angle > 0.9075712040066719f)
					{
						direction = deltaY < 0 ? Direction.Down : Direction.Up;
					}
					else
					{
						direction = deltaX < 0 ? Direction.Left : Direction.Right;
					}
				}
				else
				{
					direction = deltaY < 0 ? Direction.Down : Direction.Up;
				}
			}
			else if (absX >= absY)
			{
				direction = deltaX < 0 ? Direction.Left : Direction.Right;
			}
			else
			{
				direction = deltaY < 0 ? Direction.Down : Direction.Up;
			}
		}
		
		// check for action occuring
		if (deltaMag < endInputZone && mag >= endInputZone)
		{
			switch(direction)
			{
			case Direction.None:
				Asserts.Assert(false);
				break;
			case Direction.Up:
				// If the gesture crossed both zones without a begin message, the begin is sent
				// before the end.
				if (!beginInputSent)
				{
					gameObject.SendMessage("OnBeginInputUp", SendMessageOptions.DontRequireReceiver);
				}
				gameObject.SendMessage("OnEndInputUp", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Down:
				if (!beginInputSent)
				{
					gameObject.SendMessage("OnBeginInputDown", SendMessageOptions.DontRequireReceiver);
				}
				gameObject.SendMessage("OnEndInputDown", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Right:
				if (!beginInputSent)
				{
					gameObject.SendMessage("OnBeginInputRight", SendMessageOptions.DontRequireReceiver);
				}
				gameObject.SendMessage("OnEndInputRight", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Left:
				if (!beginInputSent)
				{
					gameObject.SendMessage("OnBeginInputLeft", SendMessageOptions.DontRequireReceiver);
				}
				gameObject.SendMessage("OnEndInputLeft", SendMessageOptions.DontRequireReceiver);
				break;
			}

			// Zeroing mag also zeroes deltaMag below, and waitClear blocks accumulation until the
			// next touch change.
			direction = Direction.None;
			mag = 0;
			deltaX = deltaY = 0.0f;
			waitClear = true;
		}
		else if (direction != dir)
		{
			// beginInputSent marks that this gesture already sent a begin message, so the end-zone
			// branch sends only the end.
			if (dir == Direction.None)
			{
				beginInputSent = true;
			}
			
			switch(direction)
			{
			case Direction.None:
				gameObject.SendMessage("OnUndoInput", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Up:
				gameObject.SendMessage("OnBeginInputUp", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Down:
				gameObject.SendMessage("OnBeginInputDown", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Right:
				gameObject.SendMessage("OnBeginInputRight", SendMessageOptions.DontRequireReceiver);
				break;
			case Direction.Left:
				gameObject.SendMessage("OnBeginInputLeft", SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
		
		// record the values to set up for next key press sequence
		deltaMag = mag;
		dir = direction;
	}
}
