using Firebase.Database;
using UnityEngine;

public class MapHandler
{
    private const string BraviviaTag = "Bravivia: MapHandler:\t";

    /// <summary>
    /// Marks the player's team as done with the current event, status 2 as for a solved clue.
    /// </summary>
    public static void UpdateStatus()
    {
        Debug.Log(BraviviaTag + "event completed: " + EventManager.eventId);
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.RootReference.Child("teams/" + EventManager.eventId + "/" + PlayerPrefsManager.GetTeamId() + "/status").SetValueAsync(2);
    }
}
