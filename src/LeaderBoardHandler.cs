/*
 * Builds the three leaderboards from one read of the whole users node. Each user with a profile
 * name and points goes on the global board. That user also goes on the event board when they have
 * points in the current event, and on the friends board when their key is under the player's
 * friends or is the player's own. Fill then sorts each board into LeaderBoard's static lists, and
 * PapuatePointsonBoard splits an entry back into its parts.
 */
using System.Collections.Generic;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

/// <summary>
/// Ranks the players, highest points first: for the current event, overall, and among the player's
/// Facebook friends who play. Each entry is "uid,points,name".
/// </summary>
public class LeaderBoardHandler
{
    private const string BraviviaTag = "Bravivia: LeaderBoardHandler:\t";

    public void GenerateLeaderBoard()
    {
        FireBaseHandler.LinkToDatabase();
        // ContinueWithOnMainThread runs the callback on Unity's main thread, where LeaderBoard's
        // static lists and counter are changed.
        FirebaseDatabase.DefaultInstance.GetReference("users").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            // After a failed read nothing is filled, so isLeaderboardUpdate does not rise and the
            // three lists keep their old entries.
            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
                return;
            }
            DataSnapshot users = task.Result;
            string me = PlayerPrefsManager.GetUserDBId();
            DataSnapshot friends = users.Child(me + "/friends");
            List<KeyValuePair<int, string>> eventBoard = new List<KeyValuePair<int, string>>();
            List<KeyValuePair<int, string>> globalBoard = new List<KeyValuePair<int, string>>();
            List<KeyValuePair<int, string>> friendsBoard = new List<KeyValuePair<int, string>>();
            foreach (DataSnapshot user in users.Children)
            {
                object name = user.Child("profile/name").Value;
                object eventPoints = user.Child("events/" + EventManager.eventId + "/userinfo/points").Value;
                object points = user.Child("profile/points").Value;
                // A user without a name or profile points is left off all three boards, even with
                // event points.
                if (name == null || points == null)
                {
                    continue;
                }
                // Example: key u1 with points 120 and name Player gives key 120 and text
                // "u1,120,Player"; the points have to be whole numbers, because int.Parse reads
                // their text.
                KeyValuePair<int, string> entry = new KeyValuePair<int, string>(int.Parse(points.ToString()), user.Key + "," + points + "," + name);
                globalBoard.Add(entry);
                if (eventPoints != null)
                {
                    eventBoard.Add(new KeyValuePair<int, string>(int.Parse(eventPoints.ToString()), user.Key + "," + eventPoints + "," + name));
                }
                // The player's own key counts as well, so the player is on the friends board
                // whenever they have a name and points.
                if (friends.HasChild(user.Key) || user.Key == me)
                {
                    friendsBoard.Add(entry);
                }
            }
            Fill(LeaderBoard.leaderboardList, eventBoard);
            Fill(LeaderBoard.leaderboardListGlobal, globalBoard);
            Fill(LeaderBoard.leaderboardListfriends, friendsBoard);
        });
    }

    // The friends board comes from the same read, now that the server has matched the friends.
    public void GenerateLeaderBoardfriends()
    {
        GenerateLeaderBoard();
    }

    public void PapuatePointsonBoard(out string name, out string points, out string uid, string item)
    {
        // At most three parts, so a name with commas stays whole: "u1,120,A, B" gives the name "A,
        // B".
        string[] parts = item.Split(new[] { ',' }, 3);
        uid = parts[0];
        points = parts[1];
        name = parts[2];
    }

    // Each filled list counts once; LeaderBoard rebuilds the rows when all three are in.
    private static void Fill(List<string> board, List<KeyValuePair<int, string>> entries)
    {
        // Highest points first, because b is compared with a; List.Sort is not stable, so equal
        // points may come out in any order.
        entries.Sort((a, b) => b.Key.CompareTo(a.Key));
        board.Clear();
        foreach (KeyValuePair<int, string> entry in entries)
        {
            board.Add(entry.Value);
        }
        LeaderBoard.isLeaderboardUpdate++;
    }
}
