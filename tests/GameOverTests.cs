/*
 * Checks what the game keeps and shows when a game ends, starting each test from a started game.
 * PlayerPrefs keys ending in 0, 1 and 2 hold the total, the stack and the stars, each as a last
 * and a best value.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : SceneTest
{
    public GameOverTests() => StartGame();

    [Fact]
    public void ALowerScoreIsKeptAsLastButNotBest()
    {
        Stack(2);
        LoseGame();
        StartGame();
        LoseGame();
        Assert.Equal(1, PlayerPrefs.GetInt("lastScore0"));
        Assert.Equal(3, PlayerPrefs.GetInt("bestScore0"));
        Assert.Equal(1, PlayerPrefs.GetInt("lastScore1"));
        Assert.Equal(2, PlayerPrefs.GetInt("bestScore1"));
        Assert.Equal(0, PlayerPrefs.GetInt("lastScore2"));
        Assert.Equal(1, PlayerPrefs.GetInt("bestScore2"));
        // Two games out of 500 give 0.4%.
        Assert.Contains("Game Circle: achievement Play500 0.4%", Printed);
        Engine.Run(2f);
        Assert.Equal(new[] { "Sheep: 1", "Stars: 0", "Total: 1", "High Score: 3" }, TopLabels);
        Assert.Contains("play Try Again Music (Music)", Printed);
    }

    [Fact]
    public void Play500ProgressStopsAtAHundredPercent()
    {
        PlayerPrefs.SetInt("numberGamesPlayed", 600);
        LoseGame();
        // 601 games would be more than 100%, but the report stops at 100% while the count still
        // rises to 601.
        Assert.Contains("Game Circle: achievement Play500 100%", Printed);
        Assert.Equal(601, PlayerPrefs.GetInt("numberGamesPlayed"));
    }

    [Fact]
    public void StackingTheMaximumWinsTheGame()
    {
        SetField(Scene.Game, "maximumStackSize", 3);
        Stack(3);
        Assert.False(Player.enabled);
        // Winning disables the player without using up a chance.
        Assert.Equal(3, Player.ChancesRemaining);
        WaitForGameOver();
        var win = Scene.Game.PresentedViewController;
        Assert.Equal("Win Alert", win.name);
        Assert.Contains("Message: Congratulations!\nYou've stacked your sheep to the moon! Thank you for playing!", GameScene.Labels(win));
        // Three sheep and 0 + 1 + 2 stars make the winning total of 6.
        Assert.Contains("Game Circle: score 6 on HighScores", Printed);
    }

    [Fact]
    public void TheLongRevealPlaysOnlyOnTheFirstAppearanceForAGame()
    {
        LoseGame();
        Click("MoreGames");
        Click("OK");
        Assert.Equal(Scene.GameOver, Scene.TopView);
        // Coming back from More Info shows the game over view without a second drum roll.
        Assert.Equal(1, Count("sound Drum Roll"));
        StartGame();
        LoseGame();
        Assert.Equal(2, Count("sound Drum Roll"));
    }

    [Fact]
    public void GoingToTheBackgroundPausesAgainAfterAGameOver()
    {
        Drop();
        while (Player.ChancesRemaining > 0) Miss();
        // The last miss's game over is still pending, so going to the background does not bring up
        // the pause view until a new game starts.
        Engine.SetApplicationPaused(true);
        Assert.NotEqual(Scene.Pause, Scene.TopView);
        Engine.SetApplicationPaused(false);
        WaitForGameOver();
        StartGame();
        Engine.SetApplicationPaused(true);
        Assert.Equal(Scene.Pause, Scene.TopView);
    }

    [Fact]
    public void CancelOnTheGameOverViewAsksToQuit()
    {
        LoseGame();
        Press("Cancel");
        Assert.Equal("Quit", Scene.TopView.name);
        Click("KeepPlaying");
        Assert.Equal(Scene.GameOver, Scene.TopView);
    }
}
