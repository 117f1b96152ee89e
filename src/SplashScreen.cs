using UnityEngine;

public class SplashScreen : MonoBehaviour
{
    /// <summary>
    /// This is static, so once cleared the splash stays hidden on later scene loads.
    /// </summary>
    public static bool _splashScreen = true;

    // Start is called before the first frame update
    private void Start()
    {
        if (_splashScreen == false) gameObject.SetActive(false);
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
