/*
 * Signs a user up or in with a phone number through Firebase Auth. VerifyPhoneNumber asks Firebase
 * to send an SMS, and one of two paths follows. If Firebase auto-verifies, it signs in at once and
 * HandleSigninResult passes the result to LogTaskCompletion. Otherwise codeSent stores the
 * verification id and opens the code box, and VerifyReceivedPhoneCode later builds a credential
 * from that id and the typed code, so it must run after codeSent. Both paths end in
 * userStatusAndInit, which checks the database for the user and then loads the next scene.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
/*
 * it is easy to signup with phone number, because 
 * its really easy for the user 
 * */
public class SMSSignUpHandler : SignUpHandler
{
    const string BraviviaTag = "Bravivia: SMSSignUpHandler-SignUpHandler: \t";
    /// <summary>
    /// Set in codeSent; VerifyReceivedPhoneCode reads the PlayerPrefs copy rather than this field.
    /// </summary>
    public static string phoneAuthVerificationId;
    //instantiating the firebase authorization
    FirebaseAuth auth = FirebaseAuth.DefaultInstance;

    /*
     * if the number is correct then we will send the 
     * authorization code to the number in the below method
     * 
     * */
    public void VerifyPhoneNumber()
    {
        //getting the sent instatance
        PhoneAuthProvider provider = PhoneAuthProvider.GetInstance(auth);
        //setting the callbackes
        Debug.Log(BraviviaTag+"phone send"+SignUpManager._phoneNumber);
       // The 12000 is the auto-verify timeout in milliseconds, and null means no force-resending
       // token; each named callback below handles one outcome.
       provider.VerifyPhoneNumber(SignUpManager._phoneNumber, 12000, null,
        //if the verfiy is completed 
          verificationCompleted: (credential) => {
              // Firebase confirmed the number without the user typing a code, so the credential
              // goes straight to sign-in.
              Debug.Log("Phone Auth, auto-verification completed");
              auth.SignInWithCredentialAsync(credential).
              ContinueWithOnMainThread(HandleSigninResult);
          },
          //if the verification is fail
          verificationFailed: (error) => {
              // Clears any wait message first so the retry prompt is the one shown.
              SignUpManager.HideSignUpPopUpMessageHard();
              SignUpManager.SignUpPopUpMessage("Invalid phone number, Please try again!");
              Debug.Log("Phone Auth, verification failed: " + error);
          },
          //the code is sent to your phone number
          codeSent: (id, token) => {
              phoneAuthVerificationId = id;
              // The id is kept in PlayerPrefs and saved to disk, so VerifyReceivedPhoneCode can
              // still read it if the app restarts before the user types the code.
              PlayerPrefs.SetString("phoneAuthVerificationId", id);
              PlayerPrefs.Save();
              Debug.Log("Phone Auth, code sent");
              // The user enters the SMS code in this box, which leads on to
              // VerifyReceivedPhoneCode.
              SignUpUI.OpenBoxtoEnterCode();
          },
         codeAutoRetrievalTimeOut: (id) => {
             // This only logs; the user can still finish by typing the code.
             Debug.Log("Phone Auth, auto-verification timed out");
         }
          );
    }

