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
            EventManager._isEventChange = true;
            ActivityBoxManager.qmList.Clear();
            QuestionManager.solvedCluesHash.Clear();
            SendingLocationToFireBase.addLister = false;
            QuestionManager._isSolvedClues = false;
            VoucherManager.vocherlist.Clear();
            ARManager.DecrementChances();
            LeaderBoard.leaderboardList.Clear();
            // A fresh graph replaces the old one so the next event starts from an empty clue
            // graph.
            CluesManager.cluesGraph = new GraphSearch.Graph();
            SceneManager.LoadScene("MainApplication");
        }
		
	}
}
