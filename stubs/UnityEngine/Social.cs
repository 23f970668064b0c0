// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser (headless engine
// stand-in; see README): a local player that signs in at once; reports succeed and are kept.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalPlayer : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(true);
            }
        }

        private static LocalPlayer user = new LocalPlayer();

        // Stand-in only: the last score reported per leaderboard.
        public static readonly Dictionary<string, long> ReportedScores = new Dictionary<string, long>();

        // Stand-in only: the last progress reported per achievement.
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores[board] = score;
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
        }

        // Nothing is drawn; the request is logged.
        public static void ShowLeaderboardUI()
        {
            Debug.Log("[Social] ShowLeaderboardUI");
        }

        internal static void Reset()
        {
            user = new LocalPlayer();
            ReportedScores.Clear();
            ReportedProgress.Clear();
        }
    }
}
