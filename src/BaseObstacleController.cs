/*
 * On Awake, adds its game object to the shared target list, which HPController prunes when objects
 * die.
 */
using UnityEngine;

namespace Dalvavex
{
    public class BaseObstacleController : MonoBehaviour
    {
        private void Awake()
        {
            ObstaclesController.TargetList.Add(gameObject);
        }
    }
}
