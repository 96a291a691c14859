/*
 * Slides a UI RectTransform in and out from one screen edge by animating its anchoredPosition each
 * frame. SetRect must be called before Update runs, because Update reads the stored rect. SetRect
 * optionally stretches the rect to the screen and parks it one full rect size beyond the chosen
 * edge. ShowHide sets the target state. Update then moves the rect toward anchored position 0 when
 * shown, or back to its parked offset when hidden, at animSpeed units per second. The move is
 * clamped so it stops exactly at either end.
 */
using UnityEngine;

namespace Dalvavex
{
    public class LemSlider : MonoBehaviour
    {
        public enum LemSliderAlign
        {
            Up, Down, Right, Left
        }

        /// <summary>
        /// Edge the rect is parked behind when hidden; both SetInitialPosition and Update switch on
        /// it.
        /// </summary>
        public LemSliderAlign sliderAlign;
        /// <summary>
        /// When true, the rect is stretched to Screen.height or Screen.width along its slide axis
        /// before parking, so a full-screen panel slides completely out of view.
        /// </summary>
        public bool isFullScreen = false;
        /// <summary>
        /// Slide speed in anchored-position units per second; e.g. 1000 moves a 500-high panel
        /// fully in or out in half a second.
        /// </summary>
        public float animSpeed = 1000f;

        /// <summary>
        /// True means slide to anchored position 0, and false means slide back to the parked
        /// offset.
        /// </summary>
        private bool setOn;
        private RectTransform objectRect;

        /// <summary>
        /// Parks the rect immediately, so the panel starts off-screen and only moves in after
        /// ShowHide(true).
        /// </summary>
        public void SetRect(RectTransform givenRect)
        {
            objectRect = givenRect;
            SetInitialPosition();
        }

        public void ShowHide(bool value)
        {
            setOn = value;
        }

        public bool GiveState()
        {
            return setOn;
        }

        /// <summary>
        /// Places the rect one size beyond its edge; e.g. Up with height 200 gives (0, 200), which
        /// is the hidden end of DoUp's clamp range.
        /// </summary>
        void SetInitialPosition()
        {
            switch (sliderAlign)
            {
                case LemSliderAlign.Up:
                    FullHeight();
                    objectRect.anchoredPosition = new Vector2(0, objectRect.sizeDelta.y);
                    break;

                case LemSliderAlign.Down:
                    FullHeight();
                    objectRect.anchoredPosition = new Vector2(0, -objectRect.sizeDelta.y);
                    break;

                case LemSliderAlign.Right:
                    FullWidth();
                    objectRect.anchoredPosition = new Vector2(objectRect.sizeDelta.x, 0);
                    break;

                case LemSliderAlign.Left:
                    FullWidth();
                    objectRect.anchoredPosition = new Vector2(-objectRect.sizeDelta.x, 0);
                    break;

                default:
                    Debug.LogError("LemSlider align not found!");
                    break;
            }
        }

        /// <summary>
        /// Only the height changes, since vertical slides travel by sizeDelta.y.
        /// </summary>
        void FullHeight()
        {
            if (isFullScreen)
            {
                objectRect.sizeDelta = new Vector2(objectRect.sizeDelta.x, Screen.height);
            }
        }

        void FullWidth()
        {
            if (isFullScreen)
            {
                objectRect.sizeDelta = new Vector2(Screen.width, objectRect.sizeDelta.y);
            }
        }

