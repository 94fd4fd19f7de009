using UnityEngine;
using Xunit;

public class AchievementTests : SceneTest
{
    public AchievementTests() => StartGame();

    private bool Reported(string achievement) => Printed.Contains("Game Circle: achievement " + achievement + " 100%");

    [Fact]
    public void StackSizesCombosAndStarsAreReportedOnceAtTheirThresholds()
    {
        Stack(5);
        Assert.False(Reported("StarCombo5"));
        Drop();
        Assert.True(Reported("StarCombo5"));
        Stack(3);
        Assert.False(Reported("Stack10"));
        Drop();
        Assert.True(Reported("Stack10"));
        Assert.True(Reported("Stack10in10"));
        // The nth stack earns n - 1 stars, so ten stacks give 0 + 1 + ... + 9 = 45, and the
        // eleventh adds 10 for 55, past 50.
        Assert.Equal(45, Player.StarsEarned);
        Assert.False(Reported("Star50"));
        Drop();
        Assert.True(Reported("Star50"));
        Assert.True(Reported("StarComboMax"));
        Drop();
        // The combo stops at 10: the twelfth stack again adds 10, giving 65.
        Assert.Equal(10, Player.ComboLevel);
        Assert.Equal(65, Player.StarsEarned);
        foreach (var achievement in new[] { "StarCombo5", "Stack10", "Stack10in10", "Star50", "StarComboMax" })
            Assert.Equal(1, Count("Game Circle: achievement " + achievement + " 100%"));
    }

    [Fact]
    public void TenStacksOverMoreThanTwentySecondsAreNotQuickEnough()
    {
        Stack(5);
        Engine.Run(6f);
        // The six idle seconds keep the ten stacks outside the time the quick achievement allows.
        Stack(5);
        Assert.True(Reported("Stack10"));
        Assert.False(Reported("Stack10in10"));
    }

    [Fact]
    public void OnlyTheHighestStarThresholdReachedIsReported()
    {
        Drop();
        Player.StarsEarned = 99;
        // The second stack earns one star, taking 99 to exactly 100, so only Star100 is reported
        // and not the lower Star50.
        Drop();
        Assert.True(Reported("Star100"));
        Assert.False(Reported("Star50"));
        Assert.False(Reported("Star200"));
        Player.StarsEarned = 198;
        Drop();
        Assert.True(Reported("Star200"));
    }

    [Fact]
    public void SpaceIsAboveAHeightOf375()
    {
        Drop();
        var top = Player.StackController.TopObject.transform;
        top.localPosition = new Vector3(0, 375, 0);
        Scene.Game.OnPlayerStacked(Player);
        Assert.False(Reported("Spaaaaace"));
        top.localPosition = new Vector3(0, 375.5f, 0);
        Scene.Game.OnPlayerStacked(Player);
        Scene.Game.OnPlayerStacked(Player);
        Assert.Equal(1, Count("Game Circle: achievement Spaaaaace 100%"));
    }
}
