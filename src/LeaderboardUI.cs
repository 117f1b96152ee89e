/*
 * Builds the event, global and friends leaderboards by cloning hidden template rows, and shows the
 * player's own name, points and rank in a header. PapulatingLeaderBoard walks LeaderBoard's three
 * string lists and decodes each item through LeaderBoardHandler into LeaderBoard's shared static
 * fields. It then calls the matching Generate method, which reads those fields to fill a new row.
 * Start must run first, because the static methods use the templates and text fields it copies.
 * Opening and closing the panel also sets ActivityBoxManager._openedBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUI : MonoBehaviour
{
    public GameObject leaderboardEventObject;
    public GameObject leaderboardGlobalObject;
    public GameObject leaderboardfriendsObject;
    public GameObject LeadeBoard;

    public Text currentEventTab;
    /// <summary>
    /// Static copies set in Start so the static row and header methods can reach the templates.
    /// </summary>
    public static GameObject _leaderboardEventObject;
    public static GameObject _leaderboardGlobalObject;
    public static GameObject _leaderboardfriendsObject;
    public Scrollbar scrol1;
    public Scrollbar scrol2;
    public Text UserName;
    public Text points;
    public Text rank;

    public static Text _UserName;
    public static Text _points;
    public static Text _rank;

    public static bool deleteScore;

    public GameObject leaderboardTabs;

    public GameObject fbConnectionOb;
    public GameObject fbInvitesOb;
    void Start()
    {
        scrol1.value = 1f;
        scrol1.value = 2f;
        _leaderboardEventObject = leaderboardEventObject;
        _leaderboardGlobalObject = leaderboardGlobalObject;
        _leaderboardfriendsObject = leaderboardfriendsObject;
        _UserName = UserName;
        _points = points;
        _rank = rank;

    }

    void OnEnable()
    {
        currentEventTab.text = EventManager.eventName;
    }

    /// <summary>
    /// Turns the first tab on and the second off, then destroys every sibling whose name contains
    /// "Clone". Rows made by Instantiate get such names while the templates do not, so the
    /// templates survive.
    /// </summary>
    void DeletingLeaderboardNode()
    {
        Debug.Log("deleting leadeboard nodes ");
        leaderboardTabs.transform.GetChild(0).GetComponent<Toggle>().isOn = true;
        leaderboardTabs.transform.GetChild(1).GetComponent<Toggle>().isOn = false;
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
            if (child.name.Contains("Clone"))
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Puts both scroll bars at 1; the panel calls this after a short delay.
    /// </summary>
    void ScorllValueOne()
    {
        scrol1.value = 1f; scrol2.value = 1f;
    }

    /// <summary>
    /// Clones the hidden event template under the template's own parent, keeping local layout. It
    /// fills Heading, name and points from LeaderBoard's current fields, so those must be set right
    /// before each call.
    /// </summary>
    public static void GenerateLeaderBoard()
    {
        GameObject _leaderboard = Instantiate(_leaderboardEventObject.gameObject, _leaderboardEventObject.transform.position, Quaternion.identity);
        _leaderboard.transform.SetParent(_leaderboardEventObject.transform.parent, false);
        _leaderboard.transform.Find("Heading").GetComponent<Text>().text = LeaderBoard.rank;
        _leaderboard.transform.Find("name").GetComponent<Text>().text = LeaderBoard.uname;
        _leaderboard.transform.Find("points").GetComponent<Text>().text = LeaderBoard.upoints;
        _leaderboard.SetActive(true);
        Debug.Log("leader board generated generating leaderbpar");
        Debug.Log("generating leaderbpar: " + _leaderboard);
    }

    public static void GenerateLeaderBoardGlobal()
    {
        // The clone is placed at the event template's position, then parented under the global
        // list.
        GameObject _leaderboard = Instantiate(_leaderboardGlobalObject.gameObject, _leaderboardEventObject.transform.position, Quaternion.identity);
        _leaderboard.transform.SetParent(_leaderboardGlobalObject.transform.parent, false);
        _leaderboard.transform.Find("Heading").GetComponent<Text>().text = LeaderBoard.rank;
        _leaderboard.transform.Find("name").GetComponent<Text>().text = LeaderBoard.uname;
        _leaderboard.transform.Find("points").GetComponent<Text>().text = LeaderBoard.upoints;
        _leaderboard.SetActive(true);
    }
    /// <summary>
    /// Friends rank counter; PapulatingLeaderBoard resets it to 0 and adds one before each row, so
    /// the first row shows 1.
    /// </summary>
    private static int rankIntF = 1;
    public static void GenerateLeaderBoardfrineds()
    {
        GameObject _leaderboard = Instantiate(_leaderboardfriendsObject.gameObject, _leaderboardfriendsObject.transform.position, Quaternion.identity);
        _leaderboard.transform.SetParent(_leaderboardfriendsObject.transform.parent, false);
        // Uses rankIntF rather than LeaderBoard.rank, which is "-" for friends.
        _leaderboard.transform.Find("Heading").GetComponent<Text>().text = rankIntF + "";
        _leaderboard.transform.Find("name").GetComponent<Text>().text = LeaderBoard.uname;
        _leaderboard.transform.Find("points").GetComponent<Text>().text = LeaderBoard.upoints;
        _leaderboard.SetActive(true);
    }

    public void EventRank()
    {
        userRank();
        ScorllValueOne();
    }

    /// <summary>
    /// userRank first writes the event values, which are then replaced with the global ones.
    /// </summary>
    public void GlobalRank()
    {
        userRank();
        _UserName.text = LeaderBoard.currentNameG;
        _points.text = LeaderBoard.currentPointsG;
        _rank.text = LeaderBoard.currentRankG;
        Invoke("ScorllValueOne", 0.3f);
    }

    public static void userRank()
    {
        print("user rank");
        _UserName.text = LeaderBoard.currentName;
        _points.text = LeaderBoard.currentPoints;
        _rank.text = LeaderBoard.currentRank;
    }

    public void CloseLeaderboard()
    {
        LeaderBoard._isLeaderBoardOpened = false;
        ActivityBoxManager._openedBox = false;
        LeadeBoard.SetActive(false);
    }

    public void OpenLeaderboard()
    {
        ActivityBoxManager._openedBox = true;
        LeadeBoard.SetActive(true);
        LeaderBoard._isLeaderBoardOpened = true;
        Invoke("ScorllValueOne", 0.5f);
    }


    /// <summary>
    /// A connection status of 0 shows the connect panel; any other value shows the invites panel.
    /// </summary>
    public void FaceBookConnectionUI()
    {
        Debug.Log("fbconnection button: " + FaceBookAPIManager._fbConnectionStatus);
        if (FaceBookAPIManager._fbConnectionStatus == 0)
        {
            fbConnectionOb.SetActive(true);
            fbInvitesOb.SetActive(false);
        }
        else
        {
            fbConnectionOb.SetActive(false);
            fbInvitesOb.SetActive(true);
        }
    }

    /// <summary>
    /// Rows are added in list order, so each list must already be sorted.
    /// </summary>
    public static void PapulatingLeaderBoard()
    {
        //adding user name in leaderboard
        _UserName.text = UserProfileManager.userName;
        // Event ranks count every item, starting at 1: the third item is rank 3.
        int rankInt = 0;
        Debug.Log("clicked open board: "+ LeaderBoard.leaderboardList.Count);
        LeaderBoardHandler lbh = new LeaderBoardHandler();
        foreach (string item in LeaderBoard.leaderboardList)
        {
            rankInt++;
            lbh.PapuatePointsonBoard(out LeaderBoard.uname, out LeaderBoard.upoints, out LeaderBoard.uid, item);
            LeaderBoard.rank = rankInt + "";
            // When the item is the signed-in user, the event header is filled at once.
            if (LeaderBoard.uid == PlayerPrefsManager.GetUserDBId())
            {
                LeaderBoard.currentName = LeaderBoard.uname;
                LeaderBoard.currentPoints = LeaderBoard.upoints;
                LeaderBoard.currentRank = "" + rankInt;
                print("user rank--------: " + rankInt + " :" + LeaderBoard.currentRank);
                userRank();
            }
            GenerateLeaderBoard();
        }

        // Global ranks start at 1 and advance only for items with non-empty points, and only those
        // items get a row. For points "", "40", "", "30" the rows show ranks 1 and 2. The user
        // match above runs before this check, so the user's global rank takes the counter's
        // current value.
        rankInt = 1;
        foreach (string item in LeaderBoard.leaderboardListGlobal)
        {
            lbh.PapuatePointsonBoard(out LeaderBoard.uname, out LeaderBoard.upoints, out LeaderBoard.uid, item);
            LeaderBoard.rank = rankInt + "";
            if (LeaderBoard.uid == PlayerPrefsManager.GetUserDBId())
            {
                LeaderBoard.currentNameG = LeaderBoard.uname;
                LeaderBoard.currentPointsG = LeaderBoard.upoints;
                LeaderBoard.currentRankG = "" + rankInt;
            }
            if(LeaderBoard.upoints != string.Empty){
            rankInt++;
            GenerateLeaderBoardGlobal();
            }

        }

        // Reset here so each population starts friends numbering again.
        rankIntF = 0;

        foreach (string item in LeaderBoard.leaderboardListfriends)
        {
            lbh.PapuatePointsonBoard(out LeaderBoard.uname, out LeaderBoard.upoints, out LeaderBoard.uid, item);
            LeaderBoard.rank = "-";
            Debug.Log("name: " + LeaderBoard.uid + " upoints: " + LeaderBoard.upoints);
            rankIntF++;
            GenerateLeaderBoardfrineds();


        }

    }




}
