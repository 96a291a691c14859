/*
 * Asset holding the main menu scene name and the list of mission schemes.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu()]
    public class GameScheme : ScriptableObject {

        public string mainMenuScene;
        public MissionScheme[] missions;

    }
}
