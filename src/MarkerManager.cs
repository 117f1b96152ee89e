using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marker state shared by the map scripts: the loaded bundles, the clue last plotted or solved, and
/// the range check for taps.
/// </summary>
public class MarkerManager
{
    private const float MARKER_RANGE = 100f; // m
    public static string markerdbId = string.Empty;
    public static string solvedClueId = string.Empty;
    public static AssetBundle markerBundles;
    public static List<AssetBundle> brandBundlesList = new List<AssetBundle>();
    public static bool _isMarkerDownloded;
    public static bool _usedOfflineMarkers;

    /// <summary>
    /// True when the player stands within MARKER_RANGE of the labelled marker; otherwise the HUD log
    /// text says how far it is.
    /// </summary>
    public static bool IsMarkerInRange(string markerLabel)
    {
        float distance = new MarkerBaseHandler().GetMarkerPos(markerLabel);
        if (distance <= MARKER_RANGE)
        {
            return true;
        }
        UserHUDUI.logText = "This clue is " + (int)distance + " m away.\nGet closer to open it!";
        return false;
    }
}
