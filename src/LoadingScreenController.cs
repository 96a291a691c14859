/*
 * Runs a loading overlay. Awake stores the most recently awakened instance in a static field,
 * finds a child Slider and hides the overlay; the static methods then show or hide it and set the
 * progress.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
	public class LoadingScreenController : MonoBehaviour
	{
		private Slider loadingSlider;

    private static LoadingScreenController instance;
    void Awake()
		{
        instance = this;
        loadingSlider = GetComponentInChildren<Slider>();
        Activation(false);

    }

    public static void Activation(bool value)
    {
        instance.gameObject.SetActive(value);
    }

    public static void SetSliderValue(float givenValue)
    {
        // Adds 0.1 to the value, so 0.5 shows as 0.6. The Slider clamps the result to its range.
        instance.loadingSlider.value = givenValue + 0.1f;
    }
}
}
