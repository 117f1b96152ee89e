using UnityEngine;
using UnityEngine.SceneManagement;

public class ArBackScript : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		// On Android/PC, handle the back key
		if (Input.GetKeyUp(KeyCode.Escape))
            {
           // Leaving AR stores the event id, clears the per-event caches and uses up one chance
           // before returning to the main scene.
           PlayerPrefsManager.SetUserEventId(EventManager.eventId);
            EventManager.ClearEventCaches();
            ARManager.DecrementChances();
            SceneManager.LoadScene("MainApplication");
        }
		
	}
}
