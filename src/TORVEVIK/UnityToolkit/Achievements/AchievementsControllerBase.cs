/*
 * Generic base that tracks achievement progress against definitions and reports completions to an
 * optional social provider. Subclasses supply the save data and its persistence and hook game
 * events in ListenToEvents. They then call IncrementType or SetType, which update every definition
 * with a matching condition type, clamp progress at targetCount, raise onAchievementDone as one
 * completes, and save once after the loop. On Start, once the social provider has loaded, already
 * completed achievements are reported again.
 */
using System;
using System.Runtime.Serialization.Formatters;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace TORVEVIK.UnityToolkit.Achievements
{
    public abstract class AchievementsControllerBase<AchievementsDefType, AchievementDefType, ConditionType> : MonoBehaviour where AchievementsDefType : AchievementsDef<AchievementDefType, ConditionType> where AchievementDefType : AchievementDef<ConditionType> where ConditionType : struct
    {
        [Serializable]
        public class OnAchievementDone : UnityEvent<AchievementDefType> { };

        /// <summary>
        /// Not serialized, so listeners can only be added from code, not in the inspector.
        /// </summary>
        [NonSerialized] public OnAchievementDone onAchievementDone = new OnAchievementDone();

        [SerializeField] protected AchievementsDefType definition;
        [SerializeField] private ISocialAchievementsProvider socialProvider;

        /// <summary>
        /// Called on every state lookup; GetState adds new states to the returned object's list
        /// directly, so it must return the same instance that SaveAchievementsData writes.
        /// </summary>
        protected abstract AchievementsData GetAchievementsData();
        protected abstract void SaveAchievementsData();
        protected abstract void ListenToEvents();

        private void Start()
        {
            if (socialProvider != null)
            {
                socialProvider.Load(OnSocialAchievementsLoaded);
            }

            ListenToEvents();
        }

        public AchievementDefType GetAchievementDef(string id)
        {
            return definition.achievements.Find(d => d.id == id);
        }

        public bool IsDone(AchievementDefType def, AchievementState state)
        {
            return state.progress >= def.targetCount;
        }

        public AchievementState GetState(AchievementDefType ach, bool create)
        {
            var data = GetAchievementsData();
            // States are matched by achievement id. GetState only adds one when none is found, so
            // each id has at most one state through this path.
            var result = data.states.Find((achSt) => achSt.id == ach.id);
            // With create false a missing state gives null, and ReportAll relies on that to skip
            // achievements never touched.
            if (result == null && create)
            {
                result = new AchievementState();
                result.id = ach.id;
                data.states.Add(result);
            }

            return result;
        }

        public void UnlockAll()
        {
            foreach (var item in definition.achievements)
            {
                // Set skips achievements already done, so UnlockAll raises onAchievementDone only
                // for those not finished yet, then saves once.
                Set(item, item.targetCount);
            }
            SaveAchievementsData();
        }

        private void OnSocialAchievementsLoaded()
        {
            // In the editor the platform achievements are created locally before everything is
            // reported.
            if (Application.isEditor)
            {
                CreateSocialAchievements();
            }
            ReportAll();
        }

        protected void IncrementType(ConditionType type, int incCount)
        {
            foreach (var item in definition.achievements)
            {
                if (item.conditionType.Equals(type))
                {
                    Increment(item, incCount);
                }
            }
            SaveAchievementsData();
        }

        private void Increment(AchievementDefType ach, int inc)
        {
            var achState = GetState(ach, true);
            // Completed achievements are not updated again, so the done event fires once per
            // achievement. Example: with a target of 10 and progress of 8, an increment of 5
            // stores min(13, 10) = 10 and CheckDone raises the event.
            if (!IsDone(ach, achState))
            {
                achState.progress = Mathf.Min(achState.progress + inc, ach.targetCount);
                CheckDone(ach, achState);
            }
        }

        public void SetType(ConditionType type, int newValue)
        {
            foreach (var item in definition.achievements)
            {
                if (item.conditionType.Equals(type))
                {
                    Set(item, newValue);
                }
            }
            SaveAchievementsData();
        }

        private void Set(AchievementDefType ach, int value)
        {
            var achState = GetState(ach, true);
            if (!IsDone(ach, achState))
            {
                // Set replaces progress instead of adding to it, so it can also lower an
                // unfinished one. A value above target is clamped: 15 with a target of 10 stores
                // 10.
                achState.progress = Mathf.Min(value, ach.targetCount);
                CheckDone(ach, achState);
            }
        }

        private void CheckDone(AchievementDefType def, AchievementState achState)
        {
            var done = ReportIfDone(def, achState);
            if (done)
            {
                onAchievementDone.Invoke(def);
            }
        }

        private bool ReportIfDone(AchievementDefType def, AchievementState achState)
        {
            if (IsDone(def, achState))
            {
                Debug.LogFormat("Achievement {0} done", achState.id);
                if (socialProvider != null)
                {
                    // Completion is reported as 100 percent under the platform id, not the
                    // internal id.
                    socialProvider.ReportAchievement(def.platformId, 100);
                }
                return true;
            }
            return false;
        }

        private void ReportAll()
        {
            foreach (var ach in definition.achievements)
            {
                AchievementState achState = GetState(ach, false);
                if (achState != null)
                {
                    // Only achievements already done are reported here, and the done event is not
                    // raised again.
                    ReportIfDone(ach, achState);
                }
            }
        }

        private void CreateSocialAchievements()
        {
            foreach (var ach in definition.achievements)
            {
                var achSoc = Social.CreateAchievement();
                // Each created platform achievement only gets its id set here.
                achSoc.id = ach.platformId;
            }
        }
    }
}
