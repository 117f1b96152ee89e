/*
 * Rotates this object about Z by f × 10.8 degrees (360 × 0.03).
 */
using UnityEngine;



namespace InfinityCode.OnlineMapsExamples
{
    public class CompassMove : MonoBehaviour
    {
        private void OnCompassChanged(float f)
        {
            transform.Rotate(new Vector3(0, 0, f * 360f * 0.03f));
        }
    }


}
