/*
 * Opens an activity box by reading the player's backpack for the current event.
 * CheckQuestionAvailibalty reads the questionUpdated flag into _markerFound. GetCurrentQuestionId
 * clears that flag, reads availableQuestionObject and loads the question's text, answer and points
 * into QuestionManager and ActivityBoxManager statics. When a question entry can't be read, its
 * callback sets _isQuestionNull, Update then starts NullQuestionReturn, and that coroutine polls
 * until _markerFound is true before loading the question and opening the box. The methods share
 * state only through static fields.
 */
using System.Collections;
using UnityEngine;
using Firebase.Database;
using Firebase.Unity.Editor;
using System;
using Firebase;
using Firebase.Extensions;

public class ActivityBoxBaseHandler : MonoBehaviour {
	private const string BraviviaTag = "Bravivia: ActivityBoxBaseHandler:\t";
	/// <summary>
	/// Reset to 0 in Start and set to 1 once the placeholder question has been written to the
	/// backpack.
	/// </summary>
	public static int getQuestionInt = 0;
    public static bool _isQuestionNull;
    /// <summary>
    /// True once the backpack's question entry is 'endquestion'.
    /// </summary>
    public static bool _endQuestion;
    /// <summary>
    /// Found in Start; the methods that show text use it, so Start must run before them.
    /// </summary>
    private static UIHelper uiHelper;
    /// <summary>
    /// Result of the latest availability check; NullQuestionReturn loops until it is true and
    /// clears it afterwards.
    /// </summary>
    public static bool _markerFound;
    // Use this for initialization
    void Start () {
        getQuestionInt = 0;
        _endQuestion = false;
        // Points the default app at FireBaseHandler.fireBaseDBUrl when running in the editor.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance,FireBaseHandler.fireBaseDBUrl);
        uiHelper = (UIHelper)FindObjectOfType(typeof(UIHelper));
    }
	
	// Update is called once per frame
	void Update ()
	{
		// The database callbacks cannot start coroutines, so they raise this flag and the polling
		// happens here instead.
		if(_isQuestionNull)
		{
			StartCoroutine (NullQuestionReturn ());
			// Cleared right after starting, so each raised flag starts exactly one coroutine.
			_isQuestionNull=false;
		}
    }

    public void CheckQuestionAvailibalty() {
        // Cleared first, so the loaded flag turns true again only after GetCurrentQuestionId has
        // read a complete question.
        QuestionManager._isQuestionsLoaded = false;
        // ArMarkerHandler checks this flag and ignores further marker taps while it is set.
        ActivityBoxManager._openedBox = true;
        uiHelper.ShowTextLog("Getting Your Activity...");
        // ContinueWith gives no promise of running on Unity's main thread; this callback only sets
        // static fields and logs.
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questionUpdated")
            .GetValueAsync().ContinueWith(task =>
            {

                if (task.IsFaulted) {
                    Debug.Log(BraviviaTag + "Error: " + task.Exception);
                    // A failed read counts as not available, so a polling loop tries again.
                    _markerFound = false;
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    // The stored boolean comes back as a boxed bool whose string form is "True",
                    // so only a true value, or no node yet (GetCurrentQuestionId then writes the
                    // placeholder question), opens the way.
                    if (snapshot.Value == null || snapshot.Value.ToString() == "True") {
                        _markerFound = true;
                    }
                    else
                    {
                        _markerFound = false;
                    }
                    
                    print("checking availbilty: " + _markerFound + snapshot.Value + "q loaded state " + QuestionManager._isQuestionsLoaded);

                }

            });
    }

