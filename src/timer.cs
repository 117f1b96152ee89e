using UnityEngine;

/// <summary>
/// Counts an AR game's time down from startTime while enabled; the games read time_left.
/// </summary>
public class timer : MonoBehaviour
{
    public static bool enable;
    public static float time_left;
    public float startTime = 60f;

    private void Start()
    {
        time_left = startTime;
        enable = true;
    }

    private void Update()
    {
        if (enable)
        {
            time_left -= Time.deltaTime;
            if (time_left <= 0)
            {
                time_left = 0;
                enable = false;
            }
        }
    }
}
