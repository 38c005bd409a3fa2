// Stand-in for the phone side of UnityEngine: Screen (orientation and rotation), Input (keys,
// touches, the mouse a first touch simulates, acceleration, device orientation), PlayerPrefs kept in
// a file under persistentDataPath, Application, Debug, WWW over local files, Resources (prefabs the
// host registered) and Handheld. The host sets the device's state through the Set methods.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum SystemLanguage { English = 10, Russian = 30 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>The screen is 1920 x 1080 pixels, turned to the orientation it shows.</summary>
    public static class Screen
    {
        private static ScreenOrientation requested, actual;

        static Screen() => Reset();

        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        /// <summary>
        /// The value is only stored, so nothing keeps the screen awake, unlike Unity, which applies
        /// it to the device.
        /// </summary>
        public static int sleepTimeout { get; set; }

        /// <summary>The orientation shown; set to AutoRotation it follows the device where allowed.</summary>
        public static ScreenOrientation orientation
        {
            get => actual;
            set
            {
                requested = value;
                Follow();
            }
        }

        private static bool IsPortrait => actual == ScreenOrientation.Portrait || actual == ScreenOrientation.PortraitUpsideDown;
        public static int width => IsPortrait ? 1080 : 1920;
        public static int height => IsPortrait ? 1920 : 1080;

        internal static void Reset()
        {
            requested = ScreenOrientation.AutoRotation;
            actual = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
            sleepTimeout = SleepTimeout.SystemSetting;
        }

        internal static void Follow()
        {
            if (requested != ScreenOrientation.AutoRotation)
            {
                actual = requested;
                return;
            }
            switch (Input.deviceOrientation)
            {
                case DeviceOrientation.Portrait when autorotateToPortrait: actual = ScreenOrientation.Portrait; break;
                case DeviceOrientation.PortraitUpsideDown when autorotateToPortraitUpsideDown: actual = ScreenOrientation.PortraitUpsideDown; break;
                case DeviceOrientation.LandscapeLeft when autorotateToLandscapeLeft: actual = ScreenOrientation.LandscapeLeft; break;
                case DeviceOrientation.LandscapeRight when autorotateToLandscapeRight: actual = ScreenOrientation.LandscapeRight; break;
            }
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        private static readonly List<(int finger, Vector2 pos, TouchPhase phase)> pendingTouches = new List<(int, Vector2, TouchPhase)>();
        private static readonly List<Touch> touches = new List<Touch>();
        private static float lastTapTime = -1;
        private static Vector2 lastTapPos;
        private static int lastTapCount;
        private static bool mouseDown, mouseUp;

        static Input() => Reset();

        public static Vector3 acceleration { get; private set; }
        public static DeviceOrientation deviceOrientation { get; private set; }
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>The key is down in the next frame only.</summary>
        public static void SetKeyDown(KeyCode key) => pendingKeys.Add(key);

        /// <summary>A finger begins, moves or ends at a point in the next frame; untouched fingers stay still.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase) => pendingTouches.Add((fingerId, position, phase));

        public static void SetAcceleration(Vector3 value) => acceleration = value;

        public static void SetDeviceOrientation(DeviceOrientation value)
        {
            deviceOrientation = value;
            Screen.Follow();
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            keys.Clear();
            pendingTouches.Clear();
            touches.Clear();
            lastTapTime = -1;
            mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0, 0, -1);
            deviceOrientation = DeviceOrientation.LandscapeLeft;
        }

        internal static void BeginFrame()
        {
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary, tapCount = touches[i].tapCount };
            foreach (var (finger, pos, phase) in pendingTouches)
            {
                int i = touches.FindIndex(t => t.fingerId == finger);
                if (phase == TouchPhase.Began)
                {
                    // The stub counts taps itself, where Unity takes tapCount from the platform. A
                    // finger that begins within 0.3 s and 50 pixels of the last begin raises the
                    // count, and any other begin sets it to 1. Begins at (100,100) at 1.0 s and at
                    // (120,100) at 1.2 s give counts 1 and 2.
                    bool again = Time.time - lastTapTime < 0.3f && (pos - lastTapPos).magnitude < 50;
                    lastTapCount = again ? lastTapCount + 1 : 1;
                    lastTapTime = Time.time;
                    lastTapPos = pos;
                    if (i >= 0) touches.RemoveAt(i);
                    touches.Add(new Touch { fingerId = finger, position = pos, phase = phase, tapCount = lastTapCount });
                }
                else if (i >= 0)
                    touches[i] = new Touch { fingerId = finger, position = pos, deltaPosition = pos - touches[i].position, phase = phase, tapCount = touches[i].tapCount };
            }
            pendingTouches.Clear();
            mouseDown = mouseUp = false;
            if (touches.Count > 0 && touches[0].fingerId == 0)
            {
                mousePosition = touches[0].position;
                mouseDown = touches[0].phase == TouchPhase.Began;
                mouseUp = touches[0].phase == TouchPhase.Ended;
            }
        }

        internal static void EndFrame()
        {
            keys.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
        }
    }

    /// <summary>Preferences kept in a file under persistentDataPath, so they outlive a run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        /// <summary>The host: one line a key, "key = value".</summary>
        public static IEnumerable<string> Dump() => values.OrderBy(kv => kv.Key).Select(kv => kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));

        internal static void Load()
        {
            // Unity loads preferences by itself; here they stay empty until the host calls Load.
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var p = line.Split('\t');
                values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)float.Parse(p[2], CultureInfo.InvariantCulture);
            }
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            // Each change rewrites the whole file at once, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or quitting.
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }
    }

    public static class Application
    {
        private static string _persistentDataPath;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static SystemLanguage systemLanguage { get; private set; } = SystemLanguage.English;

        /// <summary>$PERSISTENT_DATA_PATH, else a folder under the system temp, unless the host sets one.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "banknotes-app");
                Directory.CreateDirectory(path);
                return path;
            }
            internal set => _persistentDataPath = value;
        }

        public static void SetSystemLanguage(SystemLanguage language) => systemLanguage = language;

        /// <summary>Ends the host's run after this frame.</summary>
        public static void Quit()
        {
            Host.Log.Add("Quit");
            Host.QuitRequested = true;
        }

        /// <summary>
        /// This only logs the address, unlike Unity, which opens it on the device.
        /// </summary>
        public static void OpenURL(string url) => Host.Log.Add("OpenURL " + url);

        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public static class Debug
    {
        /// <summary>Scripts' threads log too.</summary>
        public static void Log(object message)
        {
            lock (Host.Log) Host.Log.Add(message?.ToString());
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // This only counts and logs, so nothing vibrates, unlike Unity's Handheld.Vibrate.
            Host.VibrateCount++;
            Host.Log.Add("Vibrate");
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.LoadPrefab(path);
    }

    /// <summary>A request for a local file (a path or file:// address), done at once; a missing file is an error.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            bool exists = File.Exists(path);
            bytes = exists ? File.ReadAllBytes(path) : new byte[0];
            error = exists ? null : "Cannot open " + path;
        }

        public bool isDone => true;
        public byte[] bytes { get; }
        public string error { get; }
        public void Dispose() { }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped, unlike Unity, whose TooltipAttribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}
