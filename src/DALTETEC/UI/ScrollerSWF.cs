/*
 * Scrolls a Sprite of MovieClips inside a clipping rectangle, with momentum and a spring that
 * pulls overscroll back. AddElement grows totalArea, the union of the visible elements'
 * rectangles. AddElement, the ScrollArea setter and Update each derive two offset ranges from it:
 * offsetRect, where content may rest, and offsetRectExtra, a wider band it may be dragged into.
 * Update is meant to run once per frame: it moves offset by a damped velocity, clamps it to the
 * wider band, pushes it back with a spring while it lies outside the resting range, and writes
 * offset.y to tabContainer. The Name and ScrollArea setters register the inherited elements and
 * buttons with a scissor rectangle keyed by name and shifted by the position of the matrix last
 * stored by SetTransform.
 */
using System.Collections.Generic;
using UnityEngine;

using DALTETEC.Math;

using pumpkin.display;


namespace DALTETEC.UI
{
    public class ScrollerSWF : UICollection
    {
        public bool isDragging;
        public bool justReleaseDrag;
        /// <summary>
        /// Set by AddElement to the container's child count times tabHeight minus tabHeightOffset.
        /// </summary>
        public float scrollMaxHeight;

        protected string name;
        protected Rect scrollArea;
        protected Rect totalArea;
        /// <summary>
        /// Resting range for offset: xMin/yMin is the most negative offset, which lines the
        /// content's far edge up with the scroll area's far edge. xMax/yMax lines the near edges
        /// up.
        /// </summary>
        protected Rect offsetRect;
        /// <summary>
        /// offsetRect widened on each side by the smaller of the content size and the scroll area
        /// size. This is how far a drag may overscroll before the spring returns the offset.
        /// </summary>
        protected Rect offsetRectExtra;
        protected int inputLayer;
        protected float tabHeight;
        protected float tabHeightOffset;

        protected Vector2 offset = Vector2.zero;
        protected Vector2 offsetVel = Vector2.zero;

        protected bool scrollX = true;
        protected bool scrollY = true;
        protected bool visible = true;

        protected float damping = 0.8f;

        protected bool active = true;

        /// <summary>
        /// Spring force from the previous Update; a nonzero value marks a frame that follows a
        /// spring-back.
        /// </summary>
        protected Vector2 prevSpringForce = Vector2.zero;

        /// <summary>
        /// Only its position is read, to shift the scissor rectangle into the transformed space.
        /// </summary>
        protected DALTETECMatrix4x4 matrix = DALTETECMatrix4x4.identity;

        public pumpkin.display.Sprite tabContainer = new pumpkin.display.Sprite();
        /// <summary>
        /// Keyed by element name, so AddElement throws on a repeated name, like any Dictionary.Add.
        /// </summary>
        protected Dictionary<string, MovieClip> listOfElements = new Dictionary<string, MovieClip>();

        public ScrollerSWF(MovieClip _tabContainer, string _name, Rect _scrollArea, float _tabHeight, float _tabHeightOffset)
        {
            name = _name;
            scrollArea = _scrollArea;
            tabHeight = _tabHeight;
            tabHeightOffset = _tabHeightOffset;
            // A Rect at float.MaxValue with width and height of negative infinity has xMax and
            // yMax of negative infinity. The first Min/Max in AddElement therefore takes that
            // element's edges as they are.
            totalArea = new Rect(float.MaxValue, float.MaxValue, float.NegativeInfinity, float.NegativeInfinity);
            tabContainer.x = 0;
            tabContainer.y = 0;
            tabContainer.width = 0;
            tabContainer.height = 0;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Renaming to the same name would remove and re-add the same scissor entry for
                // nothing.
                if (value == name)
                {
                    return;
                }

                Vector3 pos = matrix.position;
                Rect realScrollArea = new Rect(scrollArea.xMin + pos.x, scrollArea.yMin + pos.y, scrollArea.width, scrollArea.height);
                //unregister the old scroll area
                foreach(UIElement elem in elements.Values)
                {
                    // Entries must be removed while name still holds the old key, so this loop has
                    // to run before the assignment below.
                    elem.RemoveScissorRect();
                }
                foreach (Button btn in buttons.Values)
                {
                    List<UIElement> btnElements = btn.Elements;
                    foreach (UIElement elem in btnElements)
                    {
                        elem.RemoveScissorRect();
                    }
                }

                name = value;

                foreach (UIElement elem in elements.Values)
                {
                    // Re-registers every element and button element under the new key with the
                    // current scroll area, shifted by the transform position.
                    elem.SetScissorRect(name, realScrollArea);
                }
                foreach (Button btn in buttons.Values)
                {
                    List<UIElement> btnElements = btn.Elements;
                    foreach (UIElement elem in btnElements)
                    {
                        elem.SetScissorRect(name, realScrollArea);
                    }
                }
            }
        }

