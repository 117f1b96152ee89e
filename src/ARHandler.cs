/*
 * Keeps ARManager's AR coin count in step with the player's backpack for the current event.
 * ARCoinsCouter writes the static counter to the database. GetARCoinCounter reads the value back
 * and raises ARManager.counterUpdated once it is in place.
 */
using Firebase.Database;
using Firebase.Extensions;
using System;

public class ARHandler {
	private const string BraviviaTag = "Bravivia: ARHandler:\t";

	public void ARCoinsCouter() {
		DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        // The write is not awaited, and this method does not report whether it succeeded.
        reference.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/ARcoins").SetValueAsync(ARManager.arCointCounter);
	}

	public void GetARCoinCounter() {
        FireBaseHandler.LinkToDatabase();
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/ARcoins")
            .GetValueAsync().ContinueWithOnMainThread(task => {
                // A failed read leaves both the counter and counterUpdated as they were.
                if (task.IsFaulted) {
                    UnityEngine.Debug.Log(BraviviaTag+"Error: " + task.Exception);
                }
                else if (task.IsCompleted) {
                    DataSnapshot snapshot = task.Result;
                    if (snapshot != null && snapshot.Value != null) {
                        // Int32.Parse throws on a non-integer value, and the flag below is then
                        // not raised.
                        ARManager.arCointCounter = Int32.Parse(snapshot.Value.ToString());
                        UnityEngine.Debug.Log("chances: " + ARManager.arCointCounter);
                        ARManager.counterUpdated = true;
                    }
                    else {
                        // A missing node counts as zero coins.
                        ARManager.arCointCounter = 0;
                        ARManager.counterUpdated = true;
                    }
                }
            });
    }
}
