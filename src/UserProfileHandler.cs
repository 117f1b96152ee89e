using Firebase;
using Firebase.Database;
using Firebase.Storage;
using Firebase.Unity.Editor;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

/*
 * this script is for user profile 
 * become its intiialy a  base class, from which
 * most of the information is derived  
    * in this script user profile writes and update
    * the information of the users
    * */
public class UserProfileHandler : MonoBehaviour
{
    /*
     * creating the braviviatag for future refernce
     * of from which class the thing has been called
     * */
    private const string BraviviaTag = "Bravivia: UserProfileHandler:\t";
    //variabes which holds the userid, voucherid, lifelineid and event id
    //to delete all event on the runtime
    public static string profileFireBaseId;
    /// <summary>
    /// These ids are static, so every handler instance shares them and they survive scene loads;
    /// profileFireBaseId forms the write paths in the derived classes.
    /// </summary>
    public static string voucherFireBaseID;
    public static string lifLineFireBaseId;
    public static string eventFireBaseIdUP;
    public static string eventidUserInfoEvents;
    /* while calling the database
     * linking the database to the application
     * */
    public static void LinkToDb()
    {
        //Set the authenticated (or null) db reference:
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://sample-db.example/");
    }

    /*
     * method which called on adding the new vaue to the db
     * */
    public virtual void WriteNewUser()
    {
        // The base only logs; derived classes replace it with their own database writes.
        Debug.Log(BraviviaTag+"Signin: ");
    }

    /*
     * method which called to upload the user image
     * */
    public virtual void UserImageUpload()
    {
        
    }

    /// <summary>
    /// The base does nothing; overrides supply the update.
    /// </summary>
    public virtual void UpdateProfile()
    {
        //inherited method
    }

   
}
