/*
 * Holds two backpack records for lifelines. LifeLine writes name, description, count and events
 * under a new push key in backpack/lifeLine and stores that key in lifLineFireBaseId.
 * UserEventInBackPack appends a name entry to that lifeline's events list, so a LifeLine write
 * must set the key first.
 */
using UnityEngine;
using Firebase.Database;

class LifeLine : BackPack
{
    private const string BraviviaTag = "Bravivia: Vouchers - BackPack: \t";

    public string Name;
	public string descripton;
	public string count;
	public string events = string.Empty;
	
	/// <summary>
	/// Still runs BackPack's parameterless constructor, which logs 'empty'.
	/// </summary>
	public LifeLine()
	{
		
	}
	public LifeLine(string Name, string descripton, string count, string events)
	{
		this.Name = Name;
        this.count = count;
        this.descripton = descripton;
        this.events = events;
	}

	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		LifeLine backpack = new LifeLine (Name, descripton, count, events);
		string json = JsonUtility.ToJson (backpack);
		lifLineFireBaseId = DbReference.Push ().Key;
		DbReference.Child ("users").Child (profileFireBaseId).Child ("backpack").Child ("lifeLine").Child (lifLineFireBaseId).SetRawJsonValueAsync (json);
		Debug.Log ("Bravivia: Vouchers - BackPack: \tdata write");
	}
}
class UserEventInBackPack : UserProfileHandler 
{
	private const string BraviviaTag = "Bravivia: UserEventInBackPack - LifeLine: \t";
	public string Name = string.Empty;
	
	public UserEventInBackPack(string Name)
	{
		this.Name = Name;
	}
	
	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		UserEventInBackPack backpack = new UserEventInBackPack (Name);
		string json = JsonUtility.ToJson (backpack);
		// Push gives each entry its own key, so repeated calls append entries instead of
		// overwriting one.
		DbReference.Child ("users").Child (profileFireBaseId).Child ("backpack").Child ("lifeLine").Child (lifLineFireBaseId).Child ("events").Push ().SetRawJsonValueAsync (json);
		Debug.Log ("Bravivia: UserEventInBackPack - LifeLine: \tdata write");
	}
}
