/*
 * Starts music through AudioController when the object is enabled, either at once or after delay
 * seconds. With playOnSecond set, it passes musicClip to PlayOnSecond and calls BackTo1st when
 * disabled. Otherwise it plays either musicClip or the clip at musicClipIndex through
 * PlaySpecyficMusic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalvavex
{
    public class PlayMusicController : MonoBehaviour
    {
        public enum PlayMusicGivenType {Clip, SoundtrackIndex}
        public PlayMusicGivenType playMusicGivenType;

        public AudioClip musicClip;
        public int musicClipIndex;
        public bool playOnSecond;
        public float delay;

        void OnEnable()
        {
            // A zero or negative delay plays immediately instead of starting the coroutine.
            if (delay > 0)
            {
                StartCoroutine(Delay());
            }
            else
            {
                Play();
            }
        }

        IEnumerator Delay()
        {
            yield return new WaitForSeconds(delay);
            Play();
        }

        void Play()
        {
            // playOnSecond takes precedence and ignores playMusicGivenType, so a SoundtrackIndex
            // setting has no effect with it; a null clip plays nothing.
            if (playOnSecond)
            {
                if (musicClip != null)
                {
                    AudioController.PlayOnSecond(musicClip);
                }
            }
            else
            {
                if(playMusicGivenType == PlayMusicGivenType.Clip)
                {
                    if (musicClip != null)
                    {
                        AudioController.PlaySpecyficMusic(musicClip);
                    }
                }
                else if(playMusicGivenType == PlayMusicGivenType.SoundtrackIndex)
                {
                    AudioController.PlaySpecyficMusic(musicClipIndex);
                }
                
            }
        }

        void OnDisable()
        {
            // Only the playOnSecond path is undone on disable; music started through
            // PlaySpecyficMusic is left playing.
            if (playOnSecond)
            {
                AudioController.BackTo1st();
            }
        }
    }
}
