/*
 * Keeps static activity-box state for a Unity scene. Start resets the marker list and attempt
 * count and finds a UIHelper. Update swaps the main canvas for the media box when a flag is
 * raised. OpenActivityBox opens the box or, once questions have ended, shows a completion message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActivityBoxManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: ActivityBoxManager:\t";

    public GameObject mediaActivityBox;
    public static int attempts;
    public static List<QuestionMarkerHandler> qmList = null;
    public static string currentQuestionString = string.Empty;
    public static string currentQuestionAnswer = string.Empty;
    public GameObject MainCanvas;

    public static bool _openedBox = false;
    /// <summary>
    /// Any code can raise this flag; Update acts on it in the next frame.
    /// </summary>
    public static bool _mediaActivityBox = false;
    static UIHelper uiHelper;
    // Use this for initialization
    void Start()
    {
        qmList = new List<QuestionMarkerHandler>();
        attempts = 0;
        // OpenActivityBox uses this static reference, so Start must run first.
        uiHelper = (UIHelper)FindObjectOfType(typeof(UIHelper));
    }

    void Update() {

        if (_mediaActivityBox) {
            mediaActivityBox.SetActive(true);
            // Cleared so the swap runs once per request.
            _mediaActivityBox = false;
            MainCanvas.SetActive(false);
        }
    }
    public static void OpenActivityBox() {
        if (!ActivityBoxBaseHandler._endQuestion) {
            ActivityBoxUI.OpenActivityBoxUI();
            _openedBox = true;
        } else {
            uiHelper.ShowMessage("Congratulations! \n You have successfully completed this event");
        }
    }
}
