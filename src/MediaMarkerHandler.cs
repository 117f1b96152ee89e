/*
 * Handles a tap on a media marker. When the marker is in range and no activity box is open, it
 * passes the marker label to MediaActivityManager and loads the CameraActivity scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Unity;
using Firebase;
using Firebase.Unity.Editor;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class MediaMarkerHandler : MonoBehaviour
{
    public static string _MediamarkerLabel;
    private void OnMouseUp()
    {
        if (!menuUI._isPointerOnMenu)
        {

            _MediamarkerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
            print("ar marker label: " + _MediamarkerLabel);
            if (MarkerManager.IsMarkerInRange(_MediamarkerLabel) && !ActivityBoxManager._openedBox)
            {
                UserHUDUI.TextPopUpClose();
                _MediamarkerLabel = GetComponent<OnlineMapsMarker3DInstance>().marker.label;
                MediaActivityManager.mquestionText = _MediamarkerLabel;
                SceneManager.LoadScene("CameraActivity");
            }
            else if(!ActivityBoxManager._openedBox)
            {
                // Out of range with no box open, the tap shows the HUD popup with logText.
                UserHUDUI.TextPopUp(UserHUDUI.logText);
            }
        }
    }
}
