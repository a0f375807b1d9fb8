// Stand-in for the Play Games sign-in service and Unity's Social API: no server, the scores and
// achievements reported while signed in are kept in memory and printed by the leaderboard and
// achievement screens. The setting PLAYGAMES_SIGNIN=fail makes every sign-in fail.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active starts as null here, so Social calls made before PlayGamesPlatform.Activate fail;
        /// in Unity the getter falls back to a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class Status
    {
    }

    public class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        private readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private readonly List<string> achievements = new List<string>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance ??= new PlayGamesPlatform();
            return Instance;
        }

        public bool authenticated { get; private set; }
        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in is decided and reported at once, inside this call; the real sign-in
            // completes later and calls back asynchronously.
            authenticated = !Host.SignInFails;
            Debug.Log("PlayGames: sign-in " + (authenticated ? "succeeded" : "failed"));
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!scores.TryGetValue(board, out long best) || score > best)) scores[board] = score;
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGames leaderboard: " + string.Join(", ", scores.Select(p => p.Key + " = " + p.Value)));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames achievements: " + string.Join(", ", achievements));
        }
    }
}
