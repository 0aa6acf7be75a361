/*
 * Serializable feature-flag data: each feature has an id, a default state and a list of cohort
 * overrides, which ABFeaturesController reads in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.ABTests
{
    [CreateAssetMenu(fileName = "FeaturesDef", menuName = "TORVEVIK/New AB Features Def")]
    public class ABFeaturesDef : ScriptableObject
    {
        public List<ABFeature> features;
    }
    
    [Serializable]
    public class ABFeature
    {
        public string id;
        public bool defaultOn;
        public List<ABCohortDef> modifierCohort;
    }
    
    [Serializable]
    public class ABCohortDef
    {
        public string cohort;
        /// <summary>
        /// Defaults to true, so listing a cohort turns the feature on for it unless this is
        /// cleared.
        /// </summary>
        public bool onModifier = true;
    }
}
