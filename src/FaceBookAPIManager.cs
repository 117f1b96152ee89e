/*
 * Wraps the Facebook SDK for login, sharing, invites and reading the player's friends. Start
 * initializes the SDK, and login stores the Facebook user id in PlayerPrefs and under the user's
 * Firebase profile. The invite and friends flows start login, then coroutines poll FB.IsLoggedIn
 * every half second. The friends flow sends names and ids to FacebookApiHandler and polls the
 * static _fbConnectionStatus every two seconds until it is non-zero. It then switches panels and
 * builds the friends leaderboard.
 */
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System;
using Firebase.Database;

public class FaceBookAPIManager : MonoBehaviour
{
    const string BraviviaTag = "Bravivia: FaceBook manager\t";
    public string FriendsName, friendsId, appUrl;
    public GameObject fbConnectionOb, fbInvitesOb, loadingOb, noFriendMsg;

    public static int _fbConnectionStatus = 0;
    static InitDelegate initDelegate;
    static HideUnityDelegate hideUnityDelegate;

    void Start()
    {
        Debug.Log(BraviviaTag + "start");
        InitFB();
    }

    public void InitFB()
    {
        if (!FB.IsInitialized)
        {
            // The first delegate runs when initialization ends and activates the app only if it
            // succeeded. The second pauses the game with timeScale 0 while the SDK hides Unity and
            // restores it to 1 when Unity is shown again.
            FB.Init(delegate ()
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    Debug.LogError("Couldn't initialize");
                }
            },
            delegate (bool isGameShown)
            {
                if (!isGameShown)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            });
        }
        else
        {
            FB.ActivateApp();
        }
    }
    public void FacebookLogin()
    {
        if (!FB.IsInitialized)
        {
            InitFB();
        }
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, LoginCallback);
    }
    void LoginCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // The user id goes both to the Firebase profile under the saved user id and to
            // PlayerPrefs, where GettingFBFriends later reads it to build the friends query.
            FireBaseHandler.LinkToDatabase();
            FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/fbid").SetValueAsync(aToken.UserId);
            PlayerPrefsManager.SetFbToken(aToken.UserId);
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    public void FacebookLogout()
    {
        FB.LogOut();
    }
    public void FacebookShare()
    {
        FB.ShareLink(new Uri("http://share.example"), "Check it out!", "Good programming tutorials lol!", new Uri("http://share.example/images/logoRound512.png"));
    }

    public void FacebookGameRequest()
    {
        FB.AppRequest("Hey! Come and play this awesome game!",
            data: string.Empty, title: "Demo Game Tutorial");
    }
    public void FacebookInvite()
    {
        FacebookLogin();
        // The coroutine waits for login rather than relying on the login callback, so the invite
        // opens only after FB.IsLoggedIn turns true.
        StartCoroutine("GettingFacebookInvite");
    }
    IEnumerator GettingFacebookInvite()
    {
        while (!FB.IsLoggedIn)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("waiting for login");
        }
        FB.Mobile.AppInvite(new Uri("https://fb.me/APP_LINK_ID"));
    }
 
    public void GetFriendsFB()
    {
        fbInvitesOb.SetActive(false);
        FacebookLogin();
        StartCoroutine("GettingFBFriends");
    }
    IEnumerator GettingFBFriends()
    {
        FacebookApiHandler fb = new FacebookApiHandler();
        loadingOb.SetActive(true);

        while (!FB.IsLoggedIn)
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("waiting for login");
        }

        // The Graph API path is the stored Facebook user id followed by /friends.
        string query = PlayerPrefsManager.GetFbToken() + "/friends";
        Debug.Log("user access token :" + query);
        FB.API(query, HttpMethod.GET, delegate (IGraphResult result)
        {
            Debug.Log("frind list----------: " + result.RawResult);
            // Names and ids are each joined with a trailing comma. For example, two friends give
            // "A,B," and "1,2,", and the shared list order keeps the nth name paired with the nth
            // id.
            Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            List<object> friendList = dict["data"] as List<object>;
            FriendsName = string.Empty;
            foreach (object obj in friendList)
            {
                FriendsName += (((Dictionary<string, object>)obj)["name"]) + ",";
            }
            Debug.Log("friend name: " + FriendsName);

            friendsId = string.Empty;
            foreach (object obj in friendList)
            {
                friendsId += ((Dictionary<string, object>)obj)["id"] + ",";
            }
            Debug.Log("friend id: " + friendsId);

            FacebookApiHandler friendsEntry = new FacebookApiHandler(FriendsName, friendsId, string.Empty);
            friendsEntry.WritingFriendsInTaskQueue();
            // The connection value is set to 0 before the check, and the loop below waits until
            // _fbConnectionStatus is no longer 0.
            friendsEntry.SettingFBConnectionValue(0);
            fb.CheckingFBConnection();

        });


        // The API callback runs asynchronously, so this loop may already be running before it; the
        // loop rechecks the connection every two seconds.
        while (_fbConnectionStatus == 0)
        {

            yield return new WaitForSeconds(2);
            Debug.Log(" waiting for GettingFBFriends fb friendsId");
            fb.CheckingFBConnection();
        }


        Debug.Log("after fb connection"+LeaderBoard.isLeaderboardUpdate);

        LeaderBoardHandler lb = new LeaderBoardHandler();
        loadingOb.SetActive(false);
        fbConnectionOb.SetActive(false);
        fbInvitesOb.SetActive(true);

        lb.GenerateLeaderBoardfriends();
    }
}
