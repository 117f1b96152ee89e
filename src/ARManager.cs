/*
 * Runs the AR scene's chance counter, screenshot sharing and return to the main scene. Start
 * resets the session score and asks ARHandler for the remaining chances. Update then waits for the
 * static counterUpdated flag and either shows an out-of-chances message or raises _isARMarker.
 * Sharing deletes any old screenshot, captures a new one and polls for the file before handing it
 * to NativeShare. BackToMainAppli settles chances or clue status, clears event caches and loads
 * MainApplication.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;


public class ARManager : MonoBehaviour
{

    const string BraviviaTag = "Bravivia: ARManager:\t";
    static UIHelper uiHelper;
    public string ScreenshotName = "AR.png";
    public static bool counterUpdated;
    public static int arActivityScore;
    public GameObject spawnScript;
    public static bool _isARMarker, _shared, _isARScoreUpload;
    public static int arScores, arCointCounter = 0;
    public bool test;

    // Use this for initialization
    void Start()
    {
        // The score is static, so without this reset the previous session's score would carry into
        // this scene.
        arScores = 0;
        if (spawnScript != null)
        {
            spawnScript.GetComponent<spawnplanes>().enabled = true;
        }

        uiHelper = (UIHelper)FindObjectOfType(typeof(UIHelper));

        CheckingCoinAVailbility();
    }

    /// <summary>
    /// Only starts the lookup through ARHandler; Update acts on the count once counterUpdated
    /// becomes true.
    /// </summary>
    public static void CheckingCoinAVailbility()
    {
        ARHandler arh = new ARHandler();
        arh.GetARCoinCounter();
        Debug.Log(BraviviaTag + "chances are: " + arCointCounter);
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is consumed once, and the reset below stops the message or marker switch from
        // repeating every frame. A count of 0 blocks play; any other count enables the marker.
        if (counterUpdated == true)
        {
            if (arCointCounter == 0)
            {
                uiHelper.ShowTextLog("You are out of your chances, \n Buy more to play!!!");
            }
            else
            {
                _isARMarker = true;
            }
            counterUpdated = false;
        }
    }

    public static void DecrementChances()
    {
        // The local count drops, never below zero, before ARHandler writes the change.
        arCointCounter = System.Math.Max(0, arCointCounter - 1);
        ARHandler arh = new ARHandler();
        arh.ARCoinsCouter();
    }


    public static void UpdateUserPoints()
    {
        QuestionManager.mqPoints = arScores;
        Debug.Log(BraviviaTag + " " + QuestionManager.mqPoints);
        UserProfileManager.UpdatingUserPoints();
    }


    /// <summary>
    /// The passed object is hidden before the capture so that it does not appear in the image.
    /// </summary>
    public void ShareARScreenShot(GameObject g)
    {
        if (g != null)
        {
            g.SetActive(false);
        }
        ShareScreenshotWithText(string.Empty,false);
    }

    public void ShareARScreenShotFaceBook(GameObject g)
    {
        if (g != null)
        {
            g.SetActive(false);
        }
        // A Facebook share earns 25 points and sets _shared, which OnApplicationFocus uses to
        // leave the scene once the app regains focus.
        arScores += 25;
        _shared = true;
        ShareScreenshotWithText(string.Empty,true);
    }

    public void ShareScreenshotWithText(string text, bool _isfb)
    {
        string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
        // The old file is removed first, because otherwise delayedShare would find it at once and
        // share the previous image.
        if (File.Exists(screenShotPath))
        {
            File.Delete(screenShotPath);
        }

        ScreenCapture.CaptureScreenshot(ScreenshotName);

        StartCoroutine(delayedShare(screenShotPath, text, _isfb));
    }

    IEnumerator delayedShare(string screenShotPath, string text, bool isFb)
    {
        // Checks every 0.05 s, because the capture file is written after this call has returned.
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(.05f);
        }

        NativeShare.Share(text, screenShotPath, "", "", "image/png", true, string.Empty, isFb);
    }
    public void BackToMainAppli()
    {
        // In static mode the solved marker clue is recorded; otherwise a chance is spent and the
        // timer is stopped. Either way the event id is saved and the caches are cleared before
        // MainApplication loads.
        if (PlayerPrefsManager.GetIsStatic())
        {
            ActivityBoxUI.cluesId = MarkerManager.solvedClueId;
            ActivityBoxUI.UpdatingStaticCluesStatus();
        }
        else
        {
            ARManager.DecrementChances();
            timer.enable = false;
        }

        PlayerPrefsManager.SetUserEventId(EventManager.eventId);
        EventManager.ClearEventCaches();
        _isARScoreUpload = true;
        SceneManager.LoadScene("MainApplication");
    }
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == true && _shared == true)
        {
            _shared = false;
            BackToMainAppli();
        }
    }
}
