/*
 * Each call flips this panel's own active state, so the call works as a show/hide switch.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AttackPanelController : MonoBehaviour
    {
        public void SwitchPanel()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
