/*
 * Copies the typed user name and password into public static fields, then starts an email sign-in
 * through a new EmailSignInHandler. Start copies the two popup objects into static fields so that
 * static callers can show or hide them without a reference to this component. The static popup
 * methods therefore need Start to have run first; before that they would throw on the null panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The email sign-in form of the start-up scene and its two popups (result and "please wait").
/// </summary>
public class SignInManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: SignInManager:\t";
    public static string _signInUserName = string.Empty;
    public static string _signInPassWord = string.Empty;
    public InputField userNameField, passWordField;
    public GameObject signInPopUp, signInPopUp2;
    private static GameObject _signInPopUp, _signInPopUp2;

    private void Start()
    {
        _signInPopUp = signInPopUp;
        _signInPopUp2 = signInPopUp2;
    }

    public void SignIn()
    {
        _signInUserName = userNameField.text;
        _signInPassWord = passWordField.text;
        new EmailSignInHandler().SignInMethod();
    }

    public static void SignInPopUpMessage(string message)
    {
        UIHelper.Show(_signInPopUp, message);
    }

    public static void SignInPopUpMessage2(string message)
    {
        UIHelper.Show(_signInPopUp2, message);
    }

    public static void SignInHideMessage2()
    {
        _signInPopUp2.SetActive(false);
    }
}
