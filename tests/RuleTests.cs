/*
 * Checks, on the same freshly built level, the edge cases the job tests rely on. These cover
 * repeated or missing triggers, what blocks a robot's sight or a shot, an early close of the
 * dialog, and robots that are stunned or dead.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, once each.
/// </summary>
public class RuleTests : LevelTest
{
    [Fact]
    public void LockedDoorStaysShutWithoutAKeyAndOnceUnlockedSpendsNone()
    {
        var keys = Level.Player.GetComponent<PlayerKeys>();
        var animator = Level.LockedDoor.GetComponentInChildren<Animator>();
        // Without a key, reaching the locked door sets no trigger at all.
        Go(0, 14);
        Assert.Empty(animator.triggers);

        Go(3, 11);
        Go(0, 14);
        Go(0, 10, 3);
        // After the door has opened and closed once, an extra key is added. The door opens again
        // yet the count stays 1, so an unlocked door takes no further key.
        keys.AddKey();
        Go(0, 14);
        Assert.Equal(new[] { "Open", "Close", "Open" }, animator.triggers);
        Assert.Equal(1, keys.Keys);
    }

    [Fact]
    public void ConsoleRemovesOneChargeHoweverOftenTouched()
    {
        Go(-3, 18.5f);
        // Stepping off and back onto the same console must not take a second charge.
        Go(-3, 16);
        Go(-3, 18.5f);
        Assert.Equal(1, Level.ControlledDoor.Charges);
    }

    [Fact]
    public void WallBlocksSightAndRobotsAndTheShieldDoNot()
    {
        var (robot, between) = (Level.PatrolRobot, Level.IdleRobot);
        robot.transform.position = new Vector3(-3, 0, 36.5f);
        // The patrol robot at (-3, 36.5) cannot see the player at (-3, 32) past the wall between
        // them.
        Go(-3, 32);
        Assert.False(Attacking(robot));

        // The idle robot placed between the patrol robot and the player at (1.5, 36.5) does not
        // block the view.
        between.transform.position = new Vector3(-0.75f, 0, 36.5f);
        Go(1.5f, 36.5f, 0.02f);
        Assert.True(Attacking(robot));

        // With the shield raised, an ambush robot still spots the player at z 52.5.
        Press("mouse 1");
        Go(0, 52.5f, 0.02f);
        Assert.True(Attacking(Level.AmbushRobots[0]));
    }

    [Fact]
    public void ShotPassesThroughShootThroughTriggers()
    {
        Level.AmbushRobots[0].transform.position = new Vector3(3, 0, 15);
        // The robot at (3, 15) is hit from (3, 8) through any shoot-through triggers between them.
        Go(3, 8);
        Press("mouse 0");
        Assert.Equal(1, Printed("Sound RobotHitSound"));
    }

    [Fact]
    public void SpaceClosesTheDialogMidText()
    {
        Go(0, 4, 0.3f);
        // Space at 0.3 s, mid-typing, closes the dialog for good and restores timeScale 1.
        Press("space");
        Level.Wait(1);
        Assert.False(Level.Dialog.TextField.activeSelf);
        Assert.Equal("", DialogText);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RobotTouchingTheShieldIsStunnedAndTheLevelGoesOn()
    {
        var robot = Level.AmbushRobots[0];
        var shield = Level.Player.GetComponent<PlayerShield>();
        Press("mouse 1");
        Assert.True(shield.Shield.activeSelf);
        Assert.Equal(PlayerShield.Status.Active, shield.ShieldStatus);
        // Go with 0 seconds only moves the player, and the loop then waits up to 100 frames (2 s)
        // for the shield's knockback impulse.
        Go(-3, 45, 0);
        for (var frame = 0; frame < 100 && robot.GetComponent<Rigidbody>().impulses.Count == 0; frame++)
            Level.Wait(0.02f);
        var stunnedAt = robot.transform.position;
        Level.Wait(1.5f);
        Assert.Equal(stunnedAt, robot.transform.position);
        Assert.False(robot.GetComponent<NavMeshAgent>().enabled);
        // The agent is still off after 1.5 s but back on by 2.1 s, so the stun ends between those
        // times.
        Level.Wait(0.6f);
        Assert.True(robot.GetComponent<NavMeshAgent>().enabled);
        Assert.False(Level.FailMenu.MenuUI.activeSelf);
        Level.Wait(3);
        // The shield has dropped within the further 3 seconds.
        Assert.False(shield.Shield.activeSelf);
    }

    [Fact]
    public void DeadRobotNeitherChasesNorFails()
    {
        var robot = Level.AmbushRobots[0];
        robot.GetComponent<EnemyHP>().SetHp(0);
        Level.Wait(0.1f);
        var wreck = robot.transform.position;
        // Standing next to the wreck for a second neither moves it nor fails the level.
        Go(-3.9f, 50, 1);
        Assert.Equal(wreck, robot.transform.position);
        Assert.False(Level.FailMenu.MenuUI.activeSelf);
    }
}
