/*
 * Coordinates the main scene's loading screen, connection messages, chance checks and end-of-clue
 * panels through static flags set elsewhere. Awake enables the clue script, finds the UIHelper and
 * subscribes to connectivity events. It may also jump straight to MainApplication for a returning
 * session, and OnDestroy unsubscribes. Update reacts to gameStart, ARManager.counterUpdated and
 * _isStaticCluesCompleted, resetting each flag after use so that each signal is handled once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Auth;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public bool oneTime = true;
    public GameObject startLoadingScreen, staticCluesCompleted, teamWIn, clueScript;
    const string BraviviaTag = "Bravivia: GameManager:\t";
    static UIHelper uiHelper;
    public Text LogText;
    public static int _downloadPrecedence;
    public static bool loadingScreenOpen, checkingGlobalLogin;
    public static int _isStaticCluesCompleted = 0;
    public static bool gameStart = false;

    void Awake()
    {
        if (clueScript != null)
        {
            clueScript.GetComponent<CluesManager>().enabled = true;
        }

        uiHelper = (UIHelper)FindObjectOfType(typeof(UIHelper));
        ARManager._isARMarker = false;


        // Outside MainApplication the voucher download state is reset to 0.
        if (SceneManager.GetActiveScene().name != "MainApplication")
        {
            PlayerPrefsManager.AllVoucherDownloadComplete(0);
        }
        // These static events keep a reference to this object, so OnDestroy must remove both
        // handlers.
        NetworkConnection.onConnectionLost += onConnectionLost;
        NetworkConnection.onConnectionRestored += onConnectionFound;

        gameStart = false;
        loadingScreenOpen = false;
        print(BraviviaTag + "user id: " + PlayerPrefsManager.GetUserDBId() + " : event id: " + EventManager.eventId);

        ActivityBoxManager._openedBox = false;
        if (PlayerPrefsManager.GetSavedSession() == (int)SessionCount.Print1)
        {
            // Only a saved session of Print1 with tagging skipped, loaded in a scene other than
            // MainApplication, is sent on to MainApplication.
            if (SceneManager.GetActiveScene().name != "MainApplication" && PlayerPrefsManager.GetTagging() == (int)Tagging.Skip)
            {
                SceneManager.LoadScene("MainApplication");
            }
        }
     

        if (SceneManager.GetActiveScene().name == "MainApplication")
        {
            // After 35 s, and every 45 s after that, a slow-connection message appears until
            // gameStart cancels the repeat.
            InvokeRepeating("CheckingLoadingScreenTime", 35f, 45f);
        }
    }

    void OnDestroy()
    {
        NetworkConnection.onConnectionLost -= onConnectionLost;
        NetworkConnection.onConnectionRestored -= onConnectionFound;
    }

    void onConnectionLost()
    {
        print("in the method on connection lost");
        uiHelper.ShowMessageHard("Error. Check internet connection!");
    }
    void onConnectionFound()
    {
        uiHelper.HideMessageHard();
    }


    void HideText()
    {
        uiHelper.HideShowTextLog();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameStart == true)
        {
            print(BraviviaTag + "loading screen off");
            CancelInvoke("CheckingLoadingScreenTime");
            staticCluesCompleted.SetActive(false);
            startLoadingScreen.SetActive(false);
            gameStart = false;
        }

        // This is the same chance check as ARManager.Update, and whichever runs first resets
        // counterUpdated. Here the out-of-chances text hides after 2 s.
        if (ARManager.counterUpdated == true)
        {
            if (ARManager.arCointCounter == 0)
            {
                uiHelper.ShowTextLog("You are out of your chances, \n Buy more to play!!!");
                Invoke("HideText", 2);
            }
            else
            {
                ARManager._isARMarker = true;
            }
            ARManager.counterUpdated = false;
        }

        // A value of 1 shows the static-clues-completed panel and 2 shows the team-win panel; 0
        // means nothing is pending.
        if (_isStaticCluesCompleted == 1)
        {
            _isStaticCluesCompleted = 0;
            staticCluesCompleted.SetActive(true);
        }
        else if (_isStaticCluesCompleted == 2)
        {
            _isStaticCluesCompleted = 0;
            teamWIn.SetActive(true);
        }
    }


    void CheckingLoadingScreenTime()
    {
        if (gameStart == false)
        {
            uiHelper.ShowMessage("Slow Internet Connection");
        }
        else
        {
            CancelInvoke("CheckingLoadingScreenTime");
        }
    }
}
