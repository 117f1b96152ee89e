using Firebase.Database;
using UnityEngine;
//writing and initiailizing the user profile when we plan to make the new one or we have have haven't the on the 
//file 
/*
 * simple intialization of the writing data to fire base class
 * */
class WritingUserDataToFireBase:UserProfileHandler
{
    /*
     * creating the braviviatag for future refernce
     * of from which class the thing has been called
     * */
    private const string BraviviaTag = "Bravivia: WritingUserDataToFireBase - UserProfileHandler:\t";
    /*
     * new values which are been taking
     * the initial value is empty 
     * */
    public string profile = string.Empty;
    /*
     * constructor which takes the profile from the user
     * */
    public WritingUserDataToFireBase(string profile)
    {
        
        this.profile = profile;
       
    }
    /*
     * it is called to write the new user
     * */
    public override void WriteNewUser()
    {
        //linking to db
        LinkToDb();
        /*
         * instantialization the constructor
         * */
        WritingUserDataToFireBase userData = new WritingUserDataToFireBase(this.profile);
        //converting to json value
        string json = JsonUtility.ToJson(userData);

        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        /*
         * taking the current userid from the db
         * and saving in player prefab as playerdb id
         * */
        profileFireBaseId = PlayerPrefsManager.GetUserAuthId();
        // The DB id is set to the auth id, the same key userStatusAndInit looks for under users.
        // This must run before the UserProfile and UserEmail writes, which build their paths from
        // profileFireBaseId.
        PlayerPrefsManager.SetUserDBId(profileFireBaseId);
          // This replaces the whole users/<id> node, including any profile or events children,
          // with just the profile field.
          reference.Child("users").Child(profileFireBaseId).SetRawJsonValueAsync(json);
    }
}
