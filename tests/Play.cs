using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the game through the example's host: typed actions in, objects and printed
/// lines out.
/// </summary>
sealed class Play
{
    readonly StringWriter output = new StringWriter();
    readonly Player player;

    public Play(params string[] actions)
    {
        player = new Player(output);
        Do(actions);
    }

    public string Output { get { return output.ToString(); } }

    public Play Do(params string[] actions)
    {
        foreach (string action in actions)
        {
            player.Execute(action);
        }
        return this;
    }

    public static GameObject Find(string path)
    {
        return Host.Find(path, true);
    }

    public static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    public static bool Active(string path)
    {
        return Find(path).activeInHierarchy;
    }

    /// <summary>
    /// From the splash to the main menu.
    /// </summary>
    public static Play ToMenu()
    {
        return new Play("wait 8");
    }

    /// <summary>
    /// From the splash through level selection and the garage into gameplay at the given level.
    /// </summary>
    public static Play ToGameplay(int level = 0)
    {
        Play play = ToMenu();
        if (level > 0)
        {
            DataStorage.instance.LevelRange = level;
        }
        return play.Do("call EventHandling MainMenu.ControlsHandling Play", "wait 0.1",
            "call EventHandling LevelSelection.OpenLevelDetails " + level, "call EventHandling LevelSelection.LevelSelect", "wait 0.1",
            "call EventHandling VehicleSelection.ControlsHandling Select", "wait 0.2");
    }
}
