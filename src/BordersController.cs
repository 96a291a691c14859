/*
 * Gives static access to two bounds configured on one scene instance. Reading them before that
 * instance's Awake has run throws a null reference error.
 */
using UnityEngine;

namespace Dalvavex
{
    public class BordersController : MonoBehaviour
    {
        public Vector3 maxPlayerPosition;
        public Vector3 maxProjectilePosition;
        private static BordersController instance;

        private void Awake()
        {
            instance = this;
        }

        public static Vector3 MaxPlayerPosition
        {
            get
            {
                return instance.maxPlayerPosition;
            }
        }

        public static Vector3 MaxProjectilePosition
        {
            get
            {
                return instance.maxProjectilePosition;
            }
        }
    }
}
