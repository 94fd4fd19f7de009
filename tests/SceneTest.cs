using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scene with fresh prefs and keeps what the engine prints.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly List<string> Printed = new List<string>();
    protected readonly GameScene Scene;
    private readonly string prefs = Path.GetTempFileName();

    protected SceneTest()
    {
        PlayerPrefs.Path = prefs;
        GameTypeController.CurrentController = null;
        Engine.Output = Printed.Add;
        Scene = GameScene.Load();
        Engine.Run(1f);
    }

    protected PlayerController Player => Scene.Player;
    protected int StackSize => Scene.Player.StackController.CurrentStackSize;

    /// <summary>Clicks a button on the top view, then runs a few frames for its transition.</summary>
    protected void Click(string name)
    {
        Assert.True(Scene.Click(name), "no button " + name + " on " + Scene.TopView?.name);
        Engine.Run(0.2f);
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    protected void RunUntil(Func<bool> condition, float seconds = 10f, string what = "condition")
    {
        for (int frames = (int)(seconds / Engine.FrameTime); frames > 0 && !condition(); frames--) Engine.Step();
        Assert.True(condition(), what + " not reached in " + seconds + " s");
    }

    /// <summary>Clicks Play and waits until a sheep hangs from the crane.</summary>
    protected void StartGame()
    {
        Click("Play");
        RunUntil(() => Player.enabled && Player.ObjectInPlay != null, 3f, "sheep on the crane");
    }

    /// <summary>
    /// Drops the hanging sheep on the frame it passes closest to the top of the stack (or, for a
    /// miss, at the end of the swing) and waits until it has stacked or missed.
    /// </summary>
    protected void Drop(bool onStack = true)
    {
        var sheep = Player.ObjectInPlay;
        float target = Player.StackController.TopObject.transform.position.x;
        float last = sheep.transform.position.x;
        for (int frames = 0; ; frames++)
        {
            Assert.True(frames < 300, "the crane never reached the drop point");
            Engine.Step();
            float x = sheep.transform.position.x, step = x - last;
            last = x;
            if (onStack ? Math.Abs(x + step - target) <= Math.Abs(step) / 2 : Math.Abs(x - target) > 2f) break;
        }
        Input.PressButton("Drop");
        RunUntil(() => Player.ObjectInPlay != sheep, 5f, "the sheep landing");
    }

    protected void Stack(int sheep)
    {
        for (int i = 0; i < sheep; i++) Drop();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        File.Delete(prefs);
    }
}
