/*
 * Drop marks the parent DropItemController as on the ground and destroys this object.
 */
using UnityEngine;

namespace Dalvavex
{
    public class ParaController : MonoBehaviour
    {
        public void Drop()
        {
            GetComponentInParent<DropItemController>().onGround = true;
            Destroy(gameObject);
        }
    }
}
