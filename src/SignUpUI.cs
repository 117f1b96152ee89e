using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The phone sign-up form: the number goes out for a code, and the code box sends the code back.
/// </summary>
public class SignUpUI : MonoBehaviour
{
    public static string cName = string.Empty;
    public InputField phoneNumberField, codeField;
    public GameObject codeBox;
    private static GameObject _codeBox;

    private void Start()
    {
        _codeBox = codeBox;
    }

    public static void OpenBoxtoEnterCode()
    {
        SignUpManager.HideSignUpPopUpMessageHard();
        _codeBox.SetActive(true);
    }

    public void SendPhoneNumber()
    {
        SignUpManager._phoneNumber = SignUpManager.countryCode + phoneNumberField.text;
        SignUpManager.SignUpPopUpMessageHard("Please wait... ");
        new SMSSignUpHandler().VerifyPhoneNumber();
    }

    public void SendCode()
    {
        SignUpManager.smsCode = codeField.text;
        new SMSSignUpHandler().VerifyReceivedPhoneCode();
    }
}
