/*
 * Watches the OnlineMaps centre and raises the static OnMapPan event when the centre has moved at
 * least MIN_PAN_DISTANCE from the last reported centre. Start records the first position and
 * subscribes to the map's position changes.
 */
using UnityEngine;

public class MapPanTest : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: MapPanTest:\t";

    public delegate void PanDelegate(Vector2 center);

    public static event PanDelegate OnMapPan;

    static OnlineMaps map
    {
        get { return OnlineMaps.instance; }
    }

    Vector2 currentLoc;
    Vector2 lastLoc;
    const double MIN_PAN_DISTANCE = 200;

    bool upDateLoc;

    // Use this for initialization
    void Start()
    {
        currentLoc = map.position;
        map.OnChangePosition += OnChangePosition;
    }

    void OnChangePosition()
    {
        Vector2 currentCenter = map.position;

        double distCovered = Utility.distFrom(currentCenter.y, currentCenter.x, currentLoc.y, currentLoc.x);

        // currentLoc moves only when the threshold is crossed, so small pans add up. Two moves of
        // 150 and 60 in one direction report once, when the centre is 210 away from the start.
        if (distCovered >= MIN_PAN_DISTANCE)
        {
            Debug.Log("Bravivia: MapPanTest:\tDist: " + distCovered);

            upDateLoc = true;

            lastLoc = currentLoc;
            currentLoc = currentCenter;

            if (OnMapPan != null)
            {
                OnMapPan(currentLoc);
            }
            else {
                Debug.Log("onmappan is null");
            }


        }
    }
}
