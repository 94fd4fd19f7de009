/*
 * Checks the balloon and plane embellishments through EmbellishmentManager.SharedInstance after
 * one sheep is dropped. GrowTo lifts the top sheep to a height and calls OnStackGrew itself, so
 * heights are set without stacking that many sheep.
 */
using UnityEngine;
using Xunit;

public class EmbellishmentTests : SceneTest
{
    public EmbellishmentTests()
    {
        StartGame();
        Drop();
    }

    private static EmbellishmentManager Manager => EmbellishmentManager.SharedInstance;

    private void GrowTo(float height)
    {
        var top = Player.StackController.TopObject;
        top.transform.localPosition = new Vector3(0, height, 0);
        Manager.OnStackGrew(StackSize, top);
    }

    [Fact]
    public void EachShowsOnceTheStackReachesItsHeightInOrder()
    {
        // A height of 3.9 stays below the balloon's height, 4 reaches it, and the plane needs 8.
        GrowTo(3.9f);
        Assert.False(Scene.Balloon.gameObject.activeSelf);
        GrowTo(4f);
        Assert.True(Scene.Balloon.gameObject.activeSelf);
        Assert.False(Scene.Plane.gameObject.activeSelf);
        GrowTo(8f);
        Assert.True(Scene.Plane.gameObject.activeSelf);
    }

    [Fact]
    public void ThePlaneFliesItsPathOnceAndHides()
    {
        GrowTo(8f);
        // The flight starts at x = -15 and ends near x = 15. banked keeps the largest body roll
        // seen on the way, read as a signed angle from zero.
        Assert.Equal(-15f, Scene.Plane.transform.position.x, 0.01f);
        float banked = 0;
        RunUntil(() =>
        {
            banked = Mathf.Max(banked, Mathf.Abs(Mathf.DeltaAngle(0, Scene.Plane.transform.Find("Body").localEulerAngles.z)));
            return !Scene.Plane.gameObject.activeSelf;
        }, 20f, "the end of the flight");
        Assert.Equal(15f, Scene.Plane.transform.position.x, 0.1f);
        Assert.True(Scene.Plane.IsTriggered);
        // Once it has flown, the plane stays triggered, so a taller stack does not show it again.
        GrowTo(9f);
        Assert.False(Scene.Plane.gameObject.activeSelf);
        Assert.Equal(1, Count("Game Circle: achievement DPlane 100%"));
        Assert.True(banked > 0, "the plane never banked");
    }

    [Fact]
    public void RestartHidesThemAndThePlaneStartsOverNextTime()
    {
        GrowTo(8f);
        var start = Scene.Plane.transform.position;
        Engine.Run(1f);
        Manager.Restart();
        Assert.False(Scene.Balloon.gameObject.activeSelf || Scene.Plane.gameObject.activeSelf);
        Assert.False(Scene.Balloon.IsTriggered || Scene.Plane.IsTriggered);
        GrowTo(8f);
        Assert.Equal(start, Scene.Plane.transform.position);
        Assert.Equal(2, Count("Game Circle: achievement DPlane 100%"));
    }
}
