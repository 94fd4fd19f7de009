/*
 * Checks how menu navigation behaves while a view transition runs, and where pause-screen dialogs
 * return to.
 */
using UnityEngine;
using Xunit;

public class MenuNavigationTests : SceneTest
{
    [Fact]
    public void InputWaitsForTheTransitionToEnd()
    {
        Assert.True(Scene.Click("MoreGames"));
        Input.PressButton("Cancel");
        // The Cancel pressed mid-transition is ignored, and a click is refused until the 0.2 s
        // transition ends.
        Engine.Step();
        Assert.Equal("More Info", Scene.TopView.name);
        Assert.False(Scene.Click("OK"));
        Engine.Run(0.2f);
        Press("Cancel");
        Assert.Equal(Scene.MainMenu, Scene.TopView);
    }

    [Fact]
    public void MoreInfoFromThePauseReturnsToThePause()
    {
        StartGame();
        Click("Pause");
        Click("MoreGames");
        Assert.Equal("More Info", Scene.TopView.name);
        Click("OK");
        Assert.Equal(Scene.Pause, Scene.TopView);
        // Closing More Info returns to the pause with game time still stopped.
        Assert.Equal(0, Time.timeScale);
        Click("Play");
        Assert.Equal(Scene.Game, Scene.TopView);
        Assert.True(Player.enabled);
    }

    [Fact]
    public void WithoutAServiceThePauseOffersMoreInfoInsteadOfSocialButtons()
    {
        StartGame();
        UnityEngine.SocialPlatforms.Social.Active = null;
        Click("Pause");
        // With no social platform, the pause shows these three buttons.
        Assert.Equal(new[] { "Play", "MoreGames", "Settings" }, GameScene.Buttons(Scene.Pause));
    }
}
