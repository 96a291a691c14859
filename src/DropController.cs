/*
 * An attack whose action spawns dropObject at this object's position and rotation. The aim cursor
 * moves the object to that position just before Activate is called.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class DropController : AttackController
    {
        public GameObject dropObject;
        public GameObject visualPrefab;

        public override void Action()
        {
            base.Action();
            ActivateDrop();
        }

        public void ActivateDrop()
        {
            Instantiate(dropObject, transform.position, transform.rotation);
        }
    }
}
