using UnityEngine;
using System.Collections;

namespace Dalvavex {
    /// <summary>
    /// Contoller for background audio, cycling the background clips.
    /// </summary>
    public class BackgroundSoundController : MonoBehaviour
    {
        AudioSource audioSource;

        /// <summary>
        /// Many clips can be set here for cycling in the background.
        /// </summary>
        public AudioClip[] backGroundClipGroup1;
        public AudioClip[] backGroundClipGroup2;
        AudioClip currentAudioClip;
        AudioClip currentAudioClip2;
        
        /// <summary>
        /// Time between alternating background clips
        /// </summary>
        public float delayBetween;//Time beetween

        /// <summary>
        /// In case this value is set to false, a background starting should be triggered manually
        /// </summary>
        public bool startBackground = true;

        void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        // Use this for initialization
        void Start()
        {
            if(startBackground){
                StartCoroutine(StartBackground());
            }

        }

        /// <summary>
        /// Cycles and plays backGroundClips.
        /// </summary>
        IEnumerator StartBackground()
        {
            //First background clip of groups 1 and 2 are picked randomly

            currentAudioClip = backGroundClipGroup1[Random.Range(0, backGroundClipGroup1.Length)];
            if(backGroundClipGroup2.Length > 0){
                currentAudioClip2 = backGroundClipGroup2[Random.Range(0, backGroundClipGroup2.Length)];
            }

            //Cycle
            while (true)
            {
                //New clips are picked until they differ from the clips played before.
                
                //Background clip
                AudioClip oldAudioClip = currentAudioClip;
                while (backGroundClipGroup1.Length > 1 && currentAudioClip == oldAudioClip)
                {
                    currentAudioClip = backGroundClipGroup1[Random.Range(0, backGroundClipGroup1.Length)];
                }

                audioSource.clip = currentAudioClip;
                audioSource.Play();

                yield return new WaitForSeconds(currentAudioClip.length);
                
                //Background clip2
                if(backGroundClipGroup2.Length > 0){
                    AudioClip oldAudioClip2 = currentAudioClip2;
                    while (backGroundClipGroup2.Length > 1 && currentAudioClip2 == oldAudioClip2)
                    {
                        currentAudioClip2 = backGroundClipGroup2[Random.Range(0, backGroundClipGroup2.Length)];
                    }

                    audioSource.clip = currentAudioClip2;
                    audioSource.Play();

                    yield return new WaitForSeconds(currentAudioClip2.length);
                }

                //Delay between clips
                yield return new WaitForSeconds(delayBetween);
            }
        }

        /// <summary>
        /// Plays a random clip of the first group.
        /// </summary>
        public void PlayRandomFromCollection()
        {
            AudioClip newAudioClip = backGroundClipGroup1[Random.Range(0, backGroundClipGroup1.Length)];
            audioSource.clip = newAudioClip;
            audioSource.Play();
        }
    }
}
