using Firebase;
using Firebase.Database;
using Firebase.Storage;
using Firebase.Unity.Editor;
using Firebase.Extensions;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
/*
 * voucher handler class, which handles all the 
 * things related to the voucher 
 * */
public class VoucherHandler
{
    /*
    * creating the braviviatag for future refernce
    * of from which class the thing has been called
    * */
    private const string BraviviaTag = "Bravivia: VoucherHandler:\t";
    /*
     * main values which are holding the infprmation 
     * of the vouchers
     * */
    public string voucherKey;
    public string vocherCode;
    public string voucherDiscription;
    public string vocherImageUrl;
    public string voucherName;
    //two snapshots 
    public static DataSnapshot voucherSnapeshot;
    /// <summary>
    /// These static snapshots are shared by all handlers; each UsedVoucher call overwrites
    /// usedVoucherSnapeshot.
    /// </summary>
    public static DataSnapshot usedVoucherSnapeshot;
    /*
     * there values hold the URL of the QR and 
     * the code status, when we use it and save it is 
     * becomes true, not used if it false
     * */
    public string voucheQRURL = string.Empty;
    /// <summary>
    /// Filled from the ToString of the stored status child, so a boolean true arrives as "True".
    /// </summary>
    public string voucherStatus = string.Empty;
    //sprite
    private Sprite temps;
    /*
     * default constructor
     * */
    public VoucherHandler() { }
    /*
     * constructor which takes all the voucher values
     * */
    public VoucherHandler(string voucherKey, string vocherCode, string voucherDiscription, string vocherImageUrl,
                                                                    string voucherName, string voucheQRURL, string voucherStatus)
    {
        this.voucherKey = voucherKey;
        this.vocherCode = vocherCode;
        this.voucherDiscription = voucherDiscription;
        this.vocherImageUrl = vocherImageUrl;
        this.voucherName = voucherName;
        this.voucheQRURL = voucheQRURL;
        this.voucherStatus = voucherStatus;
    }