    public void VerifyReceivedPhoneCode()
    {
      
        // Both popup kinds are hidden so that only the hard wait message stays visible.
        SignUpManager.HideSignUpPopUpMessage();
        SignUpManager.HideSignUpPopUpMessageHard();
        SignUpManager.SignUpPopUpMessageHard("Please wait... ");
        PhoneAuthProvider provider = PhoneAuthProvider.GetInstance(auth);
        Debug.Log("user cred: " + PlayerPrefs.GetString("phoneAuthVerificationId") + " : " + SignUpManager.smsCode);
        // The credential pairs the saved verification id with the code the user typed in
        // SignUpManager.smsCode.
        Credential credential = provider.GetCredential(PlayerPrefs.GetString("phoneAuthVerificationId"), SignUpManager.smsCode);
       
        auth.SignInWithCredentialAsync(credential).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                SignUpManager.HideSignUpPopUpMessageHard();
                SignUpManager.SignUpPopUpMessage("Error: Invalid code, Try again!");
                Debug.Log(BraviviaTag + task.Exception);
                return;
            }
            FirebaseUser newUser = task.Result;
            Debug.Log("User signed in successfully");
            Debug.Log("Phone number: " + newUser.PhoneNumber);
            /// done with authentication..
            //setting the authentication id
            Debug.Log(BraviviaTag+"setting auth id: " + newUser.UserId);
            // The old auth id is read before it is overwritten, so the check below can tell a
            // returning user from a new one.
            string storedAuthId = PlayerPrefsManager.GetUserAuthId();
            PlayerPrefsManager.SetUserAuthId(newUser.UserId);
            Debug.Log(BraviviaTag + "Authid is : ====-------------------------" + newUser.UserId);
            
