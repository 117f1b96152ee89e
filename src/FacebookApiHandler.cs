using Firebase.Database;
using UnityEngine;

/// <summary>
/// A friends entry of the task queue (the player's Facebook friends), and the profile's Facebook
/// connection value that the server sets once it has matched them.
/// </summary>
public class FacebookApiHandler
{
    private const string BraviviaTag = "Bravivia: FacebookApiHandler:\t";
    public string userid, friendsName, friendsId, timeStamp;

    public FacebookApiHandler()
    {
    }

    public FacebookApiHandler(string friendsName, string friendsId, string timeStamp)
    {
        userid = PlayerPrefsManager.GetUserDBId();
        this.friendsName = friendsName;
        this.friendsId = friendsId;
        this.timeStamp = timeStamp;
    }

    public void WritingFriendsInTaskQueue()
    {
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.RootReference.Child("taskQueue/friends").Push().SetRawJsonValueAsync(JsonUtility.ToJson(this));
    }

    public void SettingFBConnectionValue(int value)
    {
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/fbConnection").SetValueAsync(value);
    }

    /// <summary>
    /// Reads the connection value (none counts as 0) and lets the leaderboard start.
    /// </summary>
    public void CheckingFBConnection()
    {
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/fbConnection").GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
                return;
            }
            FaceBookAPIManager._fbConnectionStatus = task.Result.Value == null ? 0 : int.Parse(task.Result.Value.ToString());
            LeaderBoard._isFbConnectionChecked = true;
        });
    }
}
