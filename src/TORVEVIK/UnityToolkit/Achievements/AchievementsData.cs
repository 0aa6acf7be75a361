/*
 * Saved achievement progress: one state per achievement id with its current count, found and
 * appended by AchievementsControllerBase.GetState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    [Serializable]
    public class AchievementsData
    {
        public List<AchievementState> states = new List<AchievementState>();
    }

    [Serializable]
    public class AchievementState
    {
        public string id;
        public int progress;
    }
}
