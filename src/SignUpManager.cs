using System;
using Firebase.Database;
using UnityEngine;

/// <summary>
/// Sign-up state and popups, and the creation of a new user's database record.
/// </summary>
public class SignUpManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: SignUpManager:\t";
    public static string _phoneNumber = string.Empty;
    public static string smsCode = string.Empty;
    public static string countryCode = string.Empty;
    public static bool _isCompletedCountryCode;
    public GameObject signUpPopUp, signUpPopUpHard;
    private static GameObject _signUpPopUp, _signUpPopUpHard;

    private void Start()
    {
        _signUpPopUp = signUpPopUp;
        _signUpPopUpHard = signUpPopUpHard;
    }

    public static void SignUpPopUpMessage(string message)
    {
        UIHelper.Show(_signUpPopUp, message);
    }

    public static void HideSignUpPopUpMessage()
    {
        _signUpPopUp.SetActive(false);
    }

    public static void SignUpPopUpMessageHard(string message)
    {
        UIHelper.Show(_signUpPopUpHard, message);
    }

    public static void HideSignUpPopUpMessageHard()
    {
        _signUpPopUpHard.SetActive(false);
    }

    /// <summary>
    /// Writes a new user's record under the auth id: profile, emails, backpack and the current
    /// event's userinfo, then raises profile/getUserIdFlag for the profile form.
    /// </summary>
    public static void UserInitialization(string name, string email, string password, string phoneNumber, string photoUrl, string userAuth, string dbId)
    {
        Debug.Log(BraviviaTag + "creating user: " + userAuth);
        string now = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
        new WritingUserDataToFireBase(string.Empty).WriteNewUser();
        new UserProfile(name, name, password, phoneNumber, string.Empty, PlayerPrefs.GetString("fcmToken"), photoUrl, "0", 0, now, now).WriteNewUser();
        new UserEmail(email, string.Empty, new string[0]).WriteNewUser();
        new BackPack(string.Empty).WriteNewUser();
        EventManager.pathToEventInUserId = "users/" + PlayerPrefsManager.GetUserDBId() + "/events";
        // The event info also writes the profile total, which starts at 0 for a new user.
        UserProfileManager.userPoints = 0;
        new userInfoPerEvent("null", 0, 0, now).writeUserEventInfo();
        DatabaseReference profile = FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile");
        profile.Child("globalLogin").SetValueAsync(true);
        profile.Child("getUserIdFlag").SetValueAsync(true);
    }
}
