// Stand-in for UnityEngine Application, PlayerPrefs, Resources, TextAsset, Screen, Input, SystemInfo, GUI and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, tvOS = 31 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Application
    {
        /// <summary>
        /// Fixed here, whereas Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "com.local.game";
        /// <summary>
        /// Always Android in this stub, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath => Folder(EngineLoop.DataPath);
        public static string temporaryCachePath => Folder(Path.Combine(EngineLoop.DataPath, "cache"));
        /// <summary>
        /// Only prints the URL, whereas Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);
        /// <summary>
        /// Sets a flag for the loop instead of ending the process as Unity does.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Quit]"); EngineLoop.QuitRequested = true; }
        static string Folder(string path) { path = Path.GetFullPath(path); Directory.CreateDirectory(path); return path; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        internal static void Reset() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Writes the file on every set, whereas Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".bytes", ".txt", ".xml", "" };
        public static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>A text file gives a TextAsset; a .prefab file (one component class name a line) a prefab; else a blank asset of the type.</summary>
        public static Object Load(string path, Type type)
        {
            var full = Path.Combine(Root, path);
            string file = Array.Find(extensions, e => File.Exists(full + e)) is string ext ? full + ext
                : Directory.Exists(Path.GetDirectoryName(full)) ? Array.Find(Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*"), f => true) : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            if (type.IsAssignableFrom(typeof(TextAsset)) && !file.EndsWith(".prefab")) return new TextAsset(name, File.ReadAllBytes(file));
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                var go = EngineLoop.Prefab(file, name);
                return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            (asset as Texture2D)?.LoadImage(File.ReadAllBytes(file));
            return asset;
        }
        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334 here, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void Press(KeyCode key) { lock (pressed) pressed.Add(key); }
        internal static void BeginFrame() { lock (pressed) { down.UnionWith(pressed); pressed.Clear(); } }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { lock (pressed) pressed.Clear(); down.Clear(); multiTouchEnabled = true; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The host machine name here, whereas on Android Unity gives the device's manufacturer and
        /// model.
        /// </summary>
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        /// <summary>
        /// Built only from the machine name, as the lowercase hex of its SHA-1, so every run on one
        /// host gives the same value.
        /// </summary>
        public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain property here that is not linked to the system clipboard as Unity's is.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