        public bool Active
        {
            get { return active; }
            set
            {
                if (active != value)
                {
                    active = value;
                }
            }
        }

        public Rect ScrollArea
        {
            get { return scrollArea; }
            set
            {
                // Scissor rectangles live in transformed space, so the local area is moved by the
                // matrix position, while scrollArea itself stays local.
                Vector3 pos = matrix.position;

                Rect realScrollArea = new Rect(value.xMin + pos.x, value.yMin + pos.y, value.width, value.height);
                foreach (UIElement elem in elements.Values)
                {
                    elem.SetScissorRect(name, realScrollArea);
                }
                foreach (Button btn in buttons.Values)
                {
                    foreach (UIElement elem in btn.Elements)
                    {
                        elem.SetScissorRect(name, realScrollArea);
                    }
                }

                scrollArea = value;

                // Example with scrollY on, a scroll area spanning y 0 to 300 and content spanning
                // 0 to 1000: yMin = 300 - 1000 = -700 and yMax = 0 - 0 = 0. Offsets from -700 to 0
                // scroll through the whole content.
                offsetRect.xMin = scrollX ? scrollArea.xMax - totalArea.xMax : 0;
                offsetRect.yMin = scrollY ? scrollArea.yMax - totalArea.yMax : 0;
                offsetRect.xMax = scrollX ? scrollArea.xMin - totalArea.xMin : 0;
                offsetRect.yMax = scrollY ? scrollArea.yMin - totalArea.yMin : 0;

                // When content is smaller than the area, say 200 high in a 300 area, yMin becomes
                // 100 and yMax 0. Collapsing the range to its max pins the content at 0.
                if (offsetRect.xMax < offsetRect.xMin)
                {
                    //because x and y are inverted when the size of scroll area is too high
                    offsetRect.xMin = offsetRect.xMax;
                }
                if (offsetRect.yMax < offsetRect.yMin)
                {
                    //because x and y are inverted when the size of scroll area is too high
                    offsetRect.yMin = offsetRect.yMax;
                }

                // In the 1000-high content and 300-high area example, the margin is 300, so the
                // overscroll band is -1000 to 300. With 200-high content the margin is 200 and the
                // band is -200 to 200.
                float maxOffsetX = DALTETECMath.Min(totalArea.width, scrollArea.width);
                float maxOffsetY = DALTETECMath.Min(totalArea.height, scrollArea.height);
                offsetRectExtra.xMin = scrollX ? offsetRect.xMin - maxOffsetX : 0;
                offsetRectExtra.yMin = scrollY ? offsetRect.yMin - maxOffsetY : 0;
                offsetRectExtra.xMax = scrollX ? offsetRect.xMax + maxOffsetX : 0;
                offsetRectExtra.yMax = scrollY ? offsetRect.yMax + maxOffsetY : 0;
                // Unlike AddElement and Update, this clamp does not round the offset to whole
                // units.
                offset.x = Mathf.Clamp(offset.x, offsetRectExtra.xMin, offsetRectExtra.xMax);
                offset.y = Mathf.Clamp(offset.y, offsetRectExtra.yMin, offsetRectExtra.yMax);
            }
        }

