/*
 * Holds the game's named key bindings in static state shared with KeyController. At Awake it
 * adopts the inspector-defined controllers, lets them set their defaults, overlays the codes saved
 * in keys.dat and rebuilds name-to-KeyCode dictionaries for primary and secondary keys. Each frame
 * it raises anyButtonUp while any key is held, then ticks every controller. ButtonSet, which
 * KeyController calls after a rebind, rebuilds the dictionaries and rewrites keys.dat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalvavex
{
	public class DalvavexInput : MonoBehaviour
	{
    private static Dictionary<string, KeyCode> primaryKeys;
    private static Dictionary<string, KeyCode> secondaryKeys;
    private static KeyController[] keys;
    public KeyController[] definedKeys;

    public UnityEngine.Events.UnityEvent anyButtonUp;

    /// <summary>
    /// The order matters. Controllers take their defaults first, so a missing or unreadable
    /// keys.dat still yields usable dictionaries. Loaded codes are then copied onto the
    /// controllers. The final rebuild keeps only the entries whose names match a defined
    /// controller.
    /// </summary>
    void Awake()
    {
        keys = definedKeys;
        AwakeKeys();
        LoadKeys();
        OverrideKeyControllers();
        RefreshDictionaries();

    }

    void Update()
    {
        AnyKey();
        UpdateKeys();
    }

    public void AnyKey()
    {
        if(Input.anyKey)
        {
            anyButtonUp.Invoke();
        }
    }

    private void UpdateKeys()
    {
        foreach (KeyController k in keys)
        {
            k.Update();
        }
    }

    private void AwakeKeys()
    {
        foreach (KeyController k in keys)
        {
            k.Awake();
        }
    }

    public static KeyController[] GiveButtons()
    {
        return keys;
    }

    /// <summary>
    /// Builds new dictionaries from the controllers' current codes, so dictionaries handed out
    /// earlier are not updated. Two controllers with the same KeyMap make Add throw.
    /// </summary>
    private static void RefreshDictionaries()
    {
        primaryKeys = new Dictionary<string, KeyCode>();
        secondaryKeys = new Dictionary<string, KeyCode>();
        foreach (KeyController k in keys)
        {
            primaryKeys.Add(k.KeyMap, k.PrimaryCode);
            secondaryKeys.Add(k.KeyMap, k.SecondaryCode);
        }
    }

    public static void ButtonSet()
    {
        RefreshDictionaries();
        SaveKeys();
    }

    private static void SaveKeys()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/keys.dat");

        KeyBinds newKeyBinds = new KeyBinds();
        newKeyBinds.primary_Keys = primaryKeys;
        newKeyBinds.secondary_Keys = secondaryKeys;
        bf.Serialize(file, newKeyBinds);

        file.Close();
    }
    /// <summary>
    /// If the file is missing, or reading it raises a SerializationException (including a type
    /// rejected by SaveDataBinder), the controllers' own codes are used. Any other exception
    /// propagates.
    /// </summary>
    private static void LoadKeys()
    {
        if (File.Exists(Application.persistentDataPath + "/keys.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/keys.dat", FileMode.Open);

            try
            {
                KeyBinds kb = (KeyBinds)bf.Deserialize(file);
                primaryKeys = kb.primary_Keys;
                secondaryKeys = kb.secondary_Keys;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                RefreshDictionaries();
            }
            finally
            {
                file.Close();
            }
        }
        else
        {
            RefreshDictionaries();
        }
    }



    /// <summary>
    /// Reading rebuilds the dictionary from the controllers every time. Assigning pushes the
    /// entries onto matching controllers without saving them.
    /// </summary>
    public static Dictionary<string, KeyCode> PrimaryKeys
    {
        get
        {
            RefreshDictionaries();
            return primaryKeys;
        }
        set
        {
            primaryKeys = value;
            OverrideKeyControllers();
        }
    }
    public static Dictionary<string, KeyCode> SecondaryKeys
    {
        get
        {
            RefreshDictionaries();
            return secondaryKeys;
        }
        set
        {
            secondaryKeys = value;
            OverrideKeyControllers();
        }
    }

    /// <summary>
    /// Each controller takes the code of the entry whose key equals its KeyMap. For example, an
    /// entry "Jump"→Space changes only the "Jump" controller, and a controller with no entry keeps
    /// its current code.
    /// </summary>
    public static void OverrideKeyControllers()
    {
        foreach (KeyController k in keys)
        {
            foreach (KeyValuePair<string, KeyCode> c in primaryKeys)
            {
                if (c.Key == k.KeyMap)
                {
                    k.PrimaryCode = c.Value;
                }
            }
            foreach (KeyValuePair<string, KeyCode> c in secondaryKeys)
            {
                if (c.Key == k.KeyMap)
                {
                    k.SecondaryCode = c.Value;
                }
            }
        }
    }


}

[System.Serializable]
class KeyBinds
{
    public Dictionary<string, KeyCode> primary_Keys;
    public Dictionary<string, KeyCode> secondary_Keys;
}
}
