/*
 * Holds plain data records that JsonUtility serializes from their public fields and writes as raw
 * JSON to the Realtime Database. QuestionHandler writes a question to the user's event backpack
 * under its question id, replacing any earlier value there. QuestionWriteToTaskQueue and
 * QuestionDraw each add a timestamped record under taskQueue using Push. Every write first calls
 * FireBaseHandler.LinkToDatabase and is not awaited.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Unity;
using Firebase;
using Firebase.Unity.Editor;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class QuestionHandler
{
    public string markerid = string.Empty;
    public string action = string.Empty;
    public bool solved = false;
    public int attempts = 0;
    public string questionString = string.Empty;
    public string ansString = string.Empty;
    public string lifelines = string.Empty;
    public string time = string.Empty;
    public int points = 0;

    public QuestionHandler(string markerid, string action, bool solved, int attempts, string lifelines, string time, int points, string questionString, string ansString)
    {
        this.markerid = markerid;
        this.action = action;
        this.solved = solved;
        this.attempts = attempts;
        this.lifelines = lifelines;
        this.time = time;
        this.points = points;
        this.questionString = questionString;
        this.ansString = ansString;
    }

    /// <summary>
    /// Writes this question's fields under the path for the current user, the current event and
    /// qID.
    /// </summary>
    public void WriteQuestionBackPack(string qID)
    {
        FireBaseHandler.LinkToDatabase();
        // A fresh copy is serialized so the JSON holds exactly the constructor fields.
        QuestionHandler newquestion = new QuestionHandler(markerid, action, solved, attempts, lifelines, time, points, questionString, ansString);
        string msg = JsonUtility.ToJson(newquestion);
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questions/" + qID).SetRawJsonValueAsync(msg);
    }


}

public class QuestionWriteToTaskQueue
{
    public string userid;
    public string question_id;
    public string event_id;
    public string action;
    public string cityid;
    public string timeStamp;


    public QuestionWriteToTaskQueue(string userid, string question_id, string event_id, string action, string cityid, string timeStamp)
    {
        this.userid = userid;
        this.question_id = question_id;
        this.event_id = event_id;
        this.action = action;
        this.cityid = cityid;
        this.timeStamp = timeStamp;
    }
    /// <summary>
    /// Appends a question status record under taskQueue/question.
    /// </summary>
    public void WriteQuestionStatus()
    {
        FireBaseHandler.LinkToDatabase();
        // The record takes LocationManager.currentCity and the current local time, not this
        // object's cityid and timeStamp. The time has the form yyyy-MM-ddTHH:mm:ss with no time
        // zone.
        QuestionWriteToTaskQueue newquestion = new QuestionWriteToTaskQueue(userid, question_id, event_id, action, LocationManager.currentCity
            , DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss")
            );
        string msg = JsonUtility.ToJson(newquestion);
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        // Push creates a new unique child, so each call adds a record rather than replacing one.
        reference.Child("taskQueue/question/").Push().SetRawJsonValueAsync(msg);
    }
}

public class QuestionDraw
{
    public string userid;
    public string eventid;
    public string cityid;
    public string timeStamp = string.Empty;

    public QuestionDraw(string userid, string eventid, string cityid, string timeStamp)
    {
        this.userid = userid;
        this.eventid = eventid;
        this.cityid = cityid;
        this.timeStamp = timeStamp;
    }

    /// <summary>
    /// Appends a draw record under taskQueue/draw, stamping it with the current local time in place
    /// of the stored timeStamp.
    /// </summary>
    public void WriteQuestionDraw()
    {
        FireBaseHandler.LinkToDatabase();
        QuestionDraw newquestion = new QuestionDraw(userid, eventid, cityid, DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"));
        string msg = JsonUtility.ToJson(newquestion);
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;
        reference.Child("taskQueue/draw/").Push().SetRawJsonValueAsync(msg);
    }
}

/// <summary>
/// A plain holder for a marker's question, answer, points, question id and attempt count.
/// </summary>
public class QuestionMarkerHandler
{
    public string markerId = string.Empty;
    public string mquestion = string.Empty;
    public string manswer = string.Empty;
    public int mpoints = 0;
    public string mQuestionId = string.Empty;
    public int mqattemps = 0;

    public QuestionMarkerHandler(string markerId, string mquestion, string manswer, int mpoints, string mQuestionId, int mqattemps)
    {
        this.markerId = markerId;
        this.mquestion = mquestion;
        this.manswer = manswer;
        this.mpoints = mpoints;
        this.mQuestionId = mQuestionId;
        this.mqattemps = mqattemps;
    }


}
