/*
 * A fresh game for each test: a new engine, the game's static fields back to their first values,
 * and a save file of the test's own. The tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");

    // A new game that starts at scene; setup first edits the save, as an earlier run would have.
    public static void Start(string scene, Action<SaveData> setup = null)
    {
        New();
        if (setup != null)
        {
            setup(SaveData.Instance);
            SaveData.Instance.Save();
        }
        Boot(scene);
    }

    // What a started program does: it loads scene first.
    public static void Boot(string scene)
    {
        Scenes.Register();
        UnityPlayer.Boot(scene);
        UnityPlayer.Frame();
    }

    // What the game writes to standard error (error) or standard output while run runs.
    public static string Output(bool error, Action run)
    {
        TextWriter old = error ? Console.Error : Console.Out;
        Action<TextWriter> set = error ? Console.SetError : (Action<TextWriter>)Console.SetOut;
        StringWriter output = new StringWriter();
        try
        {
            set(output);
            run();
        }
        finally
        {
            set(old);
        }
        return output.ToString();
    }

    // A saved game that has seen the prologue and starts at Home.
    public static void Home(Action<SaveData> setup = null)
    {
        Start("Home", save =>
        {
            save.firstGame = 1;
            if (setup != null)
            {
                setup(save);
            }
        });
    }

    // Runs the host's commands; gives what they print.
    public static string Run(params string[] lines)
    {
        StringBuilder output = new StringBuilder();
        foreach (string line in lines)
        {
            output.Append(Commands.Run(line));
        }
        return output.ToString();
    }

    public static string Show()
    {
        return Commands.Show();
    }

    // Starts over with no save.
    public static void New()
    {
        File.Delete(SaveFile);
        Restart();
    }

    // The game's static fields as they were before any test ran.
    static readonly Dictionary<FieldInfo, object> firstValues = FirstValues();

    static Dictionary<FieldInfo, object> FirstValues()
    {
        Dictionary<FieldInfo, object> values = new Dictionary<FieldInfo, object>();
        List<Type> types = new List<Type>(typeof(Hero).Assembly.GetTypes());
        types.Add(typeof(SavableSingleton<SaveData>));
        foreach (Type type in types)
        {
            if (type.ContainsGenericParameters)
            {
                continue;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral && !f.IsInitOnly)
                {
                    values[f] = f.GetValue(null);
                }
            }
        }
        return values;
    }

    // What a restart of the program does: the save file stays, everything else starts over.
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", SaveFile);
        Environment.SetEnvironmentVariable("RANDOM_SEED", "7");
        UnityPlayer.Clear();
        foreach (KeyValuePair<FieldInfo, object> pair in firstValues)
        {
            pair.Key.SetValue(null, pair.Value);
        }
    }
}
