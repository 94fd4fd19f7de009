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

    /// <summary>Clicks a button on the top view, then runs a few frames for its transition.</summary>
    protected void Click(string name)
    {
        Assert.True(Scene.Click(name), "no button " + name + " on " + Scene.TopView?.name);
        Engine.Run(0.2f);
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        File.Delete(prefs);
    }
}
