/*
 * Loads the requested scene only while ARManager.arCointCounter is non-zero; otherwise it shows a
 * message and returns to MainApplication three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    static UIHelper uiHelper;

    // Use this for initialization
    void Start()
    {
        // The UIHelper is looked up once at start and kept in a static field shared by all
        // instances.
        uiHelper = (UIHelper)GameObject.FindObjectOfType(typeof(UIHelper));
    }

    /// <summary>
    /// loads the scene according to the button pressed
    /// </summary>
    public void LoadScene(string sceneName)
    {
        if (ARManager.arCointCounter != 0)
        {
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            uiHelper.ShowTextLog("You are out of your chances, \n Buy more to play!!!");
            // Invoke finds loadMainScene by its name, so renaming that method silently drops the
            // delayed load.
            Invoke("loadMainScene", 3);
        }
    }

    void loadMainScene()
    {
        ARManager._isARMarker = false;
        SceneManager.LoadScene("MainApplication");
    }
}
