/*
 * Gives an object with HPController a health bar. Awake instantiates the bar prefab as a child and
 * finds its slider. Update then shows the slider with the current health fraction only while
 * health is below full, and hides it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class HPBarController : MonoBehaviour
    {
        public GameObject hpBarPrefab;
        private Slider hpSlider;
        private HPController hPController;

        private void Awake()
        {
            hPController = GetComponent<HPController>();
            // Without an HPController no bar is created, and Update does nothing.
            if(hPController != null)
            {
                CreateSlider();
            }
        }

        private void CreateSlider()
        {            
            GameObject sliderObject = Instantiate(hpBarPrefab, transform);
            sliderObject.transform.SetParent(this.transform, false);
            hpSlider = sliderObject.GetComponentInChildren<Slider>();
        }

        private void Update()
        {
            if(hPController != null && hpSlider != null)
            {
                // With baseHP 100 and current 40, the slider shows 0.4. At 100, or above 100 after
                // healing, it is hidden.
                if ((hPController.CurrentHP / hPController.baseHP) < 1.0f)
                {
                    hpSlider.gameObject.SetActive(true);
                    hpSlider.value = (hPController.CurrentHP / hPController.baseHP);
                }
                else
                {
                    hpSlider.gameObject.SetActive(false);
                }
            }
        }
    }
}
