/*
 * Holds static leaderboard data and rebuilds the on-screen boards. Once _isFbConnectionChecked is
 * set, Update builds the leaderboard through LeaderBoardHandler a single time for this object.
 * When isLeaderboardUpdate reaches 3, Update removes the old cloned rows, has LeaderboardUI
 * populate the lists again and hides the loading object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour
{

    const string BraviviaTag = "Bravivia: LeaderBoard Manager: \t";
    public static List<string> leaderboardList = new List<string>();
    public static List<string> leaderboardListGlobal = new List<string>();
    public static List<string> leaderboardListfriends = new List<string>();
    public static string rank;
    public static string uname;
    public static string upoints;
    public static string uid;
    public static string currentName;
    public static string currentPoints;
    public static string currentRank;
    public static string currentRankG = string.Empty;
    public static string currentNameG;
    public static string currentPointsG;
    public static bool _isLeaderBoardOpened, _isLeaderboardUpdated, _isFbConnectionChecked;
    /// <summary>
    /// isLeaderboardUpdate is a shared counter; Update rebuilds the boards at 3 or more and resets
    /// it to 0.
    /// </summary>
    public static int rankInt, isLeaderboardUpdate = 0;
    LeaderBoardHandler lb;
    public GameObject leaderboardTabs, leaderboardGlobalObject, leaderboardfriendsObject, leaderboardEventObject, _loading;

    /// <summary>
    /// Keeps GenerateLeaderBoard from running twice in this object's lifetime, even if the flag is
    /// set again.
    /// </summary>
    bool _once = true;

    private void Update()
    {
        if (_isFbConnectionChecked && _once)
        {
            _once = false;
            print(BraviviaTag + "loading leader board");
            lb = new LeaderBoardHandler();
            lb.GenerateLeaderBoard();
            _isFbConnectionChecked = false;
        }

        if (isLeaderboardUpdate >= 3)
        {
            isLeaderboardUpdate = 0;
            DeletingLeaderboardNode();
            print("------generating leader boarsd");
            LeaderboardUI.PapulatingLeaderBoard();
            _loading.SetActive(false);
            _isFbConnectionChecked = false;
        }
    }
    void DeletingLeaderboardNode()
    {
        print("deleting leadeboard nodes ");
        // The first tab is switched on and the second off, so the board reopens on its first tab.
        leaderboardTabs.transform.GetChild(0).GetComponent<Toggle>().isOn = true;
        leaderboardTabs.transform.GetChild(1).GetComponent<Toggle>().isOn = false;


        // Only children whose name contains Clone are destroyed, which removes instantiated rows
        // and keeps the template objects; Destroy takes effect at the end of the frame.
        foreach (Transform child in leaderboardEventObject.transform.parent.transform)
        {
            if (child.name.Contains("Clone"))
            {
                Destroy(child.gameObject);
            }
        }

        foreach (Transform child in leaderboardGlobalObject.transform.parent.transform)
        {
            if (child.name.Contains("Clone"))
            {
                Destroy(child.gameObject);
            }
        }

        foreach (Transform child in leaderboardfriendsObject.transform.parent.transform)
        {
            print("deleting friends");
            if (child.name.Contains("Clone"))
            {
                Destroy(child.gameObject);
            }
        }
    }
    public void LeaderBoardFriends(GameObject panel)
    {
    }
    public void LeaderBoardNearby(GameObject panel)
    {
    }
}
