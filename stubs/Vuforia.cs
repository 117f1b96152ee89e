// Stand-in for Vuforia's camera device (namespace Vuforia): focus mode requests always succeed.
namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public bool SetFocusMode(FocusMode mode)
        {
            return true;
        }
    }
}
