// Stand-in for the Unity engine's runtime services: time, input, screen, device info,
// application, prefs, log, resources, scenes, the Android bridge and WWW. The host sets what a
// device would report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// fixedTime equals time, unlike Unity, where it advances in fixed timestep increments.
        /// </summary>
        public static float fixedTime { get { return time; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }

        /// <summary>
        /// Set by the host: how fast the phone turns, in radians a second.
        /// </summary>
        public Vector3 rotationRateUnbiased { get; set; }
    }

    public static class Input
    {
        static bool _button, _wasButton;

        public static Vector3 mousePosition { get; set; }

        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        /// <summary>
        /// Set by the host: whether the left mouse button is held from the next frame on.
        /// </summary>
        public static bool mouseButtonHeld { get; set; }

        static bool _down, _up;

        internal static void BeginFrame()
        {
            _wasButton = _button;
            _button = mouseButtonHeld;
            _down = _button && !_wasButton;
            _up = !_button && _wasButton;
        }

        internal static void Reset()
        {
            _button = _wasButton = _down = _up = mouseButtonHeld = false;
            mousePosition = Vector3.zero;
            gyro = new Gyroscope();
        }

        /// <summary>
        /// Only button 0 is ever reported pressed in this stub, unlike Unity, which tracks the
        /// right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _button; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
    }

    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        LinuxEditor
    }

    public enum SystemLanguage
    {
        Czech,
        English,
        Polish,
        Slovak
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxEditor;
        /// <summary>
        /// The language is always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// The build output folder.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
    }

    /// <summary>
    /// Prefs live in memory; Save writes them to PlayerPrefs.json in the working directory, which
    /// is read back at first use.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _values;
        const string FileName = "PlayerPrefs.json";

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FileName)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName))
                        : new Dictionary<string, JsonElement>();
                return _values;
            }
        }

        internal static void Reset() { _values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
        }

        public static void Save() { File.WriteAllText(FileName, JsonSerializer.Serialize(Values)); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            var line = message == null ? "Null" : message.ToString();
            lock (EngineHost.Log) EngineHost.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3
    }

    public static class Handheld
    {
        /// <summary>
        /// These calls do nothing in this stub, whereas Unity shows the spinner on a mobile device.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }

        public static void StartActivityIndicator() { }

        public static void StopActivityIndicator() { }
    }

    /// <summary>
    /// Finds Resources/&lt;path&gt;.* in the build output: a .png gives a blank Texture2D of its
    /// header's size, a .wav an AudioClip of its header's length, a .mat a Material.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            var folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            var name = Path.GetFileName(path);
            if (!Directory.Exists(folder)) return null;
            var file = Directory.GetFiles(folder, name + ".*").FirstOrDefault();
            if (file == null) return null;
            var bytes = File.ReadAllBytes(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    var w = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                    var h = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
                    return new Texture2D(w, h) { name = name };
                case ".wav":
                    return new AudioClip(name, WavLength(bytes));
                case ".mat":
                    return new Material((Shader)null) { name = name };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static void UnloadUnusedAssets() { }

        /// <summary>
        /// Seconds of sound in a PCM .wav: the data chunk's size over the byte rate.
        /// </summary>
        public static float WavLength(byte[] bytes)
        {
            var byteRate = BitConverter.ToInt32(bytes, 28);
            for (var i = 12; i + 8 <= bytes.Length; i += 8 + BitConverter.ToInt32(bytes, i + 4))
                if (bytes[i] == 'd' && bytes[i + 1] == 'a' && bytes[i + 2] == 't' && bytes[i + 3] == 'a')
                    return byteRate == 0 ? 0 : BitConverter.ToInt32(bytes, i + 4) / (float)byteRate;
            return 0;
        }
    }

    /// <summary>
    /// Reads a local file at once: jar:file://&lt;dataPath&gt;!/assets/x is &lt;dataPath&gt;/assets/x.
    /// </summary>
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            var path = url.Replace("jar:file://", string.Empty).Replace("file://", string.Empty).Replace("!/", "/");
            // A missing file gives an empty byte array with no error, unlike Unity's WWW, which
            // reports an error.
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public bool isDone { get { return true; } }
        public byte[] bytes { get; private set; }

        public void Dispose() { }
    }

    public struct jvalue
    {
    }

    /// <summary>
    /// There is no Java VM here: every call throws, as off Android.
    /// </summary>
    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name) { throw new InvalidOperationException("No Java VM"); }

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { throw new InvalidOperationException("No Java VM"); }

        public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { throw new InvalidOperationException("No Java VM"); }

        public static void DeleteLocalRef(IntPtr obj) { throw new InvalidOperationException("No Java VM"); }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { throw new InvalidOperationException("No Java VM"); }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { throw new InvalidOperationException("No Java VM"); }

        public IntPtr GetRawObject() { throw new InvalidOperationException("No Java VM"); }

        public T GetStatic<T>(string fieldName) { throw new InvalidOperationException("No Java VM"); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public enum TouchScreenKeyboardType
    {
        Default
    }

    /// <summary>
    /// The keyboard that Open returns; the host sets its text and done or wasCanceled.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard lastOpened { get; internal set; }

        public string text { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            lastOpened = new TouchScreenKeyboard { text = text };
            return lastOpened;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The name of the scene loaded last; scenes hold nothing here.
        /// </summary>
        public static string loadedSceneName { get; private set; }

        internal static void Reset() { loadedSceneName = null; }

        public static void LoadScene(string sceneName)
        {
            // The scene is unloaded and its name recorded at once, whereas Unity completes
            // LoadScene in the next frame.
            EngineHost.UnloadScene();
            loadedSceneName = sceneName;
        }
    }
}
