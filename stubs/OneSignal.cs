// Stand-in for the OneSignal push SDK: holds the handlers; the host simulates opened notifications.
using UnityEngine;

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void NotificationReceived(OSNotification notification);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            openedHandler = handler;
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            // The handler is dropped and never runs, unlike OneSignal, which calls it for each
            // notification received.
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption option)
        {
            return this;
        }

        public void EndInit()
        {
        }
    }

    // The id IdsAvailable answers with (host sets).
    public static string PlayerId = "onesignal-player-1";

    public static IdsAvailableCallback idsAvailableDelegate;

    private static NotificationOpened openedHandler;

    public static UnityBuilder StartInit(string appId)
    {
        return new UnityBuilder();
    }

    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        string id = PlayerId;
        // Answers on a later frame with PlayerId and an empty push token, unlike OneSignal, which
        // gives the device's own ids.
        Engine.Post(() => callback(id, ""));
    }

    public static void EnableSound(bool enable)
    {
    }

    public static void EnableVibrate(bool enable)
    {
    }

    // Host hook: a tapped notification reaches the registered opened handler.
    public static void Open(OSNotificationOpenedResult result)
    {
        if (openedHandler != null)
        {
            openedHandler(result);
        }
    }
}

public class OSNotificationOpenedResult
{
    public OSNotification notification = new OSNotification();
}

public class OSNotification
{
    public enum DisplayType
    {
        Notification
    }

    public bool isAppInFocus;
    public OSNotificationPayload payload = new OSNotificationPayload();
    public DisplayType displayType;
}

public class OSNotificationPayload
{
    public string body = "";
}
