/*
 * Asset holding the extra cohort names and the probability slice each cohort gets when
 * ToolkitABCohortProvider draws a player's cohort.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.ABTests
{
    [CreateAssetMenu(fileName = "ABCohortsDef", menuName = "TORVEVIK/New AB Cohorts Def")]
    public class ABCohortsDef : ScriptableObject
    {
        public float cohortPercentageChance;
        public List<string> cohorts;
    }
}
