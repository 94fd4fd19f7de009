using System.Linq;
using Continue.Utilities.Pools;
using UnityEngine;
using Xunit;

/// <summary>One short test for each thing the game does (the launch is in LaunchTests), each through the scene.</summary>
public class FeatureTests : SceneTest
{
    [Fact]
    public void MainMenuButtonsReachTheServiceMoreInfoAndQuitDialog()
    {
        Click("Leaderboards");
        Assert.Contains("Game Circle leaderboards: none", Printed);
        Click("Achievements");
        Assert.Contains("Game Circle achievements: none", Printed);
        Click("Settings");
        // Each of the three clicks so far plays the click sound once.
        Assert.Equal(3, Count("sound Click"));
        Click("MoreGames");
        Assert.Equal("More Info", Scene.TopView.name);
        Click("OK");
        // Cancel on the main menu opens the quit dialog.
        Press("Cancel");
        Assert.Equal("Quit", Scene.TopView.name);
        Click("KeepPlaying");
        Click("Play");
        Assert.Equal(Scene.Game, Scene.TopView);
    }

    [Fact]
    public void PlayStacksAndMissesSheep()
    {
        StartGame();
        Assert.Contains("sound Go", Printed);
        Stack(2);
        Assert.Equal(2, StackSize);
        // The first stack earns no star and the second earns one, so two stacks give 1.
        Assert.Equal(1, Player.StarsEarned);
        Assert.Contains("Sheep: 2", TopLabels);
        Assert.Contains("StarLabel: +1", GameScene.Labels(Player.StackController));
        Miss();
        Assert.Equal(2, StackSize);
        // A miss leaves the stack as it was and takes one of three chances, shown as hearts.
        Assert.Equal(2, Player.ChancesRemaining);
        Assert.Equal(2, Scene.VisibleHearts);
        Assert.Contains("sound Missed", Printed);
    }

