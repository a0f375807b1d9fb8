using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game the way the example does, each time with the statics a new process would have.
public static class Session
{
    private static List<(FieldInfo, object)> statics;

    public static string NewFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid())).FullName;

    public static string Launch(string folder, Action setup, params string[] lines)
    {
        statics ??= new[] { typeof(Host), typeof(GameManger), typeof(Program) }.SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToList();
        foreach (var (field, value) in statics)
        {
            if (!field.IsInitOnly) field.SetValue(null, value);
            else field.FieldType.GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
        }
        Host.PersistentDataPath = folder;
        UnityEngine.Random.InitState(7);
        setup?.Invoke();
        return Capture(Program.Start) + Lines(lines);
    }

    // Steps on, as a player would: a jump to the next tile, or a double jump over a tile of the wrong colour.
    public static string Hop() => Lines(Wrong(Next) ? new[] { "tap", "wait 0.2", "tap", "wait 0.4" } : new[] { "tap", "wait 0.35" });

    public static Obstacle Next => Host.FindAll<Obstacle>().Where(t => t.transform.position.z > Game.Ball.position.z + 0.1f).OrderBy(t => t.transform.position.z).First();

    public static bool Wrong(Obstacle tile) => tile.CompareTag("1") && tile.name[1] - '0' != Array.IndexOf(Game.Ground_Cube_Material, Game.Character_Mesh_Renderer.material);

    public static int Score => int.Parse(Game.Score_Text.text);

    // A folder whose prefs say the game was played before.
    public static string Played(int plays, int best = 0, int overs = 0)
    {
        string folder = NewFolder();
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), $"First_Game\t1\nPlay_Number\t{plays}\nBest\t{best}\nOver_Number\t{overs}\n");
        return folder;
    }

    public static string Lines(params string[] lines) => Capture(() => Program.Run(new StringReader(string.Join("\n", lines))));

    // What the game prints while the action runs.
    private static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // The screen report after the last line.
    public static string Screen(string output) => output.Substring(output.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);

    public static GameManger Game => Host.FindAll<GameManger>().Single();
}
