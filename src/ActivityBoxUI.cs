/*
 * Runs the riddle box for a map marker and what follows a solved riddle. Update waits until
 * QuestionManager reports a loaded question while the box is flagged open, then shows that
 * question and caches it in ActivityBoxManager.qmList under the marker label. RiddleSubmitButton
 * checks the typed answer against the cached answer. A match records the solve in the backpack,
 * the task queue and the points, and for static events in the server clue status, then swaps to
 * the share box two seconds later. CloseActivityBox records an unsolved attempt instead, and the
 * share methods capture a screenshot and pass it to NativeShare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Database;
using Firebase.Extensions;
using System.IO;

public class ActivityBoxUI : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: ActivityBoxUI:\t";
    public Text questionText;
    public Text arActivityText;
    /// <summary>
    /// Static copies of questionText and activityBox, assigned in Start; Update shows the question
    /// through these.
    /// </summary>
    static Text _questionText;
    public GameObject activityBox;
    static GameObject _activityBox;
    public GameObject logText;
    public GameObject answerFields;
    public Animator correctAnswerAnimation;
    /// <summary>
    /// Found once in Start and shared by every instance; Update and ArButtonMethod call it, so
    /// Start must run before either.
    /// </summary>
    static UIHelper uiHelper;
    /// <summary>
    /// Set from the marker's object name on a correct answer and passed on to the map and the
    /// profile, then cleared at the end of that branch.
    /// </summary>
    static string markerType;
    /// <summary>
    /// Must be set before UpdatingStaticCluesStatus runs, which builds both status paths from it.
    /// </summary>
    public static string cluesId = string.Empty;

    /// <summary>
    /// Passed as the limit to FuzzyString.InLimits. Both strings are lowercased first, so letter
    /// case never makes an answer wrong.
    /// </summary>
    int FUZZY_THRESHOLD = 2;
    /// <summary>
    /// These question fields are filled in Update when a question is shown. They carry that
    /// question into the backpack writes made on submit or close.
    /// </summary>
    string questionAnswer = string.Empty;

    public GameObject arActivityBox;

    /// <summary>
    /// Raised by OpenActivityBoxUI and lowered by Update once the question is displayed, so each
    /// open shows one question.
    /// </summary>
    static bool isActivityBoxOpened;
    string questionId;
    string questionString;

    /// <summary>
    /// Starts from the cached entry's count and grows by one on each wrong answer or close; it is
    /// stored with the backpack entry.
    /// </summary>
    int questionAttempts;
    int questionPoints;

    public GameObject activityShareBox;
    public GameObject activitySharePreview;
    public Text eventName1;
    public Text eventname2;

    public Text questionText1, questionText2, ansText1, ansText2, sharePoints;

    /// <summary>
    /// Caches the helper and the static copies, then shows the event name upper-cased on both share
    /// labels, for example "city hunt" becomes "CITY HUNT".
    /// </summary>
    void Start ()
    {
        uiHelper = FindObjectOfType(typeof (UIHelper)) as UIHelper;
        _activityBox = activityBox;
        _questionText = questionText;

        string str = EventManager.eventName.ToUpper();
        eventname2.text = str;
        eventName1.text = str;
    }

    /// <summary>
    /// Takes the answer typed in inf. An empty field only shakes and counts no attempt. Otherwise
    /// the text is compared with the cached answer for the current marker label.
    /// </summary>
    public void RiddleSubmitButton(InputField inf)
    {
        if (inf.text == string.Empty)
        {
            iTween.ShakePosition(inf.gameObject, iTween.Hash("x", 15f, "time", 0.5f));
        }
        else
        {
            // Any exception in the lookup or the string splitting below lands in the catch, which
            // only clears the input.
            try
            {
                // Find gives null when no entry has been cached for this marker, so reading
                // manswer then throws into the catch.
                if (FuzzyString.InLimits(inf.text.ToLower(), ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).manswer.ToLower(), FUZZY_THRESHOLD))
                {
                    answerFields.SetActive(false);
                    // Drops the last 7 characters of the marker name, then takes its second '_'
                    // part. For example "x_cafe_tracker" gives "cafe", and
                    // "unsolvedmarker_madhunt(Clone)" gives "madhunt". A name with no '_' throws,
                    // and the catch handles it.
                    markerType = UnsolvedMarker._markerName.Remove(UnsolvedMarker._markerName.Length - 7).Split('_')[1];//removing tracker or (Clone)
                    print("brand marker name" + markerType);

                    MapManager.changeMarkerAsset(UnsolvedMarker._markerLabel, markerType);


                    // Stores the question as completed, together with the attempts, points, text,
                    // answer and id kept since Update showed it.
                    QuestionManager.WriteQuestioninBackpack(UnsolvedMarker._markerLabel, "completed", true, questionAttempts, "null", questionPoints, questionString, questionAnswer, questionId);
                    // Keeps the first comma-separated part of the label, for example "c7,x,10"
                    // gives "c7".
                    MarkerManager.solvedClueId = UnsolvedMarker._markerLabel.Split(',')[0];
                    MarkerBaseHandler.AddSolvedCluesinProfile(markerType);
                    // Sets the underline back to white after a wrong answer may have turned it
                    // red.
                    inf.gameObject.transform.Find("lineimage").GetComponent<Image>().color = new Color(1, 1, 1);
                    UserProfileManager.UpdatingUserPoints();
                    ActivityBoxManager._openedBox = false;
                    // Static events also set the clue status to 2 on the server.
                    if (PlayerPrefsManager.GetIsStatic())
                    {
                        cluesId = UnsolvedMarker._markerLabel.Split(',')[0];
                        UpdatingStaticCluesStatus();
                    }
                    // The drawing task takes the current city. The question task is written with
                    // "5" here, while CloseActivityBox writes "1".
                    QuestionManager.WriteDrawinTaskQueue(LocationManager.currentCity);
                    correctAnswerAnimation.SetTrigger("anim");
                    QuestionManager.WriteQuestioninTaskQueue("5");
                    ActivityBoxManager._openedBox = false;

                    // Fills both share views with the solved question and its points, for example
                    // "You Won: 10 points".
                    questionText2.text = questionText1.text = questionString;
                    ansText2.text = ansText1.text = "You Won: " + questionPoints + " points";
                    sharePoints.text = "" + questionPoints;
                    // Called by name after 2 s so the answer animation can play before closect
                    // hides the box.
                    Invoke("closect", 2f);

                    inf.text = string.Empty;
                    UserProfileManager.ListenToPerEventInfo();
                    VoucherHandler voucherHandler = new VoucherHandler();
                    voucherHandler.CheckingForVoucherWin();
                    // Counts this solve in the static total on QuestionManager.
                    QuestionManager.solvedCluesCount += 1;

                    markerType = string.Empty;
                }
                else
                {
                    // increment attempt on wrong answer too

                    questionAttempts++;
                    // Wrong answer: the attempt count kept in questionAttempts grows, and the field
                    // shakes and its underline turns red. The count is written out only on close or
                    // on a correct answer.
                    Debug.Log("anwer false: " + ActivityBoxManager.currentQuestionAnswer + " : att: " + questionAttempts);
                    iTween.ShakePosition(inf.gameObject, iTween.Hash("x", 15f, "time", 0.5f));
                    inf.gameObject.transform.Find("lineimage").GetComponent<Image>().color = new Color(1, 0, 0);
                }
            }
            catch (Exception)
            {
                inf.text = string.Empty;
            }
        }
        // Runs on every path, so the field is always empty after a submit.
        inf.text = string.Empty;
    }
    /// <summary>
    /// Sets the clue's status to 2 under both the team's clues and the user's availableClues. It
    /// then queries the user's clues whose status is 2. When that count equals
    /// CluesManager.cluesGraph.count (for example 6 of 6), the event is marked completed, the map
    /// status is refreshed and one location record is written. The writes are started without
    /// waiting for them to finish.
    /// </summary>
    public static void UpdatingStaticCluesStatus()
    {
        Debug.Log("Bravivia: ActivityBoxUI:\t" + "Updating static clues" + "users/"+PlayerPrefsManager.GetUserDBId() + "/events/"+ EventManager.eventId+"/backpack/availableClues/" + cluesId + "/status");
        DatabaseReference mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        mDatabaseRef.Child("teams/"+EventManager.eventId+"/"+PlayerPrefsManager.GetTeamId()+ "/clues/" + cluesId + "/status").SetValueAsync(2);
        Debug.Log("teams/" + EventManager.eventId + "/" + PlayerPrefsManager.GetTeamId() + "/clues/" + UnsolvedMarker._markerLabel + "/status");
        mDatabaseRef.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableClues/" + cluesId + "/status").SetValueAsync(2);
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/availableClues/");
        // The continuation runs on the main thread, as it reads PlayerPrefs and the location.
        reference.OrderByChild("status").EqualTo(2).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted)
            {
                Debug.Log("Bravivia: ActivityBoxUI:\t" + "Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // Value is null when the query finds no clue with status 2, and only the log runs.
                if (snapshot.Key != null && snapshot.Value != null)
                {
                    // Only an exact match counts; 5 of 6 does nothing.
                    if (snapshot.ChildrenCount == CluesManager.cluesGraph.count)
                    {
                        Debug.Log("Bravivia: ActivityBoxUI:\t" + "All clues solve" + snapshot.ChildrenCount);
                        GameManager._isStaticCluesCompleted = 1;
                        mDatabaseRef.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/isCompleted").SetValueAsync(true);

                        MapHandler.UpdateStatus();
                        // Cleared first because the record below is built with this flag as its
                        // last argument.
                        SendingLocationToFireBase._isPann = false;    
                        print("write data: " + EventManager.eventId + "team id " + PlayerPrefsManager.GetTeamId() + "Team static: " + PlayerPrefsManager.GetIsStatic() + " " + PlayerPrefs.GetString("isStatic"));
                        // Latitude comes from currentLatLong.y and longitude from .x. The
                        // timestamp is local time in year-month-day, then "T", then
                        // hour:minute:second form, with no zone.
                        SendingLocationToFireBase location = new SendingLocationToFireBase(EventManager.eventId, LocationManager.currentLatLong.y, LocationManager.currentLatLong.x, LocationManager.CLUES_RADIUS, "todo", PlayerPrefsManager.GetUserDBId(), PlayerPrefsManager.GetTeamId(), PlayerPrefsManager.GetIsStatic(),System.DateTime.Now.ToString ("yyyy'-'MM'-'dd'T'HH':'mm':'ss"),SendingLocationToFireBase._isPann);
                        location.WriteLoc();   

                    }

                }
                else
                {
                    Debug.Log("error");
                }

            }
        });
    }
    /// <summary>
    /// Polls every 0.5 s while the counter is "0". "1" means a voucher was won and is claimed; "-1"
    /// means none was won. In every case the backpack voucherflag and the counter go back to 0 afterwards.
    /// </summary>
    IEnumerator CheckingVoucher()
    {
        // Started from Update when VoucherManager.voucherWon is raised; each pass of the loop asks
        // the handler to refresh the counter.
        VoucherHandler voucherHandler = new VoucherHandler();

        while (VoucherManager.usedVoucherCounter == "0")
        {

            voucherHandler.CheckVoucherUpdation();
            print("getting voucher updation : ");
            yield return new WaitForSeconds(0.5f);
        }
        if (VoucherManager.usedVoucherCounter == "1")
        {
            print("Voucher won ");
            voucherHandler.GetVoucher();
            voucherHandler.UsedVoucher();
            VoucherUI.vUpadate = true;

        }
        else if (VoucherManager.usedVoucherCounter == "-1")
        {
            Debug.Log("You didn't get any voucher: " + VoucherManager.usedVoucherCounter);
        }
        Debug.Log("voucher counter value: " + VoucherManager.usedVoucherCounter);

        // Links the database before the voucherflag reset below is written.
        FireBaseHandler.LinkToDatabase();
        print("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/voucherflag");

        DatabaseReference mDatabaseRef = FirebaseDatabase.DefaultInstance.RootReference;
        mDatabaseRef.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/voucherflag").SetValueAsync(0);
        VoucherManager.usedVoucherCounter = "0";
        Debug.Log("finishing voucher settings");
    }
    /// <summary>
    /// Called by name from RiddleSubmitButton. It builds the leaderboard, shows the answer fields
    /// again for the next question, and swaps the activity box for the share box.
    /// </summary>
    void closect()
    {
        LeaderBoardHandler lbh = new LeaderBoardHandler();
        lbh.GenerateLeaderBoard();
        answerFields.SetActive(true);
        activityBox.SetActive(false);
        activityShareBox.SetActive(true);
    }
    /// <summary>
    /// Static so callers elsewhere can open the box; the question then shows on the first Update in
    /// which QuestionManager._isQuestionsLoaded is also true.
    /// </summary>
    public static void OpenActivityBoxUI()
    {
        ActivityBoxManager.attempts = 0;
        isActivityBoxOpened = true;
    }

    /// <summary>
    /// Closing without solving counts as one attempt. It writes the question as not completed,
    /// queues task "1" and clears the loaded flag, so a pending load does not reopen the box.
    /// </summary>
    public void CloseActivityBox(InputField inf)
    {
        inf.text = string.Empty;

        //attempts
        questionAttempts++;
        answerFields.SetActive(true);

        QuestionManager.WriteQuestioninBackpack(UnsolvedMarker._markerLabel, "not completed", false, questionAttempts, "null", questionPoints, questionString, questionAnswer, questionId);
        QuestionManager.WriteQuestioninTaskQueue("1");
        QuestionManager._isQuestionsLoaded = false;
        ActivityBoxManager._openedBox = false;
    }

    /// <summary>
    /// Each frame it checks three flags set elsewhere: a loaded question while the box is open, a
    /// won voucher, and an AR marker.
    /// </summary>
    void Update()
    {
        if (QuestionManager._isQuestionsLoaded && isActivityBoxOpened)
        {
            Debug.Log("Bravivia: ActivityBoxUI:\tDisplaying question: " + QuestionManager._isQuestionsLoaded);
            // Cleared at once so this block runs a single time for each load.
            QuestionManager._isQuestionsLoaded = false;
            uiHelper.HideShowTextLog();
            // An empty list or a marker with no entry gets a new entry built from the current
            // question. A marker that already has an entry shows its cached question again, even
            // if a different question was just loaded.
            if (ActivityBoxManager.qmList.Count > 0)
            {
                if (ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel) == null)
                {
                    Debug.Log("Bravivia: ActivityBoxUI:\tshowing new question: " + ActivityBoxManager.currentQuestionString + "ans: " + ActivityBoxManager.currentQuestionAnswer);
                    // The new entry stores ActivityBoxManager.attempts, which OpenActivityBoxUI
                    // set to 0.
                    ActivityBoxManager.qmList.Add(
                        new QuestionMarkerHandler(UnsolvedMarker._markerLabel, ActivityBoxManager.currentQuestionString, ActivityBoxManager.currentQuestionAnswer, QuestionManager._questionPoints, QuestionManager.currentQuestionId, ActivityBoxManager.attempts)
                    );
                    //to disctract ansswers which were not included in the first played event. e.g it is in list but new id is added or it's a new event's first activity box
                    QuestionManager.mqId = QuestionManager.currentQuestionId;
                    QuestionManager.mqPoints = QuestionManager._questionPoints;
                    //completing questions due to timeout
                    questionId = QuestionManager.currentQuestionId;
                    questionString = ActivityBoxManager.currentQuestionString;
                    questionAnswer = ActivityBoxManager.currentQuestionAnswer;
                    questionPoints = QuestionManager._questionPoints;

                    questionAttempts = ActivityBoxManager.attempts;
                    // The displayed text always has a newline appended.
                    _questionText.text = ActivityBoxManager.currentQuestionString + "\n";
                    _activityBox.SetActive(true);
                }
                else
                {
                    _questionText.text = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mquestion + "\n";
                    //for drawn container
                    QuestionManager.mqId = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mQuestionId;
                    QuestionManager.mqPoints = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mpoints;

                    //completing questions due to timeout
                    questionId = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mQuestionId;
                    questionString = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mquestion;
                    questionAnswer = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).manswer;
                    questionPoints = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mpoints;

                    questionAttempts = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mqattemps;
                    // The cached entry's stored attempts is replaced by
                    // ActivityBoxManager.attempts. That value was reset to 0 in OpenActivityBoxUI,
                    // but questionAttempts keeps the earlier value.
                    ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mqattemps = ActivityBoxManager.attempts;
                    print("number of attempts" + ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mqattemps);
                    _activityBox.SetActive(true);
                }
            }
            else
            {
                Debug.Log("Bravivia: ActivityBoxUI:\tshowing new question");
                // This branch sets no questionAttempts; the read after the branches sets it.
                ActivityBoxManager.qmList.Add(
                    new QuestionMarkerHandler(UnsolvedMarker._markerLabel, ActivityBoxManager.currentQuestionString, ActivityBoxManager.currentQuestionAnswer, QuestionManager._questionPoints, QuestionManager.currentQuestionId, ActivityBoxManager.attempts)
                );
                //to disctract ansswers which were not included in the first played event. e.g it is in list but new id is added or it's a new event's first activity box
                QuestionManager.mqId = QuestionManager.currentQuestionId;
                QuestionManager.mqPoints = QuestionManager._questionPoints;
                //completing questions due to timeout
                questionId = QuestionManager.currentQuestionId;
                questionString = ActivityBoxManager.currentQuestionString;
                questionAnswer = ActivityBoxManager.currentQuestionAnswer;
                questionPoints = QuestionManager._questionPoints;
                _questionText.text = ActivityBoxManager.currentQuestionString + "\n";

                _activityBox.SetActive(true);
            }
            // Lowered so the question is not shown again until the next OpenActivityBoxUI.
            isActivityBoxOpened = false;
            //attempts
            questionAttempts = ActivityBoxManager.qmList.Find(x => x.markerId == UnsolvedMarker._markerLabel).mqattemps;
        }
        // One-shot: the flag is lowered before the coroutine starts, so it runs once per win.
        if (VoucherManager.voucherWon)
        {
            VoucherManager.voucherWon = false;
            StartCoroutine(CheckingVoucher());
        }
        // The AR label's second '-' part is the text shown. For example "Scn-Txt,a,30" shows
        // "Txt,a,30".
        if (ARManager._isARMarker)
        {
            arActivityBox.SetActive(true);
            ActivityBoxManager._openedBox = true;
            arActivityText.text = ArMarkerHandler._ARmarkerLabel.Split('-')[1];
            ARManager._isARMarker = false;
        }
    }

    public void closeArBox()
    {
        ARManager._isARMarker = false;
        arActivityBox.SetActive(false);
        ActivityBoxManager._openedBox = false;
    }
    /// <summary>
    /// Takes the score from the label's third comma part and the scene from the text before the
    /// first '-'. With "Scn-Txt,a,30" the score is 30 and the scene "Scn". int.Parse throws if that
    /// part is not an integer.
    /// </summary>
    public void ArButtonMethod()
    {
        uiHelper.BlockClick();
        ARManager.arActivityScore = int.Parse(ArMarkerHandler._ARmarkerLabel.Split(',')[2]);
        SceneManager.LoadScene(ArMarkerHandler._ARmarkerLabel.Split('-')[0]);
    }
    /////////ACTIVITY SHARING METHOD

    public void ActivityShareButton(Button b)
    {
        activitySharePreview.SetActive(true);
        Debug.Log("Bravivia: ActivityBoxUI:\t" + "Sharing on FB");
        StartCoroutine(SharingMethod(b.name,string.Empty,null));

    }

    /// <summary>
    /// The button holder g is hidden before the screenshot is taken. SharingMethod shows it again
    /// and hides its parent once sharing is done.
    /// </summary>
    public void RewardfBShareButton(GameObject g )
    {
        g.SetActive(false);
        StartCoroutine(SharingMethod("fb","reward",g));

    }
    public void RewardNativeShareButton(GameObject g )
    {
        g.SetActive(false);
        StartCoroutine(SharingMethod("native","reward",g));
    }

    /// <summary>
    /// Deletes the old screenshot so the wait loop below only ends once the new file exists. It
    /// also destroys the previous share texture before storing the newly read one. The loop has no
    /// time limit.
    /// </summary>
    IEnumerator SharingMethod(string type, string shFrom, GameObject buttonsH)
    {
        //capture Screenshot
        string screenShotPath = Application.persistentDataPath + "/screenshot.png";
        if (File.Exists(screenShotPath))
        {
            File.Delete(screenShotPath);
        }
        ScreenCapture.CaptureScreenshot("screenshot.png");
        int width = Screen.width;
        int height = Screen.height;
        Destroy(MediaActivityManager.fbShareImage);
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        MediaActivityManager.fbShareImage = tex;

        yield return new WaitForSeconds(1f);
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSeconds(0.05f);
            Debug.Log("image file does not exist");
        }

        if (!type.Contains("fb"))
        {
            NativeShare.Share("https://share.example/hunt/", screenShotPath, "", "", "image/png",true, "", false);
        }
        else
        {
            Debug.Log("Bravivia: ActivityBoxUI:\tfb sharing method");
            NativeShare.Share("https://share.example/hunt/", screenShotPath, "", "", "image/png", true, "", true);
            // After an fb share, mqPoints, which otherwise holds the current question's points, is
            // set to 25 just before the user points are updated.
            QuestionManager.mqPoints = 25;
            UserProfileManager.UpdatingUserPoints();
        }
        activityShareBox.SetActive(false);
        activitySharePreview.SetActive(false);
        // Only the reward buttons pass a holder; for them buttonsH is shown again and its parent
        // panel is closed.
        if(shFrom == "reward") {
            buttonsH.SetActive(true);
            buttonsH.transform.parent.gameObject.SetActive(false);
        }

    }
}