    [Fact]
    public void EmbellishmentsShowAsTheStackGrowsAndHideOnRestart()
    {
        StartGame();
        while (!Scene.Balloon.gameObject.activeSelf) Drop();
        Assert.False(Scene.Plane.gameObject.activeSelf);
        while (!Scene.Plane.gameObject.activeSelf) Drop();
        Assert.Contains("Game Circle: achievement DPlane 100%", Printed);
        var start = Scene.Plane.transform.position;
        RunUntil(() => !Scene.Plane.gameObject.activeSelf, 20f, "the plane's flight");
        Assert.NotEqual(start, Scene.Plane.transform.position);
        LoseGame();
        Click("Play");
        Assert.False(Scene.Balloon.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndDucksMusicUntilPlay()
    {
        StartGame();
        Click("Pause");
        Assert.Equal(Scene.Pause, Scene.TopView);
        Assert.Equal(0, Time.timeScale);
        // Paused music plays at 0.5 and goes back to 0.8 on resuming.
        Assert.Equal(0.5f, Scene.Music.volume);
        Click("Play");
        Assert.Equal(Scene.Game, Scene.TopView);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.8f, Scene.Music.volume);
        Input.PressKey(KeyCode.Menu);
        // The menu key is read on the next frame, so the test steps once before checking.
        Engine.Step();
        Assert.Equal(Scene.Pause, Scene.TopView);
        Press("Cancel");
        Assert.Equal(Scene.Game, Scene.TopView);
        // Going to the background also pauses and disables the player.
        Engine.SetApplicationPaused(true);
        Assert.Equal(Scene.Pause, Scene.TopView);
        Assert.False(Player.enabled);
    }

    [Fact]
    public void GameOverReportsScoresAndShowsTheReveal()
    {
        StartGame();
        Stack(2);
        LoseGame();
        // Two sheep and one star make a total of 3, and each score goes to its own leaderboard.
        Assert.Contains("Game Circle: score 3 on HighScores", Printed);
        Assert.Contains("Game Circle: score 2 on BestStacks", Printed);
        Assert.Contains("Game Circle: score 1 on StarsEarned", Printed);
        // One game played out of the 500 the achievement asks for is 0.2%.
        Assert.Contains("Game Circle: achievement Play500 0.2%", Printed);
        Assert.Equal(new[] { "Sheep: 2", "Stars: 1", "Total: 3", "High Score: 3" }, TopLabels);
        Assert.Contains("sound Drum Roll", Printed);
        // The high-score music follows the reveal once two seconds have passed.
        Engine.Run(2f);
        Assert.Contains("play High Score Music (Music)", Printed);
        Click("Play");
        Assert.Equal(Scene.Game, Scene.TopView);
        Assert.Equal(0, StackSize);
        Assert.Equal(3, Scene.VisibleHearts);
    }

    [Fact]
    public void QuitDialogAlertAndMoreInfo()
    {
        Click("MoreGames");
        Assert.Contains("Version: v2.0", TopLabels);
        Click("Support");
        Assert.Contains("open http://www.gamemaker.example/support/?appId=0&appVersion=2.0&deviceModel=Stand-in%20Phone&operatingSystem=Android%20OS%2014%20%2F%20API-34", Printed);
        Click("MoreGames");
        Assert.Contains("open http://www.gamemaker.example/games", Printed);
        Press("Cancel");
        Assert.Equal(Scene.MainMenu, Scene.TopView);
        // With this platform active, the achievements button brings up an alert view, which OK
        // closes.
        UnityEngine.SocialPlatforms.Social.Active = new RefusingPlatform();
        Click("Achievements");
        Assert.Equal("Alert", Scene.TopView.name);
        Click("OK");
        Assert.Equal(Scene.MainMenu, Scene.TopView);
        // The quit dialog's Quit button asks the application to quit and prints quit.
        Press("Cancel");
        Click("Quit");
        Assert.True(Application.QuitRequested);
        Assert.Contains("quit", Printed);
    }

    [Fact]
    public void MusicChangesWithTheGameAndSheepBaa()
    {
        Assert.Equal("Title Music", Scene.Music.clip.name);
        StartGame();
        Assert.Equal("In Game Music", Scene.Music.clip.name);
        Assert.True(Scene.Music.isPlaying);
        // The title music must stop before the game music starts.
        Assert.True(Printed.IndexOf("stop Title Music (Music)") < Printed.IndexOf("play In Game Music (Music)"));
        Engine.Run(8f);
        Assert.Contains(Printed, p => p.StartsWith("sound Baa"));
        LoseGame();
        Engine.Run(5f);
        // Five seconds after the loss, the title music is back and playing.
        Assert.Equal("Title Music", Scene.Music.clip.name);
        Assert.True(Scene.Music.isPlaying);
    }

    [Fact]
    public void BannerOnMenusAndInterstitialAtGameOverOnceDue()
    {
        Assert.Contains("banner ad shown at Bottom", Printed);
        StartGame();
        Assert.Contains("banner ad hidden", Printed);
        Drop();
        var due = (float)GetField(AdManager.SharedInstance, "timeRequiredForNextInterstitial");
        RunUntil(() => Time.time > due, 200f, "the interstitial's time");
        LoseGame();
        Assert.Contains("interstitial ad shown", Printed);
        // The interstitial must close before the banner is shown again for the menus.
        Assert.True(Printed.IndexOf("interstitial ad closed") < Printed.LastIndexOf("banner ad shown at Bottom"));
    }

    [Fact]
    public void LibrariesCarryTheScene()
    {
        StartGame();
        // The navigation stack keeps the splash and the main menu under the game.
        Assert.Equal(new[] { "Splash", "Main Menu", "Classic Game" }, Scene.Navigation.ViewControllers.Select(v => v.name));
        var sheep = Player.ObjectInPlay.transform;
        // The sheep in play comes from the Droppables pool and counts as one of its spawned
        // instances.
        Assert.Same(PoolManager.Pools["Droppables"], PoolManager.GetPoolForInstance(sheep));
        Assert.True(PoolManager.Pools["Droppables"].HasSpawnedInstance(sheep));
    }
}
