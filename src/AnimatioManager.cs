/*
 * Stores a static sign-up flag shared by all instances, set through SetSignUpAnim.
 */
using UnityEngine;

public class AnimatioManager : MonoBehaviour
{

    public static bool signUp = false;
    public Animation a1;
    public void SetSignUpAnim(bool val)
    {
        signUp = val;
    }

}
