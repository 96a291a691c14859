/*
 * Runs the save-selection screen. Each time it is enabled it rebuilds a vertical list with one
 * MissionButtonController per file in the Scores folder, and shows a placeholder when the folder
 * has none. Selecting an entry keeps its GameStatus and fills the details pane with its name,
 * score and date, together with the first mission image from GameController.GameScheme.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

namespace Dalvavex
{
	public class MissionLoadController : MonoBehaviour
	{
    public GameObject missionButtonPrefab;
    public float buttonMargin = 15f;
    private Image missionGraphic;
    private Text missionDetails;

    private GameObject missionSelectPanelContent;
    private GameObject nothingToDisplay;


    private GameStatus selectedGame;


    void Awake()
    {
        missionGraphic = transform.Find("MissionDetails%/Image%").gameObject.GetComponent<Image>();
        missionDetails = transform.Find("MissionDetails%/Details%").gameObject.GetComponent<Text>();
        missionSelectPanelContent = transform.Find("MissionSelectPanel%/RectedPanel%/Content%").gameObject;
        nothingToDisplay = transform.Find("MissionSelectPanel%/Nothing%").gameObject;
    }

    void OnEnable()
    {
        LoadSaves();
    }

    public void LoadSaves()
    {
        // Destroy takes effect at the end of the frame, so old buttons briefly coexist with the
        // new ones. The new buttons' positions do not depend on the old ones.
        foreach (Transform child in missionSelectPanelContent.transform)
        {
            Destroy(child.gameObject);
        }

        int index = 0;
        RectTransform missionSelectButtonRect = missionButtonPrefab.GetComponent<RectTransform>();

        foreach (string path in DalvavexSaveGame.GiveLoadPaths())
        {
            GameObject missionSelectButton = Instantiate(missionButtonPrefab, Vector3.zero, Quaternion.identity);
            missionSelectButton.transform.SetParent(missionSelectPanelContent.transform, false);
            // Buttons stack downward. With buttonMargin 15 and a prefab height of 40, the y
            // positions are -15, -70 and -125.
            missionSelectButton.transform.localPosition = new Vector3(0, -buttonMargin - (index * (missionSelectButtonRect.sizeDelta.y + buttonMargin)), 0);

            missionSelectButton.GetComponent<MissionButtonController>().AttachLoadPath(path);
            index++;
        }
        // index equals the number of buttons created, so the placeholder shows only when the
        // folder has no files.
        if (index == 0)
        {
            nothingToDisplay.SetActive(true);
        }
        else
        {
            nothingToDisplay.SetActive(false);
        }
    }

    public void Select(GameStatus givenGameStatus)
    {
        // A null status is ignored and the previous selection is kept.
        if (givenGameStatus != null)
        {
            selectedGame = givenGameStatus;
            DrawDetails();
        }
    }

    private void DrawDetails()
    {
        // Without a GameScheme nothing is drawn. The image is always that of mission 0, whichever
        // save is selected.
        if (GameController.GameScheme != null)
        {
            missionGraphic.sprite = GameController.GameScheme.missions[0].missionImage;
            missionDetails.text = selectedGame.game_Name + "\n" + selectedGame.game_Score + "\n" + selectedGame.game_Date.ToString("yyyy-MM-dd HH:mm");
        }
    }
}
}
