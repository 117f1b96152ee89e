using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

/*
 * it's easy to signin with email and password and it 
 * is less hastle to do */
public class EmailSignInHandler : SignInBaseHandler
{
    /* 
     * instantiating the authentication
     * and user for the firebase 
     * */
    FirebaseAuth auth;
    FirebaseUser user;
    /*
     * created the tag to keep track of the 
     * code, it is very helpful when some 
     * one takes your code or want to 
     * upgraded the project
     * */
    const string BraviviaTag = "Bravivia: EmailSignInHandler-SignInHandler: \t";

    public EmailSignInHandler()
    {

    }

    /* in the begining of the startup,
     * our target is that we will
     * check if the user is any
     * thing that is entered to us
     * and checking for given parameters */
    public override void SignInMethod()
    {
        //email signin method
        SignInManager.SignInPopUpMessage2("Please wait... ");
        Debug.Log(BraviviaTag + "in signin method email"+SignInManager._signInUserName);
        //here they are using the email for 
        //the sign id
        auth = FirebaseAuth.DefaultInstance;
        // ContinueWithOnMainThread runs this callback on Unity's main thread, which is what lets
        // it show popups and load a scene.
        auth.SignInWithEmailAndPasswordAsync(SignInManager._signInUserName, SignInManager._signInPassWord).ContinueWithOnMainThread(task => {
            // Each failure branch returns early, so the scene load at the end only happens after a
            // successful, verified sign-in.
            if (task.IsCanceled)
            {
                SignInManager.SignInPopUpMessage("SignInWithEmailAndPasswordAsync canceled.");
                Debug.Log(BraviviaTag + "SignInWithEmailAndPasswordAsync canceled.");
                SignInManager.SignInHideMessage2();
                return;
            }
            if (task.IsFaulted)
            {
                SignInManager.SignInPopUpMessage("SignInWithEmailAndPasswordAsync error: " + task.Exception);
                Debug.Log(BraviviaTag + "SignInWithEmailAndPasswordAsync error: " + task.Exception);
                // Only the first inner exception's message is shown, and it goes through the
                // sign-up popup rather than the sign-in one.
                if (task.Exception.InnerExceptions.Count > 0)
                {
                    SignUpManager.SignUpPopUpMessage(task.Exception.InnerExceptions[0].Message);
                    Debug.Log(BraviviaTag + task.Exception.InnerExceptions[0].Message);
                }
                return;
            }

            FirebaseUser newUser = task.Result;

            // An unverified account stops here, before any auth id is stored or any scene is
            // loaded.
            if (!newUser.IsEmailVerified)
            {
                SignInManager.SignInPopUpMessage("the email is not verified ");
                Debug.Log(BraviviaTag + "the email is not verified ");
                return;
            }

            /*
            * if the forign id is matching the 
            * saved one in the play prefs
            * if the new user is signIN
            * */
            //setting the authentication id, keeping the one stored before for the name check below
            string storedAuthId = PlayerPrefsManager.GetUserAuthId();
            // The previous id was read first so the comparison below still sees the account last
            // used on this device.
            PlayerPrefsManager.SetUserAuthId(newUser.UserId);
            Debug.Log(BraviviaTag + " get user id: -------------" + newUser.UserId + " status: " + PlayerPrefsManager.GetUserLoginStatus(PlayerPrefsManager.GetUserAuthId()));
            /*
           * if the user statuts is 0 that means the 
           * user is signup previously create the 
           * database for him by default and save 
           * the current status as 1, for signin 
           * user
           * */
            if (PlayerPrefsManager.GetUserLoginStatus(PlayerPrefsManager.GetUserAuthId()) == 0)
            {
                // This setup only runs when the stored login status for this auth id is 0; any
                // other status goes straight to the scene load.
                Debug.Log(BraviviaTag + "in db user creation 1" + PlayerPrefsManager.GetUserAuthId());
                Debug.Log(BraviviaTag + "in db user creation 1" + newUser.Email);
                string userName;
                // The saved username is reused only when the device's last account is this same
                // account; any other account gets the placeholder name.
                if (storedAuthId == newUser.UserId)
                {
                    userName = PlayerPrefsManager.GetUsername();
                }
                else
                {
                    userName = "Buddy!";
                }
                userStatusAndInit(userName, PlayerPrefsManager.GetUserAuthId(), newUser.Email, string.Empty, UserProfileHandler.profileFireBaseId);
                Debug.Log(BraviviaTag + "in db user creation");
            }

            SignInManager.SignInPopUpMessage("User signed in successfully");
            PlayerPrefsManager.savedSession((int)SessionCount.Print1);
            // Reached for every verified account, whether or not the profile setup above ran.
            SceneManager.LoadScene("MainApplication");
        });
    }
}