    public void GetCurrentQuestionId()
    {
        DatabaseReference DbReference = FirebaseDatabase.DefaultInstance.RootReference;
        // Set false before reading, so later availability checks stay false until the node is
        // written true again, as it is below when the question object is missing.
        DbReference.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questionUpdated").SetValueAsync(false);
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, FireBaseHandler.fireBaseDBUrl);
        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableQuestionObject")
            .GetValueAsync().ContinueWithOnMainThread(task =>
            {

                if (task.IsFaulted)
                {
                    Debug.Log(BraviviaTag + "Error: " + task.Exception);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    // With no question object, a placeholder 'default' entry is written and
                    // questionUpdated is set true. The method then calls itself to read again.
                    if (snapshot.Key == null || snapshot.Value == null)
                    {
                        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableQuestionObject/default/question").SetValueAsync(true);
                        FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questionUpdated").SetValueAsync(true);
                        Debug.Log("Bad data in sample.  Did you forget to call SetEditorDatabaseUrl with your project id?\n" + "users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableQuestionObject");
                        GetCurrentQuestionId();
                        return;
                    }
                    else
                    {
                        // Each child key is treated as a question id; if there are several
                        // children, the statics end up holding the last one read.
                        foreach (DataSnapshot childSnapshot in snapshot.Children)
                        {
                            QuestionManager.currentQuestionId = childSnapshot.Key;
                            QuestionManager.mqId = QuestionManager.currentQuestionId;
                            // The placeholder means there is no real question yet. A new read is
                            // started, and the placeholder is recorded in the backpack and the
                            // task queue using the current ActivityBoxManager values.
                            if (QuestionManager.currentQuestionId == "default")
                            {
                                Debug.Log("default question ");
                                GetCurrentQuestionId();
                                QuestionManager.WriteQuestioninBackpack(MarkerManager.markerdbId, "not completed", true, ActivityBoxManager.attempts, "null", QuestionManager.mqPoints, ActivityBoxManager.currentQuestionString, ActivityBoxManager.currentQuestionAnswer, QuestionManager.currentQuestionId);
                                QuestionManager.WriteQuestioninTaskQueue("1");
                                _endQuestion = false;
                                getQuestionInt = 1;
                            }
                            else if (QuestionManager.currentQuestionId == "endquestion")
                            {
                                Debug.Log("no more question");
                                _endQuestion = true;
                                uiHelper.ShowMessage("Congratulations! \n" + " You have successfully completed this event");
                            }
                            else
                            {
                                _endQuestion = false;
                                // A missing question, answer or points child makes Value null, so
                                // ToString throws. A non-integer points value makes int.Parse
                                // throw. Either case goes to the catch.
                                try
                                {
                                    ActivityBoxManager.currentQuestionString = childSnapshot.Child("question").Value.ToString();
                                    ActivityBoxManager.currentQuestionAnswer = childSnapshot.Child("answer").Value.ToString();

                                    QuestionManager._questionPoints = int.Parse(childSnapshot.Child("points").Value.ToString());
                                    

                                    print("Bravivia: ActivityBoxBaseHandler:\t" +"question loaded in current question: " + ActivityBoxManager.currentQuestionString+" status: "+ QuestionManager._isQuestionsLoaded);
                                    // Set only after all three values are read, so code polling
                                    // _isQuestionsLoaded never sees half a question.
                                    QuestionManager._isQuestionsLoaded = true;
                                    print("Bravivia: ActivityBoxBaseHandler:\t" + " status: " + QuestionManager._isQuestionsLoaded);


                                }
                                catch (Exception)
                                {
                                    // The entry is treated as empty. Both flags are raised so that
                                    // Update starts NullQuestionReturn. Because _markerFound is
                                    // already true, that coroutine skips its loop and reloads at
                                    // once.
                                    Debug.Log("empty question");
                                    QuestionManager.mqId = "default";

                                    QuestionManager.WriteQuestioninTaskQueue("1");

                                    _markerFound = true;
                                    _isQuestionNull = true;
                                }
                            }
						}
					}
				}
			});
	}


	IEnumerator NullQuestionReturn()
	{
		ActivityBoxBaseHandler activityBoxBaseHandler=new ActivityBoxBaseHandler();
		// Each pass starts another availability read and waits 0.5 s. Reads from earlier passes
		// may still be in flight, so whichever read first reports true ends the loop.
		while (_markerFound != true) {
			activityBoxBaseHandler.CheckQuestionAvailibalty ();
			print ("getting question in while: ");
			yield return new WaitForSeconds (0.5f); 
		}
		activityBoxBaseHandler.GetCurrentQuestionId();
		// Cleared so the next availability check starts from false.
		_markerFound = false;
		ActivityBoxManager.OpenActivityBox ();
	  
	}
}
