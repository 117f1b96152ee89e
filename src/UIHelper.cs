using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's shared message panels: a short log line, a dismissable message, a blocking
/// message and a panel that blocks clicks while a scene loads.
/// </summary>
public class UIHelper : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: UIHelper:\t";
    public GameObject textLog, message, messageHard, clickBlocker;

    public void ShowTextLog(string text)
    {
        Show(textLog, text);
    }

    public void HideShowTextLog()
    {
        textLog.SetActive(false);
    }

    public void ShowMessage(string text)
    {
        Show(message, text);
    }

    public void ShowMessageHard(string text)
    {
        Show(messageHard, text);
    }

    public void HideMessageHard()
    {
        messageHard.SetActive(false);
    }

    public void BlockClick()
    {
        clickBlocker.SetActive(true);
    }

    /// <summary>
    /// Puts the text on the panel's Text and shows the panel; the sign-in and sign-up popups use it too.
    /// </summary>
    public static void Show(GameObject panel, string text)
    {
        Debug.Log(BraviviaTag + text);
        panel.GetComponentInChildren<Text>(true).text = text;
        panel.SetActive(true);
    }
}