        public float DepthOffset
        {
            // The depth offset is stored in the overlays layer under name, so after a rename it
            // reads and writes a different entry.
            get { return UIManager.Instance.GetOverlaysLayer().GetScissorRectDepthOffset(name); }
            set { UIManager.Instance.GetOverlaysLayer().SetScissorRectDepthOffset(name, value); }
        }

        public Rect TotalArea
        {
            get { return totalArea; }
        }

        public Vector2 Offset
        {
            get { return offset; }
            set
            {
                // Only clamped to the overscroll band. The spring in a later Update pulls it back
                // into offsetRect.
                offset.x = Mathf.Clamp(value.x, offsetRectExtra.xMin, offsetRectExtra.xMax);
                offset.y = Mathf.Clamp(value.y, offsetRectExtra.yMin, offsetRectExtra.yMax);
            }
        }

        public Rect OffsetRect
        {
            get { return offsetRect; }
        }

        public Rect OffsetRectExtra
        {
            get { return offsetRectExtra; }
        }

        public Vector2 OffsetVelocity
        {
            get { return offsetVel; }
            set
            {
                // Each axis is limited to ±1000 units per second, the velocity unit Update
                // multiplies by dt.
                offsetVel.x = Mathf.Clamp(value.x, -1000, 1000);
                offsetVel.y = Mathf.Clamp(value.y, -1000, 1000);
            }
        }

        public bool ScrollX
        {
            get { return scrollX; }
            // When false, the next recomputation sets both limits on this axis to 0, so offset is
            // pinned at 0 there.
            set { scrollX = value; }
        }

        public bool ScrollY
        {
            get { return scrollY; }
            set { scrollY = value; }
        }

        public float Damping
        {
            get { return damping; }
            // 0 keeps the velocity without decay; 1 zeroes it on the first Update with a positive
            // dt.
            set { damping = Mathf.Clamp01(value); }
        }

        public bool IsVisible
        {
            get { return visible; }
        }

        public int InputLayer
        {
            get { return inputLayer; }
            set { inputLayer = value; }
        }

        public void AddElement(string elemName, MovieClip element)
        {
            listOfElements.Add(elemName, element);
            tabContainer.addChild(element);
            // Counts every child of the container, including hidden ones. Example: 5 children,
            // tabHeight 80 and tabHeightOffset 10 give 390.
            scrollMaxHeight = tabContainer.numChildren * tabHeight - tabHeightOffset;

            // Hidden elements are stored and parented, but they do not widen the scrollable area.
            if (element.visible)
            {
                Rect posRect = new Rect(element.x, element.y, element.width, element.height);
                totalArea.xMin = DALTETECMath.Min(totalArea.xMin, posRect.xMin);
                totalArea.yMin = DALTETECMath.Min(totalArea.yMin, posRect.yMin);
                totalArea.xMax = DALTETECMath.Max(totalArea.xMax, posRect.xMax);
                totalArea.yMax = DALTETECMath.Max(totalArea.yMax, posRect.yMax);

                offsetRect.xMin = scrollX ? scrollArea.xMax - totalArea.xMax : 0;
                offsetRect.yMin = scrollY ? scrollArea.yMax - totalArea.yMax : 0;
                offsetRect.xMax = scrollX ? scrollArea.xMin - totalArea.xMin : 0;
                offsetRect.yMax = scrollY ? scrollArea.yMin - totalArea.yMin : 0;

                if (offsetRect.xMax < offsetRect.xMin)
                {
                    //because x and y are inverted when the size of scroll area is too high
                    offsetRect.xMin = offsetRect.xMax;
                }
                if (offsetRect.yMax < offsetRect.yMin)
                {
                    //because x and y are inverted when the size of scroll area is too high
                    offsetRect.yMin = offsetRect.yMax;
                }

                float maxOffsetX = DALTETECMath.Min(totalArea.width, scrollArea.width);
                float maxOffsetY = DALTETECMath.Min(totalArea.height, scrollArea.height);
                offsetRectExtra.xMin = scrollX ? offsetRect.xMin - maxOffsetX : 0;
                offsetRectExtra.yMin = scrollY ? offsetRect.yMin - maxOffsetY : 0;
                offsetRectExtra.xMax = scrollX ? offsetRect.xMax + maxOffsetX : 0;
                offsetRectExtra.yMax = scrollY ? offsetRect.yMax + maxOffsetY : 0;
                // The offset is kept on whole units after the limits change, the same as in
                // Update.
                offset.x = Mathf.RoundToInt(Mathf.Clamp(offset.x, offsetRectExtra.xMin, offsetRectExtra.xMax));
                offset.y = Mathf.RoundToInt(Mathf.Clamp(offset.y, offsetRectExtra.yMin, offsetRectExtra.yMax));
            }
        }

