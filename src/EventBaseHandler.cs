/*
 * Reads the event catalogue under 'events' and turns each child into an EventBaseHandler record in
 * EventManager.eventList, so this class is both the loader and the record type. GetEvents replaces
 * the list with a full read and raises the download flags. HandledChildAdded appends a single
 * event from a child-added callback. Each record copies names, descriptions, image, flags, dates,
 * promo code and country as strings, and keeps geoTag, staticClues and subevents as raw snapshots.
 */
using System;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

public class EventBaseHandler {
    private const string BraviviaTag = "Bravivia: EventHandler: \t";
    public static DataSnapshot userBackupSnapshot;
    public string eventDetails;
    public string eventHeading = string.Empty;
    public string shortDetail;
    /// <summary>
    /// Database key of the event's node.
    /// </summary>
    public string eventsId;
    public string name = string.Empty;
    public string country;
    public string startDate;
    public string endDate = string.Empty;
    /// <summary>
    /// Flags hold the string form of whatever value the node stores.
    /// </summary>
    public string isHUNT;
    public string isOTP;
    public string isTeam;
    public string isPromo;
    public string promocode;
    public string eventImage;
    public static Sprite temp2;
    /// <summary>
    /// Kept as snapshots so callers can walk their children later.
    /// </summary>
    public DataSnapshot staticClues;
    public DataSnapshot subevents;
    public DataSnapshot geoTag;
    public EventBaseHandler() {
    }
    /// <summary>
    /// Both callers pass the event's name for both name and eventHeading. isPromo is "false" when
    /// omitted.
    /// </summary>
    public EventBaseHandler(string name, string eventsId, string eventHeading, string shortDetail, string eventDetails, string eventImage, string isHUNT, string isOTP, string isTeam, string endDate, string promocode, DataSnapshot geoTag,
        DataSnapshot staticClues, string startDate, DataSnapshot subevents, string country, string isPromo = "false") {
        this.name = name;
        this.eventsId = eventsId;
        this.eventHeading = eventHeading;
        this.eventDetails = eventDetails;
        this.shortDetail = shortDetail;
        this.eventImage = eventImage;
        this.isHUNT = isHUNT;
        this.isOTP = isOTP;
        this.isTeam = isTeam;
        this.endDate = endDate;
        this.promocode = promocode;
        this.geoTag = geoTag;
        this.staticClues = staticClues;
        this.startDate = startDate;
        this.subevents = subevents;
        this.country = country;
        this.isPromo = isPromo;
    }

    public void GetEvents() {
        UnityEngine.Debug.Log("inside getting event");
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference("events").GetValueAsync().ContinueWithOnMainThread(task => {
            if (task.IsFaulted) {
                UnityEngine.Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted) {
                DataSnapshot snapshot = task.Result;
                // An empty or missing catalogue leaves the existing list and flags untouched.
                if (snapshot != null && snapshot.ChildrenCount > 0) {
                    EventManager.eventList.Clear();
                    foreach (DataSnapshot eventSnapshot in snapshot.Children) {
                        // A missing child makes Value null and ToString throw, so that event is
                        // skipped while the rest still load. The start date is read from the
                        // lowercase key 'startdate'.
                        try {
                            EventManager.eventList.Add(new EventBaseHandler(eventSnapshot.Child("name").Value.ToString(), eventSnapshot.Key, eventSnapshot.Child("name").Value.ToString(), eventSnapshot.Child("shortDescription").Value.ToString(),
                            eventSnapshot.Child("longDescription").Value.ToString(), eventSnapshot.Child("image").Value.ToString(), eventSnapshot.Child("isHUNT").Value.ToString(), eventSnapshot.Child("isOTP").Value.ToString(),
                            eventSnapshot.Child("isTeam").Value.ToString(), eventSnapshot.Child("endDate").Value.ToString(), eventSnapshot.Child("promocode").Value.ToString(), eventSnapshot.Child("geoTag"), eventSnapshot.Child("staticClues"),
                            eventSnapshot.Child("startdate").Value.ToString(), eventSnapshot.Child("subevents"), eventSnapshot.Child("country").Value.ToString(), eventSnapshot.Child("isPromo").Value.ToString()));
                        }
                        catch (Exception e) {
                            UnityEngine.Debug.Log("caught exception: in events" + e.Message);
                        }
                    }
                    // Raised after the loop, even if every event was skipped.
                    EventManager._isEventsDownloaded = true;
                    EventManager.eventDownload = true;
                }
            }
        });
    }

    /// <summary>
    /// Appends without clearing the list or checking the key, so an event already loaded by
    /// GetEvents would appear twice.
    /// </summary>
    private void HandledChildAdded(object sender, ChildChangedEventArgs args) {
        try {
            EventManager.eventList.Add(new EventBaseHandler(args.Snapshot.Child("name").Value.ToString(), args.Snapshot.Key, args.Snapshot.Child("name").Value.ToString(), args.Snapshot.Child("shortDescription").Value.ToString(), args.Snapshot.Child("longDescription").Value.ToString(),
                    args.Snapshot.Child("image").Value.ToString(), args.Snapshot.Child("isHUNT").Value.ToString(), args.Snapshot.Child("isOTP").Value.ToString(), args.Snapshot.Child("isTeam").Value.ToString(), args.Snapshot.Child("endDate").Value.ToString(), args.Snapshot.Child("promocode").Value.ToString(),
                    args.Snapshot.Child("geoTag"), args.Snapshot.Child("staticClues"), args.Snapshot.Child("startdate").Value.ToString(), args.Snapshot.Child("subevents"),
                    args.Snapshot.Child("country").Value.ToString(), args.Snapshot.Child("isPromo").Value.ToString()));
        }
        catch (Exception e) {
            UnityEngine.Debug.Log("Exception occureed while getting event child: " + e.Message);
        }
    }
}
