/*
 * Scrolls a row of equal-width pages sideways with a drag, then eases them to rest on one page.
 * AddElement fills pagesContainer and sets the drag limits. StartSwipe records where the first
 * page sits, MoveSwipe drags it by a delta and lays the rest out one page width apart, and
 * EndSwipe picks the page to settle on and starts easing. Update eases every page toward that
 * target, and GoToNextPage and GoToPrevPage jump there by page number. Only the first child's x is
 * read as the scroll position, so a page must be added before these run.
 */
using UnityEngine;
using DALTETEC.Math;

public class SwiperSWF {

	/// <summary>
	/// Total width of all pages, refreshed on each AddElement.
	/// </summary>
	public float scrollMaxWidth;

	/// <summary>
	/// Easing flag returned by isActive; Update itself does not check it.
	/// </summary>
	protected bool Active;

	protected float singlePageWidth;
	protected string name;
	protected float easeStartTime = 0;
	protected float initPos;
	/// <summary>
	/// Resting x for the first page: zero or a negative multiple of the page width.
	/// </summary>
	protected Vector2 swipeTarget;
	/// <summary>
	/// Limits for the first page's x while dragging, allowing half a page of overscroll at each
	/// end.
	/// </summary>
	protected float minHelpXPosition, maxHelpXPosition;

	/// <summary>
	/// Optional clip whose frame numbers show the current page, counting from 1.
	/// </summary>
	protected pumpkin.display.MovieClip pageIndicator;
	public pumpkin.display.Sprite pagesContainer = new pumpkin.display.Sprite();

	public SwiperSWF(string _name, float _pageWidth, pumpkin.display.MovieClip _pageIndicator = null) {
		name = _name;
		singlePageWidth = _pageWidth;
		pageIndicator = _pageIndicator;

		pagesContainer.x = 0;
		pagesContainer.y = 0;
		pagesContainer.width = 0;
		pagesContainer.height = 0;

		easeStartTime = 0;

		Active = false;
	}

	public void AddElement(string elemName, pumpkin.display.MovieClip element) {
		pagesContainer.addChild(element);

		// Example: page width 100 and three pages give scrollMaxWidth 300, maxHelpXPosition 50 and
		// minHelpXPosition -250.
		scrollMaxWidth = pagesContainer.numChildren * singlePageWidth;

		maxHelpXPosition = singlePageWidth * .5f;
		float lastPagePlusHalf = .5f + pagesContainer.numChildren - 1;
		minHelpXPosition = -(singlePageWidth * lastPagePlusHalf);
	}
	
	public bool isActive() {
		return Active;
	}
	
	/// <summary>
	/// Also restarts the easing clock, so each new target gets the full easing time.
	/// </summary>
	public void Activate(bool value) {
		Active = value;
		easeStartTime = 0;
	}
	
	public void StartSwipe() {
		Activate(false);
		// Stops any easing and keeps the first page's x as the base for MoveSwipe.
		initPos = pagesContainer.getChildAt(0).x;
	}
	
	public void MoveSwipe(float deltaX) {
		// A positive deltaX moves pages left; the first page is clamped to the drag limits and the
		// others follow it.
		pagesContainer.getChildAt(0).x = initPos - deltaX;

		if(pagesContainer.getChildAt(0).x > maxHelpXPosition) {
			pagesContainer.getChildAt(0).x = maxHelpXPosition;
		} else if(pagesContainer.getChildAt(0).x < minHelpXPosition) {
			pagesContainer.getChildAt(0).x = minHelpXPosition;
		}

		for(int i = 1; i < pagesContainer.numChildren; i++) {
			pagesContainer.getChildAt(i).x = pagesContainer.getChildAt(i - 1).x + singlePageWidth;
		}
	}
	
