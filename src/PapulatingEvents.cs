using System;
using System.Collections.Generic;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lists the downloaded events (image, name, short description) and makes the chosen one the
/// current event.
/// </summary>
public class PapulatingEvents : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: PapulatingEvents:\t";
    public static Sprite _eventTexture;
    public Sprite eventTexture;
    public GameObject eventTile;
    private readonly List<GameObject> tiles = new List<GameObject>();

    private void Start()
    {
        _eventTexture = eventTexture;
    }

    private void Update()
    {
        // EventManager raises this once the events and their images are in.
        if (EventManager.imDownloaded)
        {
            EventManager.imDownloaded = false;
            ListEvents();
        }
    }

    private void ListEvents()
    {
        foreach (GameObject tile in tiles)
        {
            Destroy(tile);
        }
        tiles.Clear();
        foreach (EventBaseHandler eh in EventManager.eventList)
        {
            GameObject tile = Instantiate(eventTile);
            tile.transform.SetParent(eventTile.transform.parent, false);
            tile.name = eh.eventsId;
            Sprite image = EventManager.eventImage.Find(x => x.name == eh.eventsId);
            tile.transform.GetChild(0).GetComponent<Image>().sprite = image != null ? image : _eventTexture;
            tile.transform.GetChild(1).GetComponent<Text>().text = eh.name;
            tile.transform.GetChild(2).GetComponent<Text>().text = eh.shortDetail;
            tile.GetComponent<Button>().onClick.AddListener(() => ChooseEvent(eh));
            tile.SetActive(true);
            tiles.Add(tile);
        }
    }

    /// <summary>
    /// Makes the event current (also for the next start), gives the player an empty record in it
    /// when there is none, and reloads the main screen with the per-event caches cleared.
    /// </summary>
    public void ChooseEvent(EventBaseHandler eh)
    {
        Debug.Log(BraviviaTag + "event chosen: " + eh.eventsId);
        EventManager.eventId = eh.eventsId;
        EventManager.eventName = eh.name;
        PlayerPrefsManager.SetUserEventId(eh.eventsId);
        PlayerPrefsManager.SetUserEventName(eh.name);
        PlayerPrefsManager.SetIsStatic(eh.staticClues.ChildrenCount > 0);
        EventManager.pathToEventInUserId = "users/" + PlayerPrefsManager.GetUserDBId() + "/events";
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference(EventManager.pathToEventInUserId + "/" + eh.eventsId + "/userinfo").GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (!task.IsFaulted && task.Result.Value == null)
            {
                new userInfoPerEvent("null", 0, 0, DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss")).writeUserEventInfo();
            }
            EventManager.ClearEventCaches();
            SceneManager.LoadScene("MainApplication");
        });
    }
}
