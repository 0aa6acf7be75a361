// Does the engine's part for the game's scripts: builds the objects in code, sets their serialized
// fields as the inspector would, runs frames with EngineLoop.RunFrame and prints what each job returns.
using System;
using System.Collections.Generic;
using TORVEVIK.UnityToolkit;
using TORVEVIK.UnityToolkit.ABTests;
using TORVEVIK.UnityToolkit.Achievements;
using TORVEVIK.UnityToolkit.Ads;
using TORVEVIK.UnityToolkit.Pooling;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;

Console.WriteLine("== AB tests");
// Control takes draws up to 0.25 and above 0.75, about half of players, and each named cohort gets
// about a quarter.
var cohortsDef = new ABCohortsDef { cohortPercentageChance = 0.25f, cohorts = new List<string> { "BigButtons", "NoTutorial" } };
// Null means nothing is saved yet, so the first GetPlayerCohort draws a cohort and stores it here
// through the save delegate.
string savedCohort = null; // the player's saved data
var cohortProvider = new GameObject().AddComponent<ToolkitABCohortProvider>();
EngineLoop.SetSerializedField(cohortProvider, "cohortsDef", cohortsDef);
cohortProvider.Setup(() => savedCohort, cohort => savedCohort = cohort);
Console.WriteLine("Cohort drawn: '{0}', saved: '{1}'", cohortProvider.GetPlayerCohort(), savedCohort);
// A second provider with the same delegates finds the saved cohort and returns it without drawing
// again.
var secondStart = new GameObject().AddComponent<ToolkitABCohortProvider>();
EngineLoop.SetSerializedField(secondStart, "cohortsDef", cohortsDef);
secondStart.Setup(() => savedCohort, cohort => savedCohort = cohort);
Console.WriteLine("Cohort on a second start: '{0}'", secondStart.GetPlayerCohort());
var featuresController = new GameObject().AddComponent<ABFeaturesController>();
featuresController.cohortProvider = secondStart;
// DailyReward has no modifiers, so defaultOn keeps it on for everyone; LargeShopButton changes
// from its default only for a BigButtons player.
featuresController.def = new ABFeaturesDef { features = new List<ABFeature>
{
    new ABFeature { id = "DailyReward", defaultOn = true, modifierCohort = new List<ABCohortDef>() },
    new ABFeature { id = "LargeShopButton", modifierCohort = new List<ABCohortDef> { new ABCohortDef { cohort = "BigButtons" } } },
} };
foreach (var id in new[] { "DailyReward", "LargeShopButton" })
{
    Console.WriteLine("Feature {0}: {1}", id, ABFeaturesController.Instance.IsFeatureActive(id));
}

Console.WriteLine("== Achievements");
Application.isEditor = true;
var achievementsObject = new GameObject();
var achievements = achievementsObject.AddComponent<GameAchievementsController>();
EngineLoop.SetSerializedField(achievements, "definition", new GameAchievementsDef { achievements = new List<GameAchievementDef>
{
    new GameAchievementDef { id = "FirstBlood", platformId = "ach_first_blood", conditionType = GameCondition.EnemyKilled, targetCount = 1 },
    new GameAchievementDef { id = "Hunter", platformId = "ach_hunter", conditionType = GameCondition.EnemyKilled, targetCount = 3 },
    new GameAchievementDef { id = "Explorer", platformId = "ach_explorer", conditionType = GameCondition.LevelDone, targetCount = 5 },
} });
EngineLoop.SetSerializedField(achievements, "socialProvider", achievementsObject.AddComponent<UnitySocialAchievementsProvider>());
achievements.onAchievementDone.AddListener(def => Console.WriteLine("Achievement done: {0}", def.id));
// Game drops events that have no handler, so progress only counts once ListenToEvents has
// subscribed the controller.
EngineLoop.RunFrame(1f / 60f);
// Three kills reach both EnemyKilled targets, 1 and 3, while one LevelDone is only 1 of Explorer's
// 5.
for (var i = 0; i < 3; i++)
{
    Game.EnemyKilled();
}
Game.LevelDone();
Social.LoadAchievements(held =>
{
    foreach (var achievement in held)
    {
        Console.WriteLine("Social platform holds {0} at {1}", achievement.id, achievement.percentCompleted);
    }
});

