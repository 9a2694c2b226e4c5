// Starts the game for a test the way the example does (its scene builders, the engine's frames and
// the example's commands), on a fresh data folder, after putting back the static state that the
// game's scripts and the SDK stand-ins keep between runs of one process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameUnderTest
{
    static readonly string[] SdkNamespaces = { "Soomla", "Heyzap", "GoogleMobileAds" };

    // before runs on the fresh engine, ahead of scene 0 (to set PlayerPrefs or store balances).
    public static void Start(int seed = 1, SystemLanguage language = SystemLanguage.English, Action before = null)
    {
        ResetStatics();
        Host.Echo = false;
        Host.Reset(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        Host.Language = language;
        UnityEngine.Random.InitState(seed);
        before?.Invoke();
        Scenes.Register();
        Host.LoadFirstScene();
    }

    // Runs the example's program on the data folder of args, with input as its standard input.
    public static void RunExample(string input, params string[] args)
    {
        ResetStatics();
        Console.SetIn(new StringReader(input));
        Program.Main(args);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    public static List<string> Screen()
    {
        return Commands.Screen();
    }

    // The screen line of a UI text, e.g. Shown("ScoreText") is "9" when "[screen] ScoreText: 9" shows.
    public static string Shown(string name)
    {
        string line = Screen().FirstOrDefault(l => l.StartsWith("[screen] " + name + ": "));
        return line?.Substring(("[screen] " + name + ": ").Length);
    }

    public static bool Printed(string fragment)
    {
        return Host.Printed.Any(l => l.Contains(fragment));
    }

    public static bool Active(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && go.activeInHierarchy;
    }

    // Reads a private field of a script, for state the game shows nowhere else.
    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    // The statics' first values, taken before any game code runs: the runtime runs a type's
    // initializer only once, so they are put back by hand (arrays as copies).
    static readonly List<(FieldInfo, object)> Initial = TakeStatics();

    static List<(FieldInfo, object)> TakeStatics()
    {
        IEnumerable<Type> types = typeof(BattleController).Assembly.GetTypes()
            .Concat(typeof(Host).Assembly.GetTypes().Where(t => SdkNamespaces.Any(n => (t.Namespace ?? "").StartsWith(n))));
        List<(FieldInfo, object)> fields = new List<(FieldInfo, object)>();
        foreach (Type type in types.Where(t => !t.ContainsGenericParameters))
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    fields.Add((field, Copy(field.GetValue(null))));
                }
            }
        }
        return fields;
    }

    static object Copy(object value)
    {
        return value is Array array ? array.Clone() : value;
    }

    static void ResetStatics()
    {
        foreach ((FieldInfo field, object value) in Initial)
        {
            field.SetValue(null, Copy(value));
        }
    }
}
