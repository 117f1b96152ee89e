using Firebase.Database;
using UnityEngine;
/*
 * inherited class holds user email
 * */
class UserEmail : UserProfileHandler
{
    /*
     * creating the braviviatag for future refernce
     * of from which class the thing has been called
     * */
    private const string BraviviaTag = "Bravivia: UserProfile - UserProfileHandler:\t";
    /*
     * new values which are been taking
     * */
    public string primaryEmail, secondaryEmail = string.Empty;
    /// <summary>
    /// Only secondaryEmail has an initializer; primaryEmail stays null until the constructor sets
    /// it.
    /// </summary>
    public string[] otherEmails;
    /*
     * constructor which takes 3 parameteres from the user
     * */
    public UserEmail(string primaryEmail, string secondaryEmail, string[] otherEmails)
    {
        this.primaryEmail = primaryEmail;
        this.secondaryEmail = secondaryEmail;
        this.otherEmails = otherEmails;
    }

    /*
     * Override method, which called when we 
     * write the new value by deault in the Db,
     * email is uploaded
     * */
    public override void WriteNewUser()
    {
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        // The public fields are copied into a fresh instance, and JsonUtility turns those public
        // fields into the JSON keys.
        UserEmail userEmail = new UserEmail(primaryEmail, secondaryEmail, otherEmails);
        //converting to json value
        string json = JsonUtility.ToJson(userEmail);

        // profileFireBaseId must already be set, because it forms the path; the write replaces
        // everything under profile/emails.
        reference.Child("users").Child(profileFireBaseId).Child("profile").Child("emails").SetRawJsonValueAsync(json);
        Debug.Log("data write");

    }
}
