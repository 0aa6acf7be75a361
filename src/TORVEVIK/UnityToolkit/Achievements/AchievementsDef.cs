/*
 * Generic asset holding the achievement definitions that AchievementsControllerBase loops over and
 * searches by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    public class AchievementsDef<AchievementDefType, ConditionType> : ScriptableObject where AchievementDefType : AchievementDef<ConditionType> where ConditionType : struct
    {
        public List<AchievementDefType> achievements;
    }
}
