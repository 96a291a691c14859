/*
 * Draws one UI row for a KeyController: its name and both key codes. Clicking a code puts the
 * controller into capture mode, and that code's text shows ??? in red and pulses. The controller
 * calls ReloadMe after it captures a key, which redraws both codes in the original colour and
 * stops both pulses. Attach is the IAttachable hook, so GUIController.Distribute can build one row
 * per controller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class KeyControllerButton : MonoBehaviour, IAttachable<KeyController>
    {
        private KeyController keyController;

        private Color buttonTextColor;

        public Text labelText;
        public Text primaryButtonText;
        public Text secondaryButtonText;

        private LemPulse primaryButtonPulse;
        private LemPulse secondaryButtonPulse;

        /// <summary>
        /// The colour read here from the primary text is used later to restore both texts. Both
        /// text objects need a LemPulse component.
        /// </summary>
        void Awake()
        {
            buttonTextColor = primaryButtonText.color;
            primaryButtonPulse = primaryButtonText.gameObject.GetComponent<LemPulse>();
            secondaryButtonPulse = secondaryButtonText.gameObject.GetComponent<LemPulse>();
        }

        public void Attach(KeyController givenKeyController)
        {
            keyController = givenKeyController;
            labelText.text = keyController.KeyMap;
            ReloadMe();
        }

        public void PrimaryClicked()
        {

            keyController.WaitForPrimaryKey(this);
            primaryButtonText.text = "???";
            primaryButtonText.color = Color.red;
            primaryButtonPulse.StartPulse();

        }


        public void SecondaryClicked()
        {

            keyController.WaitForSecondaryKey(this);
            secondaryButtonText.text = "???";
            secondaryButtonText.color = Color.red;
            secondaryButtonPulse.StartPulse();
        }

        public void ReloadMe()
        {
            primaryButtonText.text = keyController.PrimaryCode.ToString();
            secondaryButtonText.text = keyController.SecondaryCode.ToString();
            primaryButtonText.color = buttonTextColor;
            secondaryButtonText.color = buttonTextColor;
            primaryButtonPulse.StopPulse();
            secondaryButtonPulse.StopPulse();
        }



    }
}
