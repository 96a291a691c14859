/*
 * Switches a pathfinding agent between chasing a target and holding position. Within range, it
 * sets the AIDestinationSetter target to this transform and faces the target. Otherwise it chases
 * the target again and restores the original local rotation.
 */
using UnityEngine;
using Pathfinding;

namespace Dalvavex
{
    public class RangeController : MonoBehaviour
    {
        AIDestinationSetter destinationSetter;

        Transform tempTarget;
        Quaternion baseRotation;


        public float range = 3f;

        void Awake()
        {
            baseRotation = transform.localRotation;
            destinationSetter = GetComponentInParent<AIDestinationSetter>();
        }

        void Update()
        {

            CheckRange();
        }

       

        public Transform TempTarget
        {
            set
            {
                tempTarget = value;
            }
        }

        void CheckRange()
        {
            if (tempTarget == null)
            {

                // With no target set, neither the destination nor the rotation is changed.
                return;
            }
            

            if ((tempTarget.position - transform.position).magnitude < range)
            {

                // Using its own transform as the destination keeps the agent in place while the
                // target is in range.
                destinationSetter.target = transform;
                transform.up = tempTarget.position - transform.position;
            }
            else
            {
                destinationSetter.target = tempTarget;
                transform.localRotation = baseRotation;
            }
        }
    }
}
