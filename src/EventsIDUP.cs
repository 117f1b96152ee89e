/*
 * Writes the solvedClues string as JSON to users/<profile>/eventid, replacing that node's contents
 * on every call.
 */
using UnityEngine;

using Firebase.Database;

 public class EventsIDUP : UserProfileHandler
 {
	 private const string BraviviaTag = "Bravivia: EventIDUserInfo - UserProfileHandler:\t";
	public string solvedClues=string.Empty;

	public EventsIDUP(string solvedClues)
	{
		this.solvedClues = solvedClues;
	}

	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		EventsIDUP eventUserInfoObject = new EventsIDUP (solvedClues);
		string json = JsonUtility.ToJson (eventUserInfoObject);
		DbReference.Child ("users").Child (profileFireBaseId).Child ("eventid").SetRawJsonValueAsync (json);
		Debug.Log("Bravivia: EventIDUserInfo - UserProfileHandler:\tdata write");

	}
 }
