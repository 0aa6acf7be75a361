using System;
using UnityEngine;

namespace TORVEVIK.UnityToolkit.Achievements
{
    /// <summary>
    /// Reports achievements through the engine's Social API, once the local user is signed in.
    /// </summary>
    public class UnitySocialAchievementsProvider : ISocialAchievementsProvider
    {
        public override void Load(Action onLoaded)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                Debug.LogFormat("Social authentication : {0}", success);
                // After a failed sign-in onLoaded is never called.
                if (success)
                {
                    onLoaded.Invoke();
                }
            });
        }

        public override void ReportAchievement(string platformId, double progress)
        {
            // The outcome is only logged; a failed report is not sent again.
            Social.ReportProgress(platformId, progress, (bool success) =>
            {
                Debug.LogFormat("Achievement {0} report at {1} : {2}", platformId, progress, success ? "done" : "failed");
            });
        }
    }
}
