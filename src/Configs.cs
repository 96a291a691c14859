/*
 * Serializable shapes of the saved config file: a list of named entries, each holding a bool and a
 * float.
 */
using System.Collections.Generic;

using System;

namespace Dalvavex
{
    [Serializable]
    class Config
    {
        public List<ConfigEntitySave> config_List;
    }

    [Serializable]
    class ConfigEntitySave
    {
        public string entity_Name;
        public bool entity_bool;
        public float entity_float;
    }

}
