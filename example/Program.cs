// The start: does the host's part that the engine would (loads the scene, runs frames, turns typed
// commands into the player's moves, keys and mouse) and no more.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

const string Help = "commands: goto X Z | face X Z | press space|mouse 0|mouse 1 | menu | wait SECONDS | look";
var level = args.FirstOrDefault() == "titles" ? Level.BuildTitles() : Level.Build();
foreach (var go in Host.Objects.Where(g => g.transform.parent == null && g.activeSelf))
    Console.WriteLine($"{go.name} at {go.transform.position}");
Console.WriteLine(Help);
level.Wait(0.02f);

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
    try
    {
        switch (words.FirstOrDefault())
        {
            case "goto" when words.Length == 3 && level.Player != null:
                level.Player.transform.position = new Vector3(Number(1), 0, Number(2));
                break;
            case "face" when words.Length == 3 && level.Player != null:
                level.Face(Number(1), Number(2));
                break;
            case "press" when words.Length > 1:
                Host.Press(string.Join(' ', words.Skip(1)));
                break;
            // As Unity's UI would, the click reaches the fail menu's button only while it is shown.
            case "menu" when level.FailMenu != null && level.FailMenu.MenuUI.activeInHierarchy:
                level.FailMenu.LoadMenu();
                break;
            case "wait" when words.Length == 2:
                level.Wait(Number(1));
                break;
            case "look":
                level.Look();
                break;
            default:
                Console.WriteLine(Help);
                break;
        }
    }
    catch (FormatException)
    {
        Console.WriteLine(Help);
    }
}
