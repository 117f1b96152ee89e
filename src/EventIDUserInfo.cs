/*
 * A per-event user record with otp, points, level and dateUpdated as strings. It is written as
 * JSON under a fresh push key in the userinfo list of the event named by eventFireBaseIdUP.
 */
using UnityEngine;

using Firebase.Database;

 public class EventIDUserInfo : UserProfileHandler
 {
	 private const string BraviviaTag = "Bravivia: EventIDUserInfo - UserProfileHandler:\t";
	public string otp;
	public string points;
    public string dateUpdated = string.Empty;
    public string level;


	public EventIDUserInfo(string otp, string points, string level, string dateUpdated)
	{
		this.otp = otp;
		this.points = points;
		this.level = level;
		this.dateUpdated = dateUpdated;
	}


	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		EventIDUserInfo eventUserInfoObject = new EventIDUserInfo (otp, points, level, dateUpdated);
		string json = JsonUtility.ToJson (eventUserInfoObject);
		// Push().Key only generates a unique id; the record is then stored at that id.
		eventidUserInfoEvents = DbReference.Push ().Key;
		DbReference.Child ("users").Child (profileFireBaseId).Child ("events").Child (eventFireBaseIdUP).Child ("userinfo").Child (eventidUserInfoEvents).SetRawJsonValueAsync (json);

	}
 }
