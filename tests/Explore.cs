using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Explore : SceneTest
{
    private readonly ITestOutputHelper output;
    public Explore(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Look()
    {
        StartGame();
        for (int i = 0; i < 14; i++)
        {
            Drop();
            output.WriteLine($"{Time.time:0.00} size={StackSize} stars={Player.StarsEarned} combo={Player.ComboLevel} h={Scene.Game.HighestStackHeight:0.00} chances={Player.ChancesRemaining} balloon={Scene.Balloon.gameObject.activeSelf} plane={Scene.Plane.gameObject.activeSelf}");
        }
        Drop(false);
        output.WriteLine($"{Time.time:0.00} size={StackSize} stars={Player.StarsEarned} combo={Player.ComboLevel} chances={Player.ChancesRemaining} hearts={Scene.VisibleHearts}");
        Drop(false);
        Drop(false);
        Engine.Run(10);
        output.WriteLine($"{Time.time:0.00} top={Scene.TopView.name} " + string.Join(", ", GameScene.Labels(Scene.TopView)));
        foreach (var p in Printed) output.WriteLine(p);
    }
}
