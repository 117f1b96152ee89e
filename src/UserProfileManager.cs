/*
 * Loads, watches and writes the signed-in user's record under "users/<database id>" in the
 * Firebase Realtime Database, and keeps the results in static fields that other classes read.
 * Awake first adds any pending AR score, then checks profile/globalLogin and zeroes the point
 * counters. Update waits for GameManager._downloadPrecedence to reach 3, then either adopts the
 * auth id as the database id or fetches the existing profile, and moves the stage to 4.
 * GetUserProfile fills the name, image, points and level fields and starts the image download,
 * while the static methods write name, tags and the login flag back.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
public class UserProfileManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: UserProfileManager:\t";
    //use  for signout
    FirebaseAuth auth;

    public static string userPrimaryEmail = string.Empty;

    //for leaderboard UI
    public static string userImageURL;
    public static string userName;
    public static string userLevel;
    public static int userPoints;
    public static int userEventPoints = 0;
    public static int userEventLevel = 0;
    public Image profilePic;
    public Image leaderboardPic;
    public Image profilePicPanel;
    //user profile data
    public static DataSnapshot userprofileSnapeshot;
    public static bool _isDownloadedUserProfile = false;
    public static bool _isUserSaved = false;
    public static float[] userVector;
    public static bool _getUserIdFlag = false;

    // user ui
    public Text userPointsOnProfile;
    // the profile listener and its reference, removed at destroy
    DatabaseReference profileReference;
    EventHandler<ValueChangedEventArgs> profileListener;

    private void Awake()
    {
        // Runs before the counters are reset below, so the upload adds to whatever totals the
        // static fields still hold from earlier in the session.
        if (ARManager._isARScoreUpload) {
              Debug.Log("Bravivia: UserProfileManager:\tarscore uploading: "+userEventPoints);
            // The (int) cast drops the fraction, so arScores 8 with arActivityScore 5 gives
            // 8*5*0.1 = 4 points, while 3 with 3 gives 0.9 and so 0.
            float ar =ARManager.arScores*ARManager.arActivityScore*0.1f;
            QuestionManager.mqPoints =  (int)ar; 
            Debug.Log("Bravivia: UserProfileManager:\t "+QuestionManager.mqPoints);
            UpdatingUserPoints();
           ARManager._isARScoreUpload = false;
        }
        CheckingGlobalLogin();
        // The chained assignment sets all three counters to 0.
        userEventLevel = userEventPoints =userPoints = 0;
        _isDownloadedUserProfile = false;

        _isUserSaved = false;
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, FireBaseHandler.fireBaseDBUrl);
    }

    private void Update()
    {
        // Setting the stage to 4 at the end makes this branch run once per stage change rather
        // than every frame.
        if (GameManager._downloadPrecedence == 3)
        {  
            // An empty stored database id means a first run, so the auth id becomes the database
            // id. Otherwise the saved profile is read.
            if(PlayerPrefsManager.GetUserDBId() == string.Empty){
                CreateUserProfile();
                _isUserSaved = false;
                print("creat profile");
            }else{
                print("get  profile");
                GetUserProfile();
                _isUserSaved = true;
            }
            new FacebookApiHandler().CheckingFBConnection();
            GameManager._downloadPrecedence = 4;
            Debug.Log("tracking precedence order : " + GameManager._downloadPrecedence);
           
        }
    }
    /// <summary>
    /// The auth id is stored as the database id before any read, because every path below is built
    /// from it. GetUserProfile also calls ListenToPerEventInfo, so on this path the per-event node
    /// is requested twice.
    /// </summary>
    public void CreateUserProfile()
    {
        PlayerPrefsManager.SetUserDBId(PlayerPrefsManager.GetUserAuthId());
        Debug.Log("has child"+ PlayerPrefsManager.GetUserDBId());
        GetUserProfile();
        ListenToProfile();
        ListenToPerEventInfo();
    }
    public void CheckingGlobalLogin(){
        FireBaseHandler.LinkToDatabase();
      // A faulted read neither signs out nor sets GameManager.checkingGlobalLogin.
      FirebaseDatabase.DefaultInstance
       .GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/globalLogin")
       .GetValueAsync().ContinueWithOnMainThread(task => {
         if (task.IsFaulted) {
           // Handle the error...
           Debug.Log(BraviviaTag+"Error: " + task.Exception);
         }
         else if (task.IsCompleted) {
           DataSnapshot snapshot = task.Result;
           // Only the exact string "False" counts as a revoked login; a missing node keeps the login.
           if(snapshot.Value?.ToString() == "False")
           {
                Debug.Log("signout called");
              signout();
            }else{
                // Only a completed read that is not "False" sets this flag, including a read of a
                // missing node.
                GameManager.checkingGlobalLogin = true;
            }
         }
       });  
    }
    public void OpenSignOutConfirmationMessage(GameObject g)
    {
        // Only reveals the given object. The sign-out itself happens in signout.
        g.SetActive(true);
    }
    /// <summary>
    /// Clears the auth session, saved prefs, clue graph and map markers before loading the start-up
    /// scene. Static fields such as userName and userImageURL are left as they are, and the next
    /// Awake zeroes only the point counters.
    /// </summary>
    public void signout()
    {
        auth = FirebaseAuth.DefaultInstance; 
            Debug.Log("current user: " + auth.CurrentUser);
            auth.SignOut();
       PlayerPrefsManager.savedSession(0);
       SplashScreen._splashScreen = false;
          CluesManager.cluesGraph = new GraphSearch.Graph();
       PlayerPrefsManager.DeleteAllValues();
        Debug.Log(BraviviaTag + "Sign out");
        OnlineMapsMarkerBase.destroy();
            // Loaded last, so every reset above is done before the scene changes.
            SceneManager.LoadScene("StartUpScene");
      
    }
    private void GetUserProfile()
    {
        FireBaseHandler.LinkToDatabase();
        Debug.Log(BraviviaTag+"get using profile: users/" + PlayerPrefsManager.GetUserDBId());

        // The try only covers starting the request. Exceptions inside the continuation,
        // such as a missing child or int.Parse failing, stay in the task and are not caught here.
        try
        {
            FirebaseDatabase.DefaultInstance
           .GetReference("users/" + PlayerPrefsManager.GetUserDBId())
           .GetValueAsync().ContinueWithOnMainThread(task => {
             // The database id and EventManager.eventId in this lambda are read when the result
             // arrives, not when the request was made.
             Debug.Log(BraviviaTag+"getting--&&&&---------- using profile: users/" + PlayerPrefsManager.GetUserDBId());
             if (task.IsFaulted) {
               // Handle the error...
               Debug.Log(BraviviaTag+"Error: " + task.Exception);
             }
             else if (task.IsCompleted) {
               DataSnapshot snapshot = task.Result;
               Debug.Log(BraviviaTag+"task is completed to get user profile: ");
                 // Needs profile/image, name, points and level to exist. No profile node yet (the
                 // create-profile path) leaves the load to the profile listener; no points for this
                 // event count as 0.
                 if (!snapshot.HasChild("profile")) return;
                 userImageURL    =snapshot.Child("profile/image").Value.ToString();
                 print(snapshot.Child("profile/image").Value.ToString());
                 userName        =snapshot.Child("profile/name").Value.ToString();
                 print(userName);
                 // int.Parse needs a whole-number string. A stored value such as 12.5 throws
                 // inside the continuation.
                 userPoints      =int.Parse(snapshot.Child("profile/points").Value.ToString());
                 // Sets UI text and starts a coroutine, which is why the continuation runs on the
                 // main thread.
                 userPointsOnProfile.text =snapshot.Child("profile/points").Value.ToString();
                     print("inside task complted" +  userImageURL);
                    // The event id is read when this line runs, so it must be set before the data
                    // arrives for the right event's points to load.
                    userEventPoints =   int.Parse(snapshot.Child("events/" + EventManager.eventId+"/userinfo/points") .Value?.ToString() ?? "0");   
                        print("user event id for getting score ----- :" +  EventManager.eventId + " score: "+ userEventPoints);
                    
                     userLevel       =snapshot.Child("profile/level").Value.ToString();
                    userPointsOnProfile.text =snapshot.Child("profile/points").Value.ToString();
                     _isDownloadedUserProfile = true;
                    print("user url: "+ userImageURL);
                    
                        // The coroutine runs on this component and writes to the three Image
                        // fields, so those must be assigned in the inspector.
                        StartCoroutine(UserImageD(userImageURL));
                   
             }
           });    

        }
        catch(Exception e){
             Debug.Log(BraviviaTag+"getting profile exception :"+e.Message );
        }
             // Called as soon as the request starts, not after it completes. Both reads are in
             // flight together, and whichever finishes last sets userEventPoints.
             ListenToPerEventInfo();
    }
    IEnumerator UserImageD(string userImageURL)
    {
        // An empty URL skips the download, and the current sprites stay. A null URL would throw
        // here, since Length is read directly.
        if(userImageURL.Length>0){
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(userImageURL);
        yield return www.Send();
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Texture2D myTexture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner and
            // 100 pixels per unit, so a 256 by 256 image is 2.56 units wide.
            Sprite profileImgSprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0, 0), 100.0f);
            // The same sprite instance is shared by all three images.
            profilePic.sprite = profileImgSprite;
            leaderboardPic.sprite = profileImgSprite;
            profilePicPanel.sprite = profileImgSprite;
        }
        // Reached after both the error and the success branch, so the request is disposed either
        // way.
        www.Dispose();
        }
}
    private  void ListenToProfile()
    {

         // Adds a handler that OnDestroy removes. Reads "uname" here, while
         // GetUserProfile reads "name"; UpdateUserProfile writes both with the same value.
         (profileReference = FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile"))
            .ValueChanged += profileListener = (object sender, ValueChangedEventArgs args) =>
            {
                // A database error skips the update and leaves the previous values in place.
                if (args.DatabaseError != null)
                {
                    Debug.Log(args.DatabaseError.Message);
                    return;
                }
                // An absent or empty profile node has no children, so nothing is read until the
                // node is populated. This handler never sets userImageURL.
                if (args.Snapshot != null && args.Snapshot.ChildrenCount > 0)
                {
                    userName = args.Snapshot.Child("uname").Value.ToString();
                    userPoints = int.Parse(args.Snapshot.Child("points").Value.ToString());
                    userLevel = args.Snapshot.Child("level").Value.ToString();
                    userPointsOnProfile.text = args.Snapshot.Child("points").Value.ToString();
                    _isDownloadedUserProfile = true;
                    
                }
            };
    }
    private void OnDestroy()
    {
        // Only CreateUserProfile subscribes, so on the existing-profile path profileReference
        // stays null and nothing is removed.
        if (profileReference != null) profileReference.ValueChanged -= profileListener;
    }
    public static  void ListenToPerEventInfo()
    {
            print("user event id for getting  ----- :" +"users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/userinfo");
             // A single read, not a subscription. It uses ContinueWith rather than
             // ContinueWithOnMainThread, so the continuation may run off Unity's main thread. It
             // only sets static fields and logs.
             FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId+"/userinfo")
            .GetValueAsync().ContinueWith(task => {
             if (task.IsFaulted) {
                // Handle the error...
               Debug.Log(BraviviaTag +"Error: " + task.Exception);
             }
             else if (task.IsCompleted) {
               DataSnapshot snapshot = task.Result;
                // Needs both points and level to be present as whole numbers. For example, points
                // "30" and level "2" give 30 and 2.
                if (snapshot != null && snapshot.ChildrenCount > 0)
                {
                    Debug.Log(BraviviaTag+"Profile value changes");
                    userEventPoints =   int.Parse(snapshot.Child("points").Value.ToString());   
                     print("user event id for getting score ----- :" +  EventManager.eventId + " score: "+ userEventPoints);
                   
                    userEventLevel  =     int.Parse(snapshot.Child("level") .Value.ToString());
                    _isDownloadedUserProfile = true;
                    
                }
             }
           });
    }
    public static void UpdatingUserPoints(){
        
         FireBaseHandler.LinkToDatabase();
            print("Bravivia: UserProfileManager:\tuser points: -- "+userEventPoints);
            // Adds the same amount to both totals, and mqPoints is not cleared here. With event
            // points 10, total 50 and mqPoints 4, the result is 14 and 54, and a second call would
            // add 4 again.
            userEventPoints += QuestionManager.mqPoints;
            userPoints += QuestionManager.mqPoints;
            print("user points: -- "+userPoints);
            EventManager.UpdateUserinfoPerEvent();  
    }
    //events
    
    public static void UpdateUserProfile()
    {
        // SetValueAsync returns tasks that are never awaited, so this catch sees only exceptions
        // thrown while starting the writes. The success text is shown as soon as the writes are
        // queued, whether or not they later fail.
        try {
            FireBaseHandler.LinkToDatabase();
            Debug.Log(BraviviaTag + "user id: " + PlayerPrefsManager.GetUserDBId());
           
            
                // Marks the default question as available in the backpack of the current
                // EventManager.eventId.
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableQuestionObject/default/question").SetValueAsync(true); 
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/name").SetValueAsync(userName);
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/uname").SetValueAsync(userName);
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/emails/primaryEmail").SetValueAsync(userPrimaryEmail);   
                // Local time with no zone offset, in year-month-day, then T, then
                // hour:minute:second form.
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/DateUpdated").SetValueAsync(DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
            
                UserProfileUI._UILogText = "Profile Updated Successfully!\n Please Wait...";
        }
        catch (Exception ex) {

            print("Connection error");
            UserProfileUI._UILogText = "Connection Error! Try Again";

        }
    }
    public static void UserNameUpdate()
    {
        try
        {
            FireBaseHandler.LinkToDatabase();
            
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/name").SetValueAsync(userName);
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/uname").SetValueAsync(userName);
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/DateUpdated").SetValueAsync(DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
            
                UserProfileUI._UILogText = "done";
                // Marks the profile as downloaded, so any code waiting on the flag proceeds with
                // the name just set.
                _isDownloadedUserProfile = true;
        }
        catch (Exception ex)
        {

            print("Connection error");
            UserProfileUI._UILogText = "error";

        }
    }
    public static void UserTagging()
    {

        try
        {
            FireBaseHandler.LinkToDatabase();
            Debug.Log(BraviviaTag+"tagging: users/" + PlayerPrefsManager.GetUserDBId() + "/profile");
                // userVector must be set before this call. A null array throws here, the catch
                // prints the message, and none of the writes below run.
                for (int i = 0; i < userVector.Length; i++)
                {
                    Debug.Log("Bravivia: UserProfileManager:\tusers/" + PlayerPrefsManager.GetUserDBId() + "/profile/tagsoccurrences/" + i);
                    FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/tagsoccurrences/" + i).SetValueAsync(userVector[i]);
                    // Each tag count is stored raw and at a quarter weight. For example,
                    // userVector[2] = 4 writes 4 to tagsoccurrences/2 and 1 to userVector/2.
                    FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/userVector/" + i).SetValueAsync(userVector[i] * .25f);
                }
            print("event: "+EventManager.eventId +" : "+PlayerPrefsManager.GetUserDBId());
                // Writes the flag that CheckingGlobalLogin reads. Only a value reading "False"
                // signs the user out there.
                FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/globalLogin").SetValueAsync(true);
                // Set before the per-event record below is written.
                EventManager.pathToEventInUserId ="users/" + PlayerPrefsManager.GetUserDBId() + "/events";
                userInfoPerEvent userperevent = new userInfoPerEvent("null",0,0,DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
                userperevent.writeUserEventInfo();
                ActivityBoxBaseHandler activity = new ActivityBoxBaseHandler();
                activity.GetCurrentQuestionId();
        }
        catch (Exception ex)
        {

            print("Connection error"+ex.Message );


        }
    }


    //Handling user Id
    private static void GetUserId()
    {
         Debug.Log("getting user new id   ....");           
        // The flag is raised before the stored database id is replaced with the auth id.
        _getUserIdFlag = true;
        PlayerPrefsManager.SetUserDBId(PlayerPrefsManager.GetUserAuthId());
       
    }
    /// <summary>
    /// Adopts the auth id as the database id only when profile/getUserIdFlag is the string "True".
    /// Any other value, or a missing node, clears the flag.
    /// </summary>
    public static void FetchUserId(){
         // The path uses the current database id, so the flag is read from the old id's profile.
         // On a match, that id is then replaced.
         FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/getUserIdFlag").GetValueAsync().ContinueWithOnMainThread(task => {
                        print("Bravivia: UserProfileManager:\tlistening values users/" + PlayerPrefsManager.GetUserDBId() + "/profile/getUserIdFlag");
         if (task.IsFaulted) {
           // Handle the error...
           Debug.Log("Error: " + task.Exception);
         }
         else if (task.IsCompleted) {
           DataSnapshot snapshot = task.Result;
            print("task is compketed " + snapshot.Value?.ToString()  + PlayerPrefsManager.GetUserAuthId());
              // A stored boolean true comes back as a bool whose ToString gives "True", so it
              // matches. A lower-case string "true" does not.
              if(snapshot.Value?.ToString() =="True"){
                    print("user new id:     in " + snapshot.Value.ToString());
                   GetUserId();
               }else{
                   _getUserIdFlag = false;
                   print("Bravivia: UserProfileManager:\t_getUserIdFlag" + snapshot.Value?.ToString());
                   return;
               }
         }
       });  
    }
   
}