        public MovieClip GetElementByName(string elemName)
        {
            // Indexes the dictionary, so an unknown name throws KeyNotFoundException rather than
            // returning null.
            return listOfElements[elemName];
        }

        public int GetElementsNumber()
        {
            return listOfElements.Count;
        }

        public override void SetVisibility(bool visibility)
        {
            base.SetVisibility(visibility);
            // Cached so that IsVisible can answer without asking the base collection.
            visible = visibility;
        }

        public override void SetTransform(DALTETECMatrix4x4 transform)
        {
            // The stored matrix takes effect only on the next Name or ScrollArea assignment, which
            // rebuilds the scissor rectangles from it.
            matrix = transform;
            foreach (MovieClip element in listOfElements.Values)
            {
                Rect posRect = new Rect(element.x, element.y, element.width, element.height);
                posRect.x += offset.x;
                posRect.y += offset.y;
                bool clipped = (element.visible == false) || ((DALTETECMath.GetClipStatus(scrollArea, posRect) == DALTETECMath.ClipStatus.kInside));
                if (clipped)
                {
                    continue;
                }
            }
        }

        public void Update(float dt, bool isMovingUnderMouse = false)
        {
            // Until a visible element is added, totalArea is still the empty-union sentinel and
            // would give infinite limits, so there is nothing to move yet.
            if (totalArea.xMax < totalArea.xMin)
            {
                return;
            }

            // Limits are recomputed every frame, so changes to ScrollX, ScrollY or the areas take
            // effect without a separate call.
            offsetRect.xMin = scrollX ? scrollArea.xMax - totalArea.xMax : 0;
            offsetRect.yMin = scrollY ? scrollArea.yMax - totalArea.yMax : 0;
            offsetRect.xMax = scrollX ? scrollArea.xMin - totalArea.xMin : 0;
            offsetRect.yMax = scrollY ? scrollArea.yMin - totalArea.yMin : 0;

            if (offsetRect.xMax < offsetRect.xMin)
            {
                //because x and y are inverted when the size of scroll area is too high
                offsetRect.xMin = offsetRect.xMax;
            }
            if (offsetRect.yMax < offsetRect.yMin)
            {
                //because x and y are inverted when the size of scroll area is too high
                offsetRect.yMin = offsetRect.yMax;
            }

            float maxOffsetX = DALTETECMath.Min(totalArea.width, scrollArea.width);
            float maxOffsetY = DALTETECMath.Min(totalArea.height, scrollArea.height);
            offsetRectExtra.xMin = scrollX ? offsetRect.xMin - maxOffsetX : 0;
            offsetRectExtra.yMin = scrollY ? offsetRect.yMin - maxOffsetY : 0;
            offsetRectExtra.xMax = scrollX ? offsetRect.xMax + maxOffsetX : 0;
            offsetRectExtra.yMax = scrollY ? offsetRect.yMax + maxOffsetY : 0;

            offset += offsetVel * dt;
            // Scales the velocity by (1 - damping) raised to dt, so the decay per second stays the
            // same at any frame rate. With the default 0.8, one second of frames leaves 20% of the
            // velocity.
            offsetVel *= DALTETECMath.Pow(1.0f - damping, dt);

            // Compares the squared length, so any speed below 1 unit per second stops, which ends
            // the drift instead of letting it decay forever.
            if (offsetVel.sqrMagnitude < 1.0f)
            {
                offsetVel = Vector2.zero;
            }

            // The overscroll band is a hard stop: no velocity can carry the offset beyond it.
            offset.x = Mathf.RoundToInt(Mathf.Clamp(offset.x, offsetRectExtra.xMin, offsetRectExtra.xMax));
            offset.y = Mathf.RoundToInt(Mathf.Clamp(offset.y, offsetRectExtra.yMin, offsetRectExtra.yMax));

            // A zero-length frame or an active drag skips the spring, so the content follows the
            // pointer into the overscroll band without being pulled back.
            if (dt < DALTETECMath.Epsilon || isMovingUnderMouse)
            {
                tabContainer.y = offset.y;
                return;
            }

            // Past the resting range, each unit of overshoot adds 50 units per second of velocity
            // per second back toward the range.
            float springPower = 50.0f;
            const float dampedFront = 0.0f;
            const float dampedBack = 15.0f;

            Vector2 springForce = Vector2.zero;
            // Example: offset.x 20 below xMin gives a push of 1000. When the velocity already
            // points back toward the range, subtracting 15 times it brakes the return so it does
            // not bounce far past the edge; moving further out gets no extra damping.
            if (offset.x < offsetRect.xMin)
            {
                springForce.x += (offsetRect.xMin - offset.x) * springPower;
                if (offsetVel.x >= 0)
                {
                    springForce.x -= dampedBack * offsetVel.x;
                }
                else
                {
                    springForce.x -= dampedFront * offsetVel.x;
                }
            }
            else if (offset.x > offsetRect.xMax)
            {
                // Mirror of the case above for the high limit, where the push is negative and the
                // inward velocity is negative.
                springForce.x -= (offset.x - offsetRect.xMax) * springPower;
                if (offsetVel.x <= 0)
                {
                    springForce.x -= dampedBack * offsetVel.x;
                }
                else
                {
                    springForce.x -= dampedFront * offsetVel.x;
                }
            }
            else if (DALTETECMath.Abs(prevSpringForce.x) > 0)
            {
                springForce.x = 0;
                offset.x = Mathf.Clamp(offset.x, offsetRect.xMin, offsetRect.xMax);
            }

            if (offset.y < offsetRect.yMin)
            {
                // The vertical axis uses the same spring and braking rules as the horizontal one.
                springForce.y += (offsetRect.yMin - offset.y) * springPower;
                if (offsetVel.y >= 0)
                {
                    springForce.y -= dampedBack * offsetVel.y;
                }
                else
                {
                    springForce.y -= dampedFront * offsetVel.y;
                }
            }
            else if (offset.y > offsetRect.yMax)
            {
                springForce.y -= (offset.y - offsetRect.yMax) * springPower;
                if (offsetVel.y <= 0)
                {
                    springForce.y -= dampedBack * offsetVel.y;
                }
                else
                {
                    springForce.y -= dampedFront * offsetVel.y;
                }
            }
            else if (DALTETECMath.Abs(prevSpringForce.y) > 0)
            {
                springForce.y = 0;
                offset.y = Mathf.Clamp(offset.y, offsetRect.yMin, offsetRect.yMax);
            }

            // The force changes velocity only; the offset moves by it on the next Update, after
            // damping.
            offsetVel += springForce * dt;
            prevSpringForce = springForce;

            // Only the vertical offset moves the container; the horizontal offset is tracked but
            // is not applied here.
            tabContainer.y = offset.y;
        }
    }
}
