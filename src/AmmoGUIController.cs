/*
 * Lets other code set the ammo slider through a static call that targets the last instance to run
 * Awake, so that Awake has to run before any call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AmmoGUIController : MonoBehaviour
    {
        private Slider ammoSlider;
        public static AmmoGUIController instance;

        private void Awake()
        {
            ammoSlider = transform.Find("AmmoSlider%").gameObject.GetComponent<Slider>();
            instance = this;
        }

        /// <summary>
        /// The fraction is written to the slider unchanged. A missing slider is logged instead of
        /// written.
        /// </summary>
        public static void Update(float div)
        {
            if(instance.ammoSlider != null)
            {
                instance.ammoSlider.value = div;
            }
            else
            {
                Debug.LogError("ammoSlider == null");
            }
        }
    }
}
