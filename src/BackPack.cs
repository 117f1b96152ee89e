/*
 * A profile record whose availbleQuestions string is serialized with JsonUtility and written to
 * users/<profileFireBaseId>/backpack, replacing that node on every call.
 */
using UnityEngine;

using Firebase.Database;

 class BackPack : UserProfileHandler
 {
	 private const string BraviviaTag = "Bravivia: BackPack - UserProfileHandler: \t";
	public string availbleQuestions=string.Empty;

	public BackPack()
	{
		Debug.Log ("empty");
	}
	public BackPack(string availableQuestions)
	{
		this.availbleQuestions = availableQuestions; 
	}

	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		BackPack backpack = new BackPack (availbleQuestions);
		string json = JsonUtility.ToJson (backpack);
		DbReference.Child ("users").Child (profileFireBaseId).Child ("backpack").SetRawJsonValueAsync (json);
		Debug.Log ("data write");

	}
 }
