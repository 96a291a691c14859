/*
 * Holds tunable music-muting durations and the muted music volume as an asset created from the
 * editor's asset menu.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu]
    public class AudioSettings : ScriptableObject
    {

        public float mutingTime;

        [Header("Typical mute (like VO)")]
        public float musicMutedVolume = 0.1f;
        public float unMutingTime = 0.5f;

        [Header("Switch mute (like for 2nd)")]
        public float mutingTimeSpec = 0.5f;

    }
}
