/*
 * Tests progress tracking for achievements keyed by a condition type. Progress is kept in an
 * in-memory AchievementsData, each finished achievement fires onAchievementDone once, and when a
 * UnitySocialAchievementsProvider is attached its progress is reported to the Social platform as a
 * percentage. Every test uses its own id prefix because the Social platform keeps the achievements
 * it creates for the life of the process.
 */
using System.Collections.Generic;
using System.Linq;
using TORVEVIK.UnityToolkit.Achievements;
using UnityEngine;
using Xunit;

public enum Condition
{
    Kill,
    Level
}

/// <summary>
/// Closes the generic achievement definitions over Condition so the controller can be built for
/// these tests.
/// </summary>
public class ConditionDef : AchievementDef<Condition>
{
}

public class ConditionsDef : AchievementsDef<ConditionDef, Condition>
{
}

/// <summary>
/// Keeps its data in a public field, skips saving and records the id of each achievement reported
/// as done.
/// </summary>
public class TestAchievements : AchievementsControllerBase<ConditionsDef, ConditionDef, Condition>
{
    public AchievementsData data = new AchievementsData();
    public List<string> done = new List<string>();

    protected override AchievementsData GetAchievementsData()
    {
        return data;
    }

    protected override void SaveAchievementsData()
    {
    }

    protected override void ListenToEvents()
    {
        onAchievementDone.AddListener(def => done.Add(def.id));
    }

    public void Kill(int count)
    {
        IncrementType(Condition.Kill, count);
    }
}

public class AchievementsTests
{
    /// <summary>
    /// Two kill achievements (targets 1 and 3) and one level achievement (target 2), with platform
    /// ids of their own so that the Social platform's held achievements stay apart between tests.
    /// </summary>
    private static TestAchievements Controller(string prefix, bool withProvider, params AchievementState[] states)
    {
        // The object stays inactive while states, definition and provider are set, so all three
        // are in place when it is switched on.
        Application.isEditor = true;
        var go = new GameObject();
        go.SetActive(false);
        var controller = go.AddComponent<TestAchievements>();
        controller.data.states.AddRange(states);
        EngineLoop.SetSerializedField(controller, "definition", new ConditionsDef { achievements = new List<ConditionDef>
        {
            new ConditionDef { id = "first", platformId = prefix + "first", conditionType = Condition.Kill, targetCount = 1 },
            new ConditionDef { id = "hunter", platformId = prefix + "hunter", conditionType = Condition.Kill, targetCount = 3 },
            new ConditionDef { id = "explorer", platformId = prefix + "explorer", conditionType = Condition.Level, targetCount = 2 },
        } });
        if (withProvider)
        {
            EngineLoop.SetSerializedField(controller, "socialProvider", go.AddComponent<UnitySocialAchievementsProvider>());
        }
        go.SetActive(true);
        // Runs one frame after activation; StartReportsAchievementsAlreadyDone relies on it to
        // report saved progress.
        EngineLoop.RunFrame(0.1f);
        return controller;
    }

    /// <summary>
    /// Returns -1 if nothing matches; LoadAchievements calls back straight away, so the value is
    /// set before returning, and Last takes the newest platform entry for that id.
    /// </summary>
    private static double HeldProgress(string platformId)
    {
        double progress = -1;
        Social.LoadAchievements(all => progress = all.Last(a => a.id == platformId).percentCompleted);
        return progress;
    }

    private static int Progress(TestAchievements controller, string id)
    {
        return controller.GetState(controller.GetAchievementDef(id), false).progress;
    }

    [Fact]
    public void IncrementsUpToDoneFireTheEventOnceAndReportToSocial()
    {
        // Kill(1) finishes first (target 1); the second Kill(1) brings hunter to 2 of 3, reported
        // as 0, and does not fire first again.
        var controller = Controller("job_", true);
        controller.Kill(1);
        controller.Kill(1);
        Assert.Equal(new[] { "first" }, controller.done);
        Assert.Equal(100, HeldProgress("job_first"));
        Assert.Equal(0, HeldProgress("job_hunter"));
        // hunter goes from 2 to 7 and is expected to stop at its target of 3.
        controller.Kill(5);
        Assert.Equal(new[] { "first", "hunter" }, controller.done);
        Assert.Equal(3, Progress(controller, "hunter"));
        Assert.Equal(100, HeldProgress("job_hunter"));
    }

    [Fact]
    public void DoneProgressNeitherGrowsNorMovesBack()
    {
        var controller = Controller("set_", true);
        // Setting 3 finishes first and hunter; setting 0 afterwards and adding 2 both leave hunter
        // at 3, and each done event fires only once.
        controller.SetType(Condition.Kill, 3);
        controller.SetType(Condition.Kill, 0);
        controller.Kill(2);
        Assert.Equal(3, Progress(controller, "hunter"));
        Assert.Equal(new[] { "first", "hunter" }, controller.done);
    }

    [Fact]
    public void UnlockAllCompletesEveryAchievement()
    {
        var controller = Controller("all_", true);
        controller.UnlockAll();
        // explorer has no Level events here, so reaching its target of 2 comes from UnlockAll
        // alone.
        Assert.Equal(2, Progress(controller, "explorer"));
        Assert.Equal(new[] { "first", "hunter", "explorer" }, controller.done);
        Assert.Equal(100, HeldProgress("all_explorer"));
    }

    [Fact]
    public void StartReportsAchievementsAlreadyDone()
    {
        // hunter starts finished at 3 of 3 and explorer part way at 1 of 2; only the finished one
        // is expected to show 100 on the platform.
        Controller("start_", true, new AchievementState { id = "hunter", progress = 3 }, new AchievementState { id = "explorer", progress = 1 });
        Assert.Equal(100, HeldProgress("start_hunter"));
        Assert.Equal(0, HeldProgress("start_explorer"));
    }

    [Fact]
    public void WithoutProviderProgressIsStillTracked()
    {
        var controller = Controller("none_", false);
        controller.Kill(2);
        Assert.Equal(2, Progress(controller, "hunter"));
        Assert.Equal(new[] { "first" }, controller.done);
    }
}
