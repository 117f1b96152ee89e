/*
 * Loads the player's solved clues for the current event and places clue markers on the map.
 * LoadSolvedClues rebuilds CluesManager.solvedCluesStoreHash from the database and then raises
 * _isSolvedClues. BuildCluesGraph takes one clue snapshot and works out its marker type and label.
 * It adds a graph node only if none exists at those coordinates, then loads a solved or typed
 * marker. Each call increments SendingLocationToFireBase.childCOunt and ends with
 * PostChildAddedMethod.
 */
using System;
using System.Globalization;
using Firebase.Database;
using Firebase.Unity.Editor;

public class CluesHandler {
    private const string BraviviaTag = "Bravivia: CluesHandler: \t";
    public void LoadSolvedClues() {
        UnityEngine.Debug.Log("Bravivia: CluesHandler: \tsolved clues--- " + "users/" + PlayerPrefsManager.GetUserDBId() + "/profile/solvedClues/" + EventManager.eventId + "/clues");
        // Cleared before the read, so the set stays empty until the callback fills it.
        CluesManager.solvedCluesStoreHash.Clear();
        FirebaseEditorExtensions.SetEditorDatabaseUrl(Firebase.FirebaseApp.DefaultInstance, FireBaseHandler.fireBaseDBUrl);
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/solvedClues/" + EventManager.eventId)
            .GetValueAsync().ContinueWith(task => {
                // A failed read leaves _isSolvedClues and the counter unchanged.
                if (task.IsFaulted) {
                    UnityEngine.Debug.Log("Error: " + task.Exception);
                }
                else if (task.IsCompleted) {
                    DataSnapshot snapshot = task.Result;
                    foreach (DataSnapshot childSnapshot in snapshot.Children) {
                        foreach (DataSnapshot subChild in childSnapshot.Children) {
                            // Entries are 'childKey,parentKey'; for example, a child k1 under node
                            // a becomes 'k1,a'.
                            CluesManager.solvedCluesStoreHash.Add(subChild.Key + ',' + childSnapshot.Key);
                        }
                    }
                    CluesManager._isSolvedClues = true;
                    CluesManager.solvedCluesCounter = CluesManager.solvedCluesStoreHash.Count;
                    UnityEngine.Debug.Log("Bravivia: CluesHandler: \tSOlved clues:--- " + CluesManager.solvedCluesCounter);
                }
                else {
                    UnityEngine.Debug.Log("Bravivia: CluesHandler: \tNull database");
                    CluesManager._isSolvedClues = true;
                }
            });
    }

    public void BuildCluesGraph(DataSnapshot cluesSnapshot) {
        UnityEngine.Debug.Log("getting clues in HandleChildAdded");
		string markerInformation = string.Empty;
		MarkerBaseHandler markerBaseHandler = new MarkerBaseHandler ();
        // pos keeps the stored values in invariant format, such as '12.5,77.25'; x and y are
        // parsed separately for the graph lookup.
        string pos = Convert.ToString(cluesSnapshot.Child("latitude").Value, CultureInfo.InvariantCulture) + "," + Convert.ToString(cluesSnapshot.Child("longitude").Value, CultureInfo.InvariantCulture);
        SendingLocationToFireBase.childCOunt += 1;

        double x = Double.Parse(cluesSnapshot.Child("latitude").Value.ToString());
        double y = Double.Parse(cluesSnapshot.Child("longitude").Value.ToString());
        string type = string.Empty;
        // A clue without a type child falls back to 'G'.
        try {
            type = cluesSnapshot.Child("type").Value.ToString();
        }
        catch (Exception) {
            type = "G";
        }

        // This shared static is overwritten by every clue processed.
        MarkerManager.markerdbId = cluesSnapshot.Key;
		
        // AR labels are 'target-activity,key,points' and M labels are 'key,activity,points'. Any
        // other type keeps only the key and is shown as 'unsolvedmarker'.
        if (type == "AR") {
            markerInformation = cluesSnapshot.Child("target").Value.ToString() + "-" + cluesSnapshot.Child("information/activity").Value.ToString() + "," + cluesSnapshot.Key + "," + cluesSnapshot.Child("information/points").Value.ToString();
             UnityEngine.Debug.Log("In type AR condition");
        }
        else if (type == "M") {
            markerInformation = MarkerManager.markerdbId + "," + cluesSnapshot.Child("information/activity").Value.ToString() + "," + cluesSnapshot.Child("information/points").Value.ToString();
            UnityEngine.Debug.Log("Marker type is: " + markerInformation);
        }
        else {
            markerInformation = MarkerManager.markerdbId;
            type = "unsolvedmarker";
        }

        // Clues are matched by coordinates, so two clues at the same latitude and longitude
        // produce a single marker.
        if (CluesManager.cluesGraph.find(x, y) == null)//if the clue not exist
        {
            CluesManager.cluesGraph.append(new GraphSearch.Node(x, y,true, type, MarkerManager.markerdbId));
            // Keys containing 'bc9' followed by the event id are placed at the device's last known
            // location instead of their stored position.
            if (cluesSnapshot.Key.Contains("bc9"+EventManager.eventId))
            {
                UnityEngine.Debug.Log("plotting default marker" + UnityEngine.Input.location.lastData.latitude.ToString());
                pos = UnityEngine.Input.location.lastData.latitude.ToString(CultureInfo.InvariantCulture) + "," + UnityEngine.Input.location.lastData.longitude.ToString(CultureInfo.InvariantCulture);
            }
            // Solved clues use the 'solvedmarker' type with the bare key as the label.
            if (QuestionManager.solvedCluesHash.Contains(cluesSnapshot.Key))
            {
                     markerBaseHandler.LoadMarkerOnPos("solvedmarker", pos, MarkerManager.markerdbId, false);
            }
            else
            {
                    markerBaseHandler.LoadMarkerOnPos(type, pos, markerInformation, false);
            }
        }
        else
        {
            UnityEngine.Debug.Log("clue already exist: " + cluesSnapshot.Key);
        }
            UnityEngine.Debug.Log("Graph  counter: " + CluesManager.cluesGraph.count);

        SendingLocationToFireBase.PostChildAddedMethod();
    }
}
