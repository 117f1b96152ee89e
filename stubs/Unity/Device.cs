// Stand-in for Unity's device and platform side (UnityEngine): Debug, Application, Screen, ScreenCapture, TouchScreenKeyboard, reachability, Android Java bridge.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Every message is one Console.Out line.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        /// <summary>
        /// Errors become the same plain Console.Out line as Log, with no error level, unlike Unity,
        /// which logs them as errors.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>A folder under the temp folder, one per process, created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static NetworkReachability internetReachability => Engine.Reachability;

        public static void Quit()
        {
            Engine.QuitCalled = true;
            Debug.Log("Application.Quit");
            Engine.Quit();
        }

        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920, unlike Unity, which reports the current screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class ScreenCapture
    {
        // A 1x1 black PNG.
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYGAAAAAEAAH2FzhVAAAAAElFTkSuQmCC";

        /// <summary>Writes a blank PNG at persistentDataPath/filename at once.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Convert.FromBase64String(BlankPng));
    }

    public static class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
    }

    /// <summary>A pretend Android device: packages in InstalledPackages can be launched; started activities are recorded.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static HashSet<string> InstalledPackages = new HashSet<string>();
        public static List<string> StartedActivities = new List<string>();

        readonly string what;

        public AndroidJavaObject(string className) => what = className;

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
            if (methodName == "getLaunchIntentForPackage")
            {
                string package = (string)args[0];
                if (!InstalledPackages.Contains(package)) throw new Exception("java.lang.NullPointerException: no launch intent for " + package);
                return (T)(object)new AndroidJavaObject(package);
            }
            // Any other method gives default(T) and runs nothing, where Unity would call that Java
            // method on the device.
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent) StartedActivities.Add(intent.what);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
