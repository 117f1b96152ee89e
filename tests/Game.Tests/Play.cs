using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The host and the engine stand-in are one process-wide game: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start (example/) as a player at the terminal would, and reads back
/// what the screen and the database hold.
/// </summary>
public static class Play
{
    private static Dictionary<FieldInfo, object> launch;

    public static void Start(string scene = "StartUpScene")
    {
        Fresh();
        Host.Start(Path.Combine(AppContext.BaseDirectory, "seed.json"), scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    /// <summary>
    /// Signs the seeded player in from the start-up scene and waits for the main screen's clues;
    /// before runs first, on the freshly seeded game.
    /// </summary>
    public static void SignIn(string email = "player@example.com", Action before = null)
    {
        Start();
        if (before != null)
        {
            Engine.Run(before);
        }
        Do("type Email " + email, "type Password hunt2026", "click SignInButton", "wait 3");
    }

    /// <summary>
    /// Each test is a new launch of the app: the scripts' static fields go back to their values at
    /// process start (collections to copies of what they held then).
    /// </summary>
    private static void Fresh()
    {
        if (launch == null)
        {
            launch = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    launch[field] = Copy(field.GetValue(null));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in launch)
        {
            field.Key.SetValue(null, Copy(field.Value));
        }
    }

    private static object Copy(object value)
    {
        if (value is IEnumerable items && !(value is string))
        {
            object copy = Activator.CreateInstance(value.GetType());
            MethodInfo add = value.GetType().GetMethod("Add");
            foreach (object item in items)
            {
                add.Invoke(copy, new[] { item });
            }
            return copy;
        }
        return value;
    }

    public static object Db(string path)
    {
        return FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().Result.Value;
    }

    public static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<Text>().text;
    }

    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }
}
