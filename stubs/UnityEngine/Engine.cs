// Stand-in for the rest of the Unity engine that the game calls: time, input, application, screen,
// PlayerPrefs kept in a file, cameras, colliders and the plain components and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime, unscaledDeltaTime, time, realtimeSinceStartup;
        public static int frameCount;
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButtonUp(int button) => mouseUp;
        public static bool GetKey(KeyCode key) => Keys.Contains(key);
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => Host.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath => Directory.CreateDirectory(Host.PersistentDataPath).FullName;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAsync(int index) => Host.LoadSceneAsync(index);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 720, height = 1280, sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Kept as "key<TAB>value" lines in PlayerPrefs.txt under the persistent data folder.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string file;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : string.Empty;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.TransformPoint(center), b = other.transform.TransformPoint(other.center);
            Vector3 s = (Vector3.Scale(size, transform.lossyScale) + Vector3.Scale(other.size, other.transform.lossyScale)) / 2;
            return Math.Abs(a.x - b.x) < Math.Abs(s.x) && Math.Abs(a.y - b.y) < Math.Abs(s.y) && Math.Abs(a.z - b.z) < Math.Abs(s.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform;
        public Vector2 point;
    }

    public static class Physics2D
    {
        // The enabled box of an active object whose rectangle holds the point, nearest the camera first.
        public static RaycastHit2D Raycast(Vector2 point, Vector2 direction)
        {
            BoxCollider2D hit = Host.FindAll<BoxCollider2D>().Where(c => c.enabled && Holds(c, point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit, transform = hit?.transform, point = point };
        }

        private static bool Holds(BoxCollider2D c, Vector2 point)
        {
            Vector3 centre = c.transform.position, half = Vector3.Scale(c.size, c.transform.lossyScale) / 2;
            return Math.Abs(point.x - centre.x) <= Math.Abs(half.x) && Math.Abs(point.y - centre.y) <= Math.Abs(half.y);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    // Orthographic, looking along its transform's forward.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((screen.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (screen.y / Screen.height - 0.5f) * 2 * orthographicSize, screen.z);
            return transform.position + transform.rotation * local;
        }
    }
}
