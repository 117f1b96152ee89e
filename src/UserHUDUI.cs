/*
 * Keeps the player's heads-up display in step with data loaded elsewhere. Each frame it polls
 * static flags set by UserProfileManager and VoucherManager, copies the new values into its Text
 * fields and clears the flag, so each load is shown once. Static helpers reuse the marker-range
 * Text captured in Start to show or hide short messages from any class.
 */
using System;
using Bravivia;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;

public class UserHUDUI : MonoBehaviour
{
    public Text userDisplayName;
    public Text userDisplayPoints;
    public Text userGlobalDisplayPoints;
    public Text userDisplayLevel;
    public Text vouchersDisplay;
    public Text lifeLineDisplay;
    public Text markerRangeText;
    public Text eventName,profileEventName;
    public Text profileEventSolvedClues;
    /// <summary>
    /// Static copy of markerRangeText so that TextPopUp and TextPopUpClose can run without an
    /// instance. Both throw a NullReferenceException if called before Start has assigned it.
    /// </summary>
    private static Text _markerRangeText;
    public Image activityFillerLine;
    public static string logText = string.Empty;
    const string BraviviaTag = "Bravivia: UserHUDUI: \t";

    void Start()
    {
        _markerRangeText = markerRangeText;
        eventName.text = PlayerPrefsManager.GetUserEventName();
        profileEventName.text = PlayerPrefsManager.GetUserEventName();
    }
    void Update()
    {
        // The flag is cleared after the refresh, so the profile fields update once per download
        // rather than every frame.
        if (UserProfileManager._isDownloadedUserProfile)
        {
            GetUserProfileData();
            eventName.text = EventManager.eventName;
            UserProfileManager._isDownloadedUserProfile = false;
        }
        

        if (VoucherManager.vHUDupdated)
        {
            eventName.text = EventManager.eventName;
            // If either voucher list is unset, Count throws and both counts fall back to "0".
            try
            {
                VoucherManager.userAvailblevoucher = string.Empty + VoucherManager.vocherlist.Count;
                VoucherManager.userUsedVocher = string.Empty + VoucherManager.usedVoucherlist.Count;
            }

            catch (Exception)
            {
                Debug.Log(BraviviaTag+"getting voucher counting from exception");
                VoucherManager.userAvailblevoucher = "0";
                VoucherManager.userUsedVocher = "0";
            }
            if (VoucherManager.userAvailblevoucher == string.Empty)
            {
                VoucherManager.userAvailblevoucher = "0";
            }
            if (VoucherManager.userUsedVocher == string.Empty)
            {
                VoucherManager.userUsedVocher = "0";
            }
            // Shown as used over available, so 2 used and 5 available vouchers read "2/5".
            vouchersDisplay.text = VoucherManager.userUsedVocher + "/" + VoucherManager.userAvailblevoucher;
            VoucherManager.vHUDupdated = false;
        }
    }

    public void GetUserProfileData()
    {
        userDisplayName.text = UserProfileManager.userName;
        userGlobalDisplayPoints.text = UserProfileManager.userPoints.ToString() == string.Empty ? "0" : UserProfileManager.userPoints.ToString();
        userDisplayPoints.text = UserProfileManager.userEventPoints.ToString() == string.Empty ? "0" : UserProfileManager.userEventPoints.ToString();
        userDisplayLevel.text = UserProfileManager.userEventLevel.ToString();
        profileEventSolvedClues.text = QuestionManager.solvedCluesCount.ToString();
    }
    public static void TextPopUp(string logText)
    {
        // Turning the object off and on again re-runs its OnEnable handlers, so a message already
        // on screen restarts instead of only changing its text.
        _markerRangeText.gameObject.SetActive(false);
        _markerRangeText.gameObject.SetActive(true);
        _markerRangeText.text = logText;
    }

    public static void TextPopUpClose()
    {
        _markerRangeText.gameObject.SetActive(false);
    }

    public void CalculatingActivityBar()
    {
        // If computing or applying the ratio throws, the bar is reset to empty.
        try
        {
            float percentage = QuestionManager.solvedCluesCount / QuestionManager.openedQuestionCount;
            activityFillerLine.fillAmount = percentage;
        }
        catch(Exception)
        {
            activityFillerLine.fillAmount = 0;
        }
    }
}
