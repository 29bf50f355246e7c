/*
 * Drives the level built by LevelTest through one scenario per feature, each starting from a fresh
 * build. The player is moved with Go, keys are pressed with Press, and simulated time advances
 * with Level.Wait. Each test then checks animator triggers, component states, light colours,
 * Time.timeScale and the number of printed sound lines. Seconds passed to Go and Wait add up, so a
 * test's timing is the sum of its waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the level.
/// </summary>
public class JobTests : LevelTest
{
    [Fact]
    public void OpenDoorOpensForThePlayerOnlyAndClosesAfterThreeSeconds()
    {
        var door = Level.OpenDoor;
        var animator = door.GetComponentInChildren<Animator>();
        // The robot standing in the doorway for 0.1 s must not set off the door, so the door
        // reacts to the player alone.
        Level.PatrolRobot.transform.position = door.transform.position;
        Level.Wait(0.1f);
        Assert.Empty(animator.triggers);
        // Sending the robot back to its first waypoint keeps it out of the doorway, so the later
        // triggers come only from the player.
        Level.PatrolRobot.transform.position = Level.Waypoints[0].transform.position;

        Go(0, 8);
        Assert.Equal(new[] { "Open" }, animator.triggers);
        Assert.Equal(Color.green, door.GetComponentInChildren<Light>().color);
        Assert.Equal(1, Printed("Sound DoorSound"));
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        // Walking the player to the origin and waiting 3 seconds must close the door and turn its
        // collider back on.
        Go(0, 0, 3);
        Assert.Equal(new[] { "Open", "Close" }, animator.triggers);
        Assert.True(door.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void KeyIsPickedUpAndSpentOnTheLockedDoor()
    {
        var keys = Level.Player.GetComponent<PlayerKeys>();
        var animator = Level.LockedDoor.GetComponentInChildren<Animator>();
        // The key lies at (3, 11), and the null Find checks that the key object is gone once
        // taken.
        Go(3, 11);
        Assert.Equal(1, keys.Keys);
        Assert.Equal(1, Printed("Sound KeySound"));
        Assert.Null(GameObject.Find("/Key"));

        // At z 14 the locked door takes the one key, so the count drops from 1 to 0 as the door
        // opens.
        Go(0, 14);
        Assert.Equal(0, keys.Keys);
        Assert.Equal(1, Printed("Sound UnlockSound"));
        Assert.Equal(new[] { "Open" }, animator.triggers);
        // Backing off to z 10 for 3 seconds closes this door as well.
        Go(0, 10, 3);
        Assert.Equal(new[] { "Open", "Close" }, animator.triggers);
    }

    [Fact]
    public void ReactorConsolesUnlockTheControlledDoor()
    {
        var door = Level.ControlledDoor;
        var animator = door.GetComponentInChildren<Animator>();
        // The first console at (-3, 18.5) leaves one charge on the door, so reaching the door at z
        // 22 must not open it yet.
        Go(-3, 18.5f, 1);
        Assert.Equal(1, door.Charges);
        Assert.Equal(Color.red, Level.Consoles[0].GetComponentInChildren<Light>().color);
        // An emission red channel above 0.5 shows the reactor is glowing red.
        Assert.True(Level.Consoles[0].TheReactor.GetComponent<Renderer>().material.GetColor("_EmissionColor").r > 0.5f);
        Assert.True(Level.AlarmLamp.GetComponent<Animator>().enabled);
        Assert.Equal(0.25f, Level.Alarm.GetComponent<AudioSource>().volume);
        Go(0, 22);
        Assert.Empty(animator.triggers);

        // The second console at (3, 17.5) takes the last charge, which turns the door light green
        // and shows the success text.
        Go(3, 17.5f, 0.5f);
        Assert.Equal(0, door.Charges);
        Assert.Equal(Color.green, door.GetComponentInChildren<Light>().color);
        Assert.StartsWith("It worked!", DialogText);
        // Space closes that text before the player walks on to the door, which now opens.
        Press("space");
        Go(0, 22);
        Assert.Equal(new[] { "Open" }, animator.triggers);
    }

    [Fact]
    public void ConsoleTypesItsTextPausedUntilSpaceAndShowsOnce()
    {
        // After 0.5 s at the console the text is only partly typed: at least 2 characters, fewer
        // than the whole text, and a prefix of it.
        Go(0, 4, 0.5f);
        Assert.True(Level.Dialog.TextField.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.InRange(DialogText.Length, 2, Level.ConsoleText.Text.Length - 1);
        Assert.StartsWith(DialogText, Level.ConsoleText.Text);
        // Time.timeScale is 0 here, yet a 4-second wait finishes the text, so typing must run
        // while the game is paused.
        Level.Wait(4);
        Assert.Equal(Level.ConsoleText.Text, DialogText);

        Press("space");
        Assert.False(Level.Dialog.TextField.activeSelf);
        Assert.Equal("", DialogText);
        Assert.False(Pauser.IsPaused);
        // Leaving for the origin and returning to z 4 must not reopen the dialog, so the console
        // speaks once.
        Go(0, 0);
        Go(0, 4);
        Assert.False(Level.Dialog.TextField.activeSelf);
    }

    [Fact]
    public void AmbushOpensItsDoorAndWakesItsRobots()
    {
        // Reaching z 44 trips the ambush: its door gets an Open trigger and every ambush robot
        // starts attacking.
        Go(0, 44);
        Assert.Contains("Open", Level.Ambush.TheDoor.GetComponentInChildren<Animator>().triggers);
        Assert.All(Level.AmbushRobots, r => Assert.True(Attacking(r)));
    }

    [Fact]
    public void IdleRobotWalksNearItsStartAndWaits()
    {
        var robot = Level.IdleRobot.transform;
        var start = robot.position;
        Assert.Equal(2f, robot.GetComponent<NavMeshAgent>().speed);
        // still counts frames in a row without movement, longest keeps the longest such run,
        // fastest keeps the largest step, and walked records a step taken while Walking was set.
        var (still, longest, fastest, walked) = (0, 0, 0f, false);
        for (var frame = 0; frame < 500; frame++)
        {
            var before = robot.position;
            Level.Wait(0.02f);
            var step = Vector3.Distance(before, robot.position);
            // The robot must never stray more than 4 × 1.42 = 5.68 units from where it started.
            Assert.InRange(Vector3.Distance(start, robot.position), 0, 4 * 1.42f);
            walked |= step > 0 && robot.GetComponent<Animator>().bools["Walking"];
            fastest = System.Math.Max(fastest, step);
            still = step > 0 ? 0 : still + 1;
            longest = System.Math.Max(longest, still);
        }
        Assert.True(walked);
        // A speed of 2 over a 0.02 s frame gives 0.04 units per step, hence the range 0.039 to
        // 0.041.
        Assert.InRange(fastest, 0.039f, 0.041f);
        // Multiplying by 0.02 turns frames into seconds. For example, 150 still frames is 3 s,
        // which lies within the allowed 2.5 to 4.05 s pause.
        Assert.InRange(longest * 0.02f, 2.5f, 4.05f);
    }

    [Fact]
    public void PatrolRobotWalksItsWaypointsInOrderWaitingAndLoops()
    {
        var robot = Level.PatrolRobot.transform;
        var visits = new List<int>();
        // 850 frames of 0.02 s give 17 s, long enough to see the loop back to waypoint 0 and on to
        // 1.
        for (var frame = 0; frame < 850; frame++)
        {
            Level.Wait(0.02f);
            var at = System.Array.FindIndex(Level.Waypoints, w => Vector3.Distance(w.transform.position, robot.position) < 0.01f);
            // A waypoint is recorded only when it differs from the last one recorded, so waiting
            // on a waypoint counts as one visit.
            if (at >= 0 && (visits.Count == 0 || visits[^1] != at))
                visits.Add(at);
        }
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, visits);
    }

    [Fact]
    public void RobotSpotsThePlayerOnceWithinItsRadius()
    {
        var robot = Level.IdleRobot;
        var circle = robot.GetComponent<EnemyAggro>().circle;
        Assert.Equal(361, circle.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(Color.yellow, circle.GetComponent<LineRenderer>().material.color);
        // 5.5 units beside the robot is outside its spotting radius, while 4 units is inside it.
        Go(robot.transform.position.x - 5.5f, robot.transform.position.z, 0.02f);
        Assert.False(Attacking(robot));

        Go(robot.transform.position.x - 4, robot.transform.position.z, 0.3f);
        Assert.True(Attacking(robot));
        Assert.False(robot.GetComponent<EnemyIdle>().IsEnabled);
        // Printed counts output lines, so exactly one line shows the attack starts once even
        // though the player stays in range for 0.3 s.
        Assert.Equal(1, Printed("Call Start attack"));
        // The radius circle must stay centred on the robot as it moves.
        Assert.InRange(Vector3.Distance(robot.transform.position, circle.transform.position), 0, 0.1f);
    }

    [Fact]
    public void RobotChasesAndWakesSwarmAndTouchingFails()
    {
        var (first, second) = (Level.AmbushRobots[0], Level.AmbushRobots[1]);
        // From (-3, 45) both ambush robots see the player but the patrol robot does not, giving
        // one alert sound per robot.
        Go(-3, 45, 0.02f);
        Assert.True(Attacking(first));
        Assert.True(Attacking(second));
        Assert.False(Attacking(Level.PatrolRobot));
        Assert.Equal(2, Printed("Sound RobotAlertSound"));
        Assert.Equal(7.5f, first.GetComponent<NavMeshAgent>().speed);
        Level.Wait(0.2f);
        Assert.InRange(first.transform.position.z, 48.3f, 48.4f);

        // After another 0.5 s the chasing robot has reached the player, and the touch opens the
        // fail menu and pauses the game.
        Level.Wait(0.5f);
        Assert.True(Level.FailMenu.MenuUI.activeSelf);
        Assert.True(Pauser.IsPaused);
    }

    [Fact]
    public void ShotsHurtAndKillARobotAndKnockItsWreck()
    {
        var robot = Level.AmbushRobots[0];
        var body = robot.GetComponent<Rigidbody>();
        Go(-3, 42);
        // The first shot only hurts, so the robot's light stays on and it lives until the second
        // shot.
        Press("mouse 0");
        Assert.Equal(1, Printed("Sound RobotHitSound"));
        Assert.True(robot.transform.Find("Point Light").gameObject.activeSelf);

        Press("mouse 0");
        Level.Wait(0.1f);
        Assert.Equal(1, Printed("Sound RobotKillSound"));
        Assert.False(robot.transform.Find("Point Light").gameObject.activeSelf);
        Assert.False(robot.GetComponent<EnemyAttack>().enabled);
        Assert.False(robot.GetComponent<EnemyAggro>().enabled);
        Assert.False(robot.GetComponent<NavMeshAgent>().enabled);
        // The dead robot gets exactly one impulse, and its positive z pushes it along +z, away
        // from the player at z 42.
        Assert.True(body.impulses.Single().z > 0);

        // Shooting the wreck still adds an impulse, making two.
        Press("mouse 0");
        Assert.Equal(2, body.impulses.Count);

        // A robot with no aggro part dies all the same.
        var drone = new GameObject("Drone");
        new GameObject("Point Light").transform.parent = drone.transform;
        drone.AddComponent<Rigidbody>();
        drone.AddComponent<Animator>();
        var agent = drone.AddComponent<NavMeshAgent>();
        var hp = drone.AddComponent<EnemyHP>();
        hp.RobotType = new DefaultRobotType();
        // The wait lets the new components start before the drone's health is set to zero.
        Level.Wait(0.02f);
        hp.SetHp(0);
        Level.Wait(0.1f);
        Assert.False(agent.enabled);
    }

    [Fact]
    public void SpawnerSendsSlowedRobotsOnItsRhythm()
    {
        IEnumerable<GameObject> Spawned() => GameObject.FindGameObjectsWithTag("Hexapod").Where(r => r.name.EndsWith("(Clone)"));
        Go(0, 56);
        // With 0.1 s from Go plus 1.6 s, no robot has spawned 1.7 s after the player reached z 56,
        // but one has by 1.9 s.
        Go(0, 0, 1.6f);
        Assert.Empty(Spawned());
        Level.Wait(0.2f);
        var robot = Spawned().Single();
        Assert.InRange(robot.transform.position.z, 63, 64);
        Assert.True(Attacking(robot));
        var type = robot.GetComponent<EnemyAttack>().RobotType;
        // A spawned robot runs at 0.65 times its type's aggressive walk speed, compared to 3
        // decimal places.
        Assert.Equal(type.WalkSpeedAggressive() * 0.65f, robot.GetComponent<NavMeshAgent>().speed, 3);
        // Within the next 4.8 s exactly one more robot appears, which fixes the spawn rhythm.
        Level.Wait(4.8f);
        Assert.Equal(2, Spawned().Count());
    }

    [Fact]
    public void FinishShowsTheWinMenuPaused()
    {
        Go(0, 70);
        Assert.Equal(1, Printed("Sound FinishSound"));
        Assert.True(Level.WinMenu.MenuUI.activeSelf);
        Assert.True(Pauser.IsPaused);
    }

    [Fact]
    public void FailMenuPausesAndLoadsTheMenu()
    {
        Level.FailMenu.Fail();
        // The fail sound plays at the main camera's position, which the printed line includes.
        Assert.Equal(1, Printed($"Sound FailSound at {Level.MainCamera.transform.position}"));
        Assert.True(Level.FailMenu.MenuUI.activeSelf);
        Assert.Equal(new[] { "Fail" }, Level.FailMenu.MenuUI.GetComponent<Animator>().triggers);
        Assert.Equal(0, Time.timeScale);

        // Loading the menu records the scene "Menu" and ends the pause.
        Level.FailMenu.LoadMenu();
        Assert.Equal("Menu", SceneManager.loadedScene);
        Assert.False(Pauser.IsPaused);
    }

    [Fact]
    public void EndTitlesFadeOutOnceClosedAndLoadTheMenu()
    {
        Host.Reset();
        // The titles level replaces the usual one for this test, so the host is reset before it is
        // built.
        Level = Level.BuildTitles();
        var fader = Level.Fader.GetComponent<Animator>();
        Level.Wait(1.5f);
        Assert.True(Pauser.IsPaused);
        Assert.NotEqual("", DialogText);
        Assert.Empty(fader.triggers);

        // Closing the dialog starts the fade within 0.5 s without loading yet. Another 0.6 s
        // brings alpha to 1 and loads "Menu", so the load comes 0.5 to 1.1 s after space.
        Press("space");
        Level.Wait(0.5f);
        Assert.Equal(new[] { "FadeOut" }, fader.triggers);
        Assert.Null(SceneManager.loadedScene);
        Level.Wait(0.6f);
        Assert.Equal(1, Level.Fader.GetComponent<Image>().color.a);
        Assert.Equal("Menu", SceneManager.loadedScene);
    }

    [Fact]
    public void LightFlickersAroundItsStartIntensity()
    {
        var light = Level.Flicker.GetComponent<Light>();
        var seen = new HashSet<float>();
        for (var frame = 0; frame < 20; frame++)
        {
            Level.Wait(0.02f);
            Assert.InRange(light.intensity, 1.5f, 2.5f);
            seen.Add(light.intensity);
        }
        // More than 10 distinct values in 20 frames means the intensity changes on most frames
        // while staying between 1.5 and 2.5.
        Assert.True(seen.Count > 10);
    }

    [Fact]
    public void CamerasFollowThePlayer()
    {
        var top = Level.MainCamera.transform;
        Assert.Equal(new Vector3(0, 10.8f, -3.6f), top.position);
        Assert.Equal(new Vector3(66, 0, 0), top.eulerAngles);
        Go(2, 2);
        // The top camera eases toward the player, so just after the move its x lies strictly
        // between the old 0 and the new 2.
        Assert.InRange(top.position.x, 0.1f, 1.9f);
        // The first-person camera follows at once: the player at (2, 0, 2) plus an offset of (0,
        // 1.6, 0.3) gives (2, 1.6, 2.3).
        Assert.Equal(new Vector3(2, 1.6f, 2.3f), Level.FpCamera.transform.position);
        Level.Wait(3);
        // After 3 s the easing has settled within 0.05 of the player's x.
        Assert.InRange(top.position.x, 1.95f, 2.05f);
    }
}
