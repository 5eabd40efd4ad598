using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example on the engine stand-in at the menu, with PlayerPrefs emptied in a
/// temporary folder and Random seeded.
/// </summary>
public abstract class GameTest
{
    protected static readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Play.Start();
    }

    /// <summary>
    /// Buys the characters of these scenes as the market's answer would, so that their scenes load.
    /// </summary>
    protected static void Unlock(params int[] scenes)
    {
        foreach (int scene in scenes) StoreEvents.OnItemPurchased(new SHexa_StoreAssets().GetGoods()[scene - 1], "");
    }

    protected static string Run(string command)
    {
        return Play.Run(command);
    }

    /// <summary>
    /// What the commands print: sounds, the market, ads, the device.
    /// </summary>
    protected static string Output(params string[] commands)
    {
        return Said(() => { foreach (string command in commands) Run(command); });
    }

    protected static string Said(Action action)
    {
        TextWriter console = Console.Out;
        var said = new StringWriter();
        Console.SetOut(said);
        try { action(); }
        finally { Console.SetOut(console); }
        return said.ToString();
    }

    /// <summary>
    /// Frames of a tenth of a second, for long runs.
    /// </summary>
    protected static void Seconds(float seconds)
    {
        for (int i = 0; i < seconds * 10; i++) Host.Frame(0.1f);
    }

    protected static Transform Player { get { return playerController.myPlayer.transform; } }
    protected static Vector3 Velocity { get { return playerController.myPlayer.GetComponent<Rigidbody>().velocity; } }
    protected static floorCrafter[] Floors { get { return floorDisplacement.current.floors.Select(f => f.GetComponent<floorCrafter>()).ToArray(); } }
    protected static DeathCanvas_Action Death { get { return Scenes.deathCanvas.GetComponent<DeathCanvas_Action>(); } }
}
