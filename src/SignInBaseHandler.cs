using Firebase;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using UnityEngine;

/******************
Base for Signin methods on android,ios and webgl
it has virtual function to override from other classes
*****************/

public class SignInBaseHandler : MonoBehaviour
{
    const string BraviviaTag = "Bravivia: SignInHandler: \t";
    /**
    Simple Signin Method to signin the user

    @param none
    
    @return void
    **/
    public virtual void SignInMethod()
    {
        Debug.Log(BraviviaTag + "Signin: ");
    }



    /**
    Method to initlize player data and save login status of user on player pref.
    
    @param string name
    @param string userAuth
    @param string email
    @param string photoUrl
    @param string dbId

    @return void
    **/
    public static void userStatusAndInit(string name, string userAuth, string email, string photoUrl, string dbId)
    {
        // Marks the user as logged in, then creates a database profile when no "users" child
        // matches the auth id.
        Debug.Log(BraviviaTag + "inside init method");
        // The login flag is keyed by the stored auth id, not by the userAuth argument.
        PlayerPrefsManager.SetUserLoginStatus(PlayerPrefsManager.GetUserAuthId(), (int)UserProfileStatus.Authh);
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://YOUR-PROJECT-ID.firebaseio.com/");
        // This reads the whole "users" node just to check if one child exists.
        FirebaseDatabase.DefaultInstance.GetReference("users").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                //if the user db id is not in firebase db then create a new user in DB with id given bya auth
                if (!snapshot.HasChild(userAuth))
                {
                    Debug.Log(BraviviaTag + "User Creation ");
                    SignUpManager.UserInitialization(name, email, string.Empty, string.Empty, photoUrl, userAuth, dbId);//userinfo                  
                }
                else
                {
                    Debug.Log("has child");
                    PlayerPrefsManager.SetUserDBId(userAuth);
                }
            }
        });
    }

}
