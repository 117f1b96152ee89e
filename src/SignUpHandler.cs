using Firebase;
using Firebase.Auth;
using UnityEngine;
/*
 * Base handler for the signup either it is 
 * facebook or google sms email
 * */
public class SignUpHandler
{
    FirebaseAuth auth;
    FirebaseUser user;

    const string BraviviaTag = "Bravivia: SignUpHandler: \t";

    public SignUpHandler()
    {

    }

    /// <summary>
    /// The base only logs; derived handlers override it.
    /// </summary>
    public virtual void SignUpMethod()
    {
        Debug.Log(BraviviaTag + "SignUp: ");
    }

    /// <summary>
    /// The base always reports 1.
    /// </summary>
    public virtual int SignUpProgressTracking()
    {
        return 1;
    }
}
