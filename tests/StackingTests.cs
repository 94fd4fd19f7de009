/*
 * Drives the stacking game through SceneTest helpers, and every test starts with a sheep hanging
 * from the crane because the constructor calls StartGame. Tests check stack size, chances, visible
 * hearts, combo level and stars, and how offscreen sheep are recycled. Clip forces an edge hit by
 * widening the sheep's collider and moving it beside the top. Star traces below show each landing
 * adds its combo level: the first sheep on the base is level 0, and after a miss or an inaccurate
 * landing the next landing is level 1.
 */
using UnityEngine;
using Xunit;

public class StackingTests : SceneTest
{
    public StackingTests() => StartGame();

    /// <summary>Drops the hanging sheep with a wider collider, moved beside the top of the stack, so it clips the top's edge.</summary>
    private void Clip()
    {
        var sheep = Player.ObjectInPlay;
        var top = Player.StackController.TopObject.transform.position;
        // A width of 3 gives a half-width of 1.5. Placed 1.7 to the right of the top, the sheep
        // reaches back to top.x + 0.2, so only its edge overlaps the top.
        sheep.GetComponent<BoxCollider>().size = new Vector3(3, 1, 1);
        Input.PressButton("Drop");
        // The sheep is moved one frame after the drop input, so the drop is handled first.
        Engine.Step();
        sheep.transform.position = new Vector3(top.x + 1.7f, sheep.transform.position.y, top.z);
        RunUntil(() => Player.ObjectInPlay != sheep, 5f, "the sheep landing");
    }

    [Fact]
    public void TheFirstSheepMustLandOnTheBaseNotTheFloor()
    {
        Miss();
        Assert.Equal(0, StackSize);
        Assert.Equal(2, Player.ChancesRemaining);
        Assert.Equal(2, Scene.VisibleHearts);
    }

    [Fact]
    public void TheDroppedSheepTakesTheHooksSpeedWhateverTheFrameTime()
    {
        // A transfer scale of 1 means the dropped sheep should keep exactly the hook's horizontal
        // speed.
        SetField(Scene.Crane, "craneVelocityTransferScale", 1f);
        var sheep = Player.ObjectInPlay.transform;
        float middle = Player.StackController.TopObject.transform.position.x;
        // Half time scale changes the per-frame step, so the speed check covers a different frame
        // time.
        Time.timeScale = 0.5f;
        RunUntil(() => System.Math.Abs(sheep.position.x - middle) < 1f, 5f, "the middle of the swing");
        float before = sheep.position.x;
        Engine.Step();
        float speed = (sheep.position.x - before) / Time.deltaTime;
        Input.PressButton("Drop");
        Engine.Step();
        // The sheep's velocity must be within 10% of the speed measured over the last frame before
        // the drop.
        Assert.InRange(sheep.GetComponent<Rigidbody>().velocity.x / speed, 0.9f, 1.1f);
    }

    [Fact]
    public void ATallStackGivesUpItsTopSheepThoughTheLowerOnesAreOffscreen()
    {
        Stack(12);
        var top = Player.StackController.TopObject;
        int shrunkBy = 0;
        Player.StackController.stackShrunk.AddListener((size, removed) => shrunkBy = removed.Length);
        var removed = Player.StackController.RemoveTopObjects(12);
        Assert.Same(top, removed[0]);
        // Sheep no longer shown offscreen come back as null entries, with the top first.
        Assert.Contains(null, removed);
        // The stackShrunk event reports all 12 removed, nulls included.
        Assert.Equal(12, shrunkBy);
        Assert.Equal(0, StackSize);
    }

    [Fact]
    public void ClippingKnocksOffTheTopSheepButNeverTheBase()
    {
        Clip();
        // Clipping with an empty stack leaves the base in place and costs a chance.
        Assert.Equal(0, StackSize);
        Assert.Equal(2, Player.ChancesRemaining);
        Stack(2);
        var top = Player.StackController.TopObject;
        Clip();
        // With two sheep stacked, a clip knocks off the top one, leaving 1 and costing a chance,
        // so 1 remains.
        Assert.Equal(1, StackSize);
        Assert.True(top.KnockedOff);
        Assert.NotSame(top, Player.StackController.TopObject);
        Assert.Equal(1, Player.ChancesRemaining);
        Assert.Equal(1, Scene.VisibleHearts);
    }

