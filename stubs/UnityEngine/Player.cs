// Stand-in for Unity's Time, Input, Application, Debug, Screen, SystemInfo, PlayerPrefs and
// JsonUtility. PlayerPrefs are kept in a JSON file in Application.persistentDataPath; JsonUtility
// hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
        }
    }

    public enum KeyCode { None, Escape }

    // Input state that the host sets for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool mouseDown, mouseUp;
        static KeyCode key;

        /// <summary>
        /// Only button 0 ever reports a press or release in this stub; Unity reports the other
        /// mouse buttons too.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKey(KeyCode k) { return key == k && k != KeyCode.None; }
        /// <summary>
        /// Same as GetKey here, so it stays true for as long as the key is set; Unity's GetKeyDown
        /// is true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) { return GetKey(k); }

        // A press and release at a screen point within the next frame.
        public static void Tap(Vector3 position)
        {
            mousePosition = position;
            mouseDown = mouseUp = true;
        }

        public static void PressKey(KeyCode k) { key = k; }

        internal static void Clear()
        {
            mouseDown = mouseUp = false;
            key = KeyCode.None;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static string persistentDataPath = ".";
        public static int targetFrameRate = -1;
        public static bool quitRequested;

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        /// <summary>
        /// Only sets a flag and logs in this stub; Unity's Quit closes a built player.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("[app] quit"); }
        /// <summary>
        /// Only logs here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[app] open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Always false in this stub whatever the device; Unity reports the device's support.
        /// </summary>
        public static bool supportsVibration { get { return false; } }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        // Forgets unsaved values and reads the file again, as a new start of the player does.
        public static void Reload() { values = null; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
