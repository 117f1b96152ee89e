/*
 * Holds static clue state shared across scenes, including the clue graph that Start replaces with
 * an empty one. CluesBuildingGraphs passes the stored cluesSnapshotM to CluesHandler to build the
 * graph, so that snapshot must be set first.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using GraphSearch;

public class CluesManager : MonoBehaviour
{

    const string BraviviaTag = "Bravivia: CluesManager: \t";

    public static HashSet<string>  solvedCluesStoreHash;
    public static int solvedCluesCounter;
    public static Graph cluesGraph = null;
    public static int cluesCounter;
    public static DataSnapshot cluesSnapshotM;
    public static bool _isSolvedClues;
    // Use this for initialization
    void Start()
    {
        print(BraviviaTag + "start");
        cluesGraph = new Graph();
    }


    public static void CluesBuildingGraphs()
    {
        CluesHandler ch = new CluesHandler();
        ch.BuildCluesGraph(cluesSnapshotM);
    }
}
