using UnityEngine;

namespace Dalvavex
{
    #region CustomGUI


    

    /// <summary>
    /// Universal controller for this project GUI objects.
    /// Couples ui elements state and sliding ability.
    /// </summary>
    /// <remarks>
    /// In case slider controller is present, uses this controller ShowHide
    /// method, otherwise applies obj.SetActive(b) in ShowMenu
    /// </remarks>
    public class GenericGUIController : MonoBehaviour
    {

        RectTransform guiRect;
        LemSlider lemSlider;

        public void Awake()
        {
            guiRect = GetComponent<RectTransform>();
            try
            {
                lemSlider = GetComponent<LemSlider>();
                lemSlider.SetRect(guiRect);
            }
            catch { }
            //inactivate if no slide component is present
            if (lemSlider == null)
            {
                gameObject.SetActive(false);
            }

        }

        #region statusQuery
        /// <summary>
        /// Call same method to turn the GUI on or off.
        /// </summary>
        public void ShowMenu(bool onOff)
        {
            if (lemSlider != null)
            {
                lemSlider.ShowHide(onOff);
            }
            else
            {
                gameObject.SetActive(onOff);
            }
        }

        /// <summary>
        /// Gives current ui element state.
        /// </summary>
        public bool GiveState()
        {
            if (lemSlider != null)
            {
                return lemSlider.GiveState();
            }

            return gameObject.activeSelf;
        }
        #endregion
        #region hotKeyControll
        /// <summary>
        /// Opens on closed UiElements and the other way round.
        /// </summary>
        public virtual void SwitchGUI()
        {
            if (GiveState())
            {
                OffMenu(true);
            }
            else
            {
                OnMenu(true);
            }
        }

        /// <summary>
        /// Called from observer GUIController to open this UiElement.
        /// </summary>
        public virtual void OnMenu(bool sound)
        {
            ShowMenu(true);
        }

        /// <summary>
        /// Called from observer GUIController to close this UiElement.
        /// </summary>
        public virtual void OffMenu(bool sound)
        {
            ShowMenu(false);
        }
        #endregion
    }
    #endregion
}
