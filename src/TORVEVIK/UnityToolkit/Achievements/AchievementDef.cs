/*
 * Definition of one achievement: the internal id used to find saved state, the id sent to the
 * social platform, the condition type that advances it, and the progress it needs to count as
 * done.
 */
using System;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    [Serializable]
    public class AchievementDef<ConditionType> where ConditionType : struct
    {
        public string id;
        public string platformId;
        public ConditionType conditionType;
        public int targetCount;
    }
}
