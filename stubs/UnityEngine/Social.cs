// Stand-in for the Unity engine's social API (UnityEngine.SocialPlatforms and its GameCenter
// namespace): Social.Active, the platform and local user interfaces, and Unity's Local platform,
// which signs in at once and keeps what it is sent. Plain own code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public static class Social
    {
        private static ISocialPlatform active;

        /// <summary>Unity's Local platform unless the game sets another.</summary>
        public static ISocialPlatform Active
        {
            get => active ??= new Local();
            set => active = value;
        }
    }

    /// <summary>A local user that signs in at once, as the given platform's player.</summary>
    public class LocalUser : ILocalUser
    {
        private readonly string platform;
        public LocalUser(string platform) { this.platform = platform; }
        public bool authenticated { get; private set; }
        public string userName => authenticated ? "Local player" : "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Engine.Print("signed in to " + platform + " as " + userName);
            callback?.Invoke(true);
        }
    }

    /// <summary>
    /// Stand-in only: a platform that keeps the progress and scores it is sent and prints them; its
    /// "UI" prints what it holds. Local and the services' stand-ins are built on it.
    /// </summary>
    public abstract class StandInPlatform : ISocialPlatform
    {
        protected abstract string PlatformName { get; }
        private ILocalUser user;
        public ILocalUser localUser => user ??= new LocalUser(PlatformName);
        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = Math.Max(progress, Achievements.GetValueOrDefault(achievementID));
            Engine.Print($"{PlatformName}: achievement {achievementID} {progress:0.#}%");
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = Math.Max(score, Scores.GetValueOrDefault(board));
            Engine.Print($"{PlatformName}: score {score} on {board}");
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            Engine.Print(PlatformName + " achievements:" + (Achievements.Count == 0 ? " none" : ""));
            foreach (var a in Achievements) Engine.Print($"  {a.Key} {a.Value:0.#}%");
        }

        public void ShowLeaderboardUI()
        {
            Engine.Print(PlatformName + " leaderboards:" + (Scores.Count == 0 ? " none" : ""));
            foreach (var s in Scores) Engine.Print($"  {s.Key} best {s.Value}");
        }
    }

    /// <summary>Unity's local platform.</summary>
    public class Local : StandInPlatform
    {
        protected override string PlatformName => "Local";
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : StandInPlatform
    {
        protected override string PlatformName => "Game Center";
        public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) =>
            Engine.Print("Game Center leaderboard " + leaderboardID + " (" + timeScope + ")");
    }
}
