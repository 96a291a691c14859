/*
 * Covers the game's flow around missions: starting a new game from the menu, an unreadable counter
 * with no scheme, mission start and the HUD, losing the super HP and returning to the menu,
 * listing saved games, cloning a mission scheme and quitting. Scenes are builder callbacks
 * registered with SceneManager.Register, and a test knows a scene loaded once its callback has
 * run. Files in the per-test data folder show what was saved: prog.dat for the game counter,
 * Scores for saved games and config.dat for settings.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Dalvavex.Tests
{
    public class GameFlowTests : EngineTest
    {
        /// <summary>
        /// prog.dat holds a counter of 4, so the new game must get id 5 and write 5 back. The Play
        /// button starts disabled and is enabled once a name is set.
        /// </summary>
        [Fact]
        public void PlayNewGameCountsTheGameStopsTheMusicAndLoadsTheFirstMissionBehindTheLoadingScreen()
        {
            File.WriteAllText(dataPath + "/prog.dat", "{\"gameInstanceProgress\":4}");
            bool missionBuilt = false;
            SceneManager.Register("Mission1", () => missionBuilt = true);
            NewGameController newGame = null;
            AudioController audio = null;
            Engine.Build(() =>
            {
                audio = Managers(Scheme("Mission1"));
                newGame = Make<NewGameController>("NewGame");
                Make<Button>("Play%", newGame).interactable = false;
            });
            Engine.Step();
            AudioSource music = Find<AudioSource>(audio, "Music@");
            Assert.True(music.isPlaying);

            newGame.SetGameName("Ann");
            Assert.True(Find<Button>(newGame, "Play%").interactable);
            // Starting the game stops the music and shows the loading screen. After one frame the
            // slider reads 0.1 and Mission1 is still unbuilt, and the second frame builds it.
            newGame.PlayNewGame();

            Assert.Equal(("Ann", 5), (GameController.GameName, GameController.GameId));
            Assert.Equal("{\"gameInstanceProgress\":5}", File.ReadAllText(dataPath + "/prog.dat"));
            Assert.False(music.isPlaying);
            Slider loadingSlider = Find<Slider>(audio, "Loading/Slider");
            Assert.True(loadingSlider.gameObject.activeInHierarchy);
            Engine.Step();
            Assert.Equal(0.1f, loadingSlider.value, 3);
            Assert.False(missionBuilt);
            Engine.Step();
            Assert.True(missionBuilt);
        }

        /// <summary>
        /// Text in prog.dat that is not JSON counts as a counter of 0, so NewGame gives id 1. With
        /// no scheme, an error line reaches the console log and the managers survive.
        /// </summary>
        [Fact]
        public void AProgDatThatIsNotJsonCountsAsNoGameAndNoSchemeLoadsNothing()
        {
            File.WriteAllText(dataPath + "/prog.dat", "not json");
            AudioController audio = null;
            Engine.Build(() => audio = Managers());
            Engine.Step();

            GameController.NewGame("Bob");
            Engine.Steps(3);

            Assert.Equal(1, GameController.GameId);
            Assert.Contains("Error: gameSchemeStatic == null", Log);
            Assert.True(audio);
        }

        /// <summary>
        /// The ActiveOnGameOnController keeps its child hidden until the game is on, and the
        /// mission's first frame turns GameOn on and shows it.
        /// </summary>
        [Fact]
        public void MissionStartFillsTheHudAndTurnsTheGameOn()
        {
            GameObject inGame = null;
            Engine.Build(() => inGame = Make<RectTransform>("Hud", Make<ActiveOnGameOnController>("InGame")).gameObject);
            Engine.Step();
            Assert.False(inGame.activeSelf);

            MissionController mission = null;
            Engine.Build(() => mission = MissionHud());
            // The score is set between the build and the first frame and must still show as 7
            // afterwards.
            MissionController.MissionScore = 7;
            Engine.Step();

            Assert.Equal((100f, 10), (MissionController.SuperHP, MissionController.Ammo));
            // Full super HP and full ammo put both sliders at 1.
            Assert.Equal(1f, Find<Slider>(mission, "SuperHPSlider%").value);
            Assert.Equal(1f, Find<Slider>(mission, "AmmoSlider%").value);
            Assert.Equal("7", Find<Text>(mission, "ScoreText%").text);
            Assert.True(GameplayController.GameOn);
            Assert.True(inGame.activeSelf);

            GameObject hold = null;
            // HoldOn follows the Hold object's active state at once, without a frame step.
            Engine.Build(() => hold = Make<HoldController>("Hold").gameObject);
            Assert.True(GameplayController.HoldOn);
            hold.SetActive(false);
            Assert.False(GameplayController.HoldOn);
        }

        /// <summary>
        /// The game is named Zed with id 3 and scored before the super HP falls from 100 to 0 in
        /// one SubSuperHP call.
        /// </summary>
        [Fact]
        public void SuperHPAtZeroSavesPausesAndShowsTheEndScreenAndMissionFinishedReturnsToTheMenu()
        {
            bool menuBuilt = false;
            SceneManager.Register("Menu", () => menuBuilt = true);
            MissionController mission = null;
            Engine.Build(() =>
            {
                Managers(Scheme("Mission1"));
                mission = MissionHud();
            });
            Engine.Step();
            GameController.GameName = "Zed";
            GameController.GameId = 3;
            MissionController.AddScore(12);

            MissionController.SubSuperHP(100);
            Engine.Step();

            Assert.Equal(0f, Find<Slider>(mission, "SuperHPSlider%").value);
            // The expected save file name, leading space included, carries the game name and id.
            Assert.True(File.Exists(dataPath + "/Scores/ save_Zed_3.dat"));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(mission.endScreen.activeSelf);

            // The file is deleted so the next check proves MissionFinished writes it again at
            // once. Two frames later the menu is built, time runs again and GameOn is off.
            File.Delete(dataPath + "/Scores/ save_Zed_3.dat");
            mission.MissionFinished();
            Assert.True(File.Exists(dataPath + "/Scores/ save_Zed_3.dat"));
            Engine.Steps(2);
            Assert.True(menuBuilt);
            Assert.Equal((1f, false), (Time.timeScale, GameplayController.GameOn));
        }

        /// <summary>
        /// The menu scene is loaded through its registered builder. With no saves, the Load button
        /// stays disabled and the Nothing% note is shown.
        /// </summary>
        [Fact]
        public void SavedGamesAreListedAndAClickedOneShowsItsDetails()
        {
            GameScheme scheme = Scheme("Menu");
            MissionLoadController missionLoad = null;
            Button loadButton = null;
            SceneManager.Register("Menu", () =>
            {
                Managers(scheme);
                GameObject prefabs = Make<RectTransform>("Prefabs").gameObject;
                prefabs.SetActive(false);
                MissionButtonController missionButton = Make<MissionButtonController>("MissionButton", prefabs.transform);
                Make<Text>("MissionName%", missionButton);
                Make<Text>("MissionDate%", missionButton);
                missionLoad = Make<MissionLoadController>("MissionLoad");
                missionLoad.missionButtonPrefab = missionButton.gameObject;
                RectTransform details = Make<RectTransform>("MissionDetails%", missionLoad);
                Make<Image>("Image%", details);
                Make<Text>("Details%", details);
                RectTransform panel = Make<RectTransform>("MissionSelectPanel%", missionLoad);
                Make<RectTransform>("Content%", Make<RectTransform>("RectedPanel%", panel));
                Make<RectTransform>("Nothing%", panel).gameObject.SetActive(false);
                loadButton = Make<Button>("Load");
                loadButton.gameObject.AddComponent<InteractableOnCanLoadController>();
            });
            SceneManager.LoadSceneAsync("Menu", LoadSceneMode.Single);
            Engine.Steps(3);
            Assert.False(loadButton.interactable);
            Assert.True(missionLoad.transform.Find("MissionSelectPanel%/Nothing%").gameObject.activeSelf);

            // The score is 42 before NewGame, yet the listed details show 7, so NewGame starts the
            // score again from 0 and only the later 7 is saved.
            MissionController.MissionScore = 42;
            GameController.NewGame("Ann");
            MissionController.MissionScore += 7;
            DalvavexSaveGame.Save();
            Engine.Steps(3);

            // Three frames after the save, the list holds one button for Ann dated today, and the
            // Load button is enabled.
            Assert.True(loadButton.interactable);
            Assert.False(missionLoad.transform.Find("MissionSelectPanel%/Nothing%").gameObject.activeSelf);
            Transform listed = missionLoad.transform.Find("MissionSelectPanel%/RectedPanel%/Content%").GetChild(0);
            Assert.Equal("Ann", Find<Text>(listed, "MissionName%").text);
            string date = System.DateTime.Now.ToString("yyyy-MM-dd");
            Assert.StartsWith(date, Find<Text>(listed, "MissionDate%").text);
            // Clicking the listed game fills the details panel with the scheme's mission image and
            // the lines of name, score and date.
            listed.GetComponent<MissionButtonController>().Clicked();
            Assert.Equal(scheme.missions[0].missionImage, Find<Image>(missionLoad, "MissionDetails%/Image%").sprite);
            Assert.Matches("^Ann\n7\n" + date, Find<Text>(missionLoad, "MissionDetails%/Details%").text);
        }

        /// <summary>
        /// Every field set here, including MissionScore and MissionMaxScore, must come back equal
        /// on the clone.
        /// </summary>
        [Fact]
        public void CloneMissionSchemeCopiesTheMissionScoreIncluded()
        {
            MissionScheme mission = new MissionScheme { missionName = "Hill", missionId = 2, buildName = "Hill1", missionImage = new Sprite(), MissionMaxScore = 90, MissionScore = 40 };

            MissionScheme clone = MissionScheme.CloneMissionScheme(mission);

            Assert.Equal((mission.missionName, 2, "Hill1", mission.missionImage, 40, 90),
                (clone.missionName, clone.missionId, clone.buildName, clone.missionImage, clone.MissionScore, clone.MissionMaxScore));
        }

        /// <summary>
        /// The volume is changed in memory and config.dat is deleted, so the file found afterwards
        /// shows that ExitGame wrote the settings. ExitGame must also ask the engine to quit.
        /// </summary>
        [Fact]
        public void ExitGameSavesTheSettingsAndQuits()
        {
            Engine.Build(() => Managers());
            Engine.Step();
            ConfigController.SetConfigEntityFloatValue("MusicVolume", 0.9f);
            File.Delete(dataPath + "/config.dat");

            // ProgramController is made outside a build and called straight away.
            Make<ProgramController>("Program").ExitGame();

            Assert.Contains("0.9", File.ReadAllText(dataPath + "/config.dat"));
            Assert.True(Engine.QuitRequested);
        }
    }
}