Console.WriteLine("== Ads");
var adsObject = new GameObject();
// Kept inactive while fields are set: the provider's Awake reads androidGameId and only runs when
// the object is activated.
adsObject.SetActive(false);
var adsProvider = adsObject.AddComponent<UnityMonetV3AdsProvider>();
adsProvider.androidGameId = "1234567";
var ads = adsObject.AddComponent<AdsController>();
ads.provider = adsProvider;
adsObject.SetActive(true);
// The provider delivers results from a coroutine at the end of a frame, even for a missing
// placement, so these print during the next RunFrame.
ads.ShowVideoAd(result => Console.WriteLine("Interstitial ad: {0}", result));
ads.ShowRewardedAd(result => Console.WriteLine("Rewarded ad: {0}", result));
EngineLoop.RunFrame(1f / 60f);
ads.ShowBanner();
Console.WriteLine("Banner showing: {0}", Advertisement.Banner.isShowing);
ads.HideBanner();
Console.WriteLine("Banner showing after hide: {0}", Advertisement.Banner.isShowing);
new GameObject().AddComponent<AdsController>().ShowRewardedAd(result => Console.WriteLine("Rewarded ad with no provider: {0}", result));

Console.WriteLine("== Music and sound effects");
var mixer = new AudioMixer();
var audioObject = new GameObject();
var audioManager = audioObject.AddComponent<AudioManager>();
audioManager.mixer = mixer;
audioManager.sfxVolumeParamName = "SFXVolume";
audioManager.musicVolumeParamName = "MusicVolume";
// SFX on and music off: SFXVolume is set to 0 dB and MusicVolume to -100 dB.
audioManager.Setup(true, false);
mixer.GetFloat("SFXVolume", out var sfxLevel);
mixer.GetFloat("MusicVolume", out var musicLevel);
Console.WriteLine("SFX level: {0} dB, music level: {1} dB", sfxLevel, musicLevel);
var menuMusic = audioObject.AddComponent<AudioSource>();
// 44100 × 60 samples at 44100 Hz last 60 seconds, longer than the fade, so neither track stops by
// itself.
menuMusic.clip = AudioClip.Create("Menu", 44100 * 60, 2, 44100, false);
var levelMusic = audioObject.AddComponent<AudioSource>();
levelMusic.clip = AudioClip.Create("Level", 44100 * 60, 2, 44100, false);
audioManager.PlayMusic(menuMusic);
// With 0.5 second frames, the first leaves both tracks at 0.5 and the second ends the fade,
// stopping Menu and setting Level to 1.
audioManager.CrossFadeMusic(levelMusic, 1f);
EngineLoop.RunFrame(0.5f);
Console.WriteLine("Crossfade halfway: Menu {0}, Level {1}", menuMusic.volume, levelMusic.volume);
EngineLoop.RunFrame(0.5f);
Console.WriteLine("Crossfade done: Menu playing {0}, Level {1}", menuMusic.isPlaying, levelMusic.volume);
var sfxParent = new GameObject().transform;
// 22050 samples at 44100 Hz is half a second; the four quarter-second frames below run past its
// end.
var jump = new SFX { clip = AudioClip.Create("Jump", 22050, 1, 44100, false), group = new AudioMixerGroup() };
var jumpInstance = jump.Play(sfxParent);
Console.WriteLine("Playing {0}", jumpInstance.name);
for (var i = 0; i < 4; i++)
{
    EngineLoop.RunFrame(0.25f);
}
Console.WriteLine("Jump instance gone after its clip: {0}", jumpInstance == null);
var coinPrefabObject = new GameObject();
// Kept inactive because an active prefab's SFXInstance would destroy it on the first Update, since
// its source is not playing.
coinPrefabObject.SetActive(false);
var coinPrefab = coinPrefabObject.AddComponent<SFXInstance>();
coinPrefab.audioSource = coinPrefabObject.AddComponent<AudioSource>();
var coin = new SFX { customPrefab = coinPrefab, clip = AudioClip.Create("Coin", 44100, 1, 44100, false) };
var coinInstance = coin.Play(sfxParent);
// Eight majorScale steps sum to 14 semitones, so pitch is 1.06 to the 14th, about 2.261.
coinInstance.RisingPitchShiftingScale(SFXInstance.majorScale, 8);
Console.WriteLine("Custom prefab clone: {0}, clip {1}, pitch {2:0.000}", coinInstance.name, coinInstance.audioSource.clip.name, coinInstance.audioSource.pitch);

