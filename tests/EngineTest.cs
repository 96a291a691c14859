/*
 * Base class for the scene tests. Each test instance resets the test engine, puts every writable
 * static of the Dalvavex namespace back to the value captured when this class was first used, and
 * points the save paths at a new temporary folder. The helpers build the shared pieces: components
 * on new RectTransform objects, sound tracks, schemes, the manager object and a mission HUD.
 * Dispose restores the console and removes the folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalvavex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalvavex.Tests
{
    /// <summary>
    /// Each test starts with an empty world, the scripts' statics as they were at first and a fresh data folder.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// Captured once, on first use of EngineTest and before any test runs. It holds every
        /// static field that is neither const nor readonly, from each non-generic-definition type
        /// in the Dalvavex namespace, with its value at that moment. Open generic types are left
        /// out because their statics cannot be read.
        /// </summary>
        static readonly List<(FieldInfo, object)> statics = typeof(GameController).Assembly.GetTypes()
            .Where(t => t.Namespace == "Dalvavex" && !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => (f, f.GetValue(null))).ToList();

        protected readonly string dataPath = Directory.CreateTempSubdirectory("dalvavex").FullName;
        readonly StringWriter console = new StringWriter();
        readonly TextWriter originalConsole = Console.Out;

        protected EngineTest()
        {
            Engine.Reset();
            // A captured list is the same object the scripts keep using, so restoring the
            // reference alone would bring back its old entries. It is emptied first.
            foreach ((FieldInfo field, object value) in statics)
            {
                (value as IList)?.Clear();
                field.SetValue(null, value);
            }
            Application.persistentDataPath = dataPath;
            // Set after the restore loop, which would otherwise put the captured directory back.
            // Saves then go to Scores inside this test's folder.
            typeof(DalvavexSaveGame).GetField("directory", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, dataPath + "/Scores");
            Directory.CreateDirectory(dataPath + "/Scores");
            // A fixed seed makes UnityEngine.Random produce the same sequence in every test.
            UnityEngine.Random.InitState(7);
            // Console output is captured into Log, where tests look for error lines.
            Console.SetOut(console);
        }

        public void Dispose()
        {
            Console.SetOut(originalConsole);
            Engine.Reset();
            // The recursive delete also removes the save files and settings the test wrote.
            Directory.Delete(dataPath, true);
        }

        protected string Log
        {
            get { return console.ToString(); }
        }

        /// <summary>
        /// A new object holding T, under parent when one is given.
        /// </summary>
        protected static T Make<T>(string name, Component parent = null) where T : Component
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            // worldPositionStays is false, so a child keeps a zero local position and sits on its
            // parent's point.
            go.transform.SetParent(parent == null ? null : parent.transform, false);
            // Every object already has a RectTransform, so asking for one returns that transform
            // instead of adding a second.
            return typeof(T) == typeof(RectTransform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        protected static T Find<T>(Component root, string path)
        {
            // Looks up a descendant by a slash-separated path of names such as "Loading/Slider";
            // '%' and '@' in names are plain characters.
            return root.transform.Find(path).GetComponent<T>();
        }

        protected static SoundTrack Sounds(params float[] lengths)
        {
            SoundTrack track = new SoundTrack();
            // Each clip has length × 1000 samples at 1000 Hz on one channel, so it lasts length
            // seconds; Sounds(0.5f) gives a 500-sample clip.
            track.clips = lengths.Select(length => AudioClip.Create("Clip" + length, (int)(length * 1000), 1, 1000, false)).ToArray();
            return track;
        }

        protected static GameScheme Scheme(string mission, string menu = "Menu")
        {
            GameScheme scheme = new GameScheme();
            scheme.mainMenuScene = menu;
            // One mission whose buildName is the scene to load, with a new sprite that the menu
            // test compares against.
            scheme.missions = new[] { new MissionScheme { buildName = mission, missionImage = new Sprite() } };
            return scheme;
        }

        /// <summary>
        /// The managers every scene holds, made inside a build: settings, game, audio and the loading screen.
        /// </summary>
        protected static AudioController Managers(GameScheme scheme = null)
        {
            ConfigController config = Make<ConfigController>("Managers");
            // Two float settings with defaults 0.4 and 0.6. The ExitGame test changes MusicVolume
            // and reads it back from config.dat.
            config.configEntities = new[] { Entity("MusicVolume", 0.4f), Entity("FXVolume", 0.6f) };
            config.gameObject.AddComponent<GameController>().gameScheme = scheme;
            AudioController audio = config.gameObject.AddComponent<AudioController>();
            audio.audioSettings = new AudioSettings { mutingTime = 0.1f, unMutingTime = 0.1f, mutingTimeSpec = 0.1f };
            audio.soundTrack = Sounds(2, 3, 4);
            audio.testFX = Sounds(1);
            audio.noBeeps = Sounds(0.5f);
            // The music and effect sources are children named with '@', and the tests find them by
            // those names.
            foreach (string source in new[] { "Music@", "Music2nd@", "FX@" })
                Make<AudioSource>(source, audio);
            // The loading screen hangs under the audio object with a Slider child, reachable as
            // Loading/Slider.
            Make<Slider>("Slider", Make<LoadingScreenController>("Loading", audio));
            return audio;
        }

        /// <summary>
        /// A mission with its HUD, made inside a build.
        /// </summary>
        protected static MissionController MissionHud()
        {
            MissionController mission = Make<MissionController>("Mission");
            // The super HP starts at 100 and ammo at 10. The combat and flow tests compute their
            // expected values from these.
            mission.startSuperHP = 100;
            mission.startAmmo = 10;
            mission.endScreen = Make<RectTransform>("EndScreen", mission).gameObject;
            // The end screen starts hidden, so its appearance at zero super HP can be checked.
            mission.endScreen.SetActive(false);
            mission.gameObject.AddComponent<SuperHPGUIController>();
            mission.gameObject.AddComponent<AmmoGUIController>();
            mission.gameObject.AddComponent<ScoreController>();
            Make<Slider>("SuperHPSlider%", mission);
            Make<Slider>("AmmoSlider%", mission);
            Make<Text>("ScoreText%", mission);
            return mission;
        }

        protected static ConfigEntity Entity(string name, float floatDefault, bool boolDefault = false)
        {
            ConfigEntity entity = new ConfigEntity();
            entity.entityName = name;
            // Always a Float entry. boolDefault is stored, but the type does not change.
            entity.configEntityType = ConfigEntityType.Float;
            entity.entityFloatDefault = floatDefault;
            entity.entityBoolDefault = boolDefault;
            return entity;
        }
    }
}
