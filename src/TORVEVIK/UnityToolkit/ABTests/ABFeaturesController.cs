/*
 * Decides whether a feature id is on for the current player, using the rules in an ABFeaturesDef
 * asset and the cohort given by an IABCohortProvider. IsFeatureActive checks a per-id cache first.
 * On a miss it evaluates the feature's default and its cohort overrides, then stores the result. A
 * cached answer does not follow later cohort changes until ClearCache runs or a caller passes
 * useCache false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.ABTests
{
    public class ABFeaturesController : UniqueInstance<ABFeaturesController>
    {
        [SerializeField] public IABCohortProvider cohortProvider;
        [SerializeField] public ABFeaturesDef def;

        /// <summary>
        /// Results are keyed by feature id, and false is cached too; GetCachedValue's nullable
        /// return tells a cached false apart from a miss.
        /// </summary>
        private Dictionary<string, bool> features = new Dictionary<string, bool>();

        public void ClearCache()
        {
            features.Clear();
        }

        public bool IsFeatureActive(string id, bool useCache = true)
        {
            if (useCache)
            {
                var cachedValue = GetCachedValue(id);
                if (cachedValue != null)
                {
                    return cachedValue.Value;
                }
            }

            var res = CheckFeatureActiveInternal(id);

            if (useCache)
            {
                CacheValue(id, res);
            }

            return res;
        }

        protected bool? GetCachedValue(string id)
        {
            if (features.ContainsKey(id)) return features[id];
            return null;
        }
        
        protected void CacheValue(string id, bool value)
        {
            features[id] = value;
        }
        
        protected bool CheckFeatureActiveInternal(string id)
        {
            var feature = def.features.Find(f => f.id == id);

            // An id missing from the asset counts as off, and that false is cached like any other
            // result.
            if (feature == null)
            {
                return false;
            }

            bool active = feature.defaultOn;

            // Each matching entry overwrites active, so when several entries name the player's
            // cohort the last one in the list wins; with no match, defaultOn stands.
            foreach (var ab in feature.modifierCohort)
            {
                if (CohortIs(ab.cohort))
                {
                    active = ab.onModifier;
                }
            }

            return active;
        }

        protected bool CohortIs(string value)
        {
            // The provider is queried again for every modifier entry, so it relies on the provider
            // returning the same cohort each time.
            var currentCohort = cohortProvider.GetPlayerCohort();
            return currentCohort == value;
        }
    }
}
