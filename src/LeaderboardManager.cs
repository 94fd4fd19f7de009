/*
 * Records scores locally and submits them to whichever social platform Social.Active holds. The
 * serialized leaderboards array maps each Leaderboard enum value to that platform's identifier.
 * ReportScore always writes the latest score, and a higher best score, to PlayerPrefs before it
 * checks sign-in, so local records and the new-best result work offline. The getters and Has
 * methods read the same keys, built as "lastScore" or "bestScore" plus the enum's integer value.
 * Identifier choice and ServiceName both test the runtime type of Social.Active, and Game Center
 * identifiers get a "grp." prefix.
 */
using System;
using Continue.Utilities;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class LeaderboardManager : MonoBehaviour
{
    public enum Leaderboard
    {
        HighScores = 0,
        BestStacks = 1,
        StarsEarned = 2,
    }

    public static LeaderboardManager SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<LeaderboardManager>.Instance;
        }
    }

    public string ServiceName
    {
        get
        {
            if (Social.Active is GameCenterPlatform)
                return "Game Center";

            if (Social.Active is PlayGamesPlatform)
                return "Google Play Games";

            if (Social.Active is GameCircleSocial)
                return "Game Circle";

            return string.Empty;
        }
    }

    [SerializeField]
    private LeaderboardInfo[] leaderboards;

    /// <summary>
    /// Returns null when the enum has no entry or the platform is none of the three. For example,
    /// HighScores on Game Center with gameCenterId "x" gives "grp.x".
    /// </summary>
    public string GetLeaderboardIdentifier(LeaderboardManager.Leaderboard leaderboard)
    {
        LeaderboardManager.LeaderboardInfo leaderboardInfo = GetLeaderboardInfo(leaderboard);
        if (leaderboardInfo == null)
        {
            return null;
        }

        if (Social.Active is GameCenterPlatform)
        {
            return "grp." + leaderboardInfo.gameCenterId;
        }
        else if (Social.Active is PlayGamesPlatform)
        {
            return leaderboardInfo.googlePlayId;
        }
        else if (Social.Active is GameCircleSocial)
        {
            return leaderboardInfo.gameCircleId;
        }

        return null;
    }

    public bool ReportScore(int score, Leaderboard leaderboard, Action<bool> completionHandler = null)
    {
        LeaderboardInfo leaderboardInfo = GetLeaderboardInfo(leaderboard);
        if (leaderboardInfo == null)
        {
            Debug.LogError("Tried to report score for a leaderboard that doesn't exist.");
            return false;
        }

        // Keys use the enum's integer, so BestStacks gives "lastScore1" and "bestScore1".
        // Renumbering the enum would orphan stored scores.
        string latestScorePlayerPrefsKey = "lastScore" + (int)leaderboard;
        string bestScorePlayerPrefsKey = "bestScore" + (int)leaderboard;

        string leaderboardId = null;
        bool newBestScore = false;

        PlayerPrefs.SetInt(latestScorePlayerPrefsKey, score);

        // GetInt returns 0 for a missing key. The first positive score therefore counts as a new
        // best, while a score of 0 or less is never stored as best.
        if (score > PlayerPrefs.GetInt(bestScorePlayerPrefsKey))
        {
            PlayerPrefs.SetInt(bestScorePlayerPrefsKey, score);
            newBestScore = true;
        }

        PlayerPrefs.Save();

        if (Social.Active == null ||
            Social.Active.localUser == null ||
            !Social.Active.localUser.authenticated)
        {
            // The return value reflects only the local best, whether or not the score is ever
            // submitted.
            return newBestScore;
        }

        if (Social.Active is GameCenterPlatform)
        {
            leaderboardId = "grp." + leaderboardInfo.gameCenterId;
        }
        else if (Social.Active is PlayGamesPlatform)
        {
            leaderboardId = leaderboardInfo.googlePlayId;
        }
        else if (Social.Active is GameCircleSocial)
        {
            leaderboardId = leaderboardInfo.gameCircleId;
        }

        // completionHandler runs only through the platform call, so here it is skipped when
        // sign-in is missing or no identifier is found.
        if (leaderboardId != null)
        {
            Social.Active.ReportScore(score, leaderboardId, completionHandler);
        }

        return newBestScore;
    }

    public int GetLatestScore(Leaderboard leaderboard)
    {
        return PlayerPrefs.GetInt("lastScore" + (int)leaderboard);
    }

    public bool HasLatestScore(Leaderboard leaderboard)
    {
        return PlayerPrefs.HasKey("lastScore" + (int)leaderboard);
    }

    public int GetBestScore(Leaderboard leaderboard)
    {
        return PlayerPrefs.GetInt("bestScore" + (int)leaderboard);
    }

    public bool HasBestScore(Leaderboard leaderboard)
    {
        return PlayerPrefs.HasKey("bestScore" + (int)leaderboard);
    }

    public void ShowLeaderboardUI(Leaderboard leaderboard)
    {
        if (Social.Active.localUser.authenticated)
        {
            LeaderboardInfo leaderboardInfo = GetLeaderboardInfo(leaderboard);
            if (leaderboardInfo == null)
            {
                Debug.LogError("Tried to show a leaderboard that doesn't exist.");
                return;
            }
                
            if (Social.Active is GameCenterPlatform)
            {
                GameCenterPlatform.ShowLeaderboardUI("grp." + leaderboardInfo.gameCenterId, TimeScope.AllTime);
            }
            else if (Social.Active is PlayGamesPlatform)
            {
                ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardInfo.googlePlayId);
            }
            else
            {
                // Any other platform opens its generic leaderboard screen instead of the requested
                // board.
                Social.Active.ShowLeaderboardUI();
            }
        }
    }

    private LeaderboardInfo GetLeaderboardInfo(LeaderboardManager.Leaderboard leaderboard)
    {
        // Linear search that returns the first entry with the matching value, or null if there is
        // none.
        foreach (LeaderboardInfo leaderboardInfo in leaderboards)
        {
            if (leaderboardInfo.leaderboard == leaderboard)
            {
                return leaderboardInfo;
            }
        }

        return null;
    }

    [Serializable]
    public sealed class LeaderboardInfo
    {
        public LeaderboardManager.Leaderboard leaderboard;
        public string gameCenterId;
        public string googlePlayId;
        public string gameCircleId;
    }
}
