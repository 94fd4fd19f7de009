// Stand-in for the Unity engine's platform services (PlayerPrefs kept in a file, Screen, Application,
// SystemInfo) and for the Android device that AndroidJavaClass/AndroidJavaObject talk to: a phone
// with a finger touchscreen unless the STANDIN_DEVICE setting says "tablet" or "tv". Plain own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string path;

        /// <summary>Stand-in only: the file the prefs are kept in (setting PLAYERPREFS_PATH, default PlayerPrefs.txt here).</summary>
        public static string Path
        {
            get => path ??= Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";
            set { path = value; values = null; }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Path))
                    foreach (var line in File.ReadAllLines(Path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Prefs reach the file only when Save is called; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width => AndroidDevice.Current.width;
        public static int height => AndroidDevice.Current.height;
        public static float dpi => AndroidDevice.Current.dpi;
        /// <summary>
        /// A plain stored value here: setting it neither rotates anything nor swaps width and
        /// height, as Unity's device screen does.
        /// </summary>
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            AndroidDevice.Current.width = width;
            AndroidDevice.Current.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Stand-in only: set once the game has called Quit.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Only records the request and prints; unlike Unity, the program keeps running.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            Engine.Print("quit");
        }

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("open " + url);

        internal static void Reset() => QuitRequested = false;
    }

    public static class SystemInfo
    {
        public static string deviceModel => AndroidDevice.Current.model;
        public static string operatingSystem => "Android OS 14 / API-34";
    }

    /// <summary>The stand-in Android device (not a Unity type): a phone, a tablet or a TV.</summary>
    public sealed class AndroidDevice
    {
        public int width, height;
        public float dpi;
        public bool hasTouchScreen;
        public int touchscreen; // Configuration.touchscreen: 1 no touch, 3 finger
        public string model;

        public static AndroidDevice Phone => new AndroidDevice { width = 1080, height = 1920, dpi = 420, hasTouchScreen = true, touchscreen = 3, model = "Stand-in Phone" };
        public static AndroidDevice Tablet => new AndroidDevice { width = 1600, height = 2560, dpi = 320, hasTouchScreen = true, touchscreen = 3, model = "Stand-in Tablet" };
        public static AndroidDevice TV => new AndroidDevice { width = 1920, height = 1080, dpi = 160, hasTouchScreen = false, touchscreen = 1, model = "Stand-in TV" };

        private static AndroidDevice current;

        public static AndroidDevice Current
        {
            get => current ??= (Environment.GetEnvironmentVariable("STANDIN_DEVICE") ?? "").ToLowerInvariant() switch
            {
                "tablet" => Tablet,
                "tv" => TV,
                _ => Phone,
            };
            set => current = value;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            var device = AndroidDevice.Current;
            object result = (className, methodName) switch
            {
                ("android.app.Activity", "getPackageManager") => new AndroidJavaObject("android.content.pm.PackageManager"),
                ("android.app.Activity", "getResources") => new AndroidJavaObject("android.content.res.Resources"),
                ("android.content.res.Resources", "getConfiguration") => new AndroidJavaObject("android.content.res.Configuration"),
                ("android.content.pm.PackageManager", "hasSystemFeature") =>
                    (string)args[0] == "android.hardware.touchscreen" ? device.hasTouchScreen : false,
                _ => throw new InvalidOperationException("No such Java method: " + className + "." + methodName),
            };
            return (T)result;
        }

        public T Get<T>(string fieldName)
        {
            if (className == "android.content.res.Configuration" && fieldName == "touchscreen")
                return (T)(object)AndroidDevice.Current.touchscreen;
            throw new InvalidOperationException("No such Java field: " + className + "." + fieldName);
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the Java object's reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string name;

        public AndroidJavaClass(string className) : base(className) { name = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            throw new InvalidOperationException("No such Java field: " + name + "." + fieldName);
        }
    }
}
