/*
 * A UI cursor that follows the mouse while active. Rise shows it only when the attached attack is
 * ready and otherwise plays a refusal sound. Clicked turns the mouse screen position into a world
 * position, moves the attack there, calls its Activate and hides the cursor. The conversion uses
 * static values that Awake computes from the screen size.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class AttackAimController : MonoBehaviour
    {
        public AttackController attachedAttack; 
        /// <summary>
        /// The screen point used as the conversion origin, given as fractions of screen width and
        /// height.
        /// </summary>
        public static Vector3 prop =  new Vector3(0.5921875f, 0.6851852f, 0);
        public static float scale = 50.0f;
        /// <summary>
        /// These are static, so every instance shares the values set by the last Awake.
        /// </summary>
        public static Vector3 resolutionScale;
        public static Vector3 real;

        private void Awake()
        {
            // Scale relative to a 1920x1080 reference, which gives (1, 1) at that resolution.
            resolutionScale = new Vector3(Screen.width / 1920.0f, Screen.height / 1080.0f, 0);
            real = new Vector3(Screen.width * prop.x, Screen.height * prop.y, 0);
        }

        /// <summary>
        /// Does nothing when no attack is attached.
        /// </summary>
        public void Rise()
        {
            if (attachedAttack != null)
            {
                if (attachedAttack.CanAttack())
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    AudioController.PlayNoBeepClip();
                }
            }
        }

        private void Update()
        {
            transform.position = Input.mousePosition;
        }

        public void Cancel()
        {
            gameObject.SetActive(false);
        }

        public void Clicked()
        {
            attachedAttack.transform.position = GiveCalcPosition();
            attachedAttack.Activate();
            gameObject.SetActive(false);
        }

        private Vector3 GiveCalcPosition()
        {
            Vector3 calcPosition;
            // On a 1920x1080 screen, real is (1137, 740). A mouse at (1637, 740) gives (500, 0) /
            // 1 / 50 = (10, 0). Both axes are divided by the horizontal factor.
            calcPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0) - real;
            return calcPosition / resolutionScale.x / scale;
        }
    }
}
