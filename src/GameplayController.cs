/*
 * Keeps the global gameplay flags and the current mission controller as static state that other
 * components read. For example, ActiveOnGameOnController shows children only while GameOn is set,
 * and FadeBlackController sets HoldOn for the length of a fade.
 */
using UnityEngine;
namespace Dalvavex
{
    /// <summary>
    /// Sets and keeps game state.
    /// </summary>
    public static class GameplayController
    {
        static MissionController currentMissionController;
        static bool gameOn; //Gameplay State
        static bool holdOn; //Gameplay State
        static bool pauseOn; //Gameplay State
        static bool loadingOn; //Gameplay State
        static bool programOn; //Pause Menu State


        public static MissionController CurrentMissionController
        {
            get { return currentMissionController; }
            set { currentMissionController = value; }
        }

        public static bool GameOn
        {
            get { return gameOn; }
            set { gameOn = value; }
        }

        public static bool HoldOn
        {
            get { return holdOn; }
            set { holdOn = value; }
        }

        public static bool PauseOn
        {
            get { return pauseOn; }
            set
            {
                pauseOn = value;
                // Setting PauseOn also sets Time.timeScale to 0 or 1. At 0, WaitForSeconds
                // coroutines and deltaTime-driven work, such as the shake decay, stop until the
                // pause ends.
                if (pauseOn)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }

        public static bool LoadingOn
        {
            get { return loadingOn; }
            set { loadingOn = value; }
        }

        public static bool ProgramOn
        {
            get { return programOn; }
            set { programOn = value; }
        }
    }
}
