/*
 * Drives the game's flow between scenes. NewGame raises a persistent counter of started games,
 * stores it as GameId and loads the first mission scene of the GameScheme. QuitMission resets the
 * gameplay flags and loads the main menu scene. Every scene change goes through LoadScene, which
 * stops music, shows the loading screen and loads asynchronously while passing progress to the
 * loading slider. The static members act through the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;

namespace Dalvavex { 
    public class GameController : MonoBehaviour
    {
        public GameScheme gameScheme;

        static GameController instance;

        static string gameName;//The key to find progress
        static int gameId;//The key to find progress
        /// <summary>
        /// Holds the value last loaded from or saved to prog.dat.
        /// </summary>
        static int gameInstanceCounter;//CurrectGameInstance



        public static string GameName
        {
            get { return gameName; }
            set { gameName = value; }
        }

        public static int GameId
        {
            get { return gameId; }
            set { gameId = value; }
        }
        #region findingGame
        void Awake()
        {
            instance = this;
        }

        public static GameScheme GameScheme
        {
            get { return instance.gameScheme; }
            set
            {
                instance.gameScheme = value;
            }
        }
 

        #endregion

        #region newGame
        /// <summary>
        /// Geme start point.
        /// </summary>
        public static void NewGame(string givenName)
        {
            gameName = givenName;
            MissionController.MissionScore = 0;
            // For example, if prog.dat holds 4, the counter becomes 5, 5 is saved, and GameId
            // becomes 5.
            Increment();
            GameId = gameInstanceCounter;
            StartNewGame();
        }

        public static void StartNewGame()
        {
            if(instance.gameScheme != null)
            {
                // Clearing LoadingOn lets MissionLoadingFinished switch gameplay on once the new
                // scene reports that it is ready.
                GameplayController.LoadingOn = false;
                LoadScene(instance.gameScheme.missions[0].buildName);
            }
            else
            {
                Debug.LogError("gameSchemeStatic == null");
            }
        }
        #endregion

        #region  loadingNewScene

        public static void LoadScene(string sceneToLoad)
        {
            LoadingStart();

            instance.StartCoroutine(instance.LoadSceneCo(sceneToLoad));

        }

        public static void LoadingStart()
        {
            AudioController.StopMusic();
            LoadingScreenController.Activation(true);
        }

        public IEnumerator LoadSceneCo(string sceneToLoad)
        {//to give screen time to rerender(the rounded corners in the last containers update bug)
            yield return null;
            AsyncOperation asop = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Single);
            // Each frame, the load's progress goes to the loading screen slider until the load is
            // done. Single mode replaces the open scenes.
            while(!asop.isDone){
                LoadingScreenController.SetSliderValue(asop.progress);
                yield return null;
			}
        }
        #endregion

        #region missionPlaying
        /// <summary>
        /// Should be called when all the loading is done.
        /// </summary>
        public static void MissionLoadingFinished()
        {
            // Nothing happens while LoadingOn is set. Otherwise gameplay starts unheld and
            // unpaused, and setting PauseOn to false also restores Time.timeScale to 1.
            if (!GameplayController.LoadingOn)
            {
                GameplayController.GameOn = true;
                GameplayController.HoldOn = false;
                GameplayController.PauseOn = false;
            }
        }

        #endregion


        #region missionFinished
        /// <summary>
        /// Returns to the main menu.
        /// </summary>
        public static void QuitMission()
        {
            if (instance.gameScheme != null)
            {
                GameplayController.LoadingOn = false;
                GameplayController.GameOn = false;
                // Clearing PauseOn also sets Time.timeScale back to 1 before the menu scene loads.
                GameplayController.PauseOn = false;
                LoadScene(instance.gameScheme.mainMenuScene);
            }
            else
            {
                Debug.LogError("gameSchemeStatic == null");
            }
        }

        /// <summary>
        /// Saves the game and quits the mission.
        /// </summary>
        public static void MissionFinished(MissionController givenMissionController)
        {
            // The save happens before the scene change starts.
            DalvavexSaveGame.Save();
            QuitMission();
        }
        #endregion
        /// <summary>
        /// Sets and gets saved progress progress based on instanceCounter.
        /// </summary>
        #region gameInstanceProgress

        /// <summary>
        /// Saves game progress.
        /// </summary>
        static void SaveProgress()
        {
            DalvavexProgress progress = new DalvavexProgress();
            progress.gameInstanceProgress = gameInstanceCounter;

            File.WriteAllText(Application.persistentDataPath + "/prog.dat", JsonUtility.ToJson(progress));
        }

        /// <summary>
        /// Loads game progress.
        /// </summary>
        static void LoadProgress()
        {
            if (File.Exists(Application.persistentDataPath + "/prog.dat"))
            {
                DalvavexProgress progress = null;
                try
                {
                    progress = JsonUtility.FromJson<DalvavexProgress>(File.ReadAllText(Application.persistentDataPath + "/prog.dat"));
                }
                catch (System.ArgumentException)
                {
                    progress = null;
                }

                // An unreadable file is treated like a missing one, and counting starts from 0.
                gameInstanceCounter = progress != null ? progress.gameInstanceProgress : 0;
            }
            else
            {
                gameInstanceCounter = 0;//Never
            }

        }

        #endregion

        /// <summary>
        /// Increments save progress and saves it.
        /// </summary>
        static void Increment()
        {
            // The counter is reloaded from disk before incrementing, so it follows the file rather
            // than any earlier value in memory.
            LoadProgress();
            gameInstanceCounter++;
            SaveProgress();

        }



    }
}
