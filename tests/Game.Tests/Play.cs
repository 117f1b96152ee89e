using System;
using System.IO;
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
    public static void Start(string scene = "StartUpScene")
    {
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
    /// Signs the seeded player in from the start-up scene and waits for the main screen's clues.
    /// </summary>
    public static void SignIn(string email = "player@example.com")
    {
        Start();
        Do("type Email " + email, "type Password hunt2026", "click SignInButton", "wait 3");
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
