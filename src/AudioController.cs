using UnityEngine;
using System.Collections;

/// <summary>
/// A AudioController controls audio source in the scene
/// </summary>
/// 
namespace Dalvavex
{

    public class AudioController : MonoBehaviour
    {
        /// <summary>
        /// Muting times and volumes used when fading the music
        /// </summary>
        public AudioSettings audioSettings;
        private static AudioController instance;
        
        //keeps current and proposed next audio track number
        [Header("Sources")]
        static AudioSource musicSourceStatic;
        static AudioSource FXSourceStatic;
        static AudioSource musicSource2ndStatic;
        static int currentTrack = 0;

        static bool playMusic = true;

        //Controls initial volumes of music and fx
        static float baseMusicVolume;
        static float baseFXVolume;

        /// <summary>
        /// Already loaded AudioClip
        /// </summary>
        public SoundTrack soundTrack;
        public SoundTrack testFX;
        public SoundTrack noBeeps;

        static int coroutineCounter = 0;

        void Awake()
        {
            instance = this;

            //Find audio sources component
            musicSourceStatic = transform.Find("Music@").gameObject.GetComponent<AudioSource>();
            musicSource2ndStatic = transform.Find("Music2nd@").gameObject.GetComponent<AudioSource>();
            FXSourceStatic = transform.Find("FX@").gameObject.GetComponent<AudioSource>();
        }

        void Start()
        {
            MusicVolume = ConfigController.GetConfigEntityFloatValue("MusicVolume");
            FXVolume = ConfigController.GetConfigEntityFloatValue("FXVolume");

            StartCoroutine(KeepMusic());
        }

        #region fx

        /// <summary>
        /// Changes the volume of currently playing audio source's instance, that plays audio FXses,
        /// and all of the following FXs. It doesn't change the volume of music!
        /// </summary>
        public static void ChangeFxVolume(float newVolume)
        {
            FXVolume = newVolume;
        }

        /// <summary>
        /// Changes fx volume and play test FX
        /// </summary>
        /// <param name="newVolume"></param>
        public void ChangeFxVolumePlayer(float newVolume)
        {
            ChangeFxVolume(newVolume);

            PlayExampleFX();
        }

        #endregion

        #region music

        /// <summary>
        /// Changes the volume of currently playing audio source's instance, that plays audio Music,
        /// and all of the following music. It doesn't change the volume of effects!
        /// </summary>
        public static void ChangeMusicVolume(float newVolume)
        {
            MusicVolume = newVolume;
        }

        /// <summary>
        /// Changes music volume from GUI controller
        /// </summary>
        public void ChangeMusicVolumePlayer(float newVolume)
        {
            ChangeMusicVolume(newVolume);
        }
        #endregion

        #region fx

        /// <summary>
        /// Plays FX only if no other FX is playing
        /// </summary>
        public static void PlayFX(AudioClip toPlay, bool mute)
        {
            if (!FXSourceStatic.isPlaying)
            {
                PlayFXNow(toPlay, mute);
            }
        }

        public static void PlayFXNow(AudioClip toPlay, bool mute)
        {
            instance.StartCoroutine(instance.FXCoroutine(toPlay, mute));

        }

        IEnumerator FXCoroutine(AudioClip toPlay, bool mute)
        {
            FXSourceStatic.clip = toPlay;
            if (mute)
            {
                MuteMusic();
                yield return new WaitForSeconds(instance.audioSettings.mutingTime);
            }
            FXSourceStatic.Play();
            if (mute)
            {
                yield return new WaitForSeconds(toPlay.length);
                UnMuteMusic();
            }

        }


        public static void MuteMusic()
        {
            instance.StartCoroutine(instance.Mute(instance.audioSettings.musicMutedVolume, instance.audioSettings.mutingTime));
        }

        /// <summary>
        /// Mutes music with a given volume and time.
        /// </summary>
        public static void MuteMusicSpecific(float musicMutedVolumeS, float mutingTimeS)
        {
            instance.StartCoroutine(instance.Mute(musicMutedVolumeS, mutingTimeS));
        }

        IEnumerator Mute(float givenMutedVolume, float givenMutingTime)
        {
            float muteSteps = 50f;
            coroutineCounter++;
            while (musicSourceStatic.volume > givenMutedVolume && coroutineCounter > 0)
            {
                musicSourceStatic.volume -= (baseMusicVolume - givenMutedVolume) / muteSteps;
                yield return new WaitForSeconds(givenMutingTime / muteSteps);
            }
        }

        public static void UnMuteMusic()
        {
            instance.StartCoroutine(instance.UnMute());
        }

        IEnumerator UnMute()
        {
            float unMuteSteps = 50f;
            coroutineCounter--;
            if (coroutineCounter == 0)
            {
                float unMuteStep = (baseMusicVolume - musicSourceStatic.volume) / unMuteSteps;
                while (musicSourceStatic.volume < baseMusicVolume)
                {
                    musicSourceStatic.volume += unMuteStep;
                    yield return new WaitForSeconds(instance.audioSettings.unMutingTime / unMuteSteps);
                }
            }
        }
        /// <summary>
        /// Whether an FX is currently playing.
        /// </summary>
        public static bool IsFXPlaying()
        {
            return FXSourceStatic.isPlaying;
        }

