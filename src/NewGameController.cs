/*
 * Handles name entry for a new game. SetGameName stores the name and enables the Play button, and
 * PlayNewGame passes that name to GameController.NewGame.
 */
using UnityEngine;

namespace Dalvavex
    {
        using UnityEngine.UI;

        public class NewGameController : MonoBehaviour
        {
            private Button playButton;

            string gameName;

            void Awake()
            {
                playButton = transform.Find("Play%").gameObject.GetComponent<Button>();
            }

            public void SetGameName(string givenName)
            {
                // Normalize uses Unicode form C, so names that look the same but are composed
                // differently become equal strings. A null name throws here.
                gameName = givenName.Normalize();
                // Any name, even an empty one, enables the button.
                EnableButton();
            }

            public void PlayNewGame()
            {
                GameController.NewGame(gameName);
            }

            private void EnableButton()
            {
                playButton.interactable = true;
            }

        }
    }
