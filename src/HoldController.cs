/*
 * Sets GameplayController.HoldOn to true while this component is enabled and to false when it is
 * disabled.
 */
using UnityEngine;

namespace Dalvavex
{
    public class HoldController : MonoBehaviour
    {
        void OnEnable()
        {
            GameplayController.HoldOn = true;
        }

        void OnDisable()
        {
            GameplayController.HoldOn = false;
        }
    }
}
