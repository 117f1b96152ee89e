using System;
using UnityEngine;

/// <summary>
/// Hands the device location and compass on to the map scripts and sends the player's location (or
/// a panned map centre) to the task queue once the markers are ready.
/// </summary>
public class LocationManager : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: LocationManager:\t";
    public const int CLUES_RADIUS = 500; // m

    public delegate void LocationChanged(Vector2 position);
    public delegate void CompassChanged(float heading);
    public static event LocationChanged OnLocationChanged;
    public static event CompassChanged OnCompassChanged;

    public static bool _getLoc;
    /// <summary>
    /// (longitude, latitude), as the map takes positions.
    /// </summary>
    public static Vector2 currentLatLong;
    public static string currentCity = string.Empty;

    private void Start()
    {
        // A new main scene listens for its clues again.
        SendingLocationToFireBase.addLister = false;
        OnlineMapsLocationService.instance.OnLocationChanged += HandleLocationChanged;
        OnlineMapsLocationService.instance.OnCompassChanged += HandleCompassChanged;
        MapPanTest.OnMapPan += HandleMapPan;
    }

    private void OnDestroy()
    {
        MapPanTest.OnMapPan -= HandleMapPan;
    }

    private void Update()
    {
        // Raised by MarkerBaseHandler once the markers can be plotted.
        if (_getLoc)
        {
            _getLoc = false;
            currentLatLong = new Vector2(Input.location.lastData.longitude, Input.location.lastData.latitude);
            SendLocation(currentLatLong, false);
        }
    }

    private void HandleLocationChanged(Vector2 position)
    {
        currentLatLong = position;
        if (OnLocationChanged != null)
        {
            OnLocationChanged(position);
        }
    }

    // The service gives the heading as a fraction of a turn; the player marker turns in degrees.
    private void HandleCompassChanged(float heading)
    {
        if (OnCompassChanged != null)
        {
            OnCompassChanged(heading * 360f);
        }
    }

    private void HandleMapPan(Vector2 center)
    {
        SendLocation(center, true);
    }

    private static void SendLocation(Vector2 position, bool isPann)
    {
        Debug.Log(BraviviaTag + "sending location: " + position.y + "," + position.x + " pann: " + isPann);
        SendingLocationToFireBase._isPann = isPann;
        SendingLocationToFireBase location = new SendingLocationToFireBase(EventManager.eventId, position.y, position.x, CLUES_RADIUS, "todo",
            PlayerPrefsManager.GetUserDBId(), PlayerPrefsManager.GetTeamId(), PlayerPrefsManager.GetIsStatic(),
            DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss"), isPann);
        location.WriteLoc();
    }
}
