/*
 * Downloads map marker prefabs from asset bundles found through Firebase Storage and the Realtime
 * Database, keeps them in static fields, and places, swaps and queries 3D markers on the map
 * control. Awake either starts the event bundle download or takes the offline prefabs set in the
 * inspector, and both paths end by setting MarkerManager._isMarkerDownloded and
 * LocationManager._getLoc. The download coroutines wait on the shared _isURlGet flag, which
 * Firebase callbacks set, then pass each URL to LoadBundle. LoadBundle caches bundles by URL and
 * fills the solved, unsolved and brand prefab fields. The plotting methods read those fields, and
 * label lookups depend on the static control that plotting sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Firebase.Unity;
using Firebase;
using Firebase.Extensions;
using Firebase.Unity.Editor;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Storage;


public class MarkerBaseHandler : MonoBehaviour
{
    #region declarations

    private string BraviviaTag = "Bravivia: MarkerBaseHandler:\t";
    /// <summary>
    /// Every added marker has its default scale multiplied by MARKER_SCALE and its altitude set to
    /// MARKER_ALTITUDE.
    /// </summary>
    private const float MARKER_SCALE = 20F;
    private const float MARKER_ALTITUDE = 1.25F;

    private OnlineMapsMarker3D marker3D;
    private OnlineMapsMarker3D tempmarker3D;
    /// <summary>
    /// The plotting methods capture the map control here, and SearchMarkerInList and changeMarker
    /// read it, so a marker must be plotted before either of those runs.
    /// </summary>
    public static OnlineMapsControlBase3D control;
    public static OnlineMapsMarker3D currentMarker;
    public static DataSnapshot bpquestions;

    public static GameObject solvedMarker;
    public static GameObject unSolvedMarker;
    public static GameObject _ARMarker;
    //brand markers
    public static List<GameObject> solvedbrandmarkers = new List<GameObject>();
    /// <summary>
    /// LoadBundle fills both brand lists together, adding one solved and one unsolved prefab per
    /// brand, so the same index in each list refers to the same brand.
    /// </summary>
    public static List<GameObject> unsolvedbrandmarkers = new List<GameObject>();
    //brand markers counter
    private static int brandmarkerCount = 0;

    /// <summary>
    /// Holds the URLs already handed to the asset bundle download, shared across instances, so each
    /// bundle URL is downloaded only once.
    /// </summary>
    public static List<string> markerURLList = new List<string>();

    public GameObject offlineSolvedMarker;
    public GameObject offlineUnSolvedMarker;
    public GameObject ARMarker;

    AssetBundle brandBundle;
    /// <summary>
    /// Firebase continuations set this off the main thread and the download coroutines poll it.
    /// Both coroutines share the flag, and each resets it to false when it finishes.
    /// </summary>
    bool _isURlGet = false;
    public bool test = false;
    private GameObject newMarker;

    #endregion

    #region Unityfunctions
    /// <summary>
    /// Assigns the static prefab fields before any plotting can read them, choosing between the
    /// online download and the offline prefabs.
    /// </summary>
    void Awake()
    {
        _ARMarker = ARMarker;
        // These placeholder objects keep the static prefab fields from being null until a download
        // replaces them.
        newMarker = new GameObject();
        solvedMarker = new GameObject();
        unSolvedMarker = new GameObject();

        if (!MarkerManager._usedOfflineMarkers)
        {
            StartCoroutine(MarkerDownload(EventManager.eventId, "event"));

            print("online asset bundles");
        }
        else
        {
            // In offline mode no download happens, so the ready flags are set at once and location
            // handling can start.
            solvedMarker = offlineSolvedMarker;
            unSolvedMarker = offlineUnSolvedMarker;
            MarkerManager._isMarkerDownloded = true;
            LocationManager._getLoc = true;
        }
    }
    #endregion

    #region AssetBundle Download
    /// <summary>
    /// Loads every brand bundle listed in the database, one after another, and then raises the same
    /// ready flags that MarkerDownload raises.
    /// </summary>
    IEnumerator BrandMarkerDownload()
    {
        MarkerManager.brandBundlesList = new List<AssetBundle>();
        Debug.Log(BraviviaTag + "Downloading brand markers");
        _isURlGet = false;
        List<string> localUri = new List<string>();
        //Brand list url extracted form Firebase
        FireBaseHandler.LinkToDatabase();
        try
        {
            // Each child under bundles1/Android holds a bundle URL as its value and a brand id as
            // its key. They are stored as "url,key", for example "u/b1.bundle,b1", and split again
            // at the comma when loaded.
            FirebaseDatabase.DefaultInstance.GetReference("bundles1").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log(BraviviaTag + "Error: " + task.Exception);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    if (snapshot.Value != null && snapshot.ChildrenCount > 0)
                    {
                        if (snapshot.Child("Android").ChildrenCount > 0)
                        {
                            //brands reference
                            foreach (DataSnapshot item in snapshot.Child("Android").Children)
                            {
                                localUri.Add(item.Value.ToString() + "," + item.Key);
                            }
                        }
                    }
                }
                // Set also on a fault or an empty node, so the loop below ends with no brand URLs.
                _isURlGet = true;
            });
        }
        catch(Exception e)
        {
            Debug.Log("loading marker from exception:"+e.Message);
        }


        // Polls every half second until the database callback has run, because the callback cannot
        // resume the coroutine directly.
        while (!_isURlGet)
        {
            yield return new WaitForSeconds(0.5f);
        }

        foreach (var _url in localUri)
        {
            // Brands load one at a time, each LoadBundle finishing before the next begins, so the
            // brand lists fill in the same order as the database children.
            yield return StartCoroutine(LoadBundle(_url.Split(',')[0], "brand", _url.Split(',')[1]));
        }

        _isURlGet = false;
        MarkerManager._isMarkerDownloded = true;
        LocationManager._getLoc = true;
    }

    /// <summary>
    /// Resolves the event's marker bundle URL in Storage, loads it as the "event" bundle, and then
    /// marks markers as ready.
    /// </summary>
    private IEnumerator MarkerDownload(string eventid, string type)
    {
        Debug.Log(BraviviaTag + "marker download by " + eventid + " type: " + type);
        string uri = string.Empty;
        FirebaseStorage storage = FirebaseStorage.DefaultInstance;

        try
        {
            string name = "_2017_marker";
            // For example, eventid "EV1" gives fireBaseDBFileUrl + "markers/ev1_2017_marker". The
            // event id is lower-cased first.
            StorageReference storageReference = FirebaseStorage.DefaultInstance.GetReferenceFromUrl(FireBaseHandler.fireBaseDBFileUrl + "markers/" + eventid.ToLower() + name);
            storageReference.GetDownloadUrlAsync().ContinueWith((task) =>
            {
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.Log(task.Exception);
                    // On failure a fallback bundle is requested, and the flag is still set, so
                    // LoadBundle below runs with an empty uri.
                    GetURIMarker();
                    Debug.Log(BraviviaTag + "Error occured while downloding marker assets");
                    // Handle any errors
                    _isURlGet = true;
                }
                else
                {
                    uri = task.Result.OriginalString;
                    _isURlGet = true;
                }
            });
        }
        catch(Exception e)
        {
            Debug.Log("loading marker from exception:" + e.Message);
            GetURIMarker();
        }

        while (!_isURlGet)
        {
            yield return new WaitForSeconds(0.5f);
        }

        Debug.Log(BraviviaTag + "loading marker " + eventid + " type: " + type + ": \n" + uri);
        // Runs only after the callback has set the flag, so uri holds the resolved URL when the
        // lookup succeeded.
        yield return StartCoroutine(LoadBundle(uri, type, eventid));

        _isURlGet = false;
        MarkerManager._isMarkerDownloded = true;
        LocationManager._getLoc = true;
    }

    /// <summary>
    /// Resolves a fixed fallback bundle under markers/ and, on success, loads it as the event
    /// bundle with an empty brand id. ContinueWithOnMainThread is used because StartCoroutine must
    /// run on the main thread.
    /// </summary>
    private void GetURIMarker()
    {
        string uri = string.Empty;
        string name = "madhunt_marker";
        StorageReference storageReference = FirebaseStorage.DefaultInstance.GetReferenceFromUrl(FireBaseHandler.fireBaseDBFileUrl + "markers/" + name);
        storageReference.GetDownloadUrlAsync().ContinueWithOnMainThread((task) =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.Log(task.Exception);
            }
            else
            {
                uri = task.Result.OriginalString;
                Debug.Log("loadb method: " + uri);
                StartCoroutine(LoadBundle(uri, "event", string.Empty));
            }
        });
    }


    /// <summary>
    /// Downloads a bundle URL if it is new, then reads the marker prefabs from it. "event" fills
    /// solvedMarker and unSolvedMarker, and "brand" appends to the brand lists, falling back to the
    /// offline prefabs when loading fails.
    /// </summary>
    IEnumerator LoadBundle(string uri, string type, string brandid)
    {

        // Both branches download only when the URL is not yet in markerURLList. A repeated URL
        // skips the download, and getAssetBundle below fetches the bundle already held.
        if (markerURLList.Count == 0)
        {
            markerURLList.Add(uri);
            yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(uri, 0));
        }
        else
        {
            if (!markerURLList.Contains(uri))
            {
                markerURLList.Add(uri);
                yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(uri, 0));
            }
        }

        if (type == "event")
        {
            try
            {
                MarkerManager.markerBundles = AssetBundleManager.getAssetBundle(uri, 0);
                print("marker download -- solvedmarker_" + MarkerManager.markerBundles);
                // The prefab names are "solvedmarker_" or "unsolvedmarker_" followed by the event
                // id. A null bundle or a missing asset gives null here.
                solvedMarker = LoadMarkerFromAssetBundle("solvedmarker_" + EventManager.eventId, MarkerManager.markerBundles);
                unSolvedMarker = LoadMarkerFromAssetBundle("unsolvedmarker_" + EventManager.eventId, MarkerManager.markerBundles);

                // When a prefab is null this GetComponent call throws, which sends control to the
                // catch and its offline prefabs.
                if (unSolvedMarker.GetComponent<UnsolvedMarker>() != null)
                {
                    print(BraviviaTag + "script is attached to marker");
                }
                else
                {
                    print(BraviviaTag + "script is not attached to marker");
                    // Unsolved markers need the UnsolvedMarker component, which is added when the
                    // prefab lacks it.
                    unSolvedMarker.AddComponent<UnsolvedMarker>();
                }

            }
            catch (Exception e)
            {
                Debug.Log(BraviviaTag + "exception cought : " + e.Message);
                // Here the inspector's offline prefabs become the event markers.
                solvedMarker = offlineSolvedMarker;
                unSolvedMarker = offlineUnSolvedMarker;

                if (unSolvedMarker.GetComponent<UnsolvedMarker>() != null)
                {
                    print(BraviviaTag + "script is attached to marker");
                }
                else
                {
                    print(BraviviaTag + "script is not attached to marker");
                    unSolvedMarker.AddComponent<UnsolvedMarker>();
                }
            }

            Debug.Log("calling brands after events downloads");
            test = true;
            
        }
        else if (type == "brand")
        {
            Debug.Log("brand uri: "+uri);
            try
            {
                brandBundle = AssetBundleManager.getAssetBundle(uri, 0);
                MarkerManager.brandBundlesList.Add(brandBundle);
            }
            catch(Exception e)
            {
                Debug.Log("Loading brandid Assets bundle: "+e.Message);
            }
            print("brand marker download -- solvedmarker_" + brandBundle);
            Debug.Log("brandname : "+MarkerManager.brandBundlesList.Count+" "+brandid);

            GameObject _solvedmarker;
            GameObject _unSolvedmarker = new GameObject();
            try
            {
                // The bundle is chosen as the first one whose name contains the brand id. When no
                // bundle matches, the prefabs come back null without throwing, and the
                // GetComponent check below throws instead, reaching the second fallback.
                _solvedmarker = LoadMarkerFromAssetBundle("solvedmarker_" + brandid, MarkerManager.brandBundlesList.Find(x => x.name.Contains(brandid)));
                _unSolvedmarker = LoadMarkerFromAssetBundle("unsolvedmarker_" + brandid, MarkerManager.brandBundlesList.Find(x => x.name.Contains(brandid)));
            }
            catch (Exception e)
            {
                Debug.Log("exception caught : " + e.Message+"  "+brandid);
                // A hidden copy of the offline prefab per brand, renamed so that later name lookups by
                // brand id find it.
                _solvedmarker = Instantiate(offlineSolvedMarker);
                _solvedmarker.SetActive(false);
                _solvedmarker.name = "solvedmarker_" + brandid;
                _unSolvedmarker = Instantiate(offlineUnSolvedMarker);
                _unSolvedmarker.SetActive(false);
                _unSolvedmarker.name = "unsolvedmarker_"+brandid;
            }

            try
            {
                if (_unSolvedmarker.GetComponent<UnsolvedMarker>() != null)
                {
                    print(BraviviaTag + "script is attached to marker: "+ _unSolvedmarker.name);
                }
                else
                {
                    print(BraviviaTag + "script is not attached to marker");
                    _unSolvedmarker.AddComponent<UnsolvedMarker>();
                }
            }catch(Exception e)
            {
                Debug.Log("exception cought in marker downloading: "+e.Message);
                // This builds the same hidden renamed offline copies as the first catch, so each
                // brand still gets one entry in both lists.
                _solvedmarker = Instantiate(offlineSolvedMarker);
                _solvedmarker.SetActive(false);
                _solvedmarker.name = "solvedmarker_" + brandid;
                _unSolvedmarker = Instantiate(offlineUnSolvedMarker);
                _unSolvedmarker.SetActive(false);
                _unSolvedmarker.name = "unsolvedmarker_" + brandid;

                if (_unSolvedmarker.GetComponent<UnsolvedMarker>() != null)
                {
                    print(BraviviaTag + "script is attached to marker: " + _unSolvedmarker.name);
                }
                else
                {
                    print(BraviviaTag + "script is not attached to marker");
                    _unSolvedmarker.AddComponent<UnsolvedMarker>();
                }
            }

            // One entry is added per brand to each list, in download order, and
            // LoadRandomMarkerOnPos walks them in that order.
            solvedbrandmarkers.Add(_solvedmarker);
            unsolvedbrandmarkers.Add(_unSolvedmarker);
        }


    }
    #endregion

    #region markerPlotmethods

    /// <summary>
    /// Places one marker from a "lat,lng" string, choosing the AR, unsolved or solved prefab. It
    /// does nothing when no map control exists.
    /// </summary>
    public void LoadMarkerOnPos(string markertype, string markerLoc, string markerLabel, bool state = false)
    {
        control = OnlineMapsControlBase3D.instance;
        if (control == null)
        {
            return;
        }

        // Parsing uses the invariant culture so a dot is always the decimal separator. For
        // example, "12.97,77.59" gives latitude 12.97 and longitude 77.59.
        string[] markerGeoLocation = markerLoc.Split(',');
        float _Latitude = float.Parse(markerGeoLocation[0], CultureInfo.InvariantCulture);
        float _Longitude = float.Parse(markerGeoLocation[1], CultureInfo.InvariantCulture);

        if (markertype == "AR")
        {
            // Any other markertype falls through to the solved prefab.
            newMarker = _ARMarker;
            Debug.Log("plotting ar marker: " + newMarker);
        }
        else if (markertype == "unsolvedmarker")
        {
            newMarker = unSolvedMarker;
        }
        else
        {
            newMarker = solvedMarker;
        }


        // The map takes x as longitude and y as latitude, the reverse of the input order.
        Vector2 _markerPos = new Vector2(_Longitude, _Latitude);
        // The prefab's scale is reset first, so the multiplication by MARKER_SCALE always starts
        // from the same size.
        newMarker.transform.localScale = new Vector3(1, 1, 1);
        marker3D = control.AddMarker3D(_markerPos, newMarker);
        marker3D.label = markerLabel;
        marker3D.scale *= MARKER_SCALE;
        marker3D.altitude = MARKER_ALTITUDE;

    }

    /// <summary>
    /// Places a brand marker. With an empty brandType it cycles through the brand lists; otherwise
    /// it picks the brand whose prefab name contains brandType.
    /// </summary>
    public void LoadRandomMarkerOnPos(string markertype, string markerLoc, string markerLabel, string brandType)
    {
        print("Random marker plotting");
        control = OnlineMapsControlBase3D.instance;
        if (control == null)
        {
            return;
        }
        string[] markerGeoLocation = markerLoc.Split(',');
        float _Latitude = float.Parse(markerGeoLocation[0], CultureInfo.InvariantCulture);
        float _Longitude = float.Parse(markerGeoLocation[1], CultureInfo.InvariantCulture);


        // The static counter is shared by solved and unsolved placements and is bounded by the
        // unsolved list's count.
        if (brandType == String.Empty)
        {
            if (markertype == "unsolvedmarker")
            {
                newMarker = unsolvedbrandmarkers[brandmarkerCount].gameObject;
            }
            else
            {
                newMarker = solvedbrandmarkers[brandmarkerCount].gameObject;
            }

            Debug.Log("counting check for brand marker generation: "+brandmarkerCount+" "+unsolvedbrandmarkers.Count);
            // With three brands the counter goes 0, 1, 2 and then wraps back to 0.
            if (brandmarkerCount == (unsolvedbrandmarkers.Count - 1))
            {
                brandmarkerCount = 0;
            }
            else
            {
                brandmarkerCount++;
            }
        }
        else
        {
            if (markertype == "unsolvedmarker")
            {
                // When no brand name matches, the event's unsolved prefab is used instead.
                newMarker = (unsolvedbrandmarkers.Find(x => x.name.Contains(brandType)) ?? unSolvedMarker).gameObject;
            }
            else
            {
                try
                {
                    // When no brand name matches, Find returns null and .gameObject throws, so the
                    // catch uses the event's solved prefab.
                    newMarker = solvedbrandmarkers.Find(x => x.name.Contains(brandType)).gameObject;
                }catch(Exception e)
                {
                    print(e.Message);
                    newMarker = solvedMarker;
                }
            }

        }


        Vector2 _markerPos = new Vector2(_Longitude, _Latitude);
        newMarker.transform.localScale = new Vector3(1, 1, 1);
        marker3D = control.AddMarker3D(_markerPos, newMarker);
        marker3D.label = markerLabel;
        marker3D.scale *= MARKER_SCALE;
        marker3D.altitude = MARKER_ALTITUDE;
        Debug.Log(BraviviaTag + "markers Download Success.... ");

    }

    #endregion

    #region Marker related Methods

    /// <summary>
    /// Returns the prefab with the given asset name, or null when the bundle is null or holds no
    /// GameObject by that name.
    /// </summary>
    private GameObject LoadMarkerFromAssetBundle(string markerType, AssetBundle markerBundles)
    {
        if (markerBundles != null)
        {
            return markerBundles.LoadAsset(markerType) as GameObject;
        }
        else
        {
            print(BraviviaTag + "Null marker:");
            return null;
        }
    }

    private void DestroyAssetObjects(ref AssetBundle markerBundles)
    {
        // Unload(true) also destroys the objects loaded from the bundle, so the prefabs taken from
        // it are no longer usable.
        markerBundles.Unload(true);
    }

    /// <summary>
    /// Replaces the marker that has the given label with a solved prefab at the same position,
    /// keeping scale and altitude consistent with plotting.
    /// </summary>
    public void changeMarker(string markerlabel, string markerType)
    {
        print(BraviviaTag + "change marker asset: " + markerlabel);
        GameObject m = null;
        OnlineMapsMarker3D oldmarker = SearchMarkerInList(markerlabel);

        // "madhunt" and the current event id both map to the event's solved prefab.
        if (markerType == "madhunt")
        {
            Debug.Log(BraviviaTag+solvedMarker);
            m = solvedMarker;
        }
        else if (markerType == EventManager.eventId)
        {
            m = solvedMarker;
        }
        else
        {
            // Any other markerType selects the brand solved prefab whose name contains it.
            m = solvedbrandmarkers.Find(x => x.name.Contains(markerType));
        }

        double _Latitude;
        double _Longitude;
        // TrimStart strips every leading 'u' or 'n', so "un12" becomes "12".
        String solvedLabel = oldmarker.label.TrimStart('u', 'n');

        // The old marker is removed and its position then read, so the new marker appears at the
        // same spot.
        control.RemoveMarker3D(oldmarker);
        oldmarker.GetPosition(out _Latitude, out _Longitude);
        marker3D = control.AddMarker3D(new Vector2((float)_Latitude, (float)_Longitude), m);
        marker3D.label = solvedLabel;
        marker3D.scale *= MARKER_SCALE;
        marker3D.altitude = MARKER_ALTITUDE;
    }

    /// <summary>
    /// Finds the closest unsolved clue node on an A* path from the graph's start to the device's
    /// last known location, and returns its key.
    /// </summary>
    public string GetNearestMarkerKey()
    {
        // Sets GoalCriteria to 30 before the search runs.
        GraphSearch.Node.GoalCriteria = 30;
        string nearestKey = string.Empty;
        Debug.Log("Get Nearest Marker Key: " + GraphSearch.Node.GoalCriteria);
        Debug.Log("total nodes in the graph: " + CluesManager.cluesGraph.count+" lat long: "+Input.location.lastData.latitude+" "+Input.location.lastData.longitude);
        // The goal node is built from the device's last GPS fix with empty key strings.
        AStar.AStar search = new AStar.AStar(CluesManager.cluesGraph.Start, new GraphSearch.Node(Input.location.lastData.latitude, Input.location.lastData.longitude, true, String.Empty, String.Empty));
        search.Run();
        MarkerBaseHandler.Print(search.GetPath());
        double _latitude = 0;
        double _longitude = 0;
        // This large starting value lets the first qualifying node become the minimum.
        double minDist = 99999999999;
        double dist;
        int count = 0;
        foreach (var node in search.GetPath())
        {
            count++;
            GraphSearch.Node pathNode = (GraphSearch.Node)node;
            dist = Utility.distFrom(pathNode.Lat, pathNode.Lng, Input.location.lastData.latitude, Input.location.lastData.longitude);
            Debug.Log("merker key 1: "+ pathNode.NodeKey + " - " +dist+" last min distance: "+minDist+", containg key "+ QuestionManager.solvedCluesHash.Contains(pathNode.NodeKey));
            // Nodes whose key is already in solvedCluesHash are skipped. If no node qualifies, the
            // coordinates stay at 0, 0 and the lookup below uses those.
            if (dist < minDist && !QuestionManager.solvedCluesHash.Contains(pathNode.NodeKey))
            {
                minDist = dist;
                _latitude = pathNode.Lat;
                _longitude = pathNode.Lng;
                Debug.Log("new minimum: "+minDist);
            }
            else
            {
                Debug.Log("old minimum: " + minDist);
            }
        }
        try
        {
            // The key is looked up again by coordinates. "Null key" is returned when no node has
            // those coordinates, and " null key" when the lookup throws.
            nearestKey = (CluesManager.cluesGraph.find(_latitude, _longitude) != null) ? CluesManager.cluesGraph.find(_latitude, _longitude).NodeKey : "Null key";
            Debug.Log("returning value nearest pos: " + nearestKey);
        }
        catch(Exception e)
        {
            nearestKey = " null key";
            Debug.Log(" in exception returning value nearest pos: " + nearestKey);
        }
        // The graph is refreshed after each search so that the next call starts from a fresh graph
        // state.
        CluesManager.cluesGraph.refresh();
        return nearestKey;
    }

    /// <summary>
    /// Stores the labelled marker in currentMarker and returns its distance from the device's last
    /// GPS fix as a float.
    /// </summary>
    public float GetMarkerPos(string markerLabel)
    {
       
        currentMarker = SearchMarkerInList(markerLabel);
        double _Latitude;
        double _Longitude;

        currentMarker.GetPosition(out _Latitude, out _Longitude);

        double dist = Utility.distFrom(_Longitude, _Latitude, Input.location.lastData.latitude, Input.location.lastData.longitude);
        return (float)dist;

    }

    /// <summary>
    /// Logs the index and coordinates of each path node. Every node must be a GraphSearch.Node, or
    /// the cast throws.
    /// </summary>
    public static void Print(IEnumerable<AStar.INode> path)
    {
        int i = 0;
        foreach (var node in path)
        {
            GraphSearch.Node pathNode = (GraphSearch.Node)node;
            Debug.Log("from search graph " + i + ":" + pathNode.Lat + " , " + pathNode.Lng);
            i++;
        }
    }

    /// <summary>
    /// Searches control.markers3D in order and returns the first marker whose label matches
    /// exactly.
    /// </summary>
    private OnlineMapsMarker3D SearchMarkerInList(string markerlabel)
    {
        // When nothing matches, this new unplaced marker is returned instead of null.
        OnlineMapsMarker3D marker = new OnlineMapsMarker3D();
        foreach (var m in control.markers3D)
        {
            if (m.label.Equals(markerlabel))
            {
                marker = m;
                break;
            }
        }
        return marker;
    }

    public void MarkerAssignedwithQuestion()
    {
    }

    /// <summary>
    /// The task completes with the answer once the asynchronous query has completed.
    /// </summary>
    public static Task<bool> SearchMarkerInBackpackQuestion(string markerlabel)
    {
        // Reads the user's backpack questions for the current event and completes with true only
        // if a question's markerid equals the label.
        print("finding marker in back pack: " + markerlabel);
        FireBaseHandler.LinkToDatabase();
        bool _found = false;
        print("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questions");
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.GetReference("users/" + PlayerPrefsManager.GetUserDBId() + "/events/" + EventManager.eventId + "/backpack/questions");
        return reference.GetValueAsync().ContinueWith(task =>
        {
            print("listening values");

            if (task.IsFaulted)
            {
                Debug.Log("Error: " + task.Exception);
            }
            else if (task.IsCompleted)
            {
                print("task is compketed ");
                // The last snapshot read is kept in the static bpquestions.
                bpquestions = task.Result;

                if (bpquestions.ChildrenCount > 0)
                {
                    foreach (DataSnapshot question in bpquestions.Children)
                    {
                        print("child marker: " + question.Child("markerid").Value.ToString() + " : " + markerlabel);
                        // The loop stops at the first match. A fault, an empty node or no match
                        // leaves the result false.
                        if (question.Child("markerid").Value.ToString() == markerlabel)
                        {
                            Debug.Log("found");
                            _found = true;
                            break;
                            
                        }
                        Debug.Log("not found");
                        _found = false;
                    }
                }
            }
            return _found;
        });
    }

    /// <summary>
    /// Records the current solved clue id in the local hash, and in the user's profile when type is
    /// the current event id.
    /// </summary>
    public static void AddSolvedCluesinProfile(string type)
    {
        print("added solved clues\n users/" + PlayerPrefsManager.GetUserDBId() + "/profile/solvedClues/" + EventManager.eventId + "/clues/" + MarkerManager.solvedClueId);
        // The local hash is updated for every type, before and independently of the database
        // write.
        QuestionManager.solvedCluesHash.Add(MarkerManager.solvedClueId);
        FireBaseHandler.LinkToDatabase();
        DatabaseReference reference = FirebaseDatabase.DefaultInstance.RootReference;

        if (type == EventManager.eventId)
        {
            // The write sets the value true and is not awaited, so a failure is not reported here.
            reference.Child("users/" + PlayerPrefsManager.GetUserDBId() + "/profile/solvedClues/" + EventManager.eventId + "/clues/" + MarkerManager.solvedClueId).SetRawJsonValueAsync("true");
        }
    }

    #endregion
}
