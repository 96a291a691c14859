/*
 * Holds per-mission state in static fields: super HP, ammo, score and the player reference. Other
 * components reach these through static properties, which rely on the scene instance stored in
 * Awake. Start resets HP and ammo from the inspector start values, registers with
 * GameplayController, refreshes the HP and score displays, and reports loading finished to
 * GameController. The HP and ammo setters push normalized values to their GUI controllers. Update
 * ends the game when HP is zero or below while the game is on and not paused.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalvavex
{
    public class MissionController : MonoBehaviour {

        static PlayerController playerController;

        private static int missionScore;

        public float startSuperHP;
        /// <summary>
        /// The setter divides by instance.startSuperHP, so the instance must exist before any
        /// write.
        /// </summary>
        private static float superHP;

        public int startAmmo;
        private static int ammo;

        public UnityEvent loadingFinished;

        static MissionController instance;

        public GameObject endScreen;


        void Awake()
        {
            // Must run before any static HP or ammo setter, since those read startSuperHP and
            // startAmmo through this reference.
            instance = this;
        }

        public void Start()
        {
            // Goes through the properties so the HP and ammo sliders refresh; missionScore is not
            // reset here.
            SuperHP = startSuperHP;
            Ammo = startAmmo;
            GameplayController.CurrentMissionController = this;

            GameplayController.ProgramOn = true;

            SuperHPGUIController.Update(SuperHP / instance.startSuperHP);
            ScoreController.Update(MissionScore);
            GameController.MissionLoadingFinished();
        }

        void Update()
        {
            // GameOver sets PauseOn, so this check does not fire again on later frames.
            if (superHP <= 0 && GameplayController.GameOn && !GameplayController.PauseOn)
            {
                GameOver();
            }
        }

        //Setting static value player controller
        public static PlayerController PlayerController
        {
            get
            {
                return playerController;
            }

            set
            {
                playerController = value;
            }
        }

        public static float SuperHP
        {
            get { return superHP; }
            set {
                superHP = value;
                SuperHPGUIController.Update(superHP / instance.startSuperHP);
            }
        }

        public static int Ammo
        {
            get { return ammo; }
            set {
                ammo = value;
                // Clamps to [0, startAmmo]; e.g. startAmmo 10, ammo 8 and AddAmmo(5) store 10 and
                // show a full bar of 1.0.
                if (ammo > instance.startAmmo)
                {
                    ammo = instance.startAmmo;
                }
                if (ammo < 0)
                {
                    ammo = 0;
                }
                // The float cast avoids integer division, which would show 0 for any partly filled
                // ammo count.
                AmmoGUIController.Update((float)ammo / instance.startAmmo);
            }
        }

        public static void AddAmmo(int value)
        {
            Ammo = ammo + value;
        }


        /// <summary>
        /// Saves first, then pauses and shows the end screen.
        /// </summary>
        void GameOver()
        {
            DalvavexSaveGame.Save();
            GameplayController.PauseOn = true;
            ShowEndScreen();
        }

        public void MissionFinished()
        {
            GameController.MissionFinished(this);
        }

        //Method to add score amount for mission score
        public static void AddScore(int scoreToAdd)
        {
            MissionScore += scoreToAdd;
            ScoreController.Update(MissionScore);
        }

        /// <summary>
        /// Goes through the SuperHP setter, so the HP slider updates with each hit.
        /// </summary>
        public static void SubSuperHP(float hpToSub)
        {
            SuperHP -= hpToSub;
        }

        public static int MissionScore
        {
            get
            {
                return missionScore;
            }

            set
            {
                missionScore = value;
            }
        }
        void ShowEndScreen()
        {
            endScreen.SetActive(true);
        }
    }
}
