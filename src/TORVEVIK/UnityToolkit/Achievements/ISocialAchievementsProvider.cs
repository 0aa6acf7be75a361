using System;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    /// <summary>
    /// Base for social platforms so one can be assigned as a serialized MonoBehaviour.
    /// </summary>
    public abstract class ISocialAchievementsProvider : MonoBehaviour
    {
        public abstract void Load(Action onLoaded);

        public abstract void ReportAchievement(string platformId, double progress);
    }
}
