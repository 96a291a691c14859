/*
 * Fades a full-screen RawImage to black, runs the given delegate while the screen is dark, waits,
 * then fades back. Gameplay is kept in HoldOn for the whole sequence. The static FadeBlack runs
 * this on the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Dalvavex { 
    public class FadeBlackController : MonoBehaviour
    {
        float fadeInTime = 0.5f;
        float fadeOutTime = 0.5f;
        float fadeStopTime = 0.5f;

        RawImage dark;
        static FadeBlackController instance;

        public void Awake()
        {
            instance = this;
            dark = gameObject.GetComponent<RawImage>();
        }

        public static void FadeBlack(DelegateType delegateFunction){
            instance.StartCoroutine(instance.FadeBlackCoroutine(delegateFunction));

        }

        public IEnumerator FadeBlackCoroutine(DelegateType delegateFunction)
        {
            GameplayController.HoldOn = true;

            // Alpha rises by 0.01 per step, waiting fadeInTime/100 between steps. That is about
            // 100 steps of 0.005 s, or 0.5 s, and longer when a frame takes more than one step.
            while (dark.color.a < 1)
            {
                dark.color = new Color(dark.color.r, dark.color.g, dark.color.b, dark.color.a + 0.01f);
                yield return new WaitForSeconds(fadeInTime / 100);
            }

            // The delegate runs while the screen is fully black, so its changes happen hidden from
            // view.
            delegateFunction.Invoke();
            yield return new WaitForSeconds(fadeStopTime);

            while(dark.color.a > 0)
            {
                dark.color = new Color(dark.color.r, dark.color.g, dark.color.b, dark.color.a - 0.01f);
                yield return new WaitForSeconds(fadeOutTime / 100);
            }
            GameplayController.HoldOn = false;

        }

    }
}
