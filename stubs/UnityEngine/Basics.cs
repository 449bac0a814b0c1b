// Stand-in for the Unity engine (UnityEngine): attributes, Time, Debug, yield instructions,
// Resources, SceneManager, Input, Screen, Camera and EventSystem (the devices the host feeds).
// Written from what the scripts in src/ call; not Unity's source.
using System;
using System.Globalization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
        public static float time => Engine.time;
        public static int frameCount => Engine.FrameCount;
    }

    public static class Debug
    {
        static string Text(object m) => m is float f ? f.ToString(CultureInfo.InvariantCulture) : m?.ToString() ?? "Null";
        public static void Log(object message) => Engine.Output(Text(message));
        public static void LogError(object message) => Engine.Output(Text(message));
        public static void LogFormat(string format, params object[] args) => Engine.Output(string.Format(format, args));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A coroutine that yields one waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone => true;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
        public static T Load<T>(string path) where T : Object => Engine.LoadResource(path) as T;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public const int Width = 1920, Height = 1080;
        public static int sleepTimeout { get; set; } = UnityEngine.SleepTimeout.SystemSetting;
    }

    /// <summary>Mouse state that the host sets between frames; the down and up flags last one frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static float scroll;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0f;

        public static void Move(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void Press(float x, float y) { Move(x, y); held = true; down = true; }
        public static void Release(float x, float y) { Move(x, y); held = false; up = true; }
        public static void Scroll(float d) => scroll = d;
        internal static void EndFrame() { down = false; up = false; scroll = 0; }
        internal static void Clear() { held = down = up = false; scroll = 0; mousePosition = Vector3.zero; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        var c = g.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        /// <summary>Orthographic: the screen's height spans twice orthographicSize, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.Height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.Width / 2f) * unit, c.y + (p.y - Screen.Height / 2f) * unit, c.z + p.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        /// <summary>Set by the host while its press is on a UI element.</summary>
        public static bool PointerOnUI { get; set; }

        void Awake() { current = this; }
        public bool IsPointerOverGameObject() => PointerOnUI;
    }
}
