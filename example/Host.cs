using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook.Unity;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity's part and no more: seeds the database and sign-in stand-ins, starts the game server, builds
/// scenes, runs frames and turns a player's commands into clicks, typing, keys and device changes.
/// </summary>
public static class Host
{
    public static void Start(string seedPath, string firstScene)
    {
        Engine.Reset();
        FirebaseDatabase.Reset();
        FirebaseAuth.Reset();
        FB.Reset();
        using (JsonDocument seed = JsonDocument.Parse(File.ReadAllText(seedPath)))
        {
            JsonElement root = seed.RootElement;
            foreach (JsonElement account in root.GetProperty("accounts").EnumerateArray())
            {
                FirebaseAuth.AddAccount(account.GetProperty("email").GetString(), account.GetProperty("password").GetString(),
                    account.GetProperty("verified").GetBoolean(), account.GetProperty("uid").GetString());
            }
            JsonElement device = root.GetProperty("device");
            Engine.SetLocation(device.GetProperty("latitude").GetSingle(), device.GetProperty("longitude").GetSingle());
            Engine.SetHeading(device.GetProperty("heading").GetSingle());
            foreach (JsonElement package in device.GetProperty("packages").EnumerateArray())
            {
                AndroidJavaObject.InstalledPackages.Add(package.GetString());
            }
            JsonElement facebook = root.GetProperty("facebook");
            FB.UserId = facebook.GetProperty("userId").GetString();
            foreach (JsonElement friend in facebook.GetProperty("friends").EnumerateArray())
            {
                FB.Friends.Add(new KeyValuePair<string, string>(friend.GetProperty("id").GetString(), friend.GetProperty("name").GetString()));
            }
            FirebaseDatabase.DefaultInstance.RootReference.SetRawJsonValueAsync(root.GetProperty("database").GetRawText());
        }
        GameServer.Start();
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadSceneNow(firstScene);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                Click(Find(words.Length > 2 ? words[1] + " " + words[2] : words[1]));
                break;
            case "type":
                Type(Find(words[1]), words.Length > 2 ? words[2] : string.Empty);
                break;
            case "key":
                Engine.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                break;
            case "wait":
                Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "location":
                Engine.SetLocation(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            case "heading":
                Engine.SetHeading(float.Parse(words[1], CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            case "pan":
                // The player drags the map's centre there.
                Engine.Run(() => OnlineMaps.instance.position = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[1], CultureInfo.InvariantCulture)));
                Engine.Frame();
                break;
            case "network":
                Engine.Reachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                Engine.Frame();
                break;
            case "notification":
                // The player taps a push notification while the app is in the background.
                Engine.Run(() => OneSignal.Open(new OSNotificationOpenedResult()));
                Engine.Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// A tap: a Button runs its onClick, anything else gets OnMouseUp as the engine's raycast would
    /// give it.
    /// </summary>
    public static void Click(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        // A tap selects what it hits, so a tap elsewhere takes the focus off an input field.
        EventSystem.current.SetSelectedGameObject(target);
        Engine.MouseUp();
        Button button = target.GetComponent<Button>();
        for (Transform up = target.transform.parent; button == null && up != null; up = up.parent)
        {
            button = up.GetComponent<Button>();
        }
        if (button != null)
        {
            Engine.Run(() => button.onClick.Invoke());
        }
        else
        {
            Engine.Run(() => Engine.Send(target, "OnMouseUp"));
        }
        // A tap on a solid object (a Collider, no Button) aims there: a bullet the tap fires this
        // frame hits it, as the physics would.
        List<GameObject> before = Active().Where(x => x.tag == "Bullet").ToList();
        Engine.Frame();
        GameObject bullet = Active().FirstOrDefault(x => x.tag == "Bullet" && !before.Contains(x));
        if (button == null && bullet != null && target.GetComponent<Collider>() != null)
        {
            Engine.Send(target, "OnTriggerEnter", bullet.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Typing into an input field (it keeps the focus), or picking a dropdown option by its text.
    /// </summary>
    public static void Type(GameObject target, string text)
    {
        if (target == null)
        {
            return;
        }
        InputField field = target.GetComponent<InputField>();
        Dropdown dropdown = target.GetComponent<Dropdown>();
        if (field != null)
        {
            EventSystem.current.SetSelectedGameObject(target);
            Engine.Run(() => field.text = text);
        }
        else if (dropdown != null)
        {
            int index = dropdown.options.FindIndex(x => x.text == text);
            Engine.Run(() => dropdown.value = index);
        }
        Engine.Frame();
    }

    /// <summary>
    /// An active object by name or path, or a Text by its content; a map marker also by its clue key (the first part of its
    /// label, or the part after the AR target's '-').
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name) ?? Active().FirstOrDefault(x => x.name == name)
            ?? Active().FirstOrDefault(x => x.GetComponent<Text>() != null && x.GetComponent<Text>().text == name);
        if (found == null)
        {
            OnlineMapsMarker3DInstance marker = Active().Select(x => x.GetComponent<OnlineMapsMarker3DInstance>())
                .FirstOrDefault(x => x != null && ClueKey(x.marker.label) == name);
            found = marker != null ? marker.gameObject : null;
        }
        if (found == null)
        {
            Console.WriteLine("no active object named " + name);
        }
        return found;
    }

    /// <summary>
    /// The active scene, each active Text with its content, and the map's markers.
    /// </summary>
    public static string Show()
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject go in Active())
        {
            Text label = go.GetComponent<Text>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            {
                text.Append(Path(go) + ": " + label.text.Replace("\n", " / ") + "\n");
            }
            OnlineMapsMarker3DInstance marker = go.GetComponent<OnlineMapsMarker3DInstance>();
            if (marker != null)
            {
                double lng, lat;
                marker.marker.GetPosition(out lng, out lat);
                text.Append(string.Format(CultureInfo.InvariantCulture, "marker {0} ({1}) at {2:0.0000},{3:0.0000}\n", ClueKey(marker.marker.label), go.name, lat, lng));
            }
        }
        return text.ToString();
    }

    private static string ClueKey(string label)
    {
        if (label == null)
        {
            return string.Empty;
        }
        string[] parts = label.Split(',');
        return parts.Length == 3 && parts[0].Contains("-") ? parts[1] : parts[0];
    }

    private static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }

    private static IEnumerable<GameObject> Active()
    {
        foreach (GameObject root in Engine.Roots())
        {
            foreach (GameObject go in Tree(root))
            {
                yield return go;
            }
        }
    }

    private static IEnumerable<GameObject> Tree(GameObject go)
    {
        if (!go.activeSelf)
        {
            yield break;
        }
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject descendant in Tree(child.gameObject))
            {
                yield return descendant;
            }
        }
    }
}