    [Fact]
    public void ASheepLeavingTheScreenWithoutLandingIsAMiss()
    {
        Drop();
        // Without the ground, the missed sheep falls off screen instead of landing.
        Scene.Ground.SetActive(false);
        var sheep = Player.ObjectInPlay;
        Miss();
        // The sheep that left the screen is deactivated, counts as a miss and leaves the stack at
        // 1.
        Assert.False(sheep.activeSelf);
        Assert.Equal(2, Player.ChancesRemaining);
        Assert.Equal(1, StackSize);
    }

    [Fact]
    public void ASheepThatMissedAndIsShownAgainOnTheStackIsNotReturnedWhileTheStackHoldsIt()
    {
        Stack(12);
        var missed = Player.ObjectInPlay;
        Miss();
        Engine.Run(2f);
        // After 12 stacked and a miss, the missed sheep has gone back inactive.
        Assert.False(missed.activeSelf);
        // The camera drops at once: the stack shows its lower sheep again from the pool, the missed one among them.
        var camera = Scene.Camera.transform;
        camera.position = new Vector3(camera.position.x, 5, camera.position.z);
        Engine.Step();
        Assert.True(missed.activeSelf);
        Engine.Run(2f);
        Stack(3);
        // Stacking 3 more gives 15, so the stack kept its count while it showed the reused sheep.
        Assert.Equal(15, StackSize);
    }

    [Fact]
    public void AccurateStacksBuildTheComboAndAnInaccurateOneEndsIt()
    {
        Stack(4);
        Assert.Equal(3, Player.ComboLevel);
        // Levels 0, 1, 2 and 3 over four landings give 6 stars, and the last label shows +3.
        Assert.Equal(6, Player.StarsEarned);
        Assert.Contains("StarLabel: +3", GameScene.Labels(Player.StackController));
        Drop(0.5f);
        Assert.Equal(5, StackSize);
        Assert.Equal(0, Player.ComboLevel);
        // The landing 0.5 off centre still stacks but is inaccurate. It earns nothing, so stars
        // stay 6, and it resets the combo.
        Assert.Equal(6, Player.StarsEarned);
        Assert.Empty(GameScene.Labels(Player.StackController));
        Drop();
        Assert.Equal(1, Player.ComboLevel);
    }

    [Fact]
    public void AMissEndsTheCombo()
    {
        Stack(3);
        Miss();
        Assert.Equal(0, Player.ComboLevel);
        Assert.Empty(GameScene.Labels(Player.StackController));
        Drop();
        Assert.Equal(1, Player.ComboLevel);
        // Stars 0, 1 and 2 give 3, the miss resets the combo, and the next landing at level 1
        // makes 4.
        Assert.Equal(4, Player.StarsEarned);
    }

    [Fact]
    public void TwentyFiveStarsGiveBackALostChance()
    {
        Drop();
        Miss();
        Stack(6);
        // Drop at level 0, miss, then levels 1 to 6 add 21.
        Assert.Equal(21, Player.StarsEarned);
        Assert.Equal(2, Player.ChancesRemaining);
        Drop();
        Assert.Equal(28, Player.StarsEarned);
        // Level 7 lifts the total to 28, which crosses 25 and restores the third chance once.
        Assert.Equal(3, Player.ChancesRemaining);
        Assert.Equal(3, Scene.VisibleHearts);
        Assert.Equal(1, Count("sound Extra Chance"));
        Miss();
        Stack(2);
        Assert.Equal(31, Player.StarsEarned);
        // After another miss, levels 1 and 2 add 3 for 31, and no chance comes back.
        Assert.Equal(2, Player.ChancesRemaining);
    }
}