	/// <summary>
	/// Finds the first page whose x plus the container's x lies right of 0 and picks a target from
	/// it. With width 100 the margins are 6 and 94. A forward drag of 30 leaves the second page at
	/// 70, under 94, so the target becomes -100. A drag of 3 leaves it at 97, so the target stays
	/// 0. If no test passes, swipeTarget keeps its last value.
	/// </summary>
	public void EndSwipe() {
		float minHelpX = singlePageWidth * .06f;
		float maxHelpX = singlePageWidth * .94f;
		for(int i = 0; i < pagesContainer.numChildren; i++) {
			pumpkin.display.MovieClip intermMC = pagesContainer.getChildAt(i) as pumpkin.display.MovieClip;
			float intermFinalPositionX = pagesContainer.x + intermMC.x;
			if(intermFinalPositionX > 0) {
				float deltaMove = initPos - pagesContainer.getChildAt(0).x;
				if(intermFinalPositionX < maxHelpX && deltaMove > 0) {
					if(i != 0) {
						if(initPos-intermFinalPositionX < -singlePageWidth) {
							swipeTarget = new Vector2(-singlePageWidth * (i), 0);
						} else {
							swipeTarget = new Vector2(-singlePageWidth * (i), 0);
						}
					} else {
						swipeTarget = new Vector2(-singlePageWidth * i, 0);
					}
				} else if(intermFinalPositionX > minHelpX) {
					if(i != 0) {
						swipeTarget = new Vector2(-singlePageWidth * (i - 1), 0);
					} else {
						swipeTarget = new Vector2(0, 0);
					}
				}
				break;
			}
		}

		for(int i = 0; i < pagesContainer.numChildren; i++) {
			pumpkin.display.MovieClip intermMC = pagesContainer.getChildAt(i) as pumpkin.display.MovieClip;
			// Uses current positions rather than the target, hiding pages more than two widths
			// away.
			if(Mathf.Abs(intermMC.x) > singlePageWidth * 2) {
				intermMC.visible = false;
			} else {
				intermMC.visible = true;
			}
		}

		if(pageIndicator != null) {
			// Frame is the target's page number from 1; with width 100, a target of -200 gives
			// frame 3.
			pageIndicator.gotoAndStop((int)Mathf.Abs(swipeTarget.x / singlePageWidth) + 1);
		}

		Activate(true);
	}

	/// <summary>
	/// pageIdx counts from 1, so with width 100, page 3 targets -200; GoToPrevPage does the same.
	/// </summary>
	public void GoToNextPage(int pageIdx) {
		StartSwipe();
		pagesContainer.getChildAt(0).x = initPos;

		swipeTarget = new Vector2(-singlePageWidth * (pageIdx - 1), 0);
		ShowPagesNearTarget();
		
		Activate(true);
		
		if(pageIndicator != null) {
			pageIndicator.gotoAndStop(pageIdx);
		}
	}

	public void GoToPrevPage(int pageIdx) {
		StartSwipe();
		pagesContainer.getChildAt(0).x = initPos;

		swipeTarget = new Vector2(-singlePageWidth * (pageIdx - 1), 0);
		ShowPagesNearTarget();

		Activate(true);

		if(pageIndicator != null) {
			pageIndicator.gotoAndStop(pageIdx);
		}
	}
	
	/// <summary>
	/// As after a swipe, pages more than two page widths from where they will rest are hidden.
	/// </summary>
	protected void ShowPagesNearTarget() {
		for(int i = 0; i < pagesContainer.numChildren; i++) {
			pagesContainer.getChildAt(i).visible = Mathf.Abs(swipeTarget.x + singlePageWidth * i) <= singlePageWidth * 2;
		}
	}

	/// <summary>
	/// Advances the easing clock with master delta time and eases from the first page's current x,
	/// reread each frame, toward the target over 2 seconds. At 2 seconds the pages snap to the
	/// target and easing switches off. Every page is then placed one width apart from that x.
	/// </summary>
	public void Update() {
		easeStartTime += TimeManager.Instance.MasterSource.DeltaTime;
		float easeDur = 2f;

		float intermX = DALTETECEasing.EaseOutQuad(Mathf.Clamp(easeStartTime, 0, easeDur), pagesContainer.getChildAt(0).x, (swipeTarget.x - pagesContainer.getChildAt(0).x), easeDur);
		
		if(easeStartTime >= easeDur) {
			Activate(false);
			intermX = swipeTarget.x;
		}
		
		for(int i = 0; i < pagesContainer.numChildren; i++) {
			pagesContainer.getChildAt(i).x = intermX + singlePageWidth * i;
		}
	}
}
