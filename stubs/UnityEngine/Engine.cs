// Stand-in for Unity's API, written for this project; not Unity's code. Time, input, screen,
// camera, what would be drawn, audio, scenes and saving. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;

        /// <summary>Frame seconds times timeScale; the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get => inFixedStep ? fixedDeltaTime : frameDelta; internal set => frameDelta = value; }
        /// <summary>
        /// Fixed and read-only in this stub, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        internal static Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static Dictionary<string, bool> previous = new Dictionary<string, bool>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        internal static string[] joysticks = new string[0];

        static bool Held(Dictionary<string, bool> state, string name) => state.TryGetValue(name, out bool held) && held;

        public static bool GetButtonDown(string buttonName) => Held(buttons, buttonName) && !Held(previous, buttonName);
        public static bool GetButtonUp(string buttonName) => !Held(buttons, buttonName) && Held(previous, buttonName);
        /// <summary>
        /// An axis name that was never set gives 0 here, while Unity throws for an axis that is not
        /// set up; GetButtonDown and GetButtonUp likewise return false instead of throwing.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static Vector3 mousePosition => mouse;
        public static string[] GetJoystickNames() => joysticks.ToArray();

        internal static void EndFrame() => previous = new Dictionary<string, bool>(buttons);

        internal static void Reset()
        {
            buttons.Clear();
            previous.Clear();
            axes.Clear();
            mouse = Vector3.zero;
            joysticks = new string[0];
        }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// Always 1920×1080 in this stub, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>Not Unity API: the texture last set, as the stand-in keeps it.</summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class Application
    {
        /// <summary>PERSISTENT_DATA_PATH when set, else a folder for this game under local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Treats the camera as orthographic and unrotated, unlike Unity, which also handles
        /// perspective and rotated cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) / UnitsPerPixel, Screen.height / 2f + (position.y - c.y) / UnitsPerPixel, position.z - c.z);
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of that length.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        bool playing;
        float startedAt;

        public void Play()
        {
            playing = clip != null;
            startedAt = Time.unscaledTime;
        }

        public void Stop() => playing = false;

        /// <summary>True from Play until Stop, or until a non-looping clip's length has run.</summary>
        public bool isPlaying => playing && (loop || (Time.unscaledTime - startedAt) * Math.Abs(pitch) < clip.length);
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress rises over a few frames; then the scene's objects go and the named scene is built.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // Throws for an unknown scene, whereas Unity logs an error and returns null.
            if (!Host.scenes.ContainsKey(sceneName)) throw new ArgumentException($"Scene '{sceneName}' is not registered");
            Host.loading = new AsyncOperation { sceneName = sceneName };
            return Host.loading;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>The scripts import this namespace and use none of its types; this one keeps it in place.</summary>
    public class AudioMixer : Object { }
}
