/*
 * A fresh game for each test: a new engine, the game's static fields back to their first values,
 * and a save file of the test's own. The tests run one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.json");

    // Starts over with no save.
    public static void New()
    {
        File.Delete(SaveFile);
        Restart();
    }

    // What a restart of the program does: the save file stays, everything else starts over.
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", SaveFile);
        Environment.SetEnvironmentVariable("RANDOM_SEED", "7");
        UnityPlayer.Clear();
        foreach (Type type in typeof(Hero).Assembly.GetTypes())
        {
            if (!type.ContainsGenericParameters)
            {
                ResetStatics(type);
            }
        }
        ResetStatics(typeof(SavableSingleton<SaveData>));
    }

    static void ResetStatics(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (!f.IsLiteral && !f.IsInitOnly)
            {
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
        if (type.TypeInitializer != null)
        {
            type.TypeInitializer.Invoke(null, null);
        }
    }
}
