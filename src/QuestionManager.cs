using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current question, its points and the clues the player has solved in the current event, and the
/// writes that report question progress to the backpack and the task queue.
/// </summary>
public class QuestionManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: QuestionManager:\t";
    public static string mqId = string.Empty;
    public static string currentQuestionId = string.Empty;
    public static int mqPoints, _questionPoints, solvedCluesCount;
    public static bool _isQuestionsLoaded, _isSolvedClues;
    public static HashSet<string> solvedCluesHash = new HashSet<string>();

    // Questions opened in this event so far, one per marker the activity box has shown.
    public static int openedQuestionCount
    {
        get { return ActivityBoxManager.qmList == null ? 0 : ActivityBoxManager.qmList.Count; }
    }

    private bool solvedCluesAsked;

    private void Update()
    {
        // Read once per event (leaving an AR game or changing the event clears the flag), once the
        // user's database id is known: a first sign-in stores it a frame after this scene starts.
        if (!_isSolvedClues && !solvedCluesAsked && PlayerPrefsManager.GetUserDBId() != string.Empty)
        {
            solvedCluesAsked = true;
            CluesManager.solvedCluesStoreHash = new HashSet<string>();
            new CluesHandler().LoadSolvedClues();
        }
        if (CluesManager._isSolvedClues)
        {
            CluesManager._isSolvedClues = false;
            // Store entries are "clueKey,parentKey"; the map and the searches look clues up by key.
            foreach (string entry in CluesManager.solvedCluesStoreHash)
            {
                solvedCluesHash.Add(entry.Split(',')[0]);
            }
            solvedCluesCount = solvedCluesHash.Count;
            _isSolvedClues = true;
            Debug.Log(BraviviaTag + "solved clues: " + solvedCluesCount);
        }
    }

    public static void WriteQuestioninBackpack(string markerId, string action, bool solved, int attempts, string lifelines, int points, string questionString, string ansString, string qID)
    {
        QuestionHandler question = new QuestionHandler(markerId, action, solved, attempts, lifelines, DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"), points, questionString, ansString);
        question.WriteQuestionBackPack(qID);
    }

    public static void WriteQuestioninTaskQueue(string action)
    {
        QuestionWriteToTaskQueue task = new QuestionWriteToTaskQueue(PlayerPrefsManager.GetUserDBId(), mqId, EventManager.eventId, action, LocationManager.currentCity, string.Empty);
        task.WriteQuestionStatus();
    }

    public static void WriteDrawinTaskQueue(string city)
    {
        QuestionDraw draw = new QuestionDraw(PlayerPrefsManager.GetUserDBId(), EventManager.eventId, city, string.Empty);
        draw.WriteQuestionDraw();
    }
}
