/*
 * Tests A/B cohort assignment and feature switching. A cohort is drawn from a seeded random value
 * cut into equal slices, kept through the get and save callbacks passed to Setup, and read by
 * ABFeaturesController to decide which features are on. The assembly attribute turns off test
 * parallelization for every test in the assembly, because tests across these files change shared
 * static state such as Time.timeScale, Application.platform, the ad result and the Social
 * platform's list of achievements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORVEVIK.UnityToolkit.ABTests;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ABTestsTests
{
    /// <summary>
    /// Two named cohorts plus the implicit Control; chance is the width of each cohort's slice of
    /// the draw.
    /// </summary>
    private static ABCohortsDef Def(float chance)
    {
        return new ABCohortsDef { cohortPercentageChance = chance, cohorts = new List<string> { "A", "B" } };
    }

    /// <summary>
    /// The definition goes into the serialized field before Setup runs, so it is in place by the
    /// time Setup is called.
    /// </summary>
    private static ToolkitABCohortProvider Provider(ABCohortsDef def, Func<string> get, Action<string> save)
    {
        var provider = new GameObject().AddComponent<ToolkitABCohortProvider>();
        EngineLoop.SetSerializedField(provider, "cohortsDef", def);
        provider.Setup(get, save);
        return provider;
    }

    [Fact]
    public void DrawGivesEachCohortItsSliceControlFirstAndControlAbove()
    {
        // With slices of 0.25, ceil(val / 0.25) - 1 maps (0, 0.25] to Control, (0.25, 0.5] to A
        // and (0.5, 0.75] to B, and Math.Min folds everything above 0.75 into the second Control;
        // for example 0.6 gives ceil(2.4) - 1 = 2, which is B, and 0.9 gives 4 - 1, capped at 3,
        // which is Control.
        var names = new[] { "Control", "A", "B", "Control" };
        var seen = new HashSet<string>();
        for (var seed = 0; seed < 60; seed++)
        {
            // A fresh Random with the same seed yields the same first value, so the expectation
            // matches the provider's draw only if it takes a single NextDouble from the generator
            // it is given.
            var val = new System.Random(seed).NextDouble();
            var expected = names[Math.Min(3, (int)Math.Ceiling(val / 0.25) - 1)];
            Assert.Equal(expected, ToolkitABCohortProvider.DrawRandomCohort(new System.Random(seed), Def(0.25f)));
            seen.Add(expected);
        }
        // Across the 60 seeds every cohort name turns up at least once.
        Assert.Equal(3, seen.Count);
        // Confirms that at least one seed lands above 0.75, so the upper Control range is really
        // exercised.
        Assert.Contains(Enumerable.Range(0, 60), seed => new System.Random(seed).NextDouble() > 0.75);
        Assert.Equal(new List<string> { "Control", "A", "B" }, ToolkitABCohortProvider.GetAvailableCohorts(Def(0.25f)));
    }

    [Fact]
    public void DrawnCohortIsSavedThenReadBackWithoutDrawingAgain()
    {
        // Null stands for nothing saved yet; saves counts how often the save callback fires.
        string saved = null;
        var saves = 0;
        var drawn = Provider(Def(1f / 3f), () => saved, c => { saved = c; saves++; }).GetPlayerCohort();
        Assert.Contains(drawn, new[] { "Control", "A", "B" });
        Assert.Equal(drawn, saved);
        // A second provider over the same storage must read back the saved cohort instead of
        // drawing again, which the single save confirms.
        Assert.Equal(drawn, Provider(Def(1f / 3f), () => saved, c => { saved = c; saves++; }).GetPlayerCohort());
        Assert.Equal(1, saves);
    }

    [Fact]
    public void WithoutSetupTheCohortIsEmpty()
    {
        var provider = new GameObject().AddComponent<ToolkitABCohortProvider>();
        Assert.Equal(string.Empty, provider.GetPlayerCohort());
    }

    /// <summary>
    /// shop is off by default and switched on for A; ads is on by default and has both an on and an
    /// off modifier for A, and the test below expects it off for A.
    /// </summary>
    private static ABFeaturesController Features(ToolkitABCohortProvider provider)
    {
        var controller = new GameObject().AddComponent<ABFeaturesController>();
        controller.cohortProvider = provider;
        controller.def = new ABFeaturesDef { features = new List<ABFeature>
        {
            new ABFeature { id = "shop", modifierCohort = new List<ABCohortDef> { new ABCohortDef { cohort = "A" } } },
            new ABFeature { id = "ads", defaultOn = true, modifierCohort = new List<ABCohortDef>
            {
                new ABCohortDef { cohort = "A", onModifier = true }, new ABCohortDef { cohort = "A", onModifier = false },
            } },
        } };
        return controller;
    }

    [Fact]
    public void FeatureIsSwitchedByTheCohortModifier()
    {
        string saved = "A";
        Features(Provider(Def(0.25f), () => saved, c => saved = c));
        // Reads through the static Instance, expecting it to refer to the controller just created.
        Assert.True(ABFeaturesController.Instance.IsFeatureActive("shop"));
        Assert.False(ABFeaturesController.Instance.IsFeatureActive("ads"));
        Assert.False(ABFeaturesController.Instance.IsFeatureActive("unknown"));
    }

    [Fact]
    public void CachedAnswerHoldsUntilClearCacheOrUseCacheFalse()
    {
        string saved = "A";
        var provider = Provider(Def(0.25f), () => saved, c => saved = c);
        var features = Features(provider);
        Assert.True(features.IsFeatureActive("shop"));
        // Changing the cohort writes B through the save callback at once, but the cached feature
        // answers are left as they were.
        provider.SetCurrentCohort("B");
        Assert.Equal("B", saved);
        Assert.True(features.IsFeatureActive("shop"));
        // Passing false bypasses the cache and gives B's answer, and the next cached call still
        // returns the old value, so a bypassing call does not overwrite the cache.
        Assert.False(features.IsFeatureActive("shop", false));
        Assert.True(features.IsFeatureActive("shop"));
        features.ClearCache();
        Assert.False(features.IsFeatureActive("shop"));
    }
}
