using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the level as its scene would, from the game's own classes with their public fields set,
/// laid out along z so that the player meets each part in turn; or the end-titles scene. The start and
/// the tests build the very same level.
/// </summary>
public class Level
{
    public GameObject Player, MainCamera, FpCamera, Alarm, AlarmLamp, Wall, IdleRobot, PatrolRobot, Fader;
    public GameObject[] Waypoints, AmbushRobots, Prefabs;
    public ConsoleView Dialog;
    public FailedMenu FailMenu;
    public WinMenu WinMenu;
    public ConsoleTrigger ConsoleText;
    public DoorUnlockNoKey OpenDoor;
    public KeyTrigger Key;
    public DoorUnlock LockedDoor;
    public ReactorConsole[] Consoles;
    public DoorUnlockControlled ControlledDoor;
    public Ambush Ambush;
    public Spawner Spawner;
    public Flicker Flicker;
    public Finish Finish;

    public static Level Build() => new Level().Fill();

    private Level Fill()
    {
        Player = Make("Player", 0, 0, 0.5f);
        Player.tag = "Player";
        Player.AddComponent<PlayerKeys>();
        var shield = Player.AddComponent<PlayerShield>();
        shield.Shield = Make("Shield", 0, 0, 1.2f, parent: Player);
        shield.Shield.tag = "Shield";
        shield.Shield.SetActive(false);
        Player.AddComponent<PlayerCombat>();
        MainCamera = Make("Main Camera", 0, 0);
        MainCamera.tag = "MainCamera";
        MainCamera.AddComponent<Camera>();
        MainCamera.AddComponent<SmoothFollow>().target = Player.transform;
        FpCamera = Make("FP Camera", 0, 0);
        FpCamera.transform.position = new Vector3(0, 1.6f, 0.3f);
        FpCamera.AddComponent<Camera>();
        FpCamera.AddComponent<SmoothFollowFp>().target = Player.transform;

        var ui = Make("UIPackage", 0, 0);
        Dialog = AddDialog(Make("TextDialogCanvas", 0, 0, parent: ui));
        FailMenu = Make("FailCanvas", 0, 0, parent: ui).AddComponent<FailedMenu>();
        FailMenu.FailSound = Clip("FailSound");
        FailMenu.MenuUI = Make("MenuUI", 0, 0, parent: FailMenu.gameObject);
        FailMenu.MenuUI.AddComponent<Animator>();
        FailMenu.MenuUI.SetActive(false);
        WinMenu = Make("WinCanvas", 0, 0, parent: ui).AddComponent<WinMenu>();
        WinMenu.MenuUI = Make("MenuUI", 0, 0, parent: WinMenu.gameObject);
        WinMenu.MenuUI.SetActive(false);
        Alarm = Make("Alarm", 0, 0);
        var alarm = Alarm.AddComponent<AudioSource>();
        alarm.clip = Clip("AlarmSound");
        alarm.volume = 0;

        ConsoleText = Make("Console", 0, 4, 1, true).AddComponent<ConsoleTrigger>();
        ConsoleText.Text = "Welcome, engineer. The reactor is failing. Find the key and shut it down.";
        OpenDoor = Door<DoorUnlockNoKey>("OpenDoor", 8);
        Key = Make("Key", 3, 11, 0.5f, true).AddComponent<KeyTrigger>();
        Key.audio = Clip("KeySound");
        LockedDoor = Door<DoorUnlock>("LockedDoor", 14);
        LockedDoor.UnlockSound = Clip("UnlockSound");
        ControlledDoor = Door<DoorUnlockControlled>("ControlledDoor", 22);
        ControlledDoor.Charges = 2;
        AlarmLamp = Make("AlarmLamp", 2, 22);
        AlarmLamp.AddComponent<Animator>().enabled = false;
        ControlledDoor.Alarms = new[] { AlarmLamp };
        Consoles = new[] { -3, 3 }.Select(x =>
        {
            var console = Make(x < 0 ? "ConsoleA" : "ConsoleB", x, 18, 0.5f).AddComponent<ReactorConsole>();
            Make("Light", x, 18, parent: console.gameObject).AddComponent<Light>();
            console.TheReactor = Make(x < 0 ? "ReactorA" : "ReactorB", x * 5 / 3, 18);
            console.TheReactor.AddComponent<Renderer>();
            console.TheDoor = ControlledDoor;
            return console;
        }).ToArray();

        var sturdy = new DefaultRobotType();
        var fast = new FastRobotType();
        IdleRobot = Robot("IdleRobot", 8, 28, sturdy, 5);
        IdleRobot.GetComponent<EnemyAggro>().DrawRangeCircles = true;
        IdleRobot.AddComponent<EnemyIdle>().RobotType = sturdy;
        Waypoints = new[] { Make("Waypoint1", -6, 30), Make("Waypoint2", -6, 38), Make("Waypoint3", -10, 34) };
        PatrolRobot = Robot("PatrolRobot", -6, 30, fast, 5);
        var patrol = PatrolRobot.AddComponent<EnemyPatrol>();
        patrol.RobotType = fast;
        patrol.WayPoints = Waypoints;
        Wall = Make("Wall", -3, 34, 1);

        Ambush = Make("Ambush", 0, 44, 1, true).AddComponent<Ambush>();
        Ambush.TheDoor = Door<DoorUnlockBase>("AmbushDoor", 48);
        AmbushRobots = new[] { Robot("AmbushRobot1", -3, 50, fast, 6.5f), Robot("AmbushRobot2", 3, 50, fast, 6.5f) };
        Ambush.Enemies = AmbushRobots.Select(r => r.GetComponent<EnemyAttack>()).ToArray();

        Spawner = Make("Spawner", 0, 56, 1, true).AddComponent<Spawner>();
        Spawner.SpawnerObject = Make("SpawnPoint", 0, 64);
        // Prefabs stay out of the live scene: inactive until a copy is spawned.
        Prefabs = new[] { Robot("DefaultRobot", 0, 0, sturdy, 5), Robot("FastRobot", 0, 0, fast, 5) };
        foreach (var prefab in Prefabs)
            prefab.SetActive(false);
        Spawner.Robots = Prefabs;
        var flicker = Make("FlickerLight", 3, 58);
        flicker.AddComponent<Light>().intensity = 2;
        Flicker = flicker.AddComponent<Flicker>();
        Flicker.FlickerAmount = 0.5f;
        Finish = Make("Finish", 0, 70, 1, true).AddComponent<Finish>();
        Finish.gameObject.AddComponent<AudioSource>();
        Finish.soundFinish = Clip("FinishSound");
        return this;
    }

