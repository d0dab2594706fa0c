// The host's side of the Unity engine stand-in (not Unity API): what the engine's player would do
// from its build settings and devices. The example and the tests register the scenes and prefabs,
// set the data folder, run frames of game time, press keys and reset the world with it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        /// <summary>Destroys everything and starts an empty world whose data goes to dataPath.</summary>
        public static void Reset(string dataPath)
        {
            World.Clear();
            Time.Reset();
            Input.Reset();
            Debug.errors.Clear();
            Application.quit = false;
            Application.persistentDataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
            Screen.width = 1280;
            Screen.height = 720;
            AudioListener.volume = 1f;
            ChartboostSDK.Chartboost.Reset();
        }

        public static void RegisterScene(string name, Action build) { World.scenes[name] = build; }

        /// <summary>An object built outside the scene: it gets no lifecycle calls until copied.</summary>
        public static GameObject Prefab(Func<GameObject> build) { return World.MakePrefab(build); }

        public static void RegisterPrefab(string path, Object prefab) { World.prefabs[path] = prefab; }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name) { World.LoadNow(name); }

        public static string ActiveScene { get { return World.activeScene; } }
        public static bool QuitRequested { get { return Application.quit; } }
        public static IList<string> Errors { get { return Debug.errors; } }

        /// <summary>The live objects of the scene, in creation order.</summary>
        public static List<GameObject> SceneObjects() { return World.Objects(go => true); }

        public static void Frame() { World.Step(FrameTime); }

        /// <summary>Runs frames for that much time, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames && !Application.quit; i++)
                Frame();
        }

        /// <summary>A key (KeyCode name) or a button held down for the next frame.</summary>
        public static void Press(string name) { Input.down.Add(name); }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches.Clear();
            Input.touches.AddRange(touches);
        }
    }
}
