/*
 * Asset holding an ordered array of audio clips.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu()]
    public class SoundTrack : ScriptableObject {

        public AudioClip[] clips;

    }
}
