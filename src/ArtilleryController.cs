/*
 * An attack whose action starts a coroutine that spawns noOfBooms explosion objects at random
 * points within radius of this object, with timeDelay seconds between spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class ArtilleryController : AttackController
    {
        public int noOfBooms;
        public float radius;
        public float timeDelay;
        public GameObject boom;

        public override void Action()
        {
            base.Action();
            StartCoroutine(Sequence());
        }

        public IEnumerator Sequence()
        {
            // With noOfBooms 3 and timeDelay 0.5, spawns happen at 0, 0.5 and 1.0 seconds,
            // followed by one last wait. A count of zero or less spawns nothing.
            for (int i = noOfBooms; i > 0; i--)
            {
                if (boom != null)
                {
                    Instantiate(boom, transform.position + (Vector3)Random.insideUnitCircle * radius, transform.rotation);
                }
                // The wait also runs when boom is null, so the sequence takes the same time.
                yield return new WaitForSeconds(timeDelay);
            }
        }
    }
}