    /*
     * getting the voucher from the firebase,  
     * we are using the inbuild method of the 
     * firebase maven dependencies from the 
     * firebase console in the documentation
     * */
    public void GetVoucher()
    {
        //config the database ( initit the db bro ).
        FireBaseHandler.LinkToDatabase();

        //checking through the childs that if it has
        FirebaseDatabase.DefaultInstance
        .GetReference("users/" + PlayerPrefsManager.GetUserDBId()+"/events/"+EventManager.eventId+ "/backpack/vouchers/").GetValueAsync().ContinueWith(task =>
        {
            
            // ContinueWith may run this off the main thread. IsFaulted is checked first because
            // IsCompleted is also true for faulted tasks.
            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // The list is cleared only when vouchers exist; with none, the old list stays but
                // the flag is still set.
                if (snapshot != null && snapshot.ChildrenCount > 0)
                {
                    //iterating on the vouchers of the backpack
                    VoucherManager.vocherlist.Clear();
                    foreach (DataSnapshot s in snapshot.Children)
                    {
                        // Every voucher needs couponcode, description, image, name, qr and status.
                        // A missing child has a null Value, ToString throws, and the loop stops
                        // before the flag is set.
                        VoucherManager.vocherlist.Add(new VoucherHandler(s.Key,
                            s.Child("couponcode").Value.ToString(),
                            s.Child("description").Value.ToString(),
                            s.Child("image").Value.ToString(),
                            s.Child("name").Value.ToString(),

                            s.Child("qr").Value.ToString(),
                            s.Child("status").Value.ToString()
                            ));
                    }
                    // The flag is set after a successful read, found or not, but never after a
                    // fault.
                    VoucherManager._isVoucherUpdatede = true;
                }
                else
                {
                    Debug.Log("no voucher found");
                    VoucherManager._isVoucherUpdatede = true;
                }
            }
        });
    }

    public void CheckingForVoucherWin()
    {
        //config the database ( initit the db bro ).
        Debug.Log("CheckingForVoucherWin");
        FireBaseHandler.LinkToDatabase();

        //checking through the childs that if it has
        FirebaseDatabase.DefaultInstance
        .GetReference("users/" + PlayerPrefsManager.GetUserDBId()+"/events/"+EventManager.eventId+ "/backpack/counter/draw").GetValueAsync().ContinueWithOnMainThread(task =>
        {

            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.Value != null)
                {
                    string draw = snapshot.Value.ToString();
                    // Unity's float Random.Range includes both ends. With draw "0.25", a roll of
                    // 0.1 wins and 0.6 loses, so draw acts as the win chance.
                    float randomvalue = Random.Range(0f, 1f);
                    Debug.Log("draw value: "+ float.Parse(draw)+ " RandomValue: "+randomvalue);
                    // A draw of exactly 0 always wins, and so does any draw above 1.
                    if (float.Parse(draw) > randomvalue || float.Parse(draw)==0)
                    {
                        VoucherManager.voucherWon = true;
                    }
                    else
                    {
                        VoucherManager.voucherWon = false;
                    }
                }
                else
                {
                    // With no draw value, voucherWon keeps whatever it held before.
                    Debug.Log("no voucher found");
                }
            }
        });
    }

    public void GetAllVoucher()
    {
        // When PlayerPrefs already marks vouchers as downloaded, the read is skipped, but the flag
        // is still set so waiting code moves on. This method never sets that mark itself.
        if (PlayerPrefsManager.IsVouchersDownloaded() == Vouchers.Download)
        {
            Debug.Log("already downloaded");
            VoucherManager._isAllVouchersUpdated = true;
            return;
        }
        Debug.Log(BraviviaTag + "getting Event from db");
        //config the database ( initit the db bro ).
        FireBaseHandler.LinkToDatabase();

        //checking through the childs that if it has
        Debug.Log("vouchers/voucher/");
        FirebaseDatabase.DefaultInstance
        .GetReference("vouchers/voucher/").GetValueAsync().ContinueWith(task =>
        {

            if (task.IsFaulted)
            {
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot != null && snapshot.ChildrenCount > 0)
                {
                    //iterating on all the vouchers
                    VoucherManager.allVocherlist.Clear();
                    foreach (DataSnapshot s in snapshot.Children)
                    {
                        Debug.Log("getting all vouchers"+snapshot.ChildrenCount);
                        // A bad entry is logged and skipped, so the remaining vouchers still load.
                        try
                        {
                            // The code is a single space, QR and status are empty, and the image
                            // comes from the logo child.
                            VoucherManager.allVocherlist.Add(new VoucherHandler(s.Key
                                ,
                                " ",
                                s.Child("description").Value.ToString(),
                                s.Child("logo").Value.ToString(),
                                 s.Child("name").Value.ToString(),
                                 string.Empty,
                                 string.Empty
                                ));
                        }catch(Exception ex)
                        {
                            Debug.Log("Exception caught: " + ex.Message);
                        }
                    }

                    VoucherManager._isAllVouchersUpdated = true;
                }
                else
                {
                    Debug.Log("no voucher found");
                    VoucherManager._isAllVouchersUpdated = true;
                }
            }
        });
    }
    /*
     * to check the voucher updation,
     * no need to use it, def value
     * should be true 
     * */
    public void CheckVoucherUpdation()
    {
        FirebaseDatabase.DefaultInstance
.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/voucherflag").GetValueAsync().ContinueWith(task =>
{

    if (task.IsFaulted)
    {
        Debug.Log(BraviviaTag + "Error: " + task.Exception);
    }
    else if (task.IsCompleted)
    {
        DataSnapshot snapshot = task.Result;
        // Value is null when the node is absent, and the counter then keeps its old value.
        if (snapshot.Value != null)
        {
            VoucherManager.usedVoucherCounter = snapshot.Value.ToString();
            Debug.Log("Voucher imagr url: "+VoucherUI._vocherWonImageUrl);
        }
    }
});
    }
    /*
     * used voucher function, which get the information from 
     * the db it is kinda accustomed to get in sorted order
     * if the values hold the reference to the staus
     * true or false, if true it means it has done, so unfill the box ..
     * */
    public void UsedVoucher()
    {
        //config the database ( initit the db bro ).
        FireBaseHandler.LinkToDatabase();

        // EqualTo(true) matches only the boolean true, not the string "true".
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId()+"/events/" + EventManager.eventId +"/backpack/vouchers");
        //checking through the childs that if it has
        reference.OrderByChild("status").EqualTo(true).GetValueAsync().ContinueWith(task =>
        {
            
            if (task.IsFaulted)
            {
                
                Debug.Log(BraviviaTag + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                usedVoucherSnapeshot = task.Result;
                // The rebuild runs once for each entry in vocherlist and clears the list each
                // time, giving the same result as one pass. If vocherlist is empty,
                // usedVoucherlist is left as it was and the flag is not set.
                foreach (VoucherHandler a in VoucherManager.vocherlist) {
                    if (usedVoucherSnapeshot.ChildrenCount > 0) {
                
                        VoucherManager.usedVoucherlist.Clear();
                        foreach (DataSnapshot s in usedVoucherSnapeshot.Children)
                        {
                            VoucherManager.usedVoucherlist.Add(new VoucherHandler(s.Key,
                                s.Child("couponcode").Value.ToString(),
                                s.Child("description").Value.ToString(),
                                s.Child("image").Value.ToString(),
                                s.Child("name").Value.ToString(),

                                s.Child("qr").Value.ToString(),
                                s.Child("status").Value.ToString()
                                ));
                        }
                        // This is the same flag GetVoucher sets.
                        VoucherManager._isVoucherUpdatede = true;
                    }
                    else
                    {
                        Debug.Log("no used voucher");
                    }
                }
            }
        });
    }
}
