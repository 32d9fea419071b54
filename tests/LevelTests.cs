using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and drives it with the example's own commands.
/// </summary>
public class LevelTests
{
    static void Run(int level, float seconds, params string[] commands)
    {
        LevelScene.Build(level, seconds);
        foreach (var c in commands) LevelScene.Do(c);
    }

    static GameObject Get(string name) => LevelScene.Get(name);

    [Fact]
    public void LevelStartShowsInstructionTimerAndSound()
    {
        Run(3, 90, "wait 0");
        Assert.Equal("Follow blue dots showing in map. Get all the weapons and back to your base.", Get("InsText").GetComponent<Text>().text);
        Assert.Equal("90 sec.", Get("TimerText").GetComponent<Text>().text);
        Assert.False(Get("MusicManager").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("SoundOnIcon", Get("MuteButton").GetComponent<Image>().sprite.name);
        Assert.False(Get("Canvas").GetComponent<AudioSource>().mute);

        LevelScene.Build(3);
        Get("SoundManager").GetComponent<SoundManager>().Sound = false;
        LevelScene.Do("wait 0");
        Assert.Equal("SoundOffIcon", Get("MuteButton").GetComponent<Image>().sprite.name);
        Assert.True(Get("Canvas").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void EscapeHeldPausesOnce()
    {
        Run(2, 90, "wait 10", "key Escape 0.5");
        Assert.Equal(1, Get("AdsInAppManager").GetComponent<AdsInappManager>().Interstitials);
        Assert.True(Get("PauseContainer").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TimerCountsSecondsAndFailsAtZero()
    {
        Run(2, 90, "wait 39.5");
        Assert.Equal("60 sec.", Get("TimerText").GetComponent<Text>().text);

        Run(2, 2, "wait 14.3");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        LevelScene.Do("wait 0.4");
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SoundToggleMovesIconAndCanvasBothWays()
    {
        Run(2, 90, "wait 0", "click SoundControl");
        Assert.Equal("SoundOffIcon", Get("MuteButton").GetComponent<Image>().sprite.name);
        Assert.True(Get("Canvas").GetComponent<AudioSource>().mute);
        LevelScene.Do("click SoundControl");
        Assert.True(Get("SoundManager").GetComponent<SoundManager>().Sound);
        Assert.Equal("SoundOnIcon", Get("MuteButton").GetComponent<Image>().sprite.name);
        Assert.False(Get("Canvas").GetComponent<AudioSource>().mute);
    }
}
