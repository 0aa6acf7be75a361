// Stand-in for the Unity engine's audio, not the engine itself: nothing is heard. A source plays for
// its clip's length over |pitch| in scaled time, as EngineLoop.RunFrame advances it; the mixer keeps
// the values set on its exposed parameters.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public bool playOnAwake;

        private float playedTime;
        private bool playing;

        public bool isPlaying => playing && clip != null;

        public void Play()
        {
            playing = clip != null;
            playedTime = 0f;
        }

        public void Stop()
        {
            playing = false;
        }

        internal void Advance(float deltaTime)
        {
            if (isPlaying)
            {
                playedTime += deltaTime;
                playing = playedTime < clip.length / Math.Abs(pitch);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
