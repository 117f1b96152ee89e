/*
 * Starts OneSignal when the scene starts, with handlers for opened and received notifications. It
 * shows notifications while the app is in focus and turns on sound and vibration. The OneSignal
 * player id is kept in the static player_token and saved to PlayerPrefs. Opening a notification
 * while the app is out of focus asks Android for the package's launch intent and starts it; if
 * that lookup throws, the store listing opens instead.
 */
using System;
using UnityEngine;
using Firebase.Auth;
using UnityEngine.SceneManagement;

public class NotificationHandler : MonoBehaviour
{

    public static string player_token = string.Empty;
    private const string BraviviaTag = "Bravivia: NotificationHandler: \t";

    private static OneSignal.NotificationOpened notificationOpened;
    private static OneSignal.NotificationReceived notificationReceived;
    void Start()
    {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID")
        .HandleNotificationOpened(HandleNotificationOpened)
        .HandleNotificationReceived(HandleNotificationReceived)
        .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
        .EndInit();

        // HandleIdsAvailableCallback is registered in two ways here, and each time it runs it
        // overwrites the previously stored id.
        OneSignal.idsAvailableDelegate += this.HandleIdsAvailableCallback;

        OneSignal.IdsAvailable(HandleIdsAvailableCallback);
        OneSignal.EnableSound(true);
        OneSignal.EnableVibrate(true);

        Debug.Log("Bravivia: NotificationHandler: \tOneSignal Initialized");
    }

    private void HandleIdsAvailableCallback(string playerID, string pushToken)
    {
        Debug.Log("Bravivia: NotificationHandler: \tOneSignal Player id: " + playerID);
        player_token = playerID;
        // What gets saved under "fcmToken" is the OneSignal player id, not the push token.
        PlayerPrefs.SetString("fcmToken", playerID);
        PlayerPrefs.Save();
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        Debug.Log("Bravivia: NotificationHandler: \tNotification Opened: "+result.ToString());
        if (!result.notification.isAppInFocus)
        {
            bool launchFailed = false;

            string package_name = "pk.bravivia.madhunt";
            // These AndroidJavaClass and AndroidJavaObject calls go through JNI and work only in
            // an Android player.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;
            try
            {
            // launchFailed is set only when this call throws, and only then does the store page
            // open.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", package_name);
            }
            catch (Exception e)
            {
                launchFailed = true;
                Debug.Log("Bravivia: NotificationHandler: \tERROR: "+e.Message);
            }

            if (launchFailed)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=pk.bravivia.madhunt&hl=en");
            }
            else
            {
                currentActivity.Call("startActivity", launchIntent);
            }

            // Each Java reference is disposed after use to release its JNI handle.
            unityPlayer.Dispose();
            currentActivity.Dispose();
            packageManager.Dispose();
            if (launchIntent != null)
                launchIntent.Dispose();

        }
    }

    private static void HandleNotificationReceived(OSNotification notification)
    {
        // Only logs the body and display type; a received notification changes no state.
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;
        print("HandleNotificationReceived: " + message);
        print("displayType: " + notification.displayType);
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

}
