/*
 * Copies a ConfigEntity's stored value into a UI control on the same object at start: a Slider for
 * a Float entity or a Toggle for a Bool entity. An error is logged if the needed control is
 * missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalvavex
{
    public class GetConfigValueController : MonoBehaviour
    {
        public ConfigEntity configEntity;
        Slider slider;
        Toggle toggle;


        void Awake()
        {
            slider = GetComponent<Slider>();
            toggle = GetComponent<Toggle>();
 
        }

        // Start is called before the first frame update
        void Start()
        {
            if (configEntity.configEntityType == ConfigEntityType.Float)
            {
                if (slider != null)
                {
                    slider.value = configEntity.EntityFloat;
                }
                else
                {
                    Debug.LogError("Slider component not found!");
                }
            }

            // The two checks are independent; an entity of any other type leaves both controls
            // untouched.
            if (configEntity.configEntityType == ConfigEntityType.Bool)
            {
                if (toggle != null)
                {
                    toggle.isOn = configEntity.EntityBool;
                }
                else
                {
                    Debug.LogError("Toggle component not found!");
                }
            }
        }
    }
}
