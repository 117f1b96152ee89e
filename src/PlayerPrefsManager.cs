using UnityEngine;

/// <summary>
/// One place for the keys the game keeps in PlayerPrefs: the signed-in user, the session, tagging and
/// the current event's settings.
/// </summary>
public class PlayerPrefsManager
{
    public static string GetUserAuthId()
    {
        return PlayerPrefs.GetString("userAuthId");
    }

    public static void SetUserAuthId(string authId)
    {
        PlayerPrefs.SetString("userAuthId", authId);
    }

    public static string GetUserDBId()
    {
        return PlayerPrefs.GetString("userDBId");
    }

    public static void SetUserDBId(string dbId)
    {
        PlayerPrefs.SetString("userDBId", dbId);
    }

    // The login status is kept per auth id, so another account on this device starts at 0.
    public static int GetUserLoginStatus(string authId)
    {
        return PlayerPrefs.GetInt("loginStatus" + authId);
    }

    public static void SetUserLoginStatus(string authId, int status)
    {
        PlayerPrefs.SetInt("loginStatus" + authId, status);
    }

    public static string GetUsername()
    {
        return PlayerPrefs.GetString("username", "Buddy!");
    }

    public static void savedSession(int session)
    {
        PlayerPrefs.SetInt("session", session);
    }

    public static int GetSavedSession()
    {
        return PlayerPrefs.GetInt("session");
    }

    public static int GetTagging()
    {
        return PlayerPrefs.GetInt("tagging");
    }

    public static void SetTagging(int tagging)
    {
        PlayerPrefs.SetInt("tagging", tagging);
    }

    public static bool GetIsStatic()
    {
        return PlayerPrefs.GetString("isStatic") == "true";
    }

    public static void SetIsStatic(bool isStatic)
    {
        PlayerPrefs.SetString("isStatic", isStatic ? "true" : "false");
    }

    // A player with no team plays as a team of one, under the own database id.
    public static string GetTeamId()
    {
        return PlayerPrefs.GetString("teamId", GetUserDBId());
    }

    public static string GetUserEventName()
    {
        return PlayerPrefs.GetString("eventName", EventManager.eventName);
    }

    public static void SetUserEventName(string eventName)
    {
        PlayerPrefs.SetString("eventName", eventName);
    }

    public static void SetUserEventId(string eventId)
    {
        PlayerPrefs.SetString("eventId", eventId);
    }

    public static string GetFbToken()
    {
        return PlayerPrefs.GetString("fbToken");
    }

    public static void SetFbToken(string token)
    {
        PlayerPrefs.SetString("fbToken", token);
    }

    public static int IsVouchersDownloaded()
    {
        return PlayerPrefs.GetInt("vouchersDownloaded");
    }

    public static void AllVoucherDownloadComplete(int state)
    {
        PlayerPrefs.SetInt("vouchersDownloaded", state);
    }

    public static void DeleteAllValues()
    {
        PlayerPrefs.DeleteAll();
    }
}
