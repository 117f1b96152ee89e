/*
 * Lets a UI button toggle whether the map camera follows the device compass. Start subscribes to
 * the location service's compass event, and while mapRotate is set each reading is scaled into the
 * tileset camera's y rotation.
 */
using UnityEngine;

namespace InfinityCode.OnlineMapsExamples
{
    public class RotateCameraByCompassExample1 : MonoBehaviour
    {
        private bool mapRotate = false;
        public GameObject compassUI;

        private void Start()
        {
            OnlineMapsLocationServiceGenericBase<OnlineMapsLocationService>.instance.OnCompassChanged +=
                OnCompassChanged;
        }

        private void OnCompassChanged(float f)
        {
            // The reading is taken as a fraction of a turn, e.g. f = 0.25 gives 90 degrees.
            if (mapRotate) OnlineMapsTileSetControl.instance.cameraRotation.y = f * 360;
        }

        public void OnCompassClick()
        {
            if (!mapRotate)
            {
                mapRotate = true;
                // The button's tilt shows the state: 22 degrees when rotating, -50 when not.
                compassUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 22));
            }
            else
            {
                mapRotate = false;
                compassUI.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -50));
            }

            print("on compass click: " + mapRotate);
        }
    }
}
