using UnityEngine;

namespace Dalvavex {
    /// <summary>
    /// Controls camera position and temporary camera offsets.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        Camera mainCamera;
        
        static CameraController instance;

        void Awake()
        {
            instance = this;
            mainCamera = GetComponentInChildren<Camera>();
        }

        /// <summary>
        /// Sets a new camera position, optionally keeping the current z.
        /// </summary>
        public void SetCameraPosition(Vector3 givenPosition, bool alsoZ)
        {
            if (alsoZ)
            {
                transform.position = givenPosition;
            }
            else
            {
                transform.position = new Vector3(givenPosition.x, givenPosition.y, transform.position.z);
            }
        }

        /// <summary>
        /// Position of the last created camera controller.
        /// </summary>
        public static Vector3 CameraPosition
        {
            get { return instance.transform.position; }
        }

        /// <summary>
        /// Called generally by the effect controller
        /// </summary>
        public static void SetTempCameraOffset(Vector3 transOffset, float angleOffset)
        {
            instance.mainCamera.gameObject.transform.localPosition = transOffset;
            instance.mainCamera.gameObject.transform.rotation = Quaternion.Euler(0, 0, angleOffset);

        }

    }
}
