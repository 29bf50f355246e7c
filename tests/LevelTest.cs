using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in engine is shared state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh on the level that the start builds, and drives it as a run does.
/// </summary>
public abstract class LevelTest
{
    protected readonly StringWriter Output = new StringWriter();
    protected Level Level;

    protected LevelTest()
    {
        Host.Reset();
        Pauser.UnPause();
        Console.SetOut(Output);
        Level = Level.Build();
        Level.Wait(0.02f);
    }

    protected void Go(float x, float z, float seconds = 0.1f)
    {
        Level.Player.transform.position = new Vector3(x, 0, z);
        Level.Wait(seconds);
    }

    protected void Press(string key)
    {
        Host.Press(key);
        Level.Wait(0.02f);
    }

    protected int Printed(string text) => Output.ToString().Split('\n').Count(l => l.Contains(text));

    protected string DialogText => Level.Dialog.TmpObject.GetComponent<TextMeshProUGUI>().text;

    protected static bool Attacking(GameObject robot) => robot.GetComponent<EnemyAttack>().IsEnabled;
}
