/*
 * Holds the game's settings as ConfigEntity objects assigned in the inspector, and copies them
 * into a static array in Awake so that the static getters and setters can reach them from
 * anywhere. In Start the saved values are read as JSON from config.dat in the persistent data
 * path. If that file is missing or cannot be parsed, every entity is reset to its default and the
 * defaults are written back. The setters change only the in-memory entities, so SaveConfig must be
 * called to keep a change across launches.
 */
using UnityEngine;
using System;
using System.IO;

namespace Dalvavex
{
    public class ConfigController : MonoBehaviour
    {
     

        //we cannot serialize scriptable objects
        public bool testModeSet;
        public ConfigEntity[] configEntities;

        /// <summary>
        /// Every static method reads this array, so it must be assigned by a ConfigController's
        /// Awake before any of them is called.
        /// </summary>
        static ConfigEntity[] configStaticEntities;

        /// <summary>
        /// EffectController checks this each frame to decide whether its debug shake key is active.
        /// </summary>
        public static bool TestMode{get;set;}


        void Awake()
        {
            TestMode = testModeSet;
            configStaticEntities = configEntities;
        }

        void Start()
        {
            LoadConfig();
        }

        /// <summary>
        /// After the first execution in any build version we need to establish default values
        /// </summary>
        static void LoadConfig()
        {
            Config config = null;
            if (File.Exists(Application.persistentDataPath + "/config.dat"))
            {
                config = ReadConfig();
            }

            // Each entity is reset to its default and then overwritten by the first saved entry
            // with the same name. An entity with no saved entry keeps its default, and saved
            // entries that match no entity are ignored.
            if (config != null && config.config_List != null)
            {
                foreach (ConfigEntity configEntity in configStaticEntities)
                {
                    configEntity.SetDefault();
                    foreach (ConfigEntitySave configEntitySave in config.config_List)
                    {
                        if (configEntitySave.entity_Name == configEntity.entityName)
                        {
                            configEntity.entityName = configEntitySave.entity_Name;
                            configEntity.EntityBool = configEntitySave.entity_bool;
                            configEntity.EntityFloat = configEntitySave.entity_float;
                            break;
                        }
                    }

                }

            }
            else
            {
                //set default
                foreach (ConfigEntity configEntity in configStaticEntities)
                {
                    configEntity.SetDefault();
                }
                // Writing the defaults means the next launch finds a file and takes the other
                // branch.
                SaveConfig();
            }
        }

        /// <summary>
        /// Reads the saved config, null if the file cannot be read as config.
        /// </summary>
        static Config ReadConfig()
        {
            // JsonUtility throws ArgumentException on malformed JSON. It is turned into null here
            // so LoadConfig falls back to the defaults; other exceptions, such as read errors, are
            // not caught here.
            try
            {
                return JsonUtility.FromJson<Config>(File.ReadAllText(Application.persistentDataPath + "/config.dat"));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public static void SaveConfig()
        {
            //collect, serialize, save
            Config config = new Config();

            // One record is written per entity in array order, and the whole file is replaced each
            // time.
            System.Collections.Generic.List<ConfigEntitySave> config_List = new System.Collections.Generic.List<ConfigEntitySave>();

            foreach (ConfigEntity configEntity in configStaticEntities)
            {
                ConfigEntitySave configEntitySave = new ConfigEntitySave();
                configEntitySave.entity_Name = configEntity.entityName;
                configEntitySave.entity_bool = configEntity.EntityBool;
                configEntitySave.entity_float = configEntity.EntityFloat;
                config_List.Add(configEntitySave);
            }

            config.config_List = config_List;

            File.WriteAllText(Application.persistentDataPath + "/config.dat", JsonUtility.ToJson(config));
        }

        public static bool GetConfigEntityBoolValue(string givenName)
        {
            bool found = false;
            bool value = false;
            // Both name and Bool type must match. The loop has no break, so if two entities match,
            // the last one wins. With no match, an error is logged and false is returned.
            foreach (ConfigEntity configEntity in configStaticEntities)
            {
                if (configEntity.entityName == givenName && configEntity.configEntityType == ConfigEntityType.Bool)
                {
                    value = configEntity.EntityBool;
                    found = true;
                }
            }

            if (found)
            {
                return (value);
            }
            else
            {
                Debug.LogError("ConfigEntity in givenName not found!");
                return (value);
            }
        }

        public static float GetConfigEntityFloatValue(string givenName)
        {
            bool found = false;
            // This is the value returned, after an error log, when no Float entity matches; a
            // caller gets it like any stored number.
            float value = 666;
            foreach (ConfigEntity configEntity in configStaticEntities)
            {
                if (configEntity.entityName == givenName && configEntity.configEntityType == ConfigEntityType.Float)
                {
                    value = configEntity.EntityFloat;
                    found = true;
                }
            }

            if (found)
            {
                return (value);
            }
            else
            {
                Debug.LogError("ConfigEntity in givenName not found!");
                return (value);
            }
        }

        /// <summary>
        /// Only the first entity with this name and Float type is changed; nothing is written to
        /// disk.
        /// </summary>
        public static void SetConfigEntityFloatValue(string givenName, float givenValue)
        {
            foreach (ConfigEntity configEntity in configStaticEntities)
            {
                if (configEntity.entityName == givenName && configEntity.configEntityType == ConfigEntityType.Float)
                {
                    configEntity.EntityFloat = givenValue;
                    break;
                }
            }
        }


        public static void SetConfigEntityBoolValue(string givenName, bool givenValue)
        {
            foreach (ConfigEntity configEntity in configStaticEntities)
            {
                if (configEntity.entityName == givenName && configEntity.configEntityType == ConfigEntityType.Bool)
                {
                    configEntity.EntityBool = givenValue;
                    break;
                }
            }
        }


    }
}
