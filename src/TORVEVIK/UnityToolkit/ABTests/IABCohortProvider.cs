/*
 * Abstract component base that ABFeaturesController asks for the current player's cohort and for
 * the list of possible cohorts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.ABTests
{
    public abstract class IABCohortProvider : MonoBehaviour
    {
        public abstract string GetPlayerCohort();
        
        public abstract List<string> GetAvailableCohorts();
    }
}
