/*
 * Tracks the selected event and the static lists and flags that scenes share about it. Start
 * resets the flags and the event list and loads the saved event name. OpenEvents requests the
 * event list while eventDownload is false. When _isEventsDownloaded is set, Update starts a
 * coroutine that downloads each event's image into eventImage. ClearEventCaches empties per-event
 * data before a scene change, and UpdateUserinfoPerEvent writes the user's event points and level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventManager : MonoBehaviour
{
    string BraviviaTag = "Bravivia: EventManager:\t";
    public GameObject eventListObject;
    public static string eventId = "madhunt";
    public static string eventName = "madhunt";
    public Image i;
    public static bool _cluesAvailable = false;
    public static string pathToEventInUserId = string.Empty;
    public static bool _isReadyToGetEvents;
    public static bool _isEventChange;
    public static bool _isEventsDownloaded;
    public static List<EventBaseHandler> eventList;
    public static List<Sprite> eventImage = new List<Sprite>();
    public static string pathToEvent = string.Empty;
    public static string optEvent = string.Empty;
    public static bool eventDownload = false;
    public static bool imDownloaded;
    // Use this for initialization
    void Start()
    {
        eventName = PlayerPrefsManager.GetUserEventName();
        _isReadyToGetEvents = false;
        _isEventChange = false;
        _isEventsDownloaded = false;
        eventList = new List<EventBaseHandler>();
        eventDownload = false;
        _cluesAvailable = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is reset before the coroutine starts, so one download signal starts exactly one
        // image pass.
        if (_isEventsDownloaded)
        {
            _isEventsDownloaded = false;
            StartCoroutine("EventImageD");
        }
    }

    public static void UpdateUserinfoPerEvent()
    {
        pathToEventInUserId = "users/" + PlayerPrefsManager.GetUserDBId() + "/events";
        print("wrting userinfor in events");
        // The timestamp uses local time in a year-month-day T hour:minute:second pattern with no
        // time zone.
        userInfoPerEvent ue = new userInfoPerEvent(optEvent, UserProfileManager.userEventPoints, UserProfileManager.userEventLevel, DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
        ue.writeUserEventInfo();
    }

    /// <summary>
    /// Marks the event as changed and clears the per-event caches. These static lists and flags
    /// outlive a scene load, so the main scene fetches fresh data for the event instead of
    /// appending to the old data; a fresh graph starts it from an empty clue graph.
    /// </summary>
    public static void ClearEventCaches()
    {
        _isEventChange = true;
        ActivityBoxManager.qmList.Clear();
        SendingLocationToFireBase.addLister = false;
        QuestionManager._isSolvedClues = false;
        QuestionManager.solvedCluesHash.Clear();
        VoucherManager.vocherlist.Clear();
        LeaderBoard.leaderboardList.Clear();
        CluesManager.cluesGraph = new GraphSearch.Graph();
    }

    public void OpenEvents()
    {
        // eventDownload gates the request, so the list is fetched only while it is still false;
        // the panel opens either way.
        if (!eventDownload)
        {
            EventBaseHandler eb = new EventBaseHandler();
            eb.GetEvents();
        }

        eventListObject.SetActive(true);
    }

    IEnumerator EventImageD()
    {
        Sprite temps = new Sprite();
        if (eventList.Count > 0)
        {
            foreach (EventBaseHandler eh in eventList)
            {

                // Events with an empty image address are skipped and get no sprite.
                if (eh.eventImage.Length > 0)
                {
                    WWW www = new WWW(eh.eventImage);
                    yield return www;
                    try
                    {
                        // The sprite covers the whole downloaded texture with a bottom-left pivot.
                        // If creating it throws, a copy of the default event texture stands in and
                        // is named with the event id like a downloaded one.
                        temps = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
                    }
                    catch (Exception e)
                    {
                        Debug.Log(BraviviaTag + "Image Download Error: " + e.Message);
                        temps = Instantiate(PapulatingEvents._eventTexture);
                    }
                    temps.name = eh.eventsId;
                    eventImage.Add(temps);
                    www.Dispose();
                }
            }
            // Set only when the list had at least one event; with an empty list the flag keeps its
            // previous value.
            imDownloaded = true;
        }
    }
}
