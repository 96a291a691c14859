/*
 * Represents one rebindable input action: a name with a primary and a secondary KeyCode, each
 * falling back to an inspector default. DalvavexInput calls Update every frame. Normally Update
 * fires buttonUp or buttonHold when either code is released or held. After WaitForPrimaryKey or
 * WaitForSecondaryKey, Update instead captures the next pressed key as the new code. It then
 * refreshes the KeyControllerButton that asked for the capture and calls DalvavexInput.ButtonSet,
 * which saves every binding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalvavex
{
    [System.Serializable]
    public class KeyController
    {
        public string keyMap;
        public KeyCode primaryDefault;
        public KeyCode secondaryDefault;

        private KeyCode primaryCode;
        private KeyCode secondaryCode;

        private bool isWaitingPrimary = false;
        private bool isWaitingSecondary = false;

        public UnityEvent buttonUp;
        public UnityEvent buttonHold;

        private KeyControllerButton waitingButton;



  /// <summary>
  /// The private codes start as KeyCode.None, so only unassigned codes take the defaults.
  /// DalvavexInput then overlays any codes loaded from keys.dat.
  /// </summary>
  public void Awake()
        {
            if (primaryCode == KeyCode.None)
            {
                primaryCode = primaryDefault;
            }
            if (secondaryCode == KeyCode.None)
            {
                secondaryCode = secondaryDefault;
            }
        }

        /// <summary>
        /// While a capture is pending, this action fires no events.
        /// </summary>
        public void Update()
        {
            if (isWaitingPrimary || isWaitingSecondary)
            {
                AssignButton();
            }
            else
            {
                // buttonUp fires on the frame a code is released. buttonHold fires on every frame
                // either code is down, so a single press gives several hold events and then one up
                // event.
                if (GetKeyUp())
                {
                    buttonUp.Invoke();
                }
                if (GetKeyHold())
                {
                    buttonHold.Invoke();
                }
            }
        }

        private bool GetKeyUp()
        {
            bool keyUp = Input.GetKeyUp(primaryCode);
            bool altKeyUp = Input.GetKeyUp(secondaryCode);
            if (keyUp || altKeyUp)
            {
                return true;
            }
            return false;
        }

        private bool GetKeyHold()
        {
            bool key = Input.GetKey(primaryCode);
            bool altKey = Input.GetKey(secondaryCode);
            if (key || altKey)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If several keys go down in the same frame, the one enumerated last, which is the highest
        /// KeyCode value, is kept. If both waits are pending, one press fills both slots in the
        /// same call.
        /// </summary>
        private void AssignButton()
        {
            if (isWaitingPrimary)
            {
                if (Input.anyKeyDown)
                {
                    foreach (KeyCode c in System.Enum.GetValues(typeof(KeyCode)))
                    {
                        if (Input.GetKeyDown(c))
                        {
                            primaryCode = c;
                        }
                    }
                    // The button must be redrawn after the code changes, because ReloadMe reads
                    // the code to restore the label and stops the pulse.
                    waitingButton.ReloadMe();
                    isWaitingPrimary = false;
                    DalvavexInput.ButtonSet();
                }
            }
            if (isWaitingSecondary)
            {
                if (Input.anyKeyDown)
                {
                    foreach (KeyCode c in System.Enum.GetValues(typeof(KeyCode)))
                    {
                        if (Input.GetKeyDown(c))
                        {
                            secondaryCode = c;
                        }
                    }
                    waitingButton.ReloadMe();
                    isWaitingSecondary = false;
                    DalvavexInput.ButtonSet();
                }
            }
        }

        /// <summary>
        /// A null button only logs an error and starts no capture. A second request made before a
        /// key is pressed replaces waitingButton.
        /// </summary>
        public void WaitForPrimaryKey(KeyControllerButton givenKeyButton)
        {
            if (givenKeyButton == null)
            {
                Debug.LogError("givenKeyButton== null");
                return;
            }
            waitingButton = givenKeyButton;
            isWaitingPrimary = true;
        }

        public void WaitForSecondaryKey(KeyControllerButton givenKeyButton)
        {
            if (givenKeyButton == null)
            {
                Debug.LogError("givenKeyButton== null");
                return;
            }
            waitingButton = givenKeyButton;
            isWaitingSecondary = true;
        }

        public string KeyMap
        {
            get
            {
                return this.keyMap;
            }
        }
        /// <summary>
        /// DalvavexInput.OverrideKeyControllers sets this value directly. Setting it saves nothing.
        /// </summary>
        public KeyCode PrimaryCode
        {
            get
            {
                return this.primaryCode;
            }
            set
            {
                this.primaryCode = value;
            }
        }
        public KeyCode SecondaryCode
        {
            get
            {
                return this.secondaryCode;
            }
            set
            {
                this.secondaryCode = value;
            }
        }

    }
}
