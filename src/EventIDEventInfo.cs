/*
 * An event-info record written under a new push key in the user's events node. The five public
 * fields are serialized with JsonUtility and stored at users/<profile>/events/<key>/eventinfo.
 */
using UnityEngine;

using Firebase.Database;

 public class EventIDEventInfo : UserProfileHandler
 {
	 private const string BraviviaTag = "Bravivia: EventIDUserProfile - UserProfileHandler:\t";
	public string name;
	public string description;
	public string startDate;
	public string endDate = string.Empty;
	public string isPromo = string.Empty;

	public EventIDEventInfo(string name,string description, string startDate,string endDate, string isPromo)
	{
		this.name = name;
		this.description = description;
		this.startDate = startDate;
		this.endDate = endDate;
		this.isPromo = isPromo;
	}


	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		EventIDEventInfo eventInformationObject = new EventIDEventInfo (name, description, startDate,endDate, isPromo);
		string json = JsonUtility.ToJson (eventInformationObject);
		// The new key is kept in eventFireBaseIdUP, and EventIDUserInfo writes under it, so this
		// write must come first.
		eventFireBaseIdUP = DbReference.Push ().Key;
		DbReference.Child ("users").Child (profileFireBaseId).Child ("events").Child (eventFireBaseIdUP).Child("eventinfo").SetRawJsonValueAsync (json);

	}
 }
