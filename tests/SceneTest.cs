using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts from an empty engine world and keeps what the engine prints.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly List<string> Printed = new List<string>();

    protected EngineTest()
    {
        Engine.Reset();
        Engine.Output = Printed.Add;
    }

    protected int Count(string line) => Printed.Count(p => p == line);

    protected static object GetField(object target, string name) => Field(target, name).GetValue(target);

    protected static void SetField(object target, string name, object value) => Field(target, name).SetValue(target, value);

    private static FieldInfo Field(object target, string name) =>
        (target as Type ?? target.GetType()).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
    }
}

/// <summary>Loads the start's scene with fresh prefs and keeps what the engine prints.</summary>
public abstract class SceneTest : EngineTest
{
    protected GameScene Scene { get; private set; }
    private readonly string prefs = Path.GetTempFileName();

    protected SceneTest()
    {
        PlayerPrefs.Path = prefs;
        // The Game Circle stand-in is one for the process: forget what earlier tests sent it.
        GameCircleSocial.Instance.Achievements.Clear();
        GameCircleSocial.Instance.Scores.Clear();
        Launch();
    }

    protected PlayerController Player => Scene.Player;
    protected int StackSize => Scene.Player.StackController.CurrentStackSize;
    protected IEnumerable<string> TopLabels => GameScene.Labels(Scene.TopView);

    /// <summary>Loads the scene (again, keeping the prefs) and runs the first second.</summary>
    protected void Launch()
    {
        GameTypeController.CurrentController = null;
        Scene = GameScene.Load();
        Engine.Run(1f);
    }

    /// <summary>Clicks a button on the top view, then runs a few frames for its transition.</summary>
    protected void Click(string name)
    {
        Assert.True(Scene.Click(name), "no button " + name + " on " + Scene.TopView?.name);
        Engine.Run(0.2f);
    }

    protected void Press(string button)
    {
        Input.PressButton(button);
        Engine.Run(0.2f);
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    protected void RunUntil(Func<bool> condition, float seconds, string what)
    {
        for (int frames = (int)(seconds / Engine.FrameTime); frames > 0 && !condition(); frames--) Engine.Step();
        Assert.True(condition(), what + " not reached in " + seconds + " s");
    }

    /// <summary>Clicks Play (on the main menu or the game-over view) and waits until a sheep hangs from the crane's extended hook.</summary>
    protected void StartGame()
    {
        Click("Play");
        RunUntil(() => Player.enabled && Player.ObjectInPlay != null, 3f, "a sheep on the crane");
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Drops the hanging sheep on the frame it passes closest to the given offset from the top of
    /// the stack, and waits until it has stacked or missed.
    /// </summary>
    protected void Drop(float offset = 0f)
    {
        var sheep = Player.ObjectInPlay;
        float target = Player.StackController.TopObject.transform.position.x + offset;
        WaitForSwing(sheep, (x, step) => Math.Abs(x + step - target) <= Math.Abs(step) / 2);
        Release(sheep);
    }

    /// <summary>Drops the hanging sheep at the end of the swing, far from the stack.</summary>
    protected void Miss()
    {
        var sheep = Player.ObjectInPlay;
        float target = Player.StackController.TopObject.transform.position.x;
        WaitForSwing(sheep, (x, step) => Math.Abs(x - target) > 2f);
        Release(sheep);
    }

    protected void Stack(int sheep)
    {
        for (int i = 0; i < sheep; i++) Drop();
    }

    /// <summary>Misses until the chances run out, and waits for the game-over view and its reveal.</summary>
    protected void LoseGame()
    {
        if (StackSize == 0) Drop();
        while (Player.ChancesRemaining > 0) Miss();
        WaitForGameOver();
    }

    protected void WaitForGameOver()
    {
        RunUntil(() => Scene.TopView == Scene.GameOver, 10f, "the game-over view");
        Engine.Run(0.5f);
    }

    private static void WaitForSwing(GameObject sheep, Func<float, float, bool> ready)
    {
        float last = sheep.transform.position.x;
        for (int frames = 0; ; frames++)
        {
            Assert.True(frames < 300, "the crane never reached the drop point");
            Engine.Step();
            float x = sheep.transform.position.x, step = x - last;
            last = x;
            if (ready(x, step)) return;
        }
    }

    private void Release(GameObject sheep)
    {
        Input.PressButton("Drop");
        RunUntil(() => Player.ObjectInPlay != sheep, 5f, "the sheep landing");
    }

    public override void Dispose()
    {
        base.Dispose();
        File.Delete(prefs);
    }
}
