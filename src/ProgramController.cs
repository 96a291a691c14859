/*
 * Saves the config, then quits the application; ExitGame is an instance wrapper around the static
 * QuitGame.
 */
using UnityEngine;

namespace Dalvavex
{
    public class ProgramController : MonoBehaviour
    {
        public static void QuitGame()
        {
            ConfigController.SaveConfig();
            Application.Quit();
        }

        public void ExitGame()
        {
            QuitGame();
        }
    }
}
