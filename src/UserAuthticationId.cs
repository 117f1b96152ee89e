using Firebase.Database;
using UnityEngine;
//writing and initiailizing the user profile when we plan to make the new one or we have have haven't the on the 
//file 
/*
 * simple intialization of the writing user id class
 * on the time the user signin
 * */
class UserAuthticationId : UserProfileHandler
{
    /// <summary>
    /// Both ids are kept as public fields exactly as the constructor received them.
    /// </summary>
    public string userAuthId;
    /*
     * creating the braviviatag for future refernce
     * of from which class the thing has been called
     * */
    private const string BraviviaTag = "Bravivia: WritingUserDataToFireBase - UserProfileHandler:\t";
    /*
     * new values which are been taking
     * the initial value is empty 
     * */
    public string userID = string.Empty;
    /*
     * constructor which takes 2 parameteres from the user
     * */
    public UserAuthticationId(string userAuthId, string userID)
    {
        // No check is made for null or empty ids.
        this.userID = userID;
        this.userAuthId = userAuthId;
    }
    /*
     * it is called to write the new user
     * */
    public override void WriteNewUser()
    {
        //linking to db
        LinkToDb();
    }
}
