using UnityEngine;

public class DragonBallsController : MonoBehaviour
{
    // Cleared when an AR game ends.
    public static bool arDClick;
}
