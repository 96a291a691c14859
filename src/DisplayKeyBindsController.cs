/*
 * Fills the "Content%" child with key-binding buttons by handing DalvavexInput's buttons, the
 * button prefab and buttonMargin to GUIController.Distribute.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex {
    public class DisplayKeyBindsController : MonoBehaviour
    {
        GameObject container;

        public GameObject keyControllButton;
        public float buttonMargin;
    
        void Awake(){
            container = transform.Find("Content%").gameObject;
        }
        // Use this for initialization
        void Start()
        {
            GUIController.Distribute<KeyController>(DalvavexInput.GiveButtons(), keyControllButton, container, -1, 0, buttonMargin, buttonMargin, buttonMargin, 0);
        }

    }
}
