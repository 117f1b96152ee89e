using Firebase.Database;
using UnityEngine;
/*
 * class which is for user profile, its init when we have to start 
 * the profle so it has been inherite from the user profile handler 
 * class for register , login and any other future respirator 
 * */
class UserProfile : UserProfileHandler
{
    /*
     * creating the braviviatag for future refernce
     * of from which class the thing has been called
     * */
    private const string BraviviaTag = "Bravivia: UserProfile-> UserProfileHandler: \t";
    /*
     * new values which are been taking
     * the initial value is empty 
     * */
    public string name = string.Empty;
    /// <summary>
    /// These public fields become the JSON keys under profile, so renaming one also renames its key
    /// in the database.
    /// </summary>
    public string uname, fbid, fcmToken, image, level,
                                    DateCreated, DateUpdated, phoneNumber;
    // not public, so it stays out of the profile json: the sign-in service holds the password
    string password;
    public int points;
    /*
     * constructor which takes the profile values from the user
     * */
    public UserProfile(string uname, string name,
                string password, string phoneN,
                        string fbid, string fcmToken,
                            string image, string level,
                                int points, string DateCreated, string DateUpdated)
    {
        this.uname = uname;
        this.name = name;
        this.password = password;
        // phoneN is stored in phoneNumber, so the database key is phoneNumber.
        this.phoneNumber = phoneN;
        this.fbid = fbid;
        this.fcmToken = fcmToken;
        this.image = image;
        this.level = level;
        this.points = points;
        this.DateCreated = DateCreated;
        this.DateUpdated = DateUpdated;
    }

    /*
     * method which called when we write the new user by default
     * to the db
     * */
    public override void WriteNewUser()
    {
        //linking to db
        LinkToDb();
        /*
         * instantialization the constructor
         * */
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        UserProfile profile = new UserProfile(uname,
            name, password, phoneNumber, fbid, fcmToken, image, level, points, DateCreated, DateUpdated);
        //converting to json value
        string json = JsonUtility.ToJson(profile);

        // This replaces the whole profile node, including any emails child, so it has to run
        // before the UserEmail write or that write is lost.
        reference.Child("users").Child(profileFireBaseId).Child("profile").SetRawJsonValueAsync(json);
        Debug.Log("data write");
    }
    /*
     * uploading the image of the user to the Db
     * */
    public override void UserImageUpload()
    {
    }
}
