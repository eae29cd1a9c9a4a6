// The example: it does the engine's part. It registers the build list, builds each scene's objects in
// code as the scenes hold them (art, sounds and level objects are blank placeholders), runs the frames,
// and turns a player's actions, a line each from standard input, into the calls that the buttons make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine.Load calls the scene builders MainMenu, LevelSelection and Hunt. Each one creates its
/// objects and fills in the scripts' fields before the next Engine.Frame runs any Awake. It also
/// records in taps what each tappable control calls, and Act and Tap use that record.
/// </summary>
public static class Example
{
    // The stags of each level, as many as GameManagerS counts for it.
    static readonly int[] stags = { 5, 7, 7, 7, 10, 10, 10, 10, 13 };
    // The terrain's height, where spawn points and waypoints stand.
    const float ground = 2;
    /// <summary>
    /// The key is a control's object, and a later Wire on the same object replaces the earlier
    /// call. Entries of unloaded scenes stay, but Tap only reaches objects that GameObject.Find
    /// returns, which are the active objects of the current scene.
    /// </summary>
    static readonly Dictionary<GameObject, Action> taps = new Dictionary<GameObject, Action>();

    public static void Main()
    {
        Start();
        // Printing once after Start shows the menu's first frame before any input is read.
        Show();
        string line;
        // The loop ends at the end of input, or once a script calls Application.Quit, which sets
        // Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Act(line.Trim());
            Show();
        }
    }

    // A first run: the build list, then scene 0 and its first frame.
    public static void Start()
    {
        // Reset also clears saved PlayerPrefs and the log, so calling Start again begins as a
        // first run.
        Engine.Reset();
        Engine.AddScene(0, "LiveMainMenu", MainMenu);
        Engine.AddScene(1, "LevelSelection", LevelSelection);
        Engine.AddScene(3, "Hunt", Hunt);
        // Load calls MainMenu at once, and the Frame after it runs the new scripts' Awake and
        // Start, then their Update.
        Engine.Load(0);
        Engine.Frame();
    }

    // One action: "wait S" runs S seconds of frames; "turn D" turns the player D degrees, "Escape"
    // presses that key, and a button's name taps it, each followed by one frame.
    public static void Act(string action)
    {
        // "wait" or "turn" with no number leaves words[1] out of range and throws.
        string[] words = action.Split(' ');
        // Looked up before branching. Outside Hunt there is no Player, so "turn 90" falls through
        // to Tap, which logs "(nothing to tap: turn 90)".
        GameObject player = GameObject.Find("Player");
        if (words[0] == "wait")
        {
            // Engine.Run makes Math.Round(S / step) frames: with step 1/30, "wait 1" runs 30
            // frames and "wait 0.01" runs none, and no extra frame follows. The invariant culture
            // reads "0.5" with a dot on any machine.
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        if (words[0] == "turn" && player)
        {
            // Multiplying on the right turns about the player's own up axis: "turn 90" from facing
            // z leaves the player facing +x, as At measures bearings.
            player.transform.rotation = player.transform.rotation * Quaternion.Euler(0, float.Parse(words[1], CultureInfo.InvariantCulture), 0);
        }
        else if (action == "Escape")
        {
            // Keys are cleared at the end of each frame, so only the Frame below sees Escape.
            Engine.Press(KeyCode.Escape);
        }
        else
        {
            Tap(action);
        }
        // This frame also loads any scene that the tap requested with Application.LoadLevel and
        // gives that scene its first frame.
        Engine.Frame();
    }

    // A shown button calls what its scene wires it to; a locked one does nothing.
    static void Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        // Controls without a Button, such as the Music and Sound toggles, can be tapped whenever
        // they are wired and active.
        Button button = target ? target.GetComponent<Button>() : null;
        if (target && taps.ContainsKey(target) && (!button || button.enabled && button.interactable))
        {
            taps[target]();
        }
        else
        {
            // Goes into Engine.log, so the next Show prints it.
            Debug.Log("(nothing to tap: " + name + ")");
        }
    }

    // What the scripts logged, each line once with its count, then one line of what the screen shows.
    static void Show()
    {
        // GroupBy keeps first-appearance order and merges repeats even when they are not adjacent:
        // a line logged on every frame of "wait 1" prints once with "(x30)".
        foreach (IGrouping<string, string> line in Engine.log.GroupBy(line => line))
        {
            Console.WriteLine("  " + line.Key + (line.Count() > 1 ? " (x" + line.Count() + ")" : ""));
        }
        // Cleared so that each log line is printed by one Show only.
        Engine.log.Clear();
        var shown = new List<string>();
        // Objects come in creation order. Those under an inactive parent are left out, so a hidden
        // overlay shows neither its text nor its buttons.
        foreach (GameObject o in Engine.Active())
        {
            Text text = o.GetComponent<Text>();
            Slider slider = o.GetComponent<Slider>();
            Toggle toggle = o.GetComponent<Toggle>();
            Button button = o.GetComponent<Button>();
            if (text)
            {
                shown.Add(o.name + " \"" + text.text + "\"");
            }
            if (slider)
            {
                shown.Add(o.name + " " + slider.value + "/" + slider.maxValue);
            }
            if (toggle)
            {
                shown.Add(o.name + (toggle.isOn ? " on" : " off"));
            }
            if (button)
            {
                // A disabled button shows as, for example, "[SwitchPlayer off]", and a
                // non-interactable one as "[3 locked]".
                shown.Add("[" + o.name + (!button.enabled ? " off" : !button.interactable ? " locked" : "") + "]");
            }
        }
        // Checked in this order, and only the first one found is named. Find sees only active
        // objects, and Hunt starts all three inactive.
        string overlay = new[] { "PauseMenu", "GameOver", "LevelUp" }.FirstOrDefault(n => GameObject.Find(n));
        // While timeScale is 0, scaled time stops, so coroutines waiting on WaitForSeconds stay
        // put, although Engine.Run still counts its frames.
        Console.WriteLine("== " + Application.loadedLevelName + (overlay != null ? " / " + overlay : "")
                          + (Time.timeScale == 0 ? " (time frozen)" : "") + " | " + string.Join(", ", shown));
    }

    /// <summary>
    /// The parent link is all a child gets, but activeInHierarchy follows it, so SetActive(false)
    /// on a parent hides the whole subtree.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        if (parent)
        {
            o.transform.parent = parent.transform;
        }
        return o;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static GameObject Point(Vector3 position, GameObject parent = null)
    {
        GameObject point = Make("Waypoint", parent);
        point.transform.position = position;
        return point;
    }

    // The point at that bearing (degrees from z forward, turning right) and distance.
    static Vector3 At(Vector3 from, float bearing, float distance)
    {
        // From spawn (0, 2, 0), bearing 90 at distance 40 gives (40, 2, 0), and bearing 180 gives
        // (0, 2, -40).
        return from + Quaternion.Euler(0, bearing, 0) * Vector3.forward * distance;
    }

    static void Wire(Component control, Action action)
    {
        taps[control.gameObject] = action;
    }

    static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        var ui = Add<UIController>("UIController");
        ui.Tmusic = Add<Toggle>("Music", menu);
        ui.Sounds = Add<Toggle>("Sound", menu);
        ui.Musix = Add<AudioSource>("Musix");
        ui.btnSound = Add<AudioSource>("ClickSound");
        ui.MainCamera = Make("MainCamera");
        var path = Add<iTweenPath>("camerapath");
        path.pathName = "camerapath";
        path.nodes = new[] { new Vector3(0, 10, -40), new Vector3(40, 15, 0), new Vector3(0, 20, 40) };
        // The menu's GameManagerS gets only objectiveText; its other fields keep their defaults.
        Add<GameManagerS>("GameManager").objectiveText = Add<Text>("Objective", menu);
        foreach (string name in new[] { "Play", "Rate", "More" })
        {
            // Each foreach pass has its own name variable, so every closure passes its own
            // button's name.
            Wire(Add<Button>(name, menu), () => ui.BtnControl(name));
        }
        Wire(ui.Tmusic, () => { ui.Tmusic.isOn = !ui.Tmusic.isOn; ui.ToggleMusic(); });
        Wire(ui.Sounds, () => { ui.Sounds.isOn = !ui.Sounds.isOn; ui.ToggleSound(); });
    }

    static void LevelSelection()
    {
        var click = Add<AudioSource>("ClickSound");
        // The buttons are named "1" to "9". LevelComplete sits on the Button's object, so Tap's
        // enabled and interactable check applies to it.
        for (int n = 1; n <= 9; n++)
        {
            var level = Add<Button>(n.ToString()).gameObject.AddComponent<LevelComplete>();
            level.btnSound = click;
            // Copied because every pass shares n, and a closure over n would see 10 by the time it
            // runs. With the copy, button "1" calls BtnControl(0).
            int index = n - 1;
            Wire(level, () => level.BtnControl(index));
        }
        var back = Add<LevelComplete>("Levels");
        back.btnSound = click;
        Wire(Add<Button>("Back"), () => back.BtnBack("back"));
    }

    static void Hunt()
    {
        // SampleHeight returns this height everywhere, the same ground that the spawn points and
        // waypoints stand on.
        Add<Terrain>("Terrain").height = ground;
        var gm = Add<GameManagerS>("GameManager");
        gm.gameObject.AddComponent<AudioSource>();
        gm.gameObject.AddComponent<AdsController>();
        // A placeholder clip carries only its name, which PlayOneShot logs.
        gm.player_die = new AudioClip { name = "player_die" };
        gm.blood_prefab = Make("Blood");
        var ui = Add<UIController>("UIController");
        ui.Musix = Add<AudioSource>("Musix");
        ui.btnSound = Add<AudioSource>("ClickSound");

        GameObject hud = Make("HUD");
        gm.PlayerHealth = Add<Slider>("Health", hud);
        gm.player_health = Add<Text>("HealthText", hud);
        gm.EnemyHealth = Add<Slider>("Stags", hud);
        gm.Enemy_health = Add<Text>("Kills", hud);
        gm.Enemy_health.text = "0";
        gm.Total_Enemy = Add<Text>("Target", hud);
        Wire(Add<Button>("Pause", hud), () => ui.BtnControl("Pause"));
        // Row 0 is null, so menues[0] stays null and the loop starts at 1. In every other row the
        // first entry names the overlay and the rest name its buttons.
        string[][] overlays = { null, new[] { "PauseMenu", "Resume", "Retry", "Main" },
                                new[] { "GameOver", "Retry", "Main" }, new[] { "LevelUp", "Next", "Main", "Retrys" } };
        gm.menues = new GameObject[overlays.Length];
        for (int i = 1; i < overlays.Length; i++)
        {
            gm.menues[i] = Make(overlays[i][0]);
            foreach (string name in overlays[i].Skip(1))
            {
                Wire(Add<Button>(name, gm.menues[i]), () => ui.BtnControl(name));
            }
            // Deactivated after its buttons are added: the buttons stay active themselves but are
            // hidden until the overlay is shown.
            gm.menues[i].SetActive(false);
        }

        GameObject player = Make("Player");
        player.tag = "Player";
        var controller = player.AddComponent<CharacterController>();
        player.AddComponent<Collider>();
        var gun = player.AddComponent<Gun>();
        var collision = player.AddComponent<PlayerCollision>();
        gm.player = player;
        gm.player_position_blood = player;
        // One spawn point per level: level i, counted from 0, starts at (i, 2, 0).
        gm.PlayerPoints = Enumerable.Range(0, 9).Select(i => Point(new Vector3(i, ground, 0))).ToArray();
        var horse = Add<Collider>("Horse");
        // Engine.Triggers raises OnTriggerEnter when two centres are closer than the sum of their
        // radii. With a player collider's radius of 0.5, that means within 10.5 of (4, 2, 0).
        horse.isTrigger = true;
        horse.radius = 10;
        horse.transform.position = new Vector3(4, ground, 0);

        // Level i's stags: stag k walks to and fro at bearing 25k from the spawn point, 30 to 40 away;
        // the first walks from the front, across the spawn point, to the back.
        var start = Add<GameStart>("GameStart");
        start.Levels = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            start.Levels[i] = Make("Level" + (i + 1));
            Vector3 spawn = gm.PlayerPoints[i].transform.position;
            for (int k = 0; k < stags[i]; k++)
            {
                var stag = Add<AI>("Stag" + (k + 1), start.Levels[i]);
                stag.transform.position = At(spawn, 25 * k, 40);
                stag.gameObject.AddComponent<Animation>();
                // Raycast treats a stag as a sphere of radius 2 around its position, and a ray
                // that starts inside that sphere misses it.
                stag.gameObject.AddComponent<Collider>().radius = 2;
                stag.stop = 1;
                stag.Points = k == 0 ? new[] { Point(At(spawn, 180, 40)), Point(At(spawn, 0, 40)) }
                                     : new[] { Point(At(spawn, 25 * k, 30)), Point(At(spawn, 25 * k, 40)) };
            }
            // The stags of an inactive level run no Update, and Raycast and Find skip them until a
            // script activates the level.
            start.Levels[i].SetActive(false);
        }

        GameObject gui = Make("GUI");
        var shoot = Add<ButtonShoot>("attack", gui);
        // The added Button makes Tap and Show treat attack as a button.
        shoot.gameObject.AddComponent<Button>();
        shoot.CurrentGun = gun;
        shoot.controller = controller;
        shoot.joystick = Make("Joystick", gui);
        Wire(shoot, () => shoot.BtnControl("attack"));
        collision.btn_switch_player = Add<Button>("SwitchPlayer", gui);
        // Disabled, so Show lists it as "[SwitchPlayer off]" and Tap ignores it until a script
        // enables it.
        collision.btn_switch_player.enabled = false;

        // The rider on its horse, tagged Player as the stags look for a player during the ride.
        var rider = Add<PlayerAI>("Rider");
        // FindWithTag("Player") returns the first active tagged object in creation order, which is
        // Player while it is active, not the Rider.
        rider.gameObject.tag = "Player";
        rider.gameObject.AddComponent<Animation>();
        rider.myTransformArcher = Add<Animation>("Archer", rider.gameObject).transform;
        rider.footstepSound = Add<AudioSource>("Footsteps", rider.gameObject);
        rider.Points = new[] { Point(new Vector3(-6, ground, 8)), Point(new Vector3(-10, ground, 14)) };
        rider.moveSpeed = 6;
        rider.stop = 0.5f;
        rider.Player = player;
        rider.AiPlayer = rider.gameObject;
        rider.GUI = gui;
        rider.Hint = Make("Hint");
        // This Text replaces the one the menu scene set, and it is shown only while Hint and its
        // parent Rider are active.
        gm.objectiveText = Add<Text>("Objective", rider.Hint);
        gm.player_hourse = rider.gameObject;
        shoot.archer = rider.myTransformArcher.gameObject;

        // Gun.Shoot finds the arrow by this tag, so the arrow must exist and be active when the
        // player shoots.
        Make("Arrow").tag = "arrow";
        var follow = Add<FollowArrow>("FollowArrow");
        follow.Camera = Add<CameraScript>("ActionCamera").gameObject;
        follow.FPSCamera = Make("FPSCamera");
        // Set in world units; here a child's position does not follow its parent, so the quiver
        // stays at (0, 3, 0).
        follow.quiver = Point(new Vector3(0, 3, 0), player).transform;
        gun.followArrow = follow;
        var camera = Add<CameraScript>("MainCamera");
        camera.target = player.transform;
        ui.MainCamera = camera.gameObject;
    }
}
