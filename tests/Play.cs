using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//The engine and the scripts keep static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's own commands, from a save file of its own.
static class Play
{
    public static void Start(params string[] save)
    {
        // Every Start overwrites this one file, which works only because tests never run in
        // parallel.
        string file = Path.Combine(Path.GetTempPath(), "quarantine-tests.save");
        File.WriteAllLines(file, save);
        Game.Start(file);
    }

    //Continues a saved game and waits out Home's transition
    public static void Continue(params string[] save)
    {
        // A save without DaysCount gets DaysCount=1; a save that sets it keeps its own value.
        Start(save.Any(s => s.StartsWith("DaysCount=")) ? save : save.Append("DaysCount=1").ToArray());
        Do("click Continue", "wait 1.5");
    }

    /// <summary>
    /// Runs the commands in order and joins their outputs with no separator.
    /// </summary>
    public static string Do(params string[] commands) => string.Concat(commands.Select(Game.Do));

    public static string Look() => Game.Do("look");

    //Presses E at each of these in turn, waiting out what it starts
    public static void Use(params string[] spots)
    {
        foreach (string spot in spots)
            Do("touch " + spot, "key E", "leave " + spot, "wait 3");
    }

    public static int Item(int code) => GameManager.instance.itemQuantity["ItemCode" + code];
}