    /// <summary>
    /// The second scene: the end titles over a fader.
    /// </summary>
    public static Level BuildTitles()
    {
        var titles = Make("EndTitles", 0, 0);
        var level = new Level { Dialog = AddDialog(titles) };
        titles.AddComponent<EndTitles>().Text = "The reactor is quiet. Thank you for playing.";
        level.Fader = Make("Fader", 0, 0, parent: Make("Canvas", 0, 0));
        level.Fader.AddComponent<Animator>();
        level.Fader.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        return level;
    }

    /// <summary>
    /// Runs frames of 0.02 s. The fade-out animation is the host's part: once the Fader's animator has
    /// had "FadeOut", its image turns opaque over a second.
    /// </summary>
    public void Wait(float seconds)
    {
        for (var t = 0f; t < seconds - 0.001f; t += 0.02f)
        {
            Host.Frame(0.02f);
            if (Fader == null || !Fader.GetComponent<Animator>().triggers.Contains("FadeOut"))
                continue;
            var image = Fader.GetComponent<Image>();
            image.color = new Color(0, 0, 0, Math.Min(1, image.color.a + 0.02f));
        }
    }

    public void Face(float x, float z)
    {
        var way = new Vector3(x, 0, z) - Player.transform.position;
        Player.transform.eulerAngles = new Vector3(0, (float)(Math.Atan2(way.x, way.z) * 180 / Math.PI), 0);
    }

    public void Look()
    {
        Console.WriteLine($"time {Time.time:F2}{(Pauser.IsPaused ? ", paused" : "")}");
        if (Player != null)
        {
            Console.WriteLine($"player at {Player.transform.position}, keys {Player.GetComponent<PlayerKeys>().Keys}, " +
                $"shield {Player.GetComponent<PlayerShield>().ShieldStatus}");
            // What the views show and no line prints: the cameras, the flicker, the reactors' glow.
            Console.WriteLine($"cameras at {MainCamera.transform.position} and {FpCamera.transform.position}, " +
                $"flicker {Flicker.GetComponent<Light>().intensity:F2}, reactors " + string.Join(" and ",
                    Consoles.Select(c => c.TheReactor.GetComponent<Renderer>().material.GetColor("_EmissionColor"))));
        }
        if (Dialog.TextField.activeInHierarchy)
            Console.WriteLine("dialog: " + Dialog.TmpObject.GetComponent<TextMeshProUGUI>().text);
        foreach (var robot in GameObject.FindGameObjectsWithTag("Hexapod"))
        {
            var attack = robot.GetComponent<EnemyAttack>();
            Console.WriteLine($"{robot.name} at {robot.transform.position}{(attack.enabled && attack.IsEnabled ? ", attacking" : "")}");
        }
    }

    private static GameObject Make(string name, float x, float z, float radius = 0, bool trigger = false,
        GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, 0, z);
        if (radius > 0)
        {
            var collider = go.AddComponent<BoxCollider>();
            collider.radius = radius;
            collider.isTrigger = trigger;
        }
        return go;
    }

    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static ConsoleView AddDialog(GameObject holder)
    {
        var dialog = holder.AddComponent<ConsoleView>();
        dialog.TextField = Make("TextField", 0, 0, parent: holder);
        dialog.TmpObject = Make("Text", 0, 0, parent: dialog.TextField);
        dialog.TmpObject.AddComponent<TextMeshProUGUI>();
        dialog.TextField.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// A door with its trigger and a child that holds its animator and light.
    /// </summary>
    private static T Door<T>(string name, float z) where T : DoorUnlockBase, new()
    {
        var door = Make(name, 0, z, 1, true);
        var panel = Make("Panel", 0, z, parent: door);
        panel.AddComponent<Animator>();
        panel.AddComponent<Light>();
        var unlock = door.AddComponent<T>();
        unlock.Sound = Clip("DoorSound");
        return unlock;
    }

    private static GameObject Robot(string name, float x, float z, RobotTypeBase type, float sight)
    {
        var robot = Make(name, x, z, 0.5f);
        robot.tag = "Hexapod";
        robot.layer = LayerMask.NameToLayer("Hexapod");
        robot.AddComponent<Rigidbody>();
        robot.AddComponent<Animator>();
        robot.AddComponent<NavMeshAgent>();
        Make("Point Light", x, z, parent: robot).AddComponent<Light>();
        robot.AddComponent<EnemyAggro>().Radius = sight;
        var attack = robot.AddComponent<EnemyAttack>();
        attack.RobotType = type;
        attack.StartAttackSound = Clip("RobotAlertSound");
        var hp = robot.AddComponent<EnemyHP>();
        hp.RobotType = type;
        hp.SoundHit = Clip("RobotHitSound");
        hp.SoundKill = Clip("RobotKillSound");
        return robot;
    }
}
