/// <summary>
/// Map-side entry points for the activity scripts.
/// </summary>
public class MapManager
{
    public static void changeMarkerAsset(string markerLabel, string markerType)
    {
        new MarkerBaseHandler().changeMarker(markerLabel, markerType);
    }
}
