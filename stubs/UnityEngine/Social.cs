// Stand-in for the Social platform, not a real one: the local user signs in at once, and the
// platform holds the achievements created on it and the progress reported for them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        private static readonly List<IAchievement> achievements = new List<IAchievement>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static IAchievement CreateAchievement()
        {
            var achievement = new Achievement();
            achievements.Add(achievement);
            return achievement;
        }

        /// <summary>
        /// Answers false where the platform holds no achievement of that id.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var achievement = achievements.Find(a => a.id == achievementID);
            if (achievement != null)
            {
                achievement.percentCompleted = progress;
            }
            callback(achievement != null);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.ToArray());
        }
    }
}
