// Stand-in for the Unity engine's services and plain components: Time, Debug, Application,
// PlayerPrefs, Handheld, audio, animation, rendering, physics, cameras, gizmos, canvases and the
// inspector attributes. Headless: each records or prints what it is asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Equals scaled-free game time advanced by the host here, not wall-clock time since
        /// startup as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1;
        internal static void Advance(float real)
        {
            unscaledDeltaTime = real;
            unscaledTime += real;
            deltaTime = real * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; }
    }

    public static class Debug
    {
        /// <summary>Every line logged, for the host to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Always true here; in Unity it is false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e.GetType().Name + ": " + e.Message);
        static void Write(string line)
        {
            Lines.Add(line);
            Console.WriteLine(line);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        /// <summary>The URLs opened, for the host to read.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static string identifier { get; set; } = "com.example.game";
        /// <summary>
        /// Fixed to LinuxPlayer whatever machine runs it, unlike Unity, which reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => Host.LoadScene(name);
    }

    /// <summary>Kept in a small file, playerprefs.txt in the working folder, or where the
    /// PLAYERPREFS_PATH environment variable points.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value));
        /// <summary>Host's part: forgets what is held in memory, as a restart of the program does.</summary>
        public static void Reload() => values = null;
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        public static AndroidActivityIndicatorStyle IndicatorStyle { get; private set; } = AndroidActivityIndicatorStyle.DontShow;
        public static bool IndicatorRunning { get; private set; }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) => IndicatorStyle = style;
        public static void StartActivityIndicator() => IndicatorRunning = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>The clips played, for the host to read.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public void Play() => Played.Add(clip);
        public void PlayOneShot(AudioClip c) => Played.Add(c);
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class Animation : Behaviour
    {
        public string LastPlayed { get; private set; }
        public bool Play(string animation) { LastPlayed = animation; return true; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public byte[] Data { get; internal set; } = new byte[0];
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Gives a new blank Material on first read, whereas Unity gives a copy of the renderer's
        /// shared material.
        /// </summary>
        public Material material { get => mat ??= new Material(); set => mat = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public float drag { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 s = transform.lossyScale;
            Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z);
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            Vector3 min = center - size / 2, max = center + size / 2;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            int axis = -1;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, mn = { min.x, min.y, min.z }, mx = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9) { if (oo[i] < mn[i] || oo[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - oo[i]) / dd[i], t2 = (mx[i] - oo[i]) / dd[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tNear) { tNear = t1; axis = i; }
                tFar = Math.Min(tFar, t2);
            }
            if (tNear > tFar || tFar < 0 || axis < 0 || tNear < 0) return false;
            Vector3 localHit = o + d * tNear;
            var n = new float[3];
            n[axis] = dd[axis] > 0 ? -1 : 1;
            hit.point = transform.TransformPoint(localHit);
            hit.normal = (transform.rotation * new Vector3(n[0], n[1], n[2])).normalized;
            hit.distance = (hit.point - ray.origin).magnitude;
            hit.collider = this;
            return true;
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public Collision(GameObject other) { gameObject = other; collider = other.GetComponent<Collider>(); }
    }

    public static class Physics
    {
        /// <summary>
        /// Tests only enabled BoxColliders, with no layers or other collider shapes, unlike Unity's
        /// physics scene. A ray starting inside a box gets no hit from that box.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
                if (box.Raycast(ray, out RaycastHit h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            return found;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 p)
        {
            double t = Math.Tan(fieldOfView * Math.PI / 360.0);
            float h = Screen.height / 2f, aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((float)((p.x - Screen.width / 2f) / (Screen.width / 2f) * t * aspect), (float)((p.y - h) / h * t), 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>Records what was drawn, for the host to read.</summary>
    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 to, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
        public static readonly List<(Vector3 center, float radius, Color color)> Spheres = new List<(Vector3, float, Color)>();
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add((from, to, color));
        public static void DrawWireSphere(Vector3 center, float radius) => Spheres.Add((center, radius, color));
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
