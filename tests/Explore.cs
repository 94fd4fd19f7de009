using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Explore : SceneTest
{
    private readonly ITestOutputHelper output;
    public Explore(ITestOutputHelper output) { this.output = output; }
    private int shown;
    private void Show(string what)
    {
        output.WriteLine($"== {what} @{Time.unscaledTime:0.00} top={Scene.TopView?.name} ts={Time.timeScale} vol={Scene.Music.volume} buttons={string.Join(",", GameScene.Buttons(Scene.TopView))} labels={string.Join(",", GameScene.Labels(Scene.TopView))}");
        foreach (var p in Printed.Skip(shown)) if (!p.StartsWith("sound Baa")) output.WriteLine("   " + p);
        shown = Printed.Count;
    }
    private void Try(string name) { output.WriteLine("click " + name + " " + Scene.Click(name)); Engine.Run(0.5f); Show(name); }

    [Fact]
    public void Menus()
    {
        Show("start");
        Try("Leaderboards"); Try("Achievements"); Try("Settings"); Try("MoreGames");
        Try("Support"); Try("MoreGames"); Try("OK");
        Input.PressButton("Cancel"); Engine.Run(0.5f); Show("cancel");
        Try("KeepPlaying");
        Input.PressButton("Cancel"); Engine.Run(0.5f); Show("cancel2");
        Try("Quit");
    }

    [Fact]
    public void Pause()
    {
        StartGame(); Show("started");
        Try("Pause");
        Try("Play");
        Input.PressKey(KeyCode.Menu); Engine.Run(0.5f); Show("menu");
        Input.PressButton("Cancel"); Engine.Run(0.5f); Show("cancel resumes");
        Engine.SetApplicationPaused(true); Engine.Run(0.5f); Show("bg");
        Engine.SetApplicationPaused(false); Engine.Run(0.5f); Show("fg");
        Try("MoreGames");
        Try("OK");
        Try("Leaderboards"); Try("Achievements");
        Input.PressButton("Cancel"); Engine.Run(0.5f); Show("cancel resumes");
        Drop(); Show("dropped");
    }

    [Fact]
    public void GameOver()
    {
        StartGame(); Drop(); Drop(false); Drop(false); Drop(false);
        Show("over");
        Engine.Run(8); Show("after 8");
        Try("Leaderboards"); Try("Achievements"); Try("MoreGames"); Try("OK");
        Input.PressButton("Cancel"); Engine.Run(0.5f); Show("cancel");
        Try("KeepPlaying");
        Try("Play"); Engine.Run(2); Show("again");
        Engine.SetApplicationPaused(true); Engine.Run(0.5f); Show("bg");
        Drop(false); Drop(false); Drop(false); Engine.Run(8); Show("over2");
    }
}
