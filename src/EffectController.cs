/*
 * Gives the camera a trauma-based shake. The static Shake adds trauma, clamped to 0..1. Each
 * frame, Update turns the trauma into a Perlin-noise angle and offset for CameraController, then
 * lets the trauma decay.
 */
using UnityEngine;

namespace Dalvavex {
    //controller animation effects
    public class EffectController : MonoBehaviour
    {
        public enum ShakeExponent
        {
            One = 1,
            Two = 2,
            Three = 3
        }

        static float trauma = 0;

        public bool transShake = true;
        public bool rotShake = true;

        public float maxShakeAngle = 5;
        public float maxShakeOffset = 0.1f;

        public float shakeAngleScale = 10;
        public float shakeOffsetScale = 10;

        public float shakeTraumaDecay = 0.02f;
        /// <summary>
        /// Trauma is raised to this power, so weak trauma shakes much less than strong trauma. For
        /// example, trauma 0.5 gives 0.25 with Two.
        /// </summary>
        public ShakeExponent shakeExponent = ShakeExponent.Two;

        float shakeAngle;
        Vector3 shakeOffset;

        static EffectController instance;
        void Awake()
        {
            instance = this;
        }
        void Update()
        {
            if (ConfigController.TestMode)
            {
                TestMode();
            }

            if (rotShake)
            {
                // 2 * (noise - 0.5) spreads Perlin noise around zero. With maxShakeAngle 5, trauma
                // 0.5 and exponent Two, the angle stays within about ±1.25 degrees.
                shakeAngle = maxShakeAngle * Mathf.Pow(trauma, (float)shakeExponent) * 2 * (-0.5f + Mathf.PerlinNoise((Time.time) * shakeAngleScale, 0));
            }
            else
            {
                shakeAngle = 0;
            }

            if (transShake)
            {
                // The fixed z of -10 becomes the camera's local z. Because of it the offset is
                // never zero while transShake is on, so the camera is updated every frame.
                shakeOffset = new Vector3(maxShakeOffset * Mathf.Pow(trauma, (float)shakeExponent) * 2 * (-0.5f + Mathf.PerlinNoise((Time.time) * shakeOffsetScale, 0)),
                    maxShakeOffset * Mathf.Pow(trauma, (float)shakeExponent) * 2 * (-0.5f + Mathf.PerlinNoise(0, (Time.time) * shakeOffsetScale)), -10);
            }
            else
            {
                shakeOffset = Vector3.zero;
            }

            if (rotShake | transShake)
            {
                if (shakeAngle != 0 | !shakeOffset.Equals(Vector3.zero))
                {
                    CameraController.SetTempCameraOffset(shakeOffset, shakeAngle);
                }
            }

            if (trauma > 0)
            {
                // This is scaled by deltaTime, so with the default 0.02 it takes about 50 seconds
                // for trauma to fall from 1 to 0.
                trauma -= shakeTraumaDecay * Time.deltaTime;
                trauma = Mathf.Clamp01(trauma);
            }
        }

        public static void Shake(float traumaToAdd)
        {
            Debug.Log("ShakeCalled");
            trauma = Mathf.Clamp01(trauma + traumaToAdd);
        }

        void TestMode()
        {
            // While S and 1 are both held, 0.1 trauma is added every frame.
            if (Input.GetKey(KeyCode.S) && Input.GetKey(KeyCode.Alpha1))
            {
                Shake(0.1f);
            }
        }




    }
}
