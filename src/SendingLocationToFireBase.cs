using Firebase.Database;
using UnityEngine;

/// <summary>
/// A location entry of the task queue; the server answers it with the clues around that point in the
/// user's backpack, which the listener set on the first write hands to the clue graph.
/// </summary>
public class SendingLocationToFireBase
{
    private const string BraviviaTag = "Bravivia: SendingLocationToFireBase:\t";
    public static bool addLister;
    public static int childCOunt;
    public static bool _isPann;
    private static DatabaseReference cluesReference;

    public string eventId, status, userId, teamId, timeStamp;
    public double lat, lng;
    public int radius;
    public bool isStatic, isPann;

    public SendingLocationToFireBase(string eventId, double lat, double lng, int radius, string status, string userId, string teamId, bool isStatic, string timeStamp, bool isPann)
    {
        this.eventId = eventId;
        this.lat = lat;
        this.lng = lng;
        this.radius = radius;
        this.status = status;
        this.userId = userId;
        this.teamId = teamId;
        this.isStatic = isStatic;
        this.timeStamp = timeStamp;
        this.isPann = isPann;
    }

    public void WriteLoc()
    {
        FireBaseHandler.LinkToDatabase();
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("taskQueue/location").Push().SetRawJsonValueAsync(JsonUtility.ToJson(this));
        if (!addLister)
        {
            addLister = true;
            childCOunt = 0;
            if (cluesReference != null)
            {
                cluesReference.ChildAdded -= HandleChildAdded;
            }
            cluesReference = FirebaseDatabase.DefaultInstance.GetReference("users/" + userId + "/events/" + eventId + "/backpack/availableClues");
            cluesReference.ChildAdded += HandleChildAdded;
        }
    }

    private static void HandleChildAdded(object sender, ChildChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            Debug.Log(BraviviaTag + args.DatabaseError.Message);
            return;
        }
        CluesManager.cluesSnapshotM = args.Snapshot;
        CluesManager.CluesBuildingGraphs();
    }

    /// <summary>
    /// The first clue of a main scene ends its loading screen and starts the profile load (step 3),
    /// after which the vouchers follow (step 4).
    /// </summary>
    public static void PostChildAddedMethod()
    {
        if (childCOunt == 1)
        {
            GameManager.gameStart = true;
            GameManager._downloadPrecedence = 3;
        }
    }
}
