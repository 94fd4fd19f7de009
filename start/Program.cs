// The start: builds the game's scene and runs the stand-in engine's frames on commands typed one a
// line, printing what the game shows and plays as it happens. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Continue.UI;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static GameScene scene;
    private static ViewController shownView;
    private static readonly Dictionary<Text, string> shownLabels = new Dictionary<Text, string>();
    private static int shownHearts = -1;

    public static void Main()
    {
        Engine.Output = line => Console.WriteLine($"[{Time.unscaledTime,6:0.00}] {line}");
        scene = GameScene.Load();
        Run(1f);
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    Run(seconds);
                    break;
                case "press" when argument == "Drop" || argument == "Cancel":
                    Input.PressButton(argument);
                    Settle();
                    break;
                case "press" when argument == "Menu":
                    Input.PressKey(KeyCode.Menu);
                    Settle();
                    break;
                case "click":
                    if (!scene.Click(argument)) Console.WriteLine($"no button {argument} on {scene.TopView?.name}");
                    Settle();
                    break;
                case "background":
                case "foreground":
                    Engine.SetApplicationPaused(words[0] == "background");
                    Settle();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim() + " (commands: wait S, press Drop|Cancel|Menu, click NAME, background, foreground, show)");
                    break;
            }
        }
    }

    private static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Engine.FrameTime); frames > 0 && !Application.QuitRequested; frames--) Frame();
    }

    /// <summary>One frame for the input, more while a transition holds the input off, and a few for the views to settle.</summary>
    private static void Settle()
    {
        Frame();
        for (int i = 0; i < 300 && !UnityEngine.EventSystems.EventSystem.current.enabled; i++) Frame();
        Run(0.1f);
    }

    private static void Frame()
    {
        Engine.Step();
        var top = scene.TopView;
        if (top != shownView && top != null && top.gameObject.activeInHierarchy)
        {
            shownView = top;
            Engine.Print("view " + top.name);
        }
        var active = scene.Root.GetComponentsInChildren<Text>();
        foreach (var label in active)
            if (!shownLabels.TryGetValue(label, out var text) || text != label.text)
                Engine.Print($"  {label.name}: {label.text}");
        shownLabels.Clear();
        foreach (var label in active) shownLabels[label] = label.text;
        if (scene.Game.gameObject.activeInHierarchy && scene.Game.HasStartedGame && scene.VisibleHearts != shownHearts)
        {
            shownHearts = scene.VisibleHearts;
            Engine.Print($"  hearts: {shownHearts}");
        }
    }

    private static void Show()
    {
        var top = scene.TopView;
        Console.WriteLine("view " + top?.name);
        if (top != null)
        {
            foreach (var label in GameScene.Labels(top)) Console.WriteLine("  " + label);
            Console.WriteLine("  buttons: " + string.Join(", ", GameScene.Buttons(top)));
        }
        var player = scene.Player;
        Console.WriteLine($"stack {player.StackController.CurrentStackSize}, chances {player.ChancesRemaining}, stars {player.StarsEarned}, combo {player.ComboLevel}");
        var music = scene.Music;
        Console.WriteLine($"music {(music.clip != null ? music.clip.name : "none")}{(music.isPlaying ? "" : " (stopped)")}, volume {music.volume:0.00}");
    }
}
