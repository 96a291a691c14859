/*
 * Asset holding default values for game speed, HDR, music and effects volume, subtitle timing and
 * display, and autosave.
 */
using UnityEngine;

namespace Dalvavex
{
    [CreateAssetMenu()]
    public class StandardConfig : ScriptableObject
    {
        public float standardGameSpeed = 1f;
        public bool standardHDR = true;
        public float standardMusicVolume = 0.3f;
        public float standardFXVolume = 0.5f;
        public float standardSubtitlesTimeFactor = 0.5f;
        public bool standardIsDisplaySubtitles = true;
        public bool standardAutoSave = true;
    }
}
