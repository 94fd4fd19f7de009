/*
 * Checks the music through Scene.Music and the printed play, stop and pause lines. It covers fades
 * between clips, queuing behind the high-score music, pausing and the sheep sounds.
 */
using UnityEngine;
using Xunit;

public class MusicTests : SceneTest
{
    [Fact]
    public void TheTitleMusicFadesOutBeforeTheGameMusicStarts()
    {
        Click("Play");
        Engine.Run(0.6f);
        // Six tenths of a second in, the title music is fading but is still the clip.
        Assert.InRange(Scene.Music.volume, 0.1f, 0.7f);
        Assert.Equal("Title Music", Scene.Music.clip.name);
        RunUntil(() => Scene.Music.clip.name == "In Game Music", 3f, "the game music");
        Assert.Contains("stop Title Music (Music)", Printed);
        Assert.Equal(0.8f, Scene.Music.volume);
    }

    [Fact]
    public void TheClipPlayingIsNotStartedAgain()
    {
        Click("MoreGames");
        Click("OK");
        // Returning to the main menu leaves the title music playing, so it is started only once,
        // from the launch.
        Assert.Equal(1, Count("play Title Music (Music)"));
    }

    [Fact]
    public void TheQueuedTitleMusicWaitsForTheHighScoreMusicToEnd()
    {
        StartGame();
        LoseGame();
        RunUntil(() => Printed.Contains("play High Score Music (Music)"), 5f, "the high score music");
        // 3.5 s after the high-score music starts, the title music is still waiting, and within
        // one more second it plays and loops.
        Engine.Run(3.5f);
        Assert.Equal(1, Count("play Title Music (Music)"));
        Engine.Run(1f);
        Assert.Equal("Title Music", Scene.Music.clip.name);
        Assert.True(Scene.Music.loop);
    }

    [Fact]
    public void MusicPausesAndResumes()
    {
        MusicManager.SharedInstance.Pause(true);
        Assert.False(Scene.Music.isPlaying);
        Assert.Contains("pause Title Music (Music)", Printed);
        MusicManager.SharedInstance.Pause(false);
        Assert.True(Scene.Music.isPlaying);
    }

    [Fact]
    public void SheepStopBaaingAtGameOver()
    {
        StartGame();
        Engine.Run(8f);
        LoseGame();
        int baas = Printed.FindAll(p => p.StartsWith("sound Baa")).Count;
        Assert.True(baas > 0);
        Engine.Run(20f);
        Assert.Equal(baas, Printed.FindAll(p => p.StartsWith("sound Baa")).Count);
    }
}
