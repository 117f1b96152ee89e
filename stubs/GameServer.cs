// Stand-in for the project's Firebase functions that answer the taskQueue entries (question, draw, location, friends).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Firebase.Database;

public static class GameServer
{
    /// <summary>Listens to the task queues; every entry (old or new) is answered once, and stays in the queue.</summary>
    public static void Start()
    {
        Listen("taskQueue/question", Question);
        Listen("taskQueue/draw", Draw);
        Listen("taskQueue/location", Location);
        Listen("taskQueue/friends", Friends);
    }

    static void Listen(string queue, Action<DataSnapshot> answer)
    {
        FirebaseDatabase.DefaultInstance.GetReference(queue).ChildAdded += (sender, e) => answer(e.Snapshot);
    }

    // The event's first question (in key order) that the user has not completed, or "endquestion".
    static void Question(DataSnapshot task)
    {
        string backpack = "users/" + Text(task, "userid") + "/events/" + Text(task, "event_id") + "/backpack/";
        DataSnapshot answered = Read(backpack + "questions");
        DataSnapshot next = Read("events/" + Text(task, "event_id") + "/questions").Children
            .FirstOrDefault(q => Text(answered.Child(q.Key), "action") != "completed");
        Dictionary<string, object> available = new Dictionary<string, object>();
        if (next == null)
        {
            available["endquestion"] = true;
        }
        else
        {
            available[next.Key] = new[] { "question", "answer", "points" }.ToDictionary(k => k, k => next.Child(k).Value);
        }
        Ref(backpack + "availableQuestionObject").SetRawJsonValueAsync(JsonSerializer.Serialize(available));
        Ref(backpack + "questionUpdated").SetValueAsync(true);
    }

    // Moves the event's first voucher into the user's backpack (voucherflag 1), or voucherflag -1 when none is left.
    static void Draw(DataSnapshot task)
    {
        string pool = "events/" + Text(task, "eventid") + "/vouchers";
        string backpack = "users/" + Text(task, "userid") + "/events/" + Text(task, "eventid") + "/backpack/";
        DataSnapshot voucher = Read(pool).Children.FirstOrDefault();
        if (voucher == null)
        {
            Ref(backpack + "voucherflag").SetValueAsync(-1);
            return;
        }
        Ref(pool + "/" + voucher.Key).SetValueAsync(null);
        Ref(backpack + "vouchers/" + voucher.Key).SetRawJsonValueAsync(JsonSerializer.Serialize(voucher.Value));
        Ref(backpack + "voucherflag").SetValueAsync(1);
    }

    // Copies the event's clues within radius metres (all of them when isStatic) to the user's availableClues.
    static void Location(DataSnapshot task)
    {
        string eventId = Text(task, "eventId");
        string available = "users/" + Text(task, "userId") + "/events/" + eventId + "/backpack/availableClues/";
        bool all = string.Equals(Text(task, "isStatic"), "true", StringComparison.OrdinalIgnoreCase);
        double lat = Number(task, "lat"), lng = Number(task, "lng"), radius = Number(task, "radius");
        foreach (DataSnapshot clue in Read("events/" + eventId + "/clues").Children)
        {
            bool near = Distance(lat, lng, Number(clue, "latitude"), Number(clue, "longitude")) <= radius;
            if ((all || near) && Read(available + clue.Key).Value == null)
            {
                Ref(available + clue.Key).SetRawJsonValueAsync(JsonSerializer.Serialize(clue.Value));
            }
        }
    }

    // Friends are the users whose profile/fbid is among the entry's comma-separated Facebook ids.
    static void Friends(DataSnapshot task)
    {
        string user = "users/" + Text(task, "userid");
        string[] fbIds = (Text(task, "friendsId") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Dictionary<string, bool> friends = Read("users").Children
            .Where(u => fbIds.Contains(Text(u, "profile/fbid")))
            .ToDictionary(u => u.Key, u => true);
        Ref(user + "/friends").SetRawJsonValueAsync(JsonSerializer.Serialize(friends));
        Ref(user + "/profile/fbConnection").SetValueAsync(1);
    }

    static DatabaseReference Ref(string path)
    {
        return FirebaseDatabase.DefaultInstance.GetReference(path);
    }

    static DataSnapshot Read(string path)
    {
        return Ref(path).GetValueAsync().Result;
    }

    static string Text(DataSnapshot s, string child)
    {
        object v = s.Child(child).Value;
        return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static double Number(DataSnapshot s, string child)
    {
        object v = s.Child(child).Value;
        return v == null ? double.NaN : Convert.ToDouble(v, CultureInfo.InvariantCulture);
    }

    // Haversine distance in metres.
    static double Distance(double lat1, double lng1, double lat2, double lng2)
    {
        double rad = Math.PI / 180;
        double a = Math.Pow(Math.Sin((lat2 - lat1) * rad / 2), 2)
            + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Pow(Math.Sin((lng2 - lng1) * rad / 2), 2);
        return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
    }
}