        /// <summary>
        /// Stop FX and nullify clip(no sound is played)
        /// </summary>
        public static void StopFX()
        {
            FXSourceStatic.Stop();
            FXSourceStatic.clip = null;
        }
        /// <summary>
        /// Pauses FX without removing the clip
        /// </summary>
        public static void FreezeFX()
        {
            FXSourceStatic.Pause();
        }
        /// <summary>
        /// UnPause FX
        /// </summary>
        public static void MeltFX()
        {
            FXSourceStatic.UnPause();
        }
        #endregion

        #region music

        /// <summary>
        /// Stop music.
        /// </summary>
        public static void FreezeMusic()
        {
            musicSourceStatic.Stop();
            playMusic = false;
        }
        /// <summary>
        /// Starts new music in case it was paused before.
        /// </summary>
        public static void MeltMusic()
        {
            musicSourceStatic.Play();
            playMusic = true;
        }

        IEnumerator KeepMusic()
        {
            while (true)
            {
                if (!musicSourceStatic.isPlaying && playMusic)
                {
                    PlayRandomMusic();
                }
                yield return new WaitForSeconds(1f);
            }

        }

        /// <summary>
        /// Play random music from preloaded audio clips.
        /// </summary>
        public static void PlayRandomMusic()
        {
            int newNumber = Random.Range(0, instance.soundTrack.clips.Length);

            Debug.Log("Music!");
            Debug.Log(newNumber.ToString());

            if (instance.soundTrack.clips.Length > 1)
            {
                Debug.Log("instance.soundTrack.clips.Length > 1");
                while (newNumber == currentTrack)
                {
                    newNumber = Random.Range(0, instance.soundTrack.clips.Length);
                }
            }

            currentTrack = newNumber;

            musicSourceStatic.clip = instance.soundTrack.clips[currentTrack];
            musicSourceStatic.Play();

            playMusic = true;
        }

        /// <summary>
        /// Play specyfic music from preloaded audio clips.
        /// </summary>
        /// <param name="whichOne">which one from a list</param>
        public static void PlaySpecyficMusic(int whichOne)
        {
            currentTrack = whichOne;

            if (instance.soundTrack != null)
            {
                musicSourceStatic.clip = instance.soundTrack.clips[whichOne];
            }

            
            musicSourceStatic.Play();
            playMusic = true;
        }

        /// <summary>
        /// Play specyfic music from any audio clips.
        /// </summary>
        public static void PlaySpecyficMusic(AudioClip givenClip)
        {
            musicSourceStatic.clip = givenClip;

            musicSourceStatic.Play();
            playMusic = true;
        }

        /// <summary>
        /// Stop current music.
        /// </summary>
        public static void StopMusic()
        {
            musicSourceStatic.Stop();
            playMusic = false;
        }

        #endregion





        /// <summary>
        /// Public get and set current musicSource FX volume.
        /// </summary>
        public static float FXVolume
        {
            get { return baseFXVolume; }
            set
            {
                baseFXVolume = value;
                FXSourceStatic.volume = baseFXVolume;
            }
        }

        /// <summary>
        /// Public get and set current musicSource music volume.
        /// </summary>
        public static float MusicVolume
        {
            get { return baseMusicVolume; }
            set
            {
                baseMusicVolume = value;
                musicSourceStatic.volume = baseMusicVolume;
                musicSource2ndStatic.volume = baseMusicVolume;
            }
        }

        static void PlayExampleFX()
        {
            PlayFXNow(instance.testFX.clips[0], false);
        }

        public static void PlayNoBeepClip()
        {

            PlayFXNow(instance.noBeeps.clips[Random.Range(0, instance.noBeeps.clips.Length)], false);

        }

        /// <summary>
        /// Sets the soundtrack used for random music.
        /// </summary>
        public static void SetGivenSoundtrack(SoundTrack value)
        {
            instance.soundTrack = value;
        }

        /// <summary>
        /// Gives twice the muting time.
        /// </summary>
        public static float GiveMutingSum()
        {
            return instance.audioSettings.mutingTime * 2;
        }





        //Play music on second music source
        public static void PlayOnSecond(AudioClip givenAudioClip)
        {
            instance.StartCoroutine(instance.PlayOnSecondCo(givenAudioClip));
        }

        IEnumerator PlayOnSecondCo(AudioClip givenAudioClip)
        {
            MuteMusicSpecific(0, instance.audioSettings.mutingTimeSpec);


            yield return new WaitForSeconds(instance.audioSettings.mutingTimeSpec);

            musicSource2ndStatic.clip = givenAudioClip;
            musicSource2ndStatic.Play();
        }

        //Stops the second music source and brings back the first one
        public static void BackTo1st()
        {
            musicSource2ndStatic.Stop();
            UnMuteMusic();
        }


    }
}
