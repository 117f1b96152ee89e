/*
 * Unity component that only stores sprite references, with no behavior.
 */
using UnityEngine;

public class LoadingScreenAnimation : MonoBehaviour
{
    /// <summary>
    /// Static sprites are shared by all instances and never Inspector-serialized.
    /// </summary>
    public static Sprite side1;
    public static Sprite side2;
    public Sprite pside1;
}
