// The host's part, as Unity's scene and the player's input would do it:
// dotnet run --project example -- LEVEL [SECONDS [PLAYER]], then one command a line (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// LEVEL must be 1 to 6 because Build indexes the six levels with it. SECONDS defaults to 90 and
// PLAYER to 0. SECONDS is read with the invariant culture, so 90.5 parses in any locale.
LevelScene.Build(int.Parse(args[0]), args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 90, args.Length > 2 ? int.Parse(args[2]) : 0);
// This is switched on only after Build, so the SetActive and position changes made while building
// are not logged. Engine.Reset leaves this flag as it is.
Engine.Shows = true;
// Commands are read until the input ends, which is when ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null;)
{
    // A failing command is logged and the next line is read. Examples are an unknown key name, a
    // bad number or a name that Get does not know.
    try
    {
        // Blank lines are skipped because Do would split them into no words and then fail on w[0].
        if (line.Trim() != "") LevelScene.Do(line);
    }
    catch (Exception e)
    {
        // As Unity's console shows a script's error and goes on.
        Debug.Log(e.GetType().Name + ": " + e.Message);
    }
}

/// <summary>
/// The level scene as Unity's scene file and inspector set it up, and the commands that stand for
/// the player's input.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Maps each name to its object and is filled by Make. Build replaces it, so names from an
    /// earlier build are gone.
    /// </summary>
    static Dictionary<string, GameObject> all;

    /// <summary>The object of that name, on or off; where names repeat, the first made.</summary>
    public static GameObject Get(string name) => all[name];

    /// <summary>
    /// Each call starts again from an empty engine, which lets a test build several scenes one
    /// after another.
    /// </summary>
    public static void Build(int level, float seconds = 90, int player = 0)
    {
        Engine.Reset();
        all = new Dictionary<string, GameObject>();
        // For level 3 with 90 seconds, this stores 3 under CurrentLevel and 90 under Level3Time.
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefs.SetFloat("Level" + level + "Time", seconds);
        // ScriptManager carries GameManager, CutSceneManager and PlayerController, and the click
        // command reaches all three through it by name.
        var manager = Make("ScriptManager");
        var game = manager.AddComponent<GameManager>();
        Make("SoundManager", null, true, typeof(AudioSource), typeof(SoundManager));
        // The music starts at build time, before any frame runs.
        Make("MusicManager", null, true, typeof(AudioSource), typeof(MusicManager)).GetComponent<AudioSource>().Play();
        Make("Canvas", null, true, typeof(AudioSource));
        Make("AdsInAppManager", null, true, typeof(AdsInappManager));

        // Level1 to Level6 are all off and sit at the root; levels[0] is Level1.
        var levels = Many("Level", 6).Select(o => o.transform).ToArray();
        foreach (var l in levels)
        {
            // Every level gets its own SpawnPoint and Point, so Get("SpawnPoint") gives Level1's;
            // look up a given level's spawn point with transform.Find. Checkpoint names carry the
            // level, as in Level2CheckPoint1, and the second checkpoint starts off.
            Make("SpawnPoint", l).transform.position = new Vector3(5, 0, 5);
            var point = Make("Point", l).transform;
            Make(l.name + "CheckPoint1", point);
            Make(l.name + "CheckPoint2", point, false);
        }
        Make("SpawnPointEnemy", levels[5]).transform.position = new Vector3(0, 0, -30);
        Set(manager.AddComponent<CutSceneManager>(), "FaderPanel", Make("FaderPanel", null, false, typeof(Animation)),
            "cutScene", Many("CutScene", 6), "Typewriter", Many("Typewriter", 6),
            "Level1Set1", new[] { Make("Level1Set1", null, false) }, "Level1Set2", new[] { Make("Level1Set2", null, false) },
            "Level1Set2Players", Many("Level1Set2Player", 2), "Level5Cameras", new[] { Make("Level5Camera1"), Make("Level5Camera2", null, false) });
        // The camera is kept off because CameraFollow.LateUpdate reads target, which is still null
        // here. Engine calls LateUpdate only on active objects.
        var camera = Make("PlayerCamera", null, false, typeof(CameraFollow));
        // offset is a private serialized field, which Set reaches through NonPublic binding.
        Set(camera.GetComponent<CameraFollow>(), "offset", new Vector3(0, 10, -10));
        Set(game, "Level", levels, "PlayerCamera", camera, "NumberOfBombes", 2, "Destination", Make("Destination", null, false),
            "Map", Make("Map", null, false), "InstructionPanel", Make("InstructionPanel", null, false), "InsButton", Make("InsButton"),
            "InsText", Make("InsText", null, true, typeof(Text)).GetComponent<Text>(),
            "TimerText", Make("TimerText", null, true, typeof(Text)).GetComponent<Text>(),
            "MuteButton", Make("MuteButton", null, true, typeof(Button), typeof(Image)).GetComponent<Button>(),
            "SoundIcon", new[] { new Sprite { name = "SoundOnIcon" }, new Sprite { name = "SoundOffIcon" } },
            "PauseContainer", Make("PauseContainer", null, false), "ScreenObjects", Many("ScreenObject", 3),
            "enemies", new[] { Make("Enemy1"), Make("Enemy2") });

        // BlastCar checks for the Player tag in OnTriggerEnter. The body starts off.
        var body = Make("Player", null, false, typeof(Collider), typeof(PlayerCollisionDetector));
        body.tag = "Player";
        // The hand and weapon are children of the body, so they are active in the hierarchy only
        // while the body is.
        var hand = Make("LeftHand", body.transform, true, typeof(Collider));
        hand.tag = "Hand";
        var weapon = Make("Weapon", body.transform, true, typeof(Collider));
        weapon.tag = "Weapon";
        Set(body.GetComponent<PlayerCollisionDetector>(), "MyLeftHand", hand, "myWeapon", weapon);
        // SelectedPlayer comes from Build's third argument and is zero-based.
        Set(manager.AddComponent<PlayerController>(), "SelectedPlayer", player, "CurrentPlayer", body, "GateButton", Make("GateButton", null, false),
            "SwitchingButton", Make("SwitchingButton", null, false, typeof(Button)).GetComponent<Button>());

        // What stands in the level being played.
        var here = levels[level - 1];
        // Three patrol points are placed in the played level, at (0,0,30), (10,0,30) and
        // (20,0,30).
        var points = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            points[i] = Make("PatrolPoint" + (i + 1), here, true, typeof(Collider)).transform;
            points[i].position = new Vector3(10 * i, 0, 30);
        }
        var walker = Make("Civilian1", here, true, typeof(NormalPeopleBehavior), typeof(Animation));
        walker.transform.position = new Vector3(0, 0, 20);
        Set(walker.GetComponent<NormalPeopleBehavior>(), "CanPatrol", true, "PatrolingPoints", points);
        var stander = Make("Civilian2", here, true, typeof(NormalPeopleBehavior), typeof(Animation));
        stander.transform.position = new Vector3(-10, 0, 20);
        // The stander gets an empty point list and CanPatrol is not set.
        Set(stander.GetComponent<NormalPeopleBehavior>(), "PatrolingPoints", new Transform[0]);
        Make("Door", here, true, typeof(Collider)).tag = "Door";
        Make("Car", here, true, typeof(Collider)).tag = "Car";
        for (int i = 1; i <= 2; i++)
        {
            // BombedCar1 stands at (-10,0,-10) and BombedCar2 at (-20,0,-10), each with a child
            // named Bomb. Only the first Bomb goes into the name table.
            var car = Make("BombedCar" + i, here, true, typeof(Collider), typeof(BlastCar), typeof(bl_MiniMapItem));
            car.transform.position = new Vector3(-10 * i, 0, -10);
            Make("Bomb", car.transform);
        }
        // Captive1 to Captive3 stand at x 20, 30 and 40, on z 0.
        for (int i = 1; i <= 3; i++)
            Make("Captive" + i, here, true, typeof(Collider), typeof(NavMeshAgent), typeof(Animation), typeof(bl_MiniMapItem), typeof(Followers))
                .transform.position = new Vector3(10 + 10 * i, 0, 0);
    }

    /// <summary>
    /// wait S, key NAME [S], click METHOD, move X Z, touch A B, part A B.
    /// </summary>
    public static void Do(string command)
    {
        // Runs of spaces count as one, and the first word picks the command.
        var w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait":
                // Engine.Step runs round(S·60) frames of 1/60 s, with at least one, so wait 0 runs
                // a single frame.
                Engine.Step(F(1));
                break;
            case "key":
                // KeyCode defines only Escape, so any other name throws.
                var key = Enum.Parse<KeyCode>(w[1]);
                // Hold makes GetKeyDown true in the next frame only. So key Escape 0.5 runs 30
                // frames yet gives one key-down, and without seconds Step(0) still runs that one
                // frame.
                Engine.Hold(key, true);
                Engine.Step(w.Length > 2 ? F(2) : 0);
                Engine.Hold(key, false);
                break;
            case "click":
                // Calls the named method on every behaviour of ScriptManager. Find skips inactive
                // or unloaded objects, so after a scene change this gives null and the call
                // throws.
                GameObject.Find("ScriptManager").SendMessage(w[1]);
                break;
            case "move":
                Get("Player").transform.position = new Vector3(F(1), 0, F(2));
                break;
            case "touch":
                // Both objects get each message in turn, each with the other's Collider, or with a
                // Collision for OnCollisionEnter. An object without a Collider passes null.
                Meet(Get(w[1]), Get(w[2]), "OnTriggerEnter", "OnTriggerStay", "OnCollisionEnter");
                break;
            case "part":
                Meet(Get(w[1]), Get(w[2]), "OnTriggerExit");
                break;
            default:
                Debug.Log("unknown command: " + command);
                break;
        }
    }

    /// <summary>
    /// Messages go out in the given order, and for each one a hears it first, then b.
    /// </summary>
    static void Meet(GameObject a, GameObject b, params string[] messages)
    {
        foreach (var m in messages)
            foreach (var (to, from) in new[] { (a, b), (b, a) })
                to.SendMessage(m, m == "OnCollisionEnter" ? new Collision { gameObject = from } : from.GetComponent<Collider>());
    }

    /// <summary>
    /// A null parent leaves the object at the root. When on is false, the object and its children
    /// are off in the hierarchy.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool on = true, params Type[] parts)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.SetActive(on);
        foreach (var t in parts) o.AddComponent(t);
        // TryAdd keeps the first object made under a name.
        all.TryAdd(name, o);
        return o;
    }

    /// <summary>
    /// Many("CutScene", 6) makes CutScene1 to CutScene6, all off and at the root.
    /// </summary>
    static GameObject[] Many(string name, int count) =>
        Enumerable.Range(1, count).Select(i => Make(name + i, null, false)).ToArray();

    /// <summary>What Unity's inspector fills: name and value pairs, private [SerializeField] fields included.</summary>
    static void Set(Component c, params object[] pairs)
    {
        // Pairs alternate between field name and value. If the type lacks the name, GetField gives
        // null and SetValue throws; a value of the wrong type also throws.
        for (int i = 0; i < pairs.Length; i += 2)
            c.GetType().GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, pairs[i + 1]);
    }
}
