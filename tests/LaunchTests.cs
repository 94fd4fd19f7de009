using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void LaunchShowsTheMainMenuWithTitleMusicAndBanner()
    {
        Assert.Equal(Scene.MainMenu, Scene.TopView);
        Assert.Contains("play Title Music (Music)", Printed);
        Assert.Contains("banner ad shown at Bottom", Printed);
        Assert.Contains("signed in to Game Circle as Local player", Printed);
    }
}
