/*
 * Reacts to a release on a map marker only while the menu is closed. The marker's label and object
 * name always go into static fields first. A tap in range with no activity box open closes the HUD
 * popup and sets the question flag. An out-of-range tap shows UserHUDUI.logText instead.
 */
using UnityEngine;

/// <summary>
/// On the unsolved marker prefab: a tap in range starts the question flow of ActivityBoxBaseHandler.
/// </summary>
public class UnsolvedMarker : MonoBehaviour
{
    private const string BraviviaTag = "Bravivia: UnsolvedMarker:\t";
    public static string _markerLabel;
    public static string _markerName;

    private void OnMouseUp()
    {
        if (!menuUI._isPointerOnMenu)
        {
            _markerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
            _markerName = name;
            print(BraviviaTag + "marker label: " + _markerLabel);
            if (MarkerManager.IsMarkerInRange(_markerLabel) && !ActivityBoxManager._openedBox)
            {
                UserHUDUI.TextPopUpClose();
                ActivityBoxBaseHandler._isQuestionNull = true;
            }
            else if (!ActivityBoxManager._openedBox)
            {
                UserHUDUI.TextPopUp(UserHUDUI.logText);
            }
        }
    }
}
