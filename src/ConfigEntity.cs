/*
 * Stores one named config value as both a bool and a float, each with an inspector default. Every
 * property write calls ConfigController.SaveConfig.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu]
    public class ConfigEntity : ScriptableObject
    {
        public string entityName;
        public ConfigEntityType configEntityType;
        public bool entityBoolDefault;
        bool entityBool;

        public float entityFloatDefault;
        float entityFloat;

        public bool EntityBool
        {
            get
            {
                return entityBool;
            }
            set
            {
                entityBool = value;
                ConfigController.SaveConfig();
            }
        }

        public float EntityFloat
        {
            get
            {
                return entityFloat;
            }
            set
            {
                entityFloat = value;
                ConfigController.SaveConfig();
            }
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so each default is saved, which
        /// means two SaveConfig calls per reset.
        /// </summary>
        public void SetDefault()
        {
            EntityBool = entityBoolDefault;
            EntityFloat = entityFloatDefault;
        }
    }
}
