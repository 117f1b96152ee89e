/*
 * Handles the Escape key. A press first closes an open popup; if none is open it shows the two
 * exit popups. A press while the exit popup is already showing quits the app, or in the ARgame
 * scene loads MainApplication. The appExit flag carries the result of the popup scan into the exit
 * step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;

public class EscapeBack : MonoBehaviour {


    public GameObject[] hidePopUps;
    public GameObject[] unhidePopUps;
    public bool appExit = true;
    public GameObject appExitPopUp, appExitPopUp1;
    Scene currentScene;
    private const string BraviviaTag = "Bravivia: EscapeBack: \t";

    // Use this for initialization
    void Start () {
        // The scene is read only once, so every name check below uses the scene that was active
        // when this component started.
        currentScene = SceneManager.GetActiveScene();
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyUp(KeyCode.Escape)){
                if (currentScene.name == "StartUpScene" || currentScene.name == "MainApplication"){

                    // Only the first active popup closes per press, and appExit is true only if
                    // none was open. Outside the two named scenes, or with an empty array, appExit
                    // keeps its previous value.
                    foreach (GameObject item in hidePopUps) {
                        if (item.activeSelf == true){
                            appExit = false;
                            item.SetActive(false);
                            break;
                        }
                        else
                        {
                            appExit = true;
                        }
                    }
                }

            if (appExit == true) {
                if (!appExitPopUp.activeSelf) {
                        appExitPopUp.SetActive(true);
                        appExitPopUp1.SetActive(true);
                }
                else if (currentScene.name != "ARgame"){
                        ApplicationQuitMethod();
                }
                else{
                        // Leaving the AR game while its timer runs calls ARManager's chance and
                        // points updates before the main scene loads.
                        if (timer.enable){
                            ARManager.DecrementChances();
                            ARManager.UpdateUserPoints();            
                                }
                        SceneManager.LoadScene("MainApplication");

                    }
            }
        }
	}

    public void ApplicationQuitMethod() {
        Debug.Log("App quit");
        Application.Quit();
    }
}
