/*
 * Holds a game object reference assigned in the Inspector for other code to read. It has no
 * behavior of its own.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class GetExactObject : MonoBehaviour
    {
        public GameObject exactObject;
    }
}
