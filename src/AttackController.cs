/*
 * A base attack with two timers: a wait between activation and effect, and a cooldown after it.
 * Activate starts only when both timers are full. It then zeroes the wait, waits waitTime seconds,
 * zeroes the cooldown and calls the overridable Action. Every frame, Update refills both timers by
 * frame time and shows each one as a fraction on its slider.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AttackController : MonoBehaviour
    {
        public Slider cooldownSlider;
        public Slider waitSlider;
        public float coolDownTime;
        public float waitTime;
        private float currentCoolDownTime;
        private float currentWaitTime;

        /// <summary>
        /// The setter clamps to the range from 0 to coolDownTime. Overshoot therefore lands exactly
        /// on the maximum, which the exact equality checks below depend on.
        /// </summary>
        public float CurrentCoolDownTime
        {
            set
            {
                currentCoolDownTime = value;

                if (currentCoolDownTime > coolDownTime)
                    currentCoolDownTime = coolDownTime;

                if (currentCoolDownTime < 0)
                    currentCoolDownTime = 0;
            }
        }

        /// <summary>
        /// Clamps to the range from 0 to waitTime, in the same way as the cooldown setter.
        /// </summary>
        public float CurrentWaitTime
        {
            set
            {
                currentWaitTime = value;

                if (currentWaitTime > waitTime)
                    currentWaitTime = waitTime;

                if (currentWaitTime < 0)
                    currentWaitTime = 0;
            }
        }

        /// <summary>
        /// Both timers start full, so an attack is ready at once.
        /// </summary>
        private void Start()
        {
            currentCoolDownTime = coolDownTime;
            currentWaitTime = waitTime;
        }

        public void Activate()
        {
            // A call while either timer is still refilling is ignored.
            if ((currentWaitTime == waitTime) && (currentCoolDownTime == coolDownTime))
                StartCoroutine(ActivateInTime());
        }

        public IEnumerator ActivateInTime()
        {
            // The wait timer refills during the WaitForSeconds. The cooldown is zeroed only
            // afterwards, so the two timers run one after the other.
            currentWaitTime = 0f;
            yield return new WaitForSeconds(waitTime);
            currentCoolDownTime = 0f;
            Action();
        }

        private void Update()
        {
            UpdateSliders();
            UpdateTime();
        }

        private void UpdateSliders()
        {
            // A full timer shows 1, and an empty one shows 0.
            cooldownSlider.value = (currentCoolDownTime / coolDownTime);           
            waitSlider.value = (currentWaitTime / waitTime);
        }

        private void UpdateTime()
        {
            // A refill step that overshoots is clamped by the setter. With coolDownTime 2, a value
            // of 1.99 plus 0.05 becomes 2.04, which is stored as exactly 2.
            if (currentCoolDownTime < coolDownTime)
                CurrentCoolDownTime = currentCoolDownTime + Time.deltaTime;

            if (currentWaitTime < waitTime)
                CurrentWaitTime = currentWaitTime + Time.deltaTime;
        }

        /// <summary>
        /// An empty hook that subclasses override. It runs once the wait has elapsed.
        /// </summary>
        public virtual void Action()
        {
           
        }

        /// <summary>
        /// This uses the same condition as the guard in Activate.
        /// </summary>
        public bool CanAttack()
        {
            if ((currentWaitTime == waitTime) && (currentCoolDownTime == coolDownTime))
                return true;
            else
                return false;
        }
    }
}
