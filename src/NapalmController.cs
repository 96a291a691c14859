/*
 * Extends AttackController so that Action also starts a coroutine spawning noOfBooms boom objects
 * along direction, one every timeDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class NapalmController : AttackController
    {
        public int noOfBooms;
        public float distance;
        public Vector3 direction;
        public float timeDelay;
        public GameObject boom;
        public override void Action()
        {
            base.Action();
            StartCoroutine(Sequence());
        }

        public IEnumerator Sequence()
        {
            for (int i = noOfBooms; i > 0; i--)
            {
                if (boom != null)
                {
                    // The offset is distance/2 minus i·distance/noOfBooms along direction. E.g. 4
                    // booms over distance 8 land at -4, -2, 0 and 2, stepping forward.
                    Instantiate<GameObject>(boom, transform.position + direction.normalized * (distance / 2) + -direction.normalized * ((i)*distance / noOfBooms), transform.rotation);
                }
                yield return new WaitForSeconds(timeDelay);
            }


        }
    }
}
