/*
 * Handles a tap on an AR map marker, unless the pointer is over the menu. It stores the marker's
 * label in static fields. If the marker is in range and no activity box is open, it starts the AR
 * coin check; otherwise it shows the HUD text popup.
 */
using UnityEngine;

public class ArMarkerHandler : MonoBehaviour {
	private const string BraviviaTag = "Bravivia: ArMarkerHandler:\t";
	public static string _ARmarkerLabel;
    public static string _ARquestion;
    private static string tempMarkerName;

    private void OnMouseUp()
    {
        if (!menuUI._isPointerOnMenu)
        {
            _ARmarkerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
            UnsolvedMarker._markerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
            // The label must have at least three comma-separated parts, or this index throws.
            print("ar marker label: " + _ARmarkerLabel + " " + _ARmarkerLabel.Split(',')[2]);


            if (MarkerManager.IsMarkerInRange(_ARmarkerLabel) && !ActivityBoxManager._openedBox)
            {
                UserHUDUI.TextPopUpClose();
                _ARmarkerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
                ARManager.CheckingCoinAVailbility();
            }
            else if (!ActivityBoxManager._openedBox)
            {
                UserHUDUI.TextPopUp(UserHUDUI.logText);
            }

        }
    }
}
