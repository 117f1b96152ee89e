/*
 * A voucher record written as JSON under a fresh push key in the user's backpack/vouchers list.
 * The key is kept in voucherFireBaseID.
 */
using UnityEngine;
using Firebase.Database;

class Vouchers : BackPack
{
	private const string BraviviaTag = "Bravivia: Vouchers - BackPack: \t";
	public string Name;
	public string image;
	public string descripton;
	public string code;
	public string status = string.Empty;
	// PlayerPrefs value meaning the list of all vouchers has been downloaded.
	public const int Download = 1;

	/// <summary>
	/// The description argument fills the descripton field, which is the name JsonUtility writes to
	/// the database.
	/// </summary>
	public Vouchers(string status, string Name, string image, string code, string description)
	{
		this.status = status;
		this.Name = Name;
		this.image = image;
		this.code = code;
		this.descripton = description;
	}

	public override void WriteNewUser()
	{
		DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
		Vouchers backpack = new Vouchers (status, Name, image, code, descripton);
		string json = JsonUtility.ToJson (backpack);
		voucherFireBaseID = DbReference.Push ().Key;
		DbReference.Child ("users").Child (profileFireBaseId).Child ("backpack").Child ("vouchers").Child (voucherFireBaseID).SetRawJsonValueAsync (json);
		Debug.Log ("data write");

	}

}
