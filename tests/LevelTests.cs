/*
 * Checks the level scripts end to end. Each test builds a scene with LevelScene.Build, feeds it
 * the example's command strings, then reads what the stub engine keeps: active flags, texts, the
 * scene index, timeScale, agent destinations and playing clips. Build resets Engine, so every Run,
 * even a second one in the same test, starts from an empty world with time 0 and the same random
 * seed. Waits are whole frames of 1/60 s, so a 0.2 s window pins an event to twelve frames.
 * Commands go straight to LevelScene.Do, so any exception a script throws fails the test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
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
    /// <summary>
    /// Builds with the default player 0 and runs the commands in order.
    /// </summary>
    static void Run(int level, float seconds, params string[] commands)
    {
        LevelScene.Build(level, seconds);
        Do(commands);
    }

    static void Do(params string[] commands)
    {
        foreach (var c in commands) LevelScene.Do(c);
    }

    static GameObject Get(string name) => LevelScene.Get(name);
    static bool On(string name) => Get(name).activeInHierarchy;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// This throws if no sprite has been set yet.
    /// </summary>
    static string Sprite => Get("MuteButton").GetComponent<Image>().sprite.name;
    static bool Muted => Get("Canvas").GetComponent<AudioSource>().mute;

    /// <summary>The scene is still the first one after the wait, and is the given one 0.2 s later.</summary>
    static void LoadsAfter(string wait, int scene)
    {
        Do(wait);
        // LoadScene changes the scene only at the end of a frame, so 0 here means no load has
        // finished yet.
        Assert.Equal(0, Scene);
        Do("wait 0.2");
        Assert.Equal(scene, Scene);
    }

    [Fact]
    public void LevelStartShowsInstructionTimerAndSound()
    {
        // One frame is enough for Awake and Start to fill the texts.
        Run(3, 90, "wait 0");
        Assert.Equal("Follow blue dots showing in map. Get all the weapons and back to your base.", Get("InsText").GetComponent<Text>().text);
        Assert.Equal("90 sec.", Get("TimerText").GetComponent<Text>().text);
        Assert.False(Get("MusicManager").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("SoundOnIcon", Sprite);
        Assert.False(Muted);

        // This is a second build in the same test, with the default 90 s. The sound flag is turned
        // off before the frame that runs Awake and Start.
        LevelScene.Build(3);
        Get("SoundManager").GetComponent<SoundManager>().Sound = false;
        Do("wait 0");
        Assert.Equal("SoundOffIcon", Sprite);
        Assert.True(Muted);
    }

    [Fact]
    public void IntroOfLevel1ShowsThePlayerSwapsSetsAndStartsPlay()
    {
        // Player 1 is the second one, so Level1Set2Player2 is the one switched on.
        LevelScene.Build(1, 90, 1);
        // 8.4 s is 504 frames, and the set swap falls within the next 0.2 s.
        Do("wait 8.4");
        Assert.True(On("Level1Set2Player2") && !On("Level1Set2Player1") && On("Level1Set1") && !On("Level1Set2"));
        Do("wait 0.2");
        Assert.True(!On("Level1Set1") && On("Level1Set2"));
        Do("wait 18.8");
        Assert.False(On("Player"));
        Do("wait 0.2");
        var at = Get("Player").transform.position;
        // The spawn point is looked up under Level1 rather than through Get, which gives the first
        // SpawnPoint made.
        Assert.Equal(Get("Level1").transform.Find("SpawnPoint").position, at);
        // CameraFollow keeps the offset of (0, 10, -10) that Build set.
        Assert.Equal(at + new Vector3(0, 10, -10), Get("PlayerCamera").transform.position);
        Assert.True(On("Player") && On("PlayerCamera") && On("Map") && On("InstructionPanel") && On("ScreenObject3") && On("Typewriter1"));
        Assert.False(On("ScreenObject1") || On("ScreenObject2") || On("CutScene1") || On("FaderPanel"));
        Do("wait 1");
        Assert.False(On("Typewriter1"));
    }

    [Fact]
    public void IntroOfLevel5SwapsCamerasAndEndCutSceneStopsAnIntro()
    {
        Run(5, 90, "wait 7.4");
        Assert.True(On("Level5Camera1") && !On("Level5Camera2"));
        Do("wait 0.2");
        Assert.True(!On("Level5Camera1") && On("Level5Camera2"));
        Do("wait 5.3");
        Assert.False(On("Player"));
        Do("wait 0.2");
        Assert.True(On("Player") && On("ScreenObject1") && On("ScreenObject2") && On("ScreenObject3"));

        // EndCutScene is clicked 1 s into level 2's intro, and the player and map are still off 20
        // s later.
        Run(2, 90, "wait 1", "click EndCutScene", "wait 20");
        Assert.False(On("Player") || On("Map"));
    }

    [Fact]
    public void EscapeHeldPausesOnce()
    {
        // Escape is held for 30 frames, but GetKeyDown is true in only one of them, so the ad
        // shows once.
        Run(2, 90, "wait 10", "key Escape 0.5");
        Assert.Equal(1, Get("AdsInAppManager").GetComponent<AdsInappManager>().Interstitials);
        Assert.True(On("PauseContainer"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ReplayAndMenuButtonsRestoreTimeAndLoadTheirScenes()
    {
        // The closing wait 0 runs the frame at whose end the requested scene loads.
        Run(2, 90, "wait 10", "click PauseButtonPressed", "click ReplayButtonPressed", "wait 0");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, Scene);
        Run(2, 90, "wait 10", "click PauseButtonPressed", "click MenuButtonPressed", "wait 0");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Scene);
        // Loading a scene unloads every object, so ScriptManager can no longer be found.
        Assert.Null(GameObject.Find("ScriptManager"));
    }

    [Fact]
    public void TimerCountsSecondsAndFailsAtZero()
    {
        Run(2, 90, "wait 39.5");
        Assert.Equal("60 sec.", Get("TimerText").GetComponent<Text>().text);

        // With a 2 s limit, the fail scene loads between 14.4 and 14.6 s.
        LevelScene.Build(2, 2);
        LoadsAfter("wait 14.4", 6);
    }

    [Fact]
    public void SoundToggleMovesIconAndCanvasBothWays()
    {
        Run(2, 90, "wait 0", "click SoundControl");
        Assert.Equal("SoundOffIcon", Sprite);
        Assert.True(Muted);
        Do("click SoundControl");
        Assert.True(Get("SoundManager").GetComponent<SoundManager>().Sound);
        Assert.Equal("SoundOnIcon", Sprite);
        Assert.False(Muted);
    }

    [Fact]
    public void InstructionButtonHidesAndShowsThePanel()
    {
        Run(2, 90, "wait 10", "click ShowInstructionButtonPressed");
        Assert.False(On("InstructionPanel"));
        Assert.Equal(1, Time.timeScale);
        Do("click ShowInstructionButtonPressed");
        Assert.True(On("InstructionPanel"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void DefusingEveryBombOnceCompletesTheLevel()
    {
        Run(2, 90, "wait 10", "touch Player BombedCar1");
        var car = Get("BombedCar1");
        Assert.Same(car, Get("ScriptManager").GetComponent<PlayerController>().CurrentBombedCar);
        // The second click on the same car does not count again.
        Do("click BombDiffused", "click BombDiffused", "wait 3.1");
        Assert.Equal(1, Get("ScriptManager").GetComponent<GameManager>().NumberofBombDiffused);
        Assert.Equal(0, Scene);
        Assert.False(car.transform.Find("Bomb").gameObject.activeSelf || car.GetComponent<bl_MiniMapItem>().cacheItem.activeInHierarchy);
        Do("touch Player BombedCar2", "click BombDiffused");
        LoadsAfter("wait 2.9", 5);
    }

    [Fact]
    public void CheckPointSwitchesOnTheSecondChildWhereThereIsOne()
    {
        Run(2, 90, "wait 0", "click ActiveCheckPoint");
        Assert.True(Get("Level2CheckPoint2").activeSelf);
        // With one child left, ActiveCheckPoint must not reach for a second one.
        LevelScene.Build(3);
        // Destroy takes effect at the end of the frame that wait 0 runs, which is before the
        // click.
        Object.Destroy(Get("Level3CheckPoint2"));
        Do("wait 0", "click ActiveCheckPoint");
    }

    [Fact]
    public void EnemiesAppearEvery8SecondsOnLevel6Only()
    {
        // Instantiate names copies with (Clone), which is how the spawned enemies are told apart.
        static GameObject[] Enemies() => Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();
        Run(6, 90, "wait 20.4");
        Assert.Empty(Enemies());
        Do("wait 0.2");
        // Single also checks that exactly one enemy has appeared.
        Assert.Equal(Get("SpawnPointEnemy").transform.position, Assert.Single(Enemies()).transform.position);
        Do("wait 8");
        Assert.Equal(2, Enemies().Length);
        Run(2, 90, "wait 40");
        Assert.Empty(Enemies());
    }

    [Fact]
    public void CaptivesFollowOnceFoundCountOnLevel5AndFailTheLevelWhenHit()
    {
        // 13.2 s runs past level 5's intro, which the earlier test shows ends after 7.4 + 0.2 +
        // 5.3 + 0.2 = 13.1 s.
        Run(5, 90, "wait 13.2");
        var captive = Get("Captive1");
        var agent = captive.GetComponent<NavMeshAgent>();
        var clip = captive.GetComponent<Animation>();
        // A captive that has not been reached yet heads for the place where it stands.
        Assert.Equal(captive.transform.position, agent.destination);
        // The player is moved 1 unit from Captive1, which stands at (20,0,0).
        Do("move 21 0", "wait 0.3");
        Assert.False(captive.GetComponent<bl_MiniMapItem>().cacheItem.activeInHierarchy);
        Do("move 20 10", "wait 0");
        Assert.Equal(Get("Player").transform.position, agent.destination);
        Assert.True(clip.IsPlaying("Walk"));
        // At 3 units the captive stops where it is and idles.
        Do("move 20 3", "wait 0");
        Assert.Equal(captive.transform.position, agent.destination);
        Assert.True(clip.IsPlaying("Idle") && !On("Destination"));
        // Reaching the other two captives, at x 30 and 40, switches Destination on.
        Do("move 30 0", "wait 0", "move 40 0", "wait 0");
        Assert.True(On("Destination"));
        // The weapon touching a captive kills it, and the level fails about 3 s later.
        Do("touch Weapon Captive1");
        Assert.True(clip.IsPlaying("Death"));
        LoadsAfter("wait 2.9", 6);

        // The same walk on level 2 counts no followers.
        Run(2, 90, "wait 10", "move 20 0", "wait 0", "move 30 0", "wait 0", "move 40 0", "wait 0");
        Assert.Equal(0, Get("ScriptManager").GetComponent<GameManager>().NoOfFollowers);
        Assert.False(On("Destination"));
    }

    [Fact]
    public void CiviliansPatrolOrStandAndDieWhenHit()
    {
        Run(2, 90, "wait 10");
        var walker = Get("Civilian1");
        var goal = walker.GetComponent<NavMeshAgent>().destination;
        // Single throws unless exactly one patrol point stands at that position, so the call below
        // checks that the new goal is a patrol point.
        string PointAt(Vector3 at) => new[] { "PatrolPoint1", "PatrolPoint2", "PatrolPoint3" }.Single(p => Get(p).transform.position == at);
        // A pick that repeats the current point leaves the goal for the next touch.
        for (int i = 0; i < 20 && walker.GetComponent<NavMeshAgent>().destination == goal; i++) Do("touch Civilian1 " + PointAt(goal), "wait 0");
        Assert.NotEqual(goal, walker.GetComponent<NavMeshAgent>().destination);
        PointAt(walker.GetComponent<NavMeshAgent>().destination);
        var stander = Get("Civilian2");
        // The stander, having no points, heads for where it stands.
        Assert.Equal(stander.transform.position, stander.GetComponent<NavMeshAgent>().destination);
        Assert.True(stander.GetComponent<Animation>().IsPlaying("Idle"));

        // The weapon kills the walker and the car kills the stander.
        Do("touch Weapon Civilian1", "touch Car Civilian2", "wait 0.1");
        Assert.True(walker.GetComponent<Animation>().IsPlaying("Death") && stander.GetComponent<Animation>().IsPlaying("Death"));
        // A dead civilian loses its tag and stops where it is.
        Assert.Equal("Untagged", walker.tag);
        Assert.Equal(walker.transform.position, walker.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void DoorAndCarPromptsShowWhileTouching()
    {
        Run(2, 90, "wait 10", "touch Player Door");
        var player = Get("ScriptManager").GetComponent<PlayerController>();
        // Touching stores the Door in PlayerController and shows the gate button.
        Assert.Same(Get("Door"), player.Door);
        Assert.True(On("GateButton"));
        Do("touch Player Car");
        Assert.Same(Get("Car"), player.Car);
        Assert.True(On("SwitchingButton"));
        // Parting from the door hides both prompts, including the car's.
        Do("part Player Door");
        Assert.False(On("GateButton") || On("SwitchingButton"));
    }
}
