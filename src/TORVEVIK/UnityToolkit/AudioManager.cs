/*
 * Controls music and sound-effect volume through AudioMixer parameters and plays music through one
 * current AudioSource. PlayMusic switches tracks at once. CrossFadeMusic runs a coroutine that
 * fades the old source out and the new one in. Both cancel any running crossfade first.
 * currentMusicSource changes as soon as a crossfade starts, not when it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace TORVEVIK.UnityToolkit
{
    public class AudioManager : MonoBehaviour
    {
        public AudioMixer mixer;
        /// <summary>
        /// These must name parameters exposed on the mixer, since SetGroupEnabled writes them by
        /// name.
        /// </summary>
        public string sfxVolumeParamName;
        public string musicVolumeParamName;

        private AudioSource currentMusicSource;
        /// <summary>
        /// Non-null only while a crossfade runs; fadingOutMusicSource is the track that fade is
        /// lowering.
        /// </summary>
        private IEnumerator crossFadeCoroutine;
        private AudioSource fadingOutMusicSource;

        private void Awake()
        {

        }

        public void Setup(bool sfxEnabled, bool musicEnabled)
        {
            SetMusicEnabled(musicEnabled);
            SetSFXEnabled(sfxEnabled);
        }

        public void SetMusicEnabled(bool enabled)
        {
            SetGroupEnabled(musicVolumeParamName, enabled);
        }

        public void SetSFXEnabled(bool enabled)
        {
            SetGroupEnabled(sfxVolumeParamName, enabled);
        }

        private void SetGroupEnabled(string paramName, bool enabled)
        {
            // 0 dB is full level and -100 dB is close to silent, so a group is muted by
            // attenuation while its sources keep playing.
            mixer.SetFloat(paramName, enabled ? 0f : -100f);
        }

        public void StopCurrentMusic()
        {
            if (currentMusicSource != null)
            {
                currentMusicSource.Stop();
                currentMusicSource = null;
            }
        }

        public void PlayMusic(AudioSource source)
        {
            // Stopping a running crossfade first keeps it from changing volumes on the new source,
            // and stops the track it was fading out.
            StopCrossFade();
            StopCurrentMusic();

            source.volume = 1f;
            source.Play();
            currentMusicSource = source;
        }

        private void StopCrossFade()
        {
            if (crossFadeCoroutine != null)
            {
                StopCoroutine(crossFadeCoroutine);
                crossFadeCoroutine = null;
                if (fadingOutMusicSource)
                {
                    // The old track is stopped outright, because its fade will never finish.
                    fadingOutMusicSource.Stop();
                }
            }
        }

        public void CrossFadeMusic(AudioSource newSource, float duration)
        {
            StopCrossFade();
            // This may be null when nothing was playing, and the coroutine checks each source
            // before using it.
            fadingOutMusicSource = currentMusicSource;
            crossFadeCoroutine = CrossFadeCoroutine(currentMusicSource, newSource, duration);
            // Set before the fade so that StopCurrentMusic or a later switch acts on the incoming
            // track.
            currentMusicSource = newSource;

            StartCoroutine(crossFadeCoroutine);
        }

        private IEnumerator CrossFadeCoroutine(AudioSource prevSource, AudioSource newSource, float duration)
        {
            if (newSource)
            {
                newSource.Play();
            }

            var t = 0f;
            // A duration of 0 or less skips the loop and goes straight to the final volumes.
            while (t < duration)
            {
                // advance rises from 0 toward 1. With a duration of 2 and t at 0.5, the old source
                // is at 0.75 and the new one at 0.25.
                var advance = t / duration;
                if (prevSource)
                {
                    prevSource.volume = 1f - advance;
                }
                if (newSource)
                {
                    newSource.volume = advance;
                }
                yield return new WaitForEndOfFrame();
                // t grows by scaled Time.deltaTime after each frame, so the fade follows time
                // scale and does not progress while it is 0.
                t += Time.deltaTime;
            }
            if (prevSource)
            {
                prevSource.Stop();
            }
            if (newSource)
            {
                newSource.volume = 1f;
            }
            // Cleared so a later StopCrossFade treats this fade as finished.
            crossFadeCoroutine = null;
            yield return null;
        }
    }
}
