// Stand-in for the Unity engine's services (Time, Debug, PlayerPrefs, Application, Input, Screen, Resources,
// Physics, yield instructions and inspector attributes): what the device would give comes from Host's settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return Host.time; } }
        public static float deltaTime { get { return Host.deltaTime; } }
        /// <summary>
        /// Returns the raw frame time, with none of the smoothing Unity applies.
        /// </summary>
        public static float smoothDeltaTime { get { return Host.deltaTime; } }
        public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    // Kept in a file in persistentDataPath, so that they last from one launch to the next as on a device: read at
    // first use in a launch, written at each change.
    public static class PlayerPrefs
    {
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Prefs()[key] = value; Write(); }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { return Prefs().TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { Prefs()[key] = value; Write(); }
        public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
        public static void DeleteAll() { Prefs().Clear(); Write(); }

        static string FilePath { get { return Path.Combine(Host.persistentDataPath, "PlayerPrefs.txt"); } }

        // One line a value: its type, its key and the value, tab-separated.
        static Dictionary<string, object> Prefs()
        {
            if (Host.prefs != null) return Host.prefs;
            Host.prefs = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t')))
                    Host.prefs[line[1]] = line[0] == "int" ? (object)int.Parse(line[2], CultureInfo.InvariantCulture) : float.Parse(line[2], CultureInfo.InvariantCulture);
            return Host.prefs;
        }

        static void Write()
        {
            File.WriteAllLines(FilePath, Host.prefs.Select(p => (p.Value is int ? "int" : "float") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Host.LoadLevel(name); }
        /// <summary>
        /// The URL is only written and recorded, never opened as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); Host.openedUrls.Add(url); }
        /// <summary>
        /// The program keeps running: the request is only counted, where a Unity player closes.
        /// </summary>
        public static void Quit() { Console.WriteLine("Quit"); Host.quitRequests++; }
        public static NetworkReachability internetReachability { get { return Host.internetReachability; } }
        /// <summary>
        /// Stored but ignored, while Unity caps the frame rate with it.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static string version { get { return Host.version; } }
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return Host.keysDown.Contains(KeyCode.Mouse0 + button); }
    }

    public enum KeyCode { None, Escape, Mouse0 }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            return Host.resources.TryGetValue(path, out Object o) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only "Default" is known; any other name gives -1, where Unity gives the index of each
        /// layer defined in the project.
        /// </summary>
        public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
    }

    // No colliders are simulated: a ray hits nothing.
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) { return false; }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    /// <summary>
    /// These attributes keep none of their arguments and change nothing, while Unity's inspector
    /// uses them to label, space, clamp, hide or show fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}

// Namespaces the scripts import but take no type from: a namespace needs one type to exist.
namespace UnityEngine.EventSystems { internal static class Imported { } }
namespace UnityEngine.SceneManagement { internal static class Imported { } }
namespace UnityEngine.Networking { internal static class Imported { } }
namespace UnityEngine.Advertisements { internal static class Imported { } }
namespace UnityEngine.UI.Extensions { internal static class Imported { } }

namespace UnityEngine.Analytics
{
    // Stand-in for the analytics service: the event is written to the console.
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics " + customEventName + " " + string.Join(", ", eventData));
        }
    }
}
