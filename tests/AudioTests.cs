/*
 * Tests AudioManager's mixer levels and music crossfades, and SFX playback through SFXInstance
 * with and without a custom prefab. Fades and sound lifetimes are checked by running frames of set
 * lengths and reading volumes and play states afterwards.
 */
using TORVEVIK.UnityToolkit;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// 44100 * 60 samples at 44100 Hz gives a one-minute stereo clip, long enough never to end
    /// during a test.
    /// </summary>
    private static AudioSource Music(GameObject go)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create("music", 44100 * 60, 2, 44100, false);
        return source;
    }

    [Fact]
    public void MixerLevelsAndMusicCrossfade()
    {
        var go = new GameObject();
        var manager = go.AddComponent<AudioManager>();
        manager.mixer = new AudioMixer();
        manager.sfxVolumeParamName = "sfx";
        manager.musicVolumeParamName = "music";
        // After Setup(false, true) the test expects the sfx parameter at -100 and the music
        // parameter at 0.
        manager.Setup(false, true);
        manager.mixer.GetFloat("sfx", out var sfx);
        manager.mixer.GetFloat("music", out var music);
        Assert.Equal((-100f, 0f), (sfx, music));

        AudioSource first = Music(go), second = Music(go), third = Music(go);
        manager.PlayMusic(first);
        // Halfway through the one-second fade both sources are at 0.5; after the full second the
        // old one has stopped and the new one is at 1.
        manager.CrossFadeMusic(second, 1f);
        EngineLoop.RunFrame(0.5f);
        Assert.Equal((0.5f, 0.5f), (first.volume, second.volume));
        EngineLoop.RunFrame(0.5f);
        Assert.False(first.isPlaying);
        Assert.Equal(1f, second.volume);

        manager.CrossFadeMusic(third, 1f);
        EngineLoop.RunFrame(0.5f);
        // PlayMusic interrupts the fade to third halfway: afterwards first is at full volume,
        // second stays at 0.5 and stopped, and third is stopped too.
        manager.PlayMusic(first);
        EngineLoop.RunFrame(0.5f);
        Assert.Equal((1f, 0.5f), (first.volume, second.volume));
        Assert.False(second.isPlaying);
        Assert.False(third.isPlaying);
        manager.StopCurrentMusic();
        Assert.False(first.isPlaying);
    }

    [Fact]
    public void SfxWithoutPrefabPlaysThenCleansUp()
    {
        var parent = new GameObject().transform;
        var group = new AudioMixerGroup();
        // 22050 samples at 44100 Hz is half a second, so the sound still plays at 0.25 s and is
        // gone by 0.75 s.
        var instance = new SFX { clip = AudioClip.Create("Jump", 22050, 1, 44100, false), group = group }.Play(parent);
        Assert.Equal("SFX_Jump", instance.name);
        Assert.Equal((0f, group, parent), (instance.audioSource.spatialBlend, instance.audioSource.outputAudioMixerGroup, instance.transform.parent));
        EngineLoop.RunFrame(0.25f);
        Assert.True(instance != null && instance.audioSource.isPlaying);
        EngineLoop.RunFrame(0.25f);
        EngineLoop.RunFrame(0.25f);
        // Compared with == null rather than Assert.Null because Unity's overloaded equality
        // reports destroyed objects as null.
        Assert.True(instance == null);
        // With no clip and no prefab, Play returns null.
        Assert.Null(new SFX().Play(parent));
    }

    [Fact]
    public void SfxFromCustomPrefabIsAClone()
    {
        // The prefab is inactive and does not destroy itself, so only the clone is expected to
        // play.
        var prefabObject = new GameObject();
        prefabObject.SetActive(false);
        var prefab = prefabObject.AddComponent<SFXInstance>();
        prefab.autoDestroyOnEnd = false;
        var prefabSource = prefabObject.AddComponent<AudioSource>();
        prefabSource.clip = AudioClip.Create("Bell", 44100, 1, 44100, false);
        var instance = new SFX { customPrefab = prefab }.Play(new GameObject().transform);
        Assert.Equal("SFX_Bell", instance.name);
        Assert.NotSame(prefab, instance);
        Assert.Same(instance.gameObject, instance.audioSource.gameObject);
        Assert.True(instance.audioSource.isPlaying);
        Assert.False(prefabSource.isPlaying);
        instance.RisingPitchShiftingScale(SFXInstance.majorScale, 8);
        // Step 8 of the major scale is expected to give a pitch of 1.06 raised to the 14th power.
        Assert.Equal(UnityEngine.Mathf.Pow(1.06f, 14), instance.audioSource.pitch);
    }
}
