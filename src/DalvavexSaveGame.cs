/*
 * Writes game records as binary files into a Scores folder under Unity's persistent data path and
 * lists them for loading. Save snapshots the game name and id from GameController, the score from
 * MissionController and the local time into a GameStatus. CanLoad and GiveLoadPaths first create
 * the folder if it is absent. SaveDataBinder is given to BinaryFormatter wherever keys.dat or save
 * files are read.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalvavex
{
	public static class DalvavexSaveGame
	{
    private static string directory = Application.persistentDataPath + "/Scores";


    public static bool CanLoad()
    {

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        // Any file present counts, whatever its name or content.
        if (Directory.GetFiles(directory).Length > 0)
        {
            return true;
        }
        return false;
    }

    public static void Save()
    {

        BinaryFormatter bf = new BinaryFormatter();
        // For name "Alpha" and id 3 the file is "<directory>/ save_Alpha_3.dat", with a space
        // before save_. Saving again with the same name and id overwrites that file.
        FileStream file = File.Create(directory + "/" + " save_" + GameController.GameName + "_" + GameController.GameId + ".dat");


        GameStatus toSave = new GameStatus();

        toSave.game_Name = GameController.GameName;
        toSave.game_Id = GameController.GameId;
        toSave.game_Score = MissionController.MissionScore;
        toSave.game_Date = System.DateTime.Now;


        bf.Serialize(file, toSave);

        file.Close();

    }

    public static List<string> GiveLoadPaths()
    {
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }

        List<string> paths = new List<string>();

        foreach (string path in Directory.GetFiles(directory))
        {
            paths.Add(path);
        }
        return paths;
    }
}

[System.Serializable]
public class GameStatus
{
  public string game_Name;
  public int game_Id;
  public int game_Score;
  public System.DateTime game_Date;
}

// Restricts binary deserialization of saved data to the types it is made of.
internal sealed class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// A Dictionary&lt;string, KeyCode&gt; is serialized together with its comparer and with a
    /// KeyValuePair array of its entries, so those types are listed alongside the dictionary.
    /// </summary>
    private static readonly HashSet<System.Type> allowedTypes = new HashSet<System.Type>
    {
        typeof(GameStatus),
        typeof(KeyBinds),
        typeof(string),
        typeof(System.DateTime),
        typeof(KeyCode),
        typeof(Dictionary<string, KeyCode>),
        typeof(KeyValuePair<string, KeyCode>),
        typeof(KeyValuePair<string, KeyCode>[]),
        EqualityComparer<string>.Default.GetType(),
        System.Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]")
    };

    /// <summary>
    /// A name that fails to resolve, or any type outside the set, throws SerializationException.
    /// LoadKeys catches that exception.
    /// </summary>
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !allowedTypes.Contains(type))
        {
            throw new SerializationException("Unexpected type in saved data: " + typeName);
        }
        return type;
    }
}
}
