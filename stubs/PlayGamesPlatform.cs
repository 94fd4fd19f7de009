// Stand-in for the Google Play Games social platform: sign-in succeeds as a local player; it keeps
// and prints what it is sent (see StandInPlatform).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : StandInPlatform
    {
        protected override string PlatformName => "Google Play Games";

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Engine.Print(PlatformName + " leaderboard " + leaderboardId + ": best " + Scores.GetValueOrDefault(leaderboardId));
        }
    }
}
