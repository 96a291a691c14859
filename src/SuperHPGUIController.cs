/*
 * Shows the mission's super HP fraction on a child slider named SuperHPSlider%. Update here is a
 * static method that MissionController calls with HP divided by start HP.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class SuperHPGUIController : MonoBehaviour
    {
        Slider hpSlider;

        public static SuperHPGUIController instance;

        void Awake()
        {
            hpSlider = transform.Find("SuperHPSlider%").gameObject.GetComponent<Slider>();
            instance = this;
        }

        public static void Update(float div)
        {
            if (instance.hpSlider != null)
            {
                // A value of 1 means full start HP; e.g. 30 left of 120 sets 0.25.
                instance.hpSlider.value = div;

            }
            else
            {
                Debug.LogError("hpSlider == null");
            }
        }

    }
}
