/*
 * Triggers shake through EffectController. Single shakes once by amountOfTrauma each time the
 * object is enabled, while OverTime shakes every frame by the curve value at the time elapsed
 * since it began updating.
 */
using UnityEngine;

namespace Dalvavex
{
    public class EffectCallController : MonoBehaviour
    {
        public enum EffectCallType {Single, OverTime }
        public EffectCallType effectCallType;


        public float amountOfTrauma;
        public AnimationCurve traumaOverTime;

        private float lifeTime;

        void OnEnable()
        {

            if (effectCallType == EffectCallType.Single)
            {
                EffectController.Shake(amountOfTrauma);
            }

        }

        // Update is called once per frame
        void Update()
        {
            if(effectCallType == EffectCallType.OverTime)
            {
                if (traumaOverTime != null)
                {
                    // Scaling by deltaTime makes the trauma added per second follow the curve
                    // regardless of frame rate.
                    EffectController.Shake(traumaOverTime.Evaluate(lifeTime) * Time.deltaTime);
                }

                lifeTime += Time.deltaTime;
            }
        }

       
    }
}