            /*
             * if the forign id is matching the 
             * saved one in the play prefs
             * if the new user is signIN
             * */
            Debug.Log("Phone provider ID: " + newUser.UserId + " writing DB: " + PlayerPrefsManager.GetUserLoginStatus(PlayerPrefsManager.GetUserAuthId()));
            string userName;
            // For example, a stored id "abc" and a signed-in id "abc" keep the saved username,
            // while a signed-in id "xyz" gets "Buddy!".
            if (storedAuthId == newUser.UserId)
            {
                userName = PlayerPrefsManager.GetUsername();
            }
            else
            {
                userName = "Buddy!";
            }
            userStatusAndInit(userName, PlayerPrefsManager.GetUserAuthId(),
                                         newUser.Email,
                                            string.Empty, UserProfileHandler.profileFireBaseId, newUser.PhoneNumber);
            
        });
    }

    /*
     * when everything is on the bar
     * */
    static void LoadNextScene()
    {
        // Marks the session, sets users/<dbId>/profile/globalLogin to true, then opens
        // MainApplication.
        PlayerPrefsManager.savedSession((int)SessionCount.Print1);
        Debug.Log("has child");
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference("users/" +
                PlayerPrefsManager.GetUserDBId() + "/profile/globalLogin").SetValueAsync(true);
        SceneManager.LoadScene("MainApplication");
    }

    /*
     * creating the user by default
     * */
    private void userStatusAndInit(string name, string userAuth, string email, string photoUrl, string dbId, string phoneNumber)
    {
        Debug.Log(BraviviaTag+"inside init method"+userAuth);
        PlayerPrefsManager.SetUserAuthId(userAuth);
        // The login status for this auth id is set to Authh before the database is read.
        PlayerPrefsManager.SetUserLoginStatus(PlayerPrefsManager.GetUserAuthId(), (int)UserProfileStatus.Authh);

        //need to hard code the second time ..
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://sample-db.example/");

        // The whole "users" node is fetched so that HasChild can test whether a record keyed by
        // this auth id exists.
        FirebaseDatabase.DefaultInstance
.GetReference("users").GetValueAsync().ContinueWithOnMainThread(task =>
{
    Debug.Log(BraviviaTag+"inside init method2: "+task.IsCompleted);
    if (task.IsFaulted)
    {
        Debug.Log(BraviviaTag+"Error: " + task.Exception);
        SignUpManager.HideSignUpPopUpMessageHard();
        SignUpManager.SignUpPopUpMessage("Connection Error! Try Again");
    }
    else if (task.IsCompleted)
    {
        Debug.Log(BraviviaTag+" db creaation task complete" + userAuth);
        DataSnapshot snapshot = task.Result;
        // Existing record: the DB id becomes the auth id, so the globalLogin path and
        // LoadNextScene point at this user's node.
        if (snapshot.HasChild(userAuth))
        {
        Debug.Log(BraviviaTag+"has child");
            SignUpManager.HideSignUpPopUpMessage();
                    SignUpManager.SignUpPopUpMessageHard("User signed in successfully");
            //password setting
            FireBaseHandler.LinkToDatabase();
            PlayerPrefsManager.SetUserDBId( userAuth);
            FirebaseDatabase.DefaultInstance.GetReference("users/" +
                          PlayerPrefsManager.GetUserDBId() + "/profile/globalLogin").SetValueAsync(true);
            Debug.Log(BraviviaTag+"inserted value in globalLogin: users/" +
                           PlayerPrefsManager.GetUserDBId() + "/profile/globalLogin");

            // Existing users go to tagging unless tagging is Skip. New users below go to tagging
            // only when it is Tag, so any other value sends an existing user to ProfileAndTagging
            // and a new user to MainApplication.
            if (PlayerPrefsManager.GetTagging() == (int)Tagging.Skip)
            {

                Debug.Log(BraviviaTag+"loading next scene without tagging");
                LoadNextScene();
            }
            else
            {
                  Debug.Log(BraviviaTag+"go for tagging");
                PlayerPrefsManager.savedSession((int)SessionCount.Print1);
                SceneManager.LoadScene("ProfileAndTagging");
            }
            
        }
        else
        {
                    /*
                     * no child there let them create the new ones, 
                     * because the user is new been added. created the 
                     * event with the default events..
                     * */
            Debug.Log(BraviviaTag+"User Creation ");
                    // No record exists, so SignUpManager.UserInitialization creates one from the
                    // passed details, with an empty third argument.
                    SignUpManager.UserInitialization(name, email, string.Empty, phoneNumber, photoUrl, userAuth, dbId);

            if (PlayerPrefsManager.GetTagging()==(int)Tagging.Tag)
            {

                
                PlayerPrefsManager.savedSession((int)SessionCount.Print1);
                Debug.Log("has child");
                    SceneManager.LoadScene("ProfileAndTagging");
            }
            else
            {
                LoadNextScene();
                Debug.Log(BraviviaTag+"in coomplet condition");
            }
        }
    }
});

    }


    /// <summary>
    /// The bool from LogTaskCompletion is not used here.
    /// </summary>
    void HandleSigninResult(Task<FirebaseUser> authTask)
    {
        LogTaskCompletion(authTask, "Sign-in");
    }
    /*
    * setting the authentication id after 
    * retrieving from the firebase
    * */
    bool LogTaskCompletion(Task task, string operation)
    {
        // This is true only in the completed branch; a canceled or faulted task returns false
        // after showing a message.
        bool complete = false;
        if (task.IsCanceled)
        {
            Debug.Log(operation + " canceled.");
            SignUpManager.SignUpPopUpMessage(operation + " canceled.");
        }
        else if (task.IsFaulted)
        {
            Debug.Log(operation + " encounted an error.");
            Debug.Log(task.Exception.ToString());
            SignUpManager.SignUpPopUpMessage(task.Exception.ToString());
        }
        else if (task.IsCompleted)
        {
            Debug.Log(operation + " completed");
            // After auto-verification the user is read from auth.CurrentUser. The name passed is
            // "name", the email is empty, and the phone number comes from
            // SignUpManager._phoneNumber.
            PlayerPrefsManager.SetUserAuthId(auth.CurrentUser.UserId);
            
            userStatusAndInit("name", auth.CurrentUser.UserId, string.Empty, string.Empty,
                                            UserProfileHandler.profileFireBaseId, SignUpManager._phoneNumber);
            SignUpManager.HideSignUpPopUpMessage();
            // userStatusAndInit only starts its database read, so this message shows first, and
            // the read's callback may replace it later.
            SignUpManager.SignUpPopUpMessageHard("Automatically detected code...");
            complete = true;
        }
        return complete;
    }
}
