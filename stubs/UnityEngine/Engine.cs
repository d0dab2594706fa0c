// Stand-in for the rest of the Unity engine API the scripts call: Time, Debug, Application, Screen,
// PlayerPrefs (a file in persistentDataPath, as a device keeps them), audio, Input (set by the host
// for a frame), Camera, Renderer, Collider, Physics.OverlapSphere, TextAsset, Resources, Gizmos, the
// attributes, and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static double timeAsDouble { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            timeAsDouble += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0;
            timeAsDouble = 0;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> errors = new List<string>();

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message)
        {
            errors.Add(message + "");
            Console.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) { LogError(e); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        internal static bool quit;

        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// Always "1.0" in this stub, while Unity gives the version string set in the project's
        /// player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void Quit() { quit = true; }
        /// <summary>Opens nothing: there is no browser or store here.</summary>
        public static void OpenURL(string url) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        /// <summary>
        /// This only stores the value; in Unity, setting it (for example to
        /// SleepTimeout.NeverSleep) changes when the device screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null || s_File != FilePath)
                {
                    s_File = FilePath;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(s_File))
                        foreach (string line in File.ReadAllLines(s_File))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0)
                                s_Values[line.Substring(0, eq)] = line.Substring(eq + 1);
                        }
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Each call rewrites the whole file at once, whereas Unity keeps changes in memory and
        /// writes them on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in s_Values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(s_File, lines);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Only sets the flag, which then stays true; Unity plays the clip and clears isPlaying
        /// once playback ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public enum KeyCode { Escape = 27 }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        // Keys and buttons pressed for this frame only; axes and touches hold until the host
        // changes them.
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        /// <summary>As on a phone, a touch holds the left button.</summary>
        public static bool GetMouseButton(int button) { return button == 0 && touches.Count > 0; }
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame() { down.Clear(); }

        internal static void Reset()
        {
            down.Clear();
            axes.Clear();
            touches.Clear();
        }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.Objects(o => o.tag == "MainCamera" && o.activeInHierarchy))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        /// <summary>A plain 1:1 mapping: world x and y are the screen's pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        // Set by the host: whether a camera sees it.
        public bool isVisible;
    }

    public class Collider : Component
    {
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        // A collider is taken as a sphere of this radius around its object.
        const float ColliderRadius = 0.5f;

        /// <summary>The nearest active collider the ray meets ahead of its origin; one the ray
        /// starts inside is not met.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float nearest = float.MaxValue;
            foreach (GameObject go in World.Objects(o => o.activeInHierarchy))
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    Vector3 to = go.transform.position - origin;
                    float along = Vector3.Dot(to, direction);
                    if (to.magnitude > ColliderRadius && along > 0 && (to - direction * along).magnitude <= ColliderRadius && along < nearest)
                    {
                        nearest = along;
                        hitInfo.collider = c;
                    }
                }
            return hitInfo.collider != null;
        }

        /// <summary>The active colliders whose object lies within radius, on the masked layers.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in World.Objects(o => o.activeInHierarchy && ((1 << o.layer) & layerMask) != 0))
                foreach (Collider c in go.GetComponents<Collider>())
                    if (Vector3.Distance(go.transform.position, position) <= radius)
                        found.Add(c);
            return found.ToArray();
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object o;
            // Only paths registered through Host.RegisterPrefab are found, whereas Unity loads
            // assets from the project's Resources folders; an unknown path gives null in both.
            return World.prefabs.TryGetValue(path, out o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here; Unity draws the wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent never adds the required components, which Unity
        /// does for a class carrying this attribute.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class AsyncOperation : YieldInstruction { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene replaces the current one at the end of this frame.</summary>
        public static void LoadScene(string sceneName) { World.LoadScene(sceneName, false); }

        /// <summary>The scene replaces the current one at the end of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            World.LoadScene(sceneName, true);
            return new AsyncOperation();
        }
    }
}
