/*
 * Reports achievement progress to whichever social platform Unity's Social.Active holds, turning
 * an Achievement enum value into that platform's identifier. The serialized achievements array
 * maps each enum value to three identifiers, one per supported platform. GetAchievementInfo finds
 * the entry, and ReportProgress picks the identifier by testing the runtime type of Social.Active.
 * ServiceName uses the same type tests to give a display name, or an empty string for any other
 * platform. Nothing is reported until a local user is signed in, so the platform must be set and
 * authenticated first.
 */
using System;
using Continue.Utilities;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class AchievementManager : MonoBehaviour
{
    public enum Achievement
    {
        None = -1,

        //stack sizes
        Stack10 = 0,
        Stack25 = 1,
        Stack50 = 2,
        Stack75 = 3,
        Stack100 = 4,
        Stack250 = 5,
        Stack500 = 6,

        //timed stack size
        Stack10in10 = 7,

        //play games
        Play500 = 8,

        //combo
        StarCombo5 = 9,
        StarComboMax = 10,

        //secret achievements
        TractorRace = 11,
        DPlane = 12,
        HotAir = 13,
        Spaaaaace = 14,

        /// <summary>
        /// Unity serializes enum fields by integer value, so these numbers must not change once
        /// entries in achievements point at them.
        /// </summary>
        Star50 = 15,
        Star100 = 16,
        Star200 = 17,
        Stack150 = 18,
    }

    public static AchievementManager SharedInstance
    {
        get
        {
            return SingletonMonoBehaviour<AchievementManager>.Instance;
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
    private AchievementInfo[] achievements;

    /// <summary>
    /// Returns early when there is no platform or signed-in user, or when the enum has no entry,
    /// and completionHandler is not called in those cases.
    /// </summary>
    public void ReportProgress(double progress, Achievement achievement, Action<bool> completionHandler = null)
    {
        if (Social.Active == null ||
            Social.Active.localUser == null ||
            !Social.Active.localUser.authenticated)
        {
            return;
        }

        AchievementInfo achievementInfo = GetAchievementInfo(achievement);
        if (achievementInfo == null)
        {
            Debug.LogError("Tried to report progress on an invalid achievement.");
            return;
        }

        string achievementIdentifier = null;

        if (Social.Active is GameCenterPlatform)
        {
            // Game Center identifiers get the "grp." prefix here, so gameCenterId is stored
            // without it.
            achievementIdentifier = "grp." + achievementInfo.gameCenterId;
        }
        else if (Social.Active is PlayGamesPlatform)
        {
            achievementIdentifier = achievementInfo.googlePlayId;
        }
        else if (Social.Active is GameCircleSocial)
        {
            achievementIdentifier = achievementInfo.gameCircleId;
        }

        // Stays null when Social.Active is none of the three types, and then no report is sent.
        if (achievementIdentifier != null)
        {
            Social.Active.ReportProgress(achievementIdentifier, progress, completionHandler);
        }
    }

    public void ShowAchievementsUI()
    {
        if (Social.Active.localUser.authenticated)
        {
            Social.Active.ShowAchievementsUI();
        }
    }

    private AchievementInfo GetAchievementInfo(AchievementManager.Achievement achievement)
    {
        // Linear search where the first match wins; None or any value without an entry returns
        // null.
        foreach (AchievementInfo achievementInfo in achievements)
        {
            if (achievementInfo.achievment == achievement)
            {
                return achievementInfo;
            }
        }

        return null;
    }

    [Serializable]
    public class AchievementInfo
    {
        public AchievementManager.Achievement achievment;
        public string gameCenterId;
        public string googlePlayId;
        public string gameCircleId;
    }
}
