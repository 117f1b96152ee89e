/*
 * Shows the player on an Online Maps 3D control as a marker that swaps between an idle and a move
 * model. Start subscribes to LocationManager's location and compass events and creates the marker
 * at the last device location, hidden until the first fix arrives. OnLocationChanged measures how
 * far the player moved since the previous fix and replaces the marker with the move model at 2 m
 * or more, or the idle model below that, using the marker label to track which is shown.
 * OnCompassChanged turns the marker about y, and getTarget returns the GameObject matching the
 * current label.
 */
using System;
using UnityEngine;

public class PlayerManager3D : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: PlayerManager3D:\t";

    public GameObject compassMove;

    public GameObject idle;
    public GameObject move;
    public GameObject compassobject;
    private Animator playerAnimator;

    /// <summary>
    /// Static so getTarget can read it; it exists only after InitiatePlayer has run.
    /// </summary>
    private static OnlineMapsMarker3D locationMarker;
    public static GameObject Sidle, Smove;
    public static bool userInit = false;
    private static Vector2 baseVector = new Vector2(0f, 1f);
    private static Vector2 oneVector = Vector2.one;

    private float currentDirection;
    public float maxScale;
    public float minScale;
    private float playerScale;
    private float maxZoom;
    private float zoomConst;

    private Vector2 currentPosition = Vector2.zero;
    private const double ANIMATION_CHANGE_THRESHOLD = 2; //m
    private const float COMPASS_CHANGE_THRESHOLD = 4.5f; //degrees

    private const float MOVEMENT_TIME = 0.3f; // seconds
    private const string MOVE = "move";
    private const string IDLE = "idle";

    private OnlineMapsControlBase3D control;

    private void Start()
    {
        LocationManager.OnLocationChanged += OnLocationChanged;
        LocationManager.OnCompassChanged += OnCompassChanged;

        InitiatePlayer();
    }

    private void InitiatePlayer()
    {
        Sidle = idle;
        Smove = move;

        control = OnlineMapsControlBase3D.instance;
        if (control == null)
        {
            Debug.LogError("You must use the 3D control (Texture or Tileset).");
            return;
        }

        // Positions store longitude as x and latitude as y, which is why distFrom below is called
        // with y before x.
        currentPosition = new Vector2(Input.location.lastData.longitude, Input.location.lastData.latitude);

        locationMarker = control.AddMarker3D(currentPosition, idle);
        locationMarker.scale = 0.5f;
        locationMarker.label = IDLE;
        // Stays hidden until OnLocationChanged enables it on the first fix.
        locationMarker.enabled = false;

        Input.compass.enabled = true;

        var targetTransform = locationMarker.transform;
        if (targetTransform != null)
            targetTransform.rotation = Quaternion.Euler(0f, Input.compass.trueHeading - 180, 0f);

        currentDirection = Input.compass.magneticHeading - 180;

        OnlineMaps.instance.OnChangeZoom += OnChangeZoom;
        maxZoom = OnlineMaps.instance.zoom;
        // Captures the marker scale so every replacement marker keeps the same size.
        zoomConst = locationMarker.scale;
    }

    private void OnDestroy()
    {
        LocationManager.OnLocationChanged -= OnLocationChanged;
        LocationManager.OnCompassChanged -= OnCompassChanged;
    }

    private void OnChangeZoom()
    {
        var val = Mathf.InverseLerp(OnlineMaps.instance.zoomRange.min, OnlineMaps.instance.zoomRange.max, OnlineMaps.instance.zoom);
    }

    private void OnCompassChanged(float f)
    {
        // Compares the 180-offset heading with the stored one; e.g. f = 190 and currentDirection =
        // 5 gives delta 5, which rotates the marker.
        var delta = Mathf.Abs(f - 180 - currentDirection);
        if (delta >= COMPASS_CHANGE_THRESHOLD)
        {
            var targetTransform = locationMarker.transform;
            if (targetTransform != null)
                targetTransform.rotation = Quaternion.Euler(0f, f - 180, 0f);
        }
        // Updated on every reading, so the threshold applies between consecutive readings, not
        // since the last rotation.
        currentDirection = f - 180;
    }

    private void OnLocationChanged(Vector2 position)
    {
        if (locationMarker != null)
        {
            locationMarker.position = position;
            if (!locationMarker.enabled) locationMarker.enabled = true;

            double dist = Utility.distFrom(position.y, position.x, currentPosition.y, currentPosition.x);

            if (dist >= ANIMATION_CHANGE_THRESHOLD)
            {
                // The model is swapped by removing the marker and adding a new one, and the label
                // records which model it now holds.
                if (locationMarker.label.Equals(IDLE))
                {
                    control.RemoveMarker3D(locationMarker);
                    locationMarker = control.AddMarker3D(position, move);
                    locationMarker.scale = zoomConst;
                    locationMarker.label = MOVE;
                }
                else
                {
                    locationMarker.position = position;
                }
            }
            else
            {
                if (locationMarker.label.Equals(MOVE))
                {
                    control.RemoveMarker3D(locationMarker);
                    locationMarker = control.AddMarker3D(position, idle);
                    locationMarker.scale = zoomConst;
                    locationMarker.label = IDLE;
                }
            }

            // Distance is measured between consecutive fixes, so fixes 1.5 m apart keep the idle
            // model even while walking.
            currentPosition = position;
            OnlineMaps.instance.Redraw();
        }
        else
        {
            Debug.Log("Bravivia: PlayerManager3D:\tError: Location Marker Null");
        }
    }

    private void MoveDirection(Vector2 v)
    {
        // Vector2.Angle returns an unsigned 0 to 180 degrees, so equal turns left and right give
        // the same rotation.
        var angle = Vector2.Angle(v, baseVector);
        Debug.Log("Bravivia: PlayerManager3D:\tDEBUG Move Angle: " + angle);
        var targetTransform = locationMarker.transform;
        if (targetTransform != null) targetTransform.rotation = Quaternion.Euler(0f, angle, 0f);
    }

    public static GameObject getTarget()
    {
        if (locationMarker.label.Equals(IDLE))
            return Sidle;
        return Smove;
    }
}
