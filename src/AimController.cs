/*
 * Keeps this object on a circle of radius 2 around its parent, on the side facing the mouse. The
 * mouse point is only resampled while the game runs unpaused, so while paused the object keeps
 * facing the last sampled point.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AimController : MonoBehaviour
    {
        private Vector3 worldToPoint;
        private Vector3 allowedPos;

        private void Update()
        {
            if ((GameplayController.GameOn == true) && (GameplayController.PauseOn == false))
                worldToPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane));

            // Z is dropped so the offset stays in the plane. Normalizing and scaling by 2 fixes
            // the distance: a mouse at (5, 0) from the parent gives (2, 0). A mouse exactly on the
            // parent normalizes to zero, so the object sits on the parent.
            allowedPos = new Vector3(worldToPoint.x, worldToPoint.y, 0) - transform.parent.position;
            transform.position = transform.parent.position + allowedPos.normalized * 2;
        }
    }
}
