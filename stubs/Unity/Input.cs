// Stand-in for Unity's Input (UnityEngine): device values and one-frame key/mouse events set by the Engine hooks.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseUp;

        public static LocationService location { get; } = new LocationService();
        public static Compass compass { get; } = new Compass();

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only button 0 can report a release here. Unity reports the other buttons as well.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void ClearFrame()
        {
            keysUp.Clear();
            mouseUp = false;
        }

        internal static void Clear()
        {
            ClearFrame();
            location.lastData = default(LocationInfo);
            compass.enabled = false;
            compass.trueHeading = 0f;
            compass.magneticHeading = 0f;
        }
    }

    public sealed class LocationService
    {
        /// <summary>
        /// Unlike Unity's LocationService, this one has no Start or status.
        /// </summary>
        public LocationInfo lastData { get; internal set; }
    }

    public struct LocationInfo
    {
        internal LocationInfo(float latitude, float longitude)
        {
            this.latitude = latitude;
            this.longitude = longitude;
        }

        public float latitude { get; }
        public float longitude { get; }
    }

    public sealed class Compass
    {
        public bool enabled { get; set; }
        public float trueHeading { get; internal set; }
        public float magneticHeading { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
