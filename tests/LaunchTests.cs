/*
 * Checks the state right after launch: the first view, music, banner, sign-in, rotation and stored
 * keys. It also checks how a stored best score and the device kind change that state. Tests
 * needing other stored data or another device call Launch again after setting it up.
 */
using UnityEngine;
using UnityEngine.UI;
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
        Assert.False(Scene.MainMenu.transform.Find("Score Panel").gameObject.activeSelf);
        Assert.False(Screen.autorotateToLandscapeLeft);
        Assert.Equal(0, PlayerPrefs.GetInt("greatTasteKey"));
    }

    [Fact]
    public void ABestScoreFromBeforeTheKeySetsTheLegacyKeyAndShowsOnTheMenu()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("bestScore0", 12);
        PlayerPrefs.Save();
        Launch();
        // With only a best score saved, the launch writes 27 to greatTasteKey and still hides the
        // panel, yet fills in its best score.
        Assert.Equal(27, PlayerPrefs.GetInt("greatTasteKey"));
        var panel = Scene.MainMenu.transform.Find("Score Panel");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal("12", panel.Find("Best Score").GetComponent<Text>().text);
    }

    [Fact]
    public void ALaterLaunchShowsTheLastGamesScorePanel()
    {
        StartGame();
        Stack(2);
        LoseGame();
        Launch();
        Assert.True(Scene.MainMenu.transform.Find("Score Panel").gameObject.activeSelf);
        Assert.Contains("Best Score: 3", TopLabels);
    }

    [Fact]
    public void ATabletMayTurnToLandscape()
    {
        // The using block keeps the tablet only for the launch, and the rotation settings made
        // then stay afterwards.
        using (new Device(AndroidDevice.Tablet)) Launch();
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
    }

    [Fact]
    public void ATvGetsFullScreenOverscanInsetsAndNoPauseButton()
    {
        // Declared with using, the TV device lasts for the whole test, through the game and the
        // pause view.
        using var tv = new Device(AndroidDevice.TV);
        Launch();
        Assert.True(Screen.fullScreen);
        Assert.Equal(400f, Terrain.activeTerrain.basemapDistance);
        Assert.True(Object.FindObjectOfType(typeof(UnityEngine.EventSystems.StandaloneInputModule)) is UnityEngine.EventSystems.StandaloneInputModule { allowActivationOnMobileDevice: true });
        // The Play button starts with the focus, for a remote to move from.
        Assert.Equal("Play", Selectable.Selected.name);
        StartGame();
        Assert.DoesNotContain("Pause", GameScene.Buttons(Scene.Game));
        Input.PressKey(KeyCode.Menu);
        Engine.Step();
        Assert.Equal(Scene.Pause, Scene.TopView);
        Assert.Equal(new Vector2(960, 1840), ((RectTransform)Scene.Pause.transform).sizeDelta);
    }
}
