/*
 * Each call to GridButtonHold flips the referenced grid object between active and inactive.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class GridController : MonoBehaviour
    {
        public GameObject gridObject;

        public void GridButtonHold()
        {
            gridObject.SetActive(!gridObject.activeSelf);
        }
    }
}