        /// <summary>
        /// The Do methods stop once the rect reaches either end, so idle frames leave the position
        /// unchanged.
        /// </summary>
        void Update()
        {
            switch (sliderAlign)
            {
                case LemSliderAlign.Up:
                    DoUp();
                    break;

                case LemSliderAlign.Down:
                    DoDown();
                    break;

                case LemSliderAlign.Right:
                    DoRight();
                    break;

                case LemSliderAlign.Left:
                    DoLeft();
                    break;

                default:
                    Debug.LogError("LemSlider align not found!");
                    break;
            }
        }

        
        /// <summary>
        /// Shown is y = 0 and hidden is y = sizeDelta.y. E.g. with y 200, animSpeed 1000 and
        /// deltaTime 0.016, y becomes 184 while showing and reaches 0 after about 13 frames. The
        /// other coordinate is forced to 0 on each move.
        /// </summary>
        void DoUp()
        {
            if (setOn && objectRect.anchoredPosition.y > 0)
            {
                objectRect.anchoredPosition = new Vector2(0,
                    Mathf.Clamp(objectRect.anchoredPosition.y - animSpeed * Time.deltaTime, 0,
                    objectRect.sizeDelta.y));
            }
            else if (!setOn && objectRect.anchoredPosition.y >= 0 && objectRect.anchoredPosition.y < objectRect.sizeDelta.y)
            {
                // Hiding runs while y lies in [0, sizeDelta.y), and the clamp stops it exactly at
                // sizeDelta.y, which ends the motion.
                objectRect.anchoredPosition = new Vector2(0,
                    Mathf.Clamp(objectRect.anchoredPosition.y + animSpeed * Time.deltaTime, 0,
                    objectRect.sizeDelta.y));
            }
        }

        
        /// <summary>
        /// Mirror of DoUp with the hidden position at -sizeDelta.y, so showing adds to y and hiding
        /// subtracts from it.
        /// </summary>
        void DoDown()
        {
            if (setOn && objectRect.anchoredPosition.y < 0)
            {
                objectRect.anchoredPosition = new Vector2(0,
                    Mathf.Clamp(objectRect.anchoredPosition.y + animSpeed * Time.deltaTime, -objectRect.sizeDelta.y,
                    0));
            }
            else if (!setOn && objectRect.anchoredPosition.y <= 0 && objectRect.anchoredPosition.y > -objectRect.sizeDelta.y)
            {
                objectRect.anchoredPosition = new Vector2(0,
                    Mathf.Clamp(objectRect.anchoredPosition.y - animSpeed * Time.deltaTime, -objectRect.sizeDelta.y,
                    0));
            }
        }

        
        /// <summary>
        /// Horizontal counterpart of DoUp: hidden at x = sizeDelta.x, shown at x = 0, with y forced
        /// to 0.
        /// </summary>
        void DoRight()
        {
            if (setOn && objectRect.anchoredPosition.x > 0)
            {
                objectRect.anchoredPosition = new Vector2(
                    Mathf.Clamp(objectRect.anchoredPosition.x - animSpeed * Time.deltaTime, 0,
                    objectRect.sizeDelta.x), 0);
            }
            else if (!setOn && objectRect.anchoredPosition.x >= 0 && objectRect.anchoredPosition.x < objectRect.sizeDelta.x)
            {
                objectRect.anchoredPosition = new Vector2(
                    Mathf.Clamp(objectRect.anchoredPosition.x + animSpeed * Time.deltaTime, 0,
                    objectRect.sizeDelta.x), 0);
            }
        }

        
        /// <summary>
        /// Mirror of DoRight, with the hidden position at x = -sizeDelta.x.
        /// </summary>
        void DoLeft()
        {
            if (setOn && objectRect.anchoredPosition.x < 0)
            {
                objectRect.anchoredPosition = new Vector2(
                    Mathf.Clamp(objectRect.anchoredPosition.x + animSpeed * Time.deltaTime, -objectRect.sizeDelta.x,
                    0), 0);
            }
            else if (!setOn && objectRect.anchoredPosition.x <= 0 && objectRect.anchoredPosition.x > -objectRect.sizeDelta.x)
            {
                objectRect.anchoredPosition = new Vector2(
                    Mathf.Clamp(objectRect.anchoredPosition.x - animSpeed * Time.deltaTime, -objectRect.sizeDelta.x,
                    0), 0);
            }
        }
    }
}
