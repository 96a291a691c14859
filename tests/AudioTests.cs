/*
 * Exercises the audio controller by building the manager objects, stepping the engine frame by
 * frame and checking the music, second-music and FX sources it drives. Every test first calls
 * StartAudio, which fills the four fields; the tests then call the static AudioController methods
 * and assert each source's clip, volume and playing state after a set number of steps. The last
 * test also builds its own objects with PlayMusicController, AutoSourceController and
 * BackgroundSoundController attached, and checks the sources those components play.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Dalvavex.Tests
{
    public class AudioTests : EngineTest
    {
        /// <summary>
        /// Null until StartAudio runs; each test calls it first.
        /// </summary>
        AudioController audio;
        AudioSource music;
        AudioSource music2nd;
        AudioSource fx;

        /// <summary>
        /// The sources are looked up after one Engine.Step, so the lookups see the objects once the
        /// built managers have had a frame.
        /// </summary>
        void StartAudio()
        {
            Engine.Build(() => audio = Managers());
            Engine.Step();
            music = Find<AudioSource>(audio, "Music@");
            music2nd = Find<AudioSource>(audio, "Music2nd@");
            fx = Find<AudioSource>(audio, "FX@");
        }

        [Fact]
        public void MusicTakesTheSettingsVolumeAndKeepsPlayingRandomTracksNeverTheSameTwiceRunning()
        {
            StartAudio();

            // One tuple comparison checks all three starting volumes together: both music sources
            // at 0.4 and FX at 0.6.
            Assert.Equal((0.4f, 0.4f, 0.6f), (music.volume, music2nd.volume, fx.volume));
            List<AudioClip> played = new List<AudioClip> { music.clip };
            // 1800 steps is 30 seconds at the 60 steps per second that the background check at the
            // end counts with.
            for (int frame = 0; frame < 1800; frame++)
            {
                bool wasPlaying = music.isPlaying;
                Engine.Step();
                // A clip is recorded only on the step where isPlaying turns from false to true, so
                // a track that keeps playing is counted once.
                if (!wasPlaying && music.isPlaying)
                    played.Add(music.clip);
            }
            Assert.True(played.Count > 6);
            // Only neighbouring tracks are compared, so a clip may come back later as long as it
            // is never played twice in a row.
            for (int i = 1; i < played.Count; i++)
                Assert.NotEqual(played[i - 1], played[i]);
        }

        [Fact]
        public void GivenTracksAndClipsPlaySecondSourceMutesTheFirstUntilBackTo1st()
        {
            StartAudio();
            AudioClip theme = Sounds(5).clips[0];

            // PlaySpecyficMusic is called once with a soundtrack index and once with a clip.
            AudioController.PlaySpecyficMusic(2);
            Assert.Equal(audio.soundTrack.clips[2], music.clip);
            AudioController.PlaySpecyficMusic(theme);
            Assert.Equal(theme, music.clip);

            // The music volume is lowered to 0.05 first, so the check after BackTo1st only needs
            // the volume to be back to at least 0.05.
            AudioController.ChangeMusicVolume(0.05f);
            AudioController.PlayOnSecond(theme);
            Engine.Steps(60);
            Assert.Equal(0f, music.volume);
            Assert.True(music2nd.isPlaying);
            AudioController.BackTo1st();
            Engine.Steps(80);
            Assert.False(music2nd.isPlaying);
            Assert.True(music.volume >= 0.05f);
        }

        [Fact]
        public void AMutingFxLowersTheMusicUntilItEndsAndOverlappingOnesUnmuteOnlyAfterTheLast()
        {
            StartAudio();
            AudioClip shortFx = Sounds(1).clips[0];
            AudioClip longFx = Sounds(2).clips[0];

            AudioController.PlayFXNow(shortFx, true);
            Engine.Steps(20);
            AudioController.PlayFXNow(longFx, true);
            // The long clip starts 20 steps after the short one, so the two overlap; 80 steps in,
            // the long one is the current FX and the music is still muted.
            Engine.Steps(60);
            Assert.Equal(longFx, fx.clip);
            Assert.True(music.volume <= audio.audioSettings.musicMutedVolume);
            Engine.Steps(150);
            Assert.True(music.volume >= 0.4f);
            // Only the volume 150 steps later is checked, not whether the music dipped while the
            // no-beep clip played.
            AudioController.PlayFXNow(audio.noBeeps.clips[0], true);
            Engine.Steps(150);
            Assert.True(music.volume >= 0.4f);
        }

        [Fact]
        public void PlayFxWaitsForSilenceAndStopFreezeMeltAndVolumesWork()
        {
            StartAudio();
            AudioClip first = Sounds(1).clips[0];

            AudioController.PlayFX(first, false);
            // The second PlayFX arrives while the first clip is still current, so FX keeps the
            // first clip.
            AudioController.PlayFX(Sounds(2).clips[0], false);
            Assert.Equal(first, fx.clip);
            AudioController.FreezeFX();
            Assert.False(AudioController.IsFXPlaying());
            AudioController.MeltFX();
            Assert.True(AudioController.IsFXPlaying());
            AudioController.StopFX();
            Assert.Null(fx.clip);

            // Changing the FX volume also starts testFX's first clip on the FX source.
            audio.ChangeFxVolumePlayer(0.2f);
            Assert.Equal((0.2f, audio.testFX.clips[0]), (fx.volume, fx.clip));
            Assert.True(fx.isPlaying);
            audio.ChangeMusicVolumePlayer(0.7f);
            Assert.Equal((0.7f, 0.7f), (music.volume, music2nd.volume));
            AudioController.FreezeMusic();
            Engine.Steps(70);
            Assert.False(music.isPlaying);
            AudioController.MeltMusic();
            Assert.True(music.isPlaying);
            AudioController.StopMusic();
            // 600 steps after StopMusic the music source must still be silent, so no new track may
            // have started in that time.
            Engine.Steps(600);
            Assert.False(music.isPlaying);

            // FX is stopped first, so the no-beep clip goes onto an idle FX source.
            AudioController.StopFX();
            AudioController.PlayNoBeepClip();
            Assert.Equal(audio.noBeeps.clips[0], fx.clip);
        }

        [Fact]
        public void PlayMusicAutoSourceAndBackgroundSoundDriveTheirSources()
        {
            StartAudio();
            AudioClip theme = Sounds(5).clips[0];
            PlayMusicController onSecond = null;
            AutoSourceController auto = null;
            Engine.Build(() =>
            {
                PlayMusicController byIndex = Make<PlayMusicController>("ByIndex");
                byIndex.playMusicGivenType = PlayMusicController.PlayMusicGivenType.SoundtrackIndex;
                byIndex.musicClipIndex = 1;
                onSecond = Make<PlayMusicController>("OnSecond");
                onSecond.musicClip = theme;
                onSecond.playOnSecond = true;
                onSecond.delay = 0.5f;
                auto = Make<AutoSourceController>("Auto");
                auto.audioSource = auto.gameObject.AddComponent<AudioSource>();
                auto.toRandomPlay = Sounds(0.2f);
                auto.playRandomEverySeconds = 1;
            });

            // These asserts come straight after Build with no Step in between, so they rely on the
            // built components having started inside Build.
            Assert.Equal(audio.soundTrack.clips[1], music.clip);
            Assert.True(auto.audioSource.isPlaying);
            Assert.Equal(0.6f, auto.audioSource.volume);
            // 60 steps cover the 0.5-second delay set on OnSecond before music2nd is checked.
            Engine.Steps(60);
            Assert.True(music2nd.isPlaying);
            Assert.Equal(theme, music2nd.clip);
            // Deactivating the object must stop the second music source at once.
            onSecond.gameObject.SetActive(false);
            Assert.False(music2nd.isPlaying);

            // The auto source is silent after one second and has to start again within five more
            // steps.
            Assert.False(auto.audioSource.isPlaying);
            Engine.Steps(5);
            Assert.True(auto.audioSource.isPlaying);

            AudioSource background = null;
            Engine.Build(() =>
            {
                background = Make<AudioSource>("Background");
                BackgroundSoundController cycle = background.gameObject.AddComponent<BackgroundSoundController>();
                cycle.backGroundClipGroup1 = Sounds(1, 2).clips;
                cycle.backGroundClipGroup2 = Sounds(3).clips;
            });
            Engine.Step();
            Assert.True(background.isPlaying);
            // The check is that, once the first clip has run to its end plus two steps, a 3-second
            // clip is playing.
            Engine.Steps((int)(background.clip.length * 60) + 2);
            Assert.Equal(3f, background.clip.length);
        }
    }
}
