/*
 * Checks what the Leaderboards and Achievements buttons do under different Social.Active platforms
 * in a scene loaded by SceneTest. A platform that refuses sign-in gets an alert, and closing it
 * returns to the view it covered. Game Center receives nothing until sign-in and gets
 * "grp."-prefixed ids after it. Play Games opens its HighScores leaderboard.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

public class SocialTests : SceneTest
{
    [Fact]
    public void ARefusedSignInAlertsOverThePauseAndGameOverViews()
    {
        StartGame();
        Social.Active = new RefusingPlatform();
        Click("Pause");
        Click("Leaderboards");
        // The service name in the alert is empty because the platform is of no known service.
        Assert.Contains("Message: To view leaderboards, please log into .", TopLabels);
        Click("OK");
        Assert.Equal(Scene.Pause, Scene.TopView);
        // The pause still holds after the alert closes.
        Assert.Equal(0, Time.timeScale);
        Click("Play");
        LoseGame();
        Click("Achievements");
        Assert.Contains("Message: To view achievements, please log into .", TopLabels);
        Click("OK");
        Assert.Equal(Scene.GameOver, Scene.TopView);
    }

    [Fact]
    public void GameCenterGetsNothingBeforeSignInAndPrefixedIdsAfter()
    {
        var gameCenter = new GameCenterPlatform();
        Social.Active = gameCenter;
        StartGame();
        LoseGame();
        Assert.DoesNotContain(Printed, p => p.StartsWith("Game Center:"));
        // The best score is saved in prefs even though nothing went to Game Center.
        Assert.Equal(1, PlayerPrefs.GetInt("bestScore0"));
        Click("Achievements");
        // Opening achievements is what signs the player in.
        Assert.Contains("signed in to Game Center as Local player", Printed);
        Assert.Contains("Game Center achievements: none", Printed);
        Click("Leaderboards");
        Assert.Contains("Game Center leaderboard grp.HighScores (AllTime)", Printed);
        StartGame();
        LoseGame();
        // Only the second game, played after sign-in, is reported.
        Assert.Contains("Game Center: score 1 on grp.HighScores", Printed);
        Assert.Contains("Game Center: achievement grp.Play500 0.4%", Printed);
    }

    [Fact]
    public void PlayGamesShowsTheHighScoresLeaderboard()
    {
        var playGames = new PlayGamesPlatform();
        // The player is signed in before the platform becomes active, and no callback is passed.
        playGames.localUser.Authenticate(null);
        Social.Active = playGames;
        Click("Leaderboards");
        // A best of 0, since no game was played.
        Assert.Contains("Google Play Games leaderboard HighScores: best 0", Printed);
    }
}
