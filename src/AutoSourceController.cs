using UnityEngine;

/// <summary>
/// Plays an audio clip from a source, cares about the fx volume
/// </summary>
/// <remarks>
/// Used anywhere where an audio clip plays to often for the audio controller,
/// especially when the result should be played indepentend of fx sound setting
/// </remarks>
namespace Dalvavex {
    public class AutoSourceController : MonoBehaviour
    {
        public AudioSource audioSource;
        public bool playOnAwakeVolumeOK = false;
        
        /// <summary>
        /// Sound track which can be set at runtime, by e.g. a prefab which is created dynamically
        /// </summary>
        public SoundTrack toRandomPlay;
        public float playRandomEverySeconds = 0;
        float counter;

        void Awake()
        {
            audioSource.volume = AudioController.FXVolume;

            if(playOnAwakeVolumeOK)
            {
                PlayFromSource();
            }

            if(playRandomEverySeconds > 0)
            {
                PlayFromSourceRandom();
            }

        }

        void Update(){
            if (playRandomEverySeconds > 0)
            {
                if(counter >= playRandomEverySeconds)
                {
                    PlayFromSourceRandom();
                    counter = 0;
                }
                counter += Time.deltaTime;
            }
        }
        /// <summary>
        /// Plays the source's clip with the current fx volume
        /// </summary>
        public void PlayFromSource()
        {
            audioSource.volume = AudioController.FXVolume;
            audioSource.Play();
        }

        /// <summary>
        /// Gives the length of the source's clip
        /// </summary>
        public float GiveClipLength()
        {
            return audioSource.clip.length;
        }

        /// <summary>
        /// Plays a random clip of the sound track with the current fx volume
        /// </summary>
        public void PlayFromSourceRandom()
        {
            audioSource.volume = AudioController.FXVolume;
            if(toRandomPlay != null && toRandomPlay.clips.Length > 0)
            {
                audioSource.clip = toRandomPlay.clips[Random.Range(0, toRandomPlay.clips.Length)];
                audioSource.Play();
            }
        }

        /// <summary>
        /// Called by other component to set the value
        /// </summary>
        public void SetToRandomPlay(SoundTrack givenToRandomPlay)
        {
            toRandomPlay = givenToRandomPlay;
        }
    }
}
