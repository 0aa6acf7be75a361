/*
 * Assigns the player a cohort and persists it through the two delegates passed to Setup. The first
 * GetPlayerCohort call loads the saved name. If that name is null or empty, it draws a random
 * cohort from the ABCohortsDef asset and saves it. The result is then kept in memory for later
 * calls. Setup must run before the first query; without it the query logs an error and returns an
 * empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

namespace TORVEVIK.UnityToolkit.ABTests
{
    public class ToolkitABCohortProvider : IABCohortProvider
    {
        /// <summary>
        /// Always first in the available cohort list, and also the result when a draw falls past
        /// every slice.
        /// </summary>
        public static readonly string ControlCohortName = "Control";

        [SerializeField] private ABCohortsDef cohortsDef;

        private Func<string> getSavedCohortDelegate;
        private Action<string> saveCohortDelegate;

        /// <summary>
        /// Null means not loaded yet; Setup resets it so the next query loads again through the new
        /// delegates.
        /// </summary>
        private string currentCohort;
        private Random random = new Random();

        public void Setup(Func<string> getSavedCohortDelegate, Action<string> saveCohortDelegate)
        {
            this.getSavedCohortDelegate = getSavedCohortDelegate;
            this.saveCohortDelegate = saveCohortDelegate;

            currentCohort = null;
        }

        public override string GetPlayerCohort()
        {
            if (currentCohort != null)
            {
                return currentCohort;
            }

            if (getSavedCohortDelegate == null)
            {
                Debug.LogError("Please call setup of ToolkitABCohortProvider with a valid getSavedCohortDelegate");
                return string.Empty;
            }
            
            // The loaded value is stored before the empty check, so a non-empty saved name is
            // returned as is, even if the asset no longer lists it.
            currentCohort = getSavedCohortDelegate.Invoke();
            Debug.LogFormat("Saved cohort was : {0}", currentCohort);
            if (string.IsNullOrEmpty(currentCohort))
            {
                var cohort = DrawRandomCohort(random, cohortsDef);

                SetCurrentCohort(cohort);
            }

            return currentCohort;
        }

        public void SetCurrentCohort(string cohort)
        {
            if (saveCohortDelegate == null)
            {
                Debug.LogError("Please call setup of ToolkitABCohortProvider with a valid set saveCohortDelegate");
                return;
            }
            
            currentCohort = cohort;
            // The name is saved on every call, including when it is unchanged or set by hand from
            // outside.
            saveCohortDelegate.Invoke(currentCohort);
            Debug.LogFormat("New cohort {0} set", cohort);
        }

        /// <summary>
        /// Each cohort, Control first, gets an equal slice of cohortPercentageChance. With 0.25 and
        /// two extra cohorts, values up to 0.25 give Control, up to 0.5 the first, up to 0.75 the
        /// second, and above that Control again, so a draw never gives an empty cohort.
        /// </summary>
        public static string DrawRandomCohort(Random rand, ABCohortsDef def)
        {
            var cohort = ControlCohortName;
            var allCohorts = GetAvailableCohorts(def);
            // NextDouble returns a value in [0, 1), and the loop compares it against running
            // totals of the slice.
            var val = rand.NextDouble();

            var current = 0.0;
            foreach (var c in allCohorts)
            {
                // The running total grows by one slice per cohort. With a slice of 0.3 and cohorts
                // Control, A and B, a draw of 0.45 passes Control at 0.3 and stops at A at 0.6.
                current += def.cohortPercentageChance;
                if (val <= current)
                {
                    cohort = c;
                    break;
                }
            }
            
            Debug.LogFormat("Draw cohort result : {0}", cohort);
            return cohort;
        }

        public static List<string> GetAvailableCohorts(ABCohortsDef def)
        {
            var allCohorts = new List<string>();
            allCohorts.Add(ControlCohortName);

            // The asset's cohorts follow Control in asset order, and that order sets which slice
            // each one gets.
            allCohorts.AddRange(def.cohorts);

            return allCohorts;
        }

        public override List<string> GetAvailableCohorts()
        {
            return GetAvailableCohorts(cohortsDef);
        }
    }
}