Console.WriteLine("== Camera, billboard and pool");
var cameraObject = new GameObject { tag = "MainCamera" };
var camera = cameraObject.AddComponent<Camera>();
// At 10 units with a 60 degree vertical field of view, the view is 2 × 10 × tan 30°, about 11.55,
// tall and 11.55 × 16/9, about 20.53, wide.
camera.fieldOfView = 60f;
camera.aspect = 16f / 9f;
camera.transform.position = new Vector3(0f, 0f, -10f);
var bounds = CameraUtils.GetCamBounds(camera, 0f);
Console.WriteLine("At z 0: top {0:0.00}, bottom {1:0.00}, width {2:0.00}", bounds.top, bounds.bottom, CameraUtils.GetFrustumWidthAtZ(camera, 0f));
Console.WriteLine("Camera z for a width of 20 at z 0: {0:0.00}", CameraUtils.GetCamZForFrustumWidthAtZ(camera, 0f, 20f));
camera.transform.rotation = new Quaternion(0f, 0.3826834f, 0f, 0.9238795f);
var billboard = new GameObject().AddComponent<FacingCamera>();
EngineLoop.RunFrame(1f / 60f);
Console.WriteLine("Billboard rotation y {0}, w {1}", billboard.transform.rotation.y, billboard.transform.rotation.w);
var effectPrefab = new GameObject { name = "Effect" };
effectPrefab.SetActive(false);
effectPrefab.AddComponent<DelayedDestroy>().delay = 1f;
var effect = PoolsManager.GetObject(effectPrefab);
EngineLoop.RunFrame(0.5f);
Console.WriteLine("{0} active after 0.5 s: {1}", effect.name, effect.activeSelf);
EngineLoop.RunFrame(0.5f);
Console.WriteLine("{0} active after 1 s: {1}", effect.name, effect.activeSelf);
// GetObject hands out a released object before making a new one, so this is the same object only
// if the first went back to the pool.
var effectAgain = PoolsManager.GetObject(effectPrefab);
EngineLoop.RunFrame(0.5f);
Console.WriteLine("Got again: same object {0}, active 0.5 s later: {1}", ReferenceEquals(effect, effectAgain), effectAgain.activeSelf);

Console.WriteLine("== Version and ambiances");
var version = VersionUtils.GetVersionData();
Console.WriteLine("Version code {0}, long name {1}, full debug version {2}", version.GetVersionCode(), version.GetVersionLongName(), version.GetFullDebugVersion());
var ambiancesDef = Resources.Load<AmbiancesDef>("AmbiancesDef");
foreach (var ambiance in ambiancesDef.ambiances)
{
    foreach (var special in ambiance.specialColors)
    {
        Console.WriteLine("Ambiance {0}: {1} = ({2}, {3}, {4}, {5})", ambiance.id, special.id, special.color.r, special.color.g, special.color.b, special.color.a);
    }
}
foreach (var special in ambiancesDef.specialsMatRef)
{
    Console.WriteLine("Special material {0}: {1}", special.id, special.material.name);
}

public enum GameCondition
{
    EnemyKilled,
    LevelDone
}

public class GameAchievementDef : AchievementDef<GameCondition>
{
}

public class GameAchievementsDef : AchievementsDef<GameAchievementDef, GameCondition>
{
}

/// <summary>
/// The game's events, which the achievements listen to.
/// </summary>
public static class Game
{
    public static event Action<GameCondition> onProgress;

    public static void EnemyKilled()
    {
        onProgress?.Invoke(GameCondition.EnemyKilled);
    }

    public static void LevelDone()
    {
        onProgress?.Invoke(GameCondition.LevelDone);
    }
}

public class GameAchievementsController : AchievementsControllerBase<GameAchievementsDef, GameAchievementDef, GameCondition>
{
    private AchievementsData data = new AchievementsData();

    protected override AchievementsData GetAchievementsData()
    {
        return data;
    }

    protected override void SaveAchievementsData()
    {
        Console.WriteLine("Saved: {0}", string.Join(", ", data.states.ConvertAll(state => state.id + " " + state.progress)));
    }

    protected override void ListenToEvents()
    {
        Game.onProgress += condition => IncrementType(condition, 1);
    }
}
