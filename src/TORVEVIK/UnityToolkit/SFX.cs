/*
 * Serializable sound description. Playing it creates an SFXInstance under a parent, applies the
 * clip and mixer group, names the instance after the clip and starts playback. The instance comes
 * from customPrefab when one is set. Otherwise it is a new GameObject with a 2D AudioSource that
 * destroys itself when the sound ends.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace TORVEVIK.UnityToolkit
{
    [Serializable]
    public class SFX
    {
        public SFXInstance customPrefab;
        public AudioClip clip;
        public AudioMixerGroup group;

        public SFX()
        {

        }

        public SFXInstance Play(Transform parent)
        {
            // With neither a prefab nor a clip there is nothing to play, so null is returned and
            // no object is created.
            if (customPrefab == null && clip == null)
            {
                return null;
            }

            var instance = Instanciate(parent);

            // The clip and group replace what the prefab's source holds only when they are set
            // here.
            if (clip != null)
            {
                instance.audioSource.clip = clip;
            }
            if (group != null)
            {
                instance.audioSource.outputAudioMixerGroup = group;
            }

            if (instance.audioSource.clip != null)
            {
                // The name is taken from the clip actually on the source, which may come from the
                // prefab.
                instance.name = "SFX_" + instance.audioSource.clip.name;
            }
            else
            {
                instance.name = "SFX_noclip";
            }

            instance.audioSource.Play();

            return instance;
        }

        private SFXInstance Instanciate(Transform parent)
        {
            SFXInstance result;
            if (customPrefab != null && !customPrefab.Equals(null))
            {
                result = GameObject.Instantiate<SFXInstance>(customPrefab);
            }
            else
            {
                result = createDefaultInstance();
            }

            result.gameObject.transform.parent = parent;
            // The instance sits at its parent's origin, so the sound plays where the parent is.
            result.gameObject.transform.localPosition = Vector3.zero;

            return result;
        }

        private SFXInstance createDefaultInstance()
        {
            var go = new GameObject();

            var source = go.AddComponent<AudioSource>();
            // A spatialBlend of 0 makes the sound fully 2D, so the parent's position does not
            // affect it.
            source.spatialBlend = 0f;
            source.playOnAwake = true;

            SFXInstance result = go.AddComponent<SFXInstance>();
            // Default instances delete themselves when playback stops.
            result.autoDestroyOnEnd = true;
            result.audioSource = source;

            return result;
        }
    }
}
