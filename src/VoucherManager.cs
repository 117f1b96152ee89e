/*
 * Holds voucher lists, sprites and flags as static fields shared with other classes, and starts
 * the voucher downloads once GameManager._downloadPrecedence reaches 4, the stage
 * UserProfileManager.Update sets after loading the profile. Update moves the stage to 5 and asks a
 * new VoucherHandler for the available and the used vouchers. On quit,
 * PlayerPrefsManager.AllVoucherDownloadComplete is passed 0.
 */
using System.Collections.Generic;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityCore;

public class VoucherManager : MonoBehaviour {

    public static List<VoucherHandler> vocherlist = new List<VoucherHandler>();
    public static List<VoucherHandler> allVocherlist = new List<VoucherHandler>();
    public static List<VoucherHandler> usedVoucherlist = new List<VoucherHandler>();
    public static List<Sprite> voucherImage = new List<Sprite>();
    public static List<Sprite> allVoucherImage = new List<Sprite>();
    public static List<Sprite> QRImage = new List<Sprite>();
    public static string userUsedVocher =string.Empty;
    public static string usedVoucherCounter ="0";
    public static int voucherReturnValue = 0;
    public static bool _isVoucherUpdatede = false;
    public static bool vHUDupdated = false;
    public static bool _isAllVouchersUpdated = false;
    public static string userAvailblevoucher;
    public static bool voucherWon = false;
    // Update is called once per frame
    void Update () {
     if (GameManager._downloadPrecedence == 4)
        {
            // The stage is advanced before the two calls, so this block runs once even if a call
            // throws.
            GameManager._downloadPrecedence = 5;
            VoucherHandler voucherHandler = new VoucherHandler();
             voucherHandler.GetVoucher();
             voucherHandler.UsedVoucher();
        }
	}
    private void OnApplicationQuit()
    {
        
        PlayerPrefsManager.AllVoucherDownloadComplete(0);
        
    }

 

}
