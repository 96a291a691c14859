/*
 * Shows one entry in the save list. AttachLoadPath reads a GameStatus from a save file through
 * SaveDataBinder and shows its name and the file's last write time. A click passes that status to
 * the MissionLoadController found among the parents.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalvavex
{
	public class MissionButtonController : MonoBehaviour
	{
    private MissionLoadController missionLoadController;

    private GameStatus loadedStatus;

    Text gameName;
    Text gameDate;


    void Awake()
    {
        gameName = transform.Find("MissionName%").gameObject.GetComponent<Text>();
        gameDate = transform.Find("MissionDate%").gameObject.GetComponent<Text>();
    }

    void Start()
    {
        // This lookup runs in Start, after MissionLoadController has already called AttachLoadPath
        // right after Instantiate. A click before Start does nothing.
        missionLoadController = GetComponentInParent<MissionLoadController>();

        if (missionLoadController == null)
        {
            Debug.LogError("missionLoadController == null");
        }
    }
    public void Clicked()
    {
        if (missionLoadController != null)
        {
            missionLoadController.Select(loadedStatus);
        }
    }

    public void AttachLoadPath(string pathToAttach)
    {
        // For a missing file the labels stay as they are and loadedStatus stays null, and
        // MissionLoadController.Select ignores a null status.
        if (File.Exists(pathToAttach))
        {

            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SaveDataBinder();
            using (FileStream file = File.Open(pathToAttach, FileMode.Open))
            {
                // A corrupt file or a type rejected by the binder throws here, and the exception
                // is not caught.
                loadedStatus = (GameStatus)bf.Deserialize(file);
            }

            gameName.text = loadedStatus.game_Name;
            // The date shown is the file's modification time, not the game_Date stored inside the
            // file.
            gameDate.text = File.GetLastWriteTime(pathToAttach).ToString("yyyy-MM-dd HH:mm");
        }
    }
}
}
