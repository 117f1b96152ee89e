/*
 * On each enable, fills the media-question screen from the static mquestionText and sends the
 * question id and points to static fields.
 */
using UnityEngine;
using UnityEngine.UI;


public class MediaActivityManager : MonoBehaviour
{

    public Text activityText;
    public Text activityText2;
    public Text activityText3;
    public Text activityText4;
    public Text currentScore;
    public Text scoreOnSharePage;
    public Text eventName1;
    public Text eventName2;
    public static string mediaQuestionId = string.Empty;
    public static string mquestionText = string.Empty;
    private static UIHelper uiHelper;
    public static bool counterUpdated;
    private const string BraviviaTag = "Bravivia: MediaActivityManager:\t";
    public static Texture2D fbShareImage;

    private void OnEnable()
    {
        print(" on opening media question1 : " + mquestionText);

        uiHelper = (UIHelper)GameObject.FindObjectOfType(typeof(UIHelper));
        // mquestionText needs at least three comma-separated fields: id, question text, points.
        // Example: "q7,Take a photo,50" gives id "q7", the text in all four labels, "+50" and
        // mqPoints 50. The text stops at its first comma. Fewer than three fields throw on
        // indexing, and a non-integer third field makes int.Parse throw.
        activityText.text = mquestionText.Split(',')[1];
        activityText2.text = mquestionText.Split(',')[1];
        activityText3.text = mquestionText.Split(',')[1];
        activityText4.text = mquestionText.Split(',')[1];
        mediaQuestionId = mquestionText.Split(',')[0];
        eventName2.text = eventName1.text = EventManager.eventName;
        currentScore.text = "+" + mquestionText.Split(',')[2];
        scoreOnSharePage.text = "+" + mquestionText.Split(',')[2];

        print(" on opening media question2 : " + mquestionText);
        QuestionManager.mqPoints = int.Parse(mquestionText.Split(',')[2]);
    }

}
