// Stand-in for the Unity engine: the types and members that src/ calls, plus the frame loop that the
// host (example/) runs. No rendering and no physics simulation: no gravity, no collisions.
using System.Collections;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

        /// <summary>An active copy of the original's object, with copies of its components.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (original as Component)?.gameObject ?? (GameObject)(Object)original;
            // The copy is always active and has no parent or children. Unity instead keeps the
            // original's active state and clones its whole hierarchy. Fields pointing at the
            // original's objects are not redirected to the copy as Unity does.
            GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            foreach (Component c in source.components.Skip(1))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                // The copy's Awake and Start wait for a later Engine.Frame, while Unity calls
                // Awake inside Instantiate for an active object.
                if (k is MonoBehaviour b) b.started = false;
                copy.components.Add(k);
            }
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components.First(k => k.GetType() == original.GetType());
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public bool activeSelf = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public IEnumerable<Component> Components => components;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position kept as is: moving a parent leaves its children where they are, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        private Transform up;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        private IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    /// <summary>The player loop, run by the host a frame at a time.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The host builds the scene of this name.</summary>
        public static Action<string> Build;
        internal static string load;
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.Step();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!b.started)
                {
                    b.started = true;
                    // Awake and Start run together for each behaviour in turn, so one object's
                    // Start can come before another's Awake. In Unity, all Awakes of a loaded
                    // scene come first.
                    Call(b, "Awake");
                    if (Call(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
                Call(b, "Update");
            }
            // A coroutine started in this frame's Start or Update that yields null is due at once
            // and is stepped again in the same frame. Unity resumes it in the next frame.
            var due = routines.FindAll(r => r.at <= Time.time);
            routines.RemoveAll(r => r.at <= Time.time);
            foreach (var r in due)
                Step(r.owner, r.routine);
            if (load != null)
            {
                objects.RemoveAll(o => !o.kept);
                routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
                SceneManager.active = load;
                load = null;
                Build(SceneManager.active);
            }
        }

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
                Frame();
        }

        /// <summary>Clears every object, routine and input, for a clean start.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            load = null;
            Input.held = false;
            Input.Step();
        }

        /// <summary>Calls a method by name, as the engine and a UI button do; an error is logged, as Unity does.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public class WaitForEndOfFrame { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// A fixed step, where Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime = 1 / 64f;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host while the left button is held.</summary>
        public static bool held;
        private static bool last, down, up;

        internal static void Step()
        {
            down = held && !last;
            up = !held && last;
            last = held;
        }

        /// <summary>
        /// The button argument is ignored, so every button answers as the left one, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => up;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "ColorHanoiTower", "prefs.json");
        private static readonly Dictionary<string, string> prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            prefs.Clear();
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        public static string deviceModel => RuntimeInformation.OSDescription;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + -a) * Math.Clamp(t, 0, 1);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Color color;
        /// <summary>
        /// The property name is ignored and the value always goes to color, unlike Unity, which
        /// sets the named shader property.
        /// </summary>
        public void SetColor(string name, Color value) => color = value;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Moves at once, while Unity applies MovePosition in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class MeshCollider : Collider { }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>Screen x and y are world x and y; the ray looks along z from the camera.</summary>
    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = new Vector3(position.x, position.y, transform.position.z) };
    }

    public static class Physics
    {
        /// <summary>Hits the nearest active box collider on a layer in the mask whose box holds the point in x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            // Only box colliders are tested, so a MeshCollider is never hit, unlike in Unity.
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 p = box.transform.position;
                float distance = p.z - ray.origin.z;
                if ((layerMask & 1 << box.gameObject.layer) != 0 && Math.Abs(ray.origin.x - p.x) <= box.size.x / 2
                    && Math.Abs(ray.origin.y - p.y) <= box.size.y / 2 && distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.transform = box.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default" };

        /// <summary>
        /// An unknown name is added as a new layer, while Unity returns -1 for a layer that is not
        /// defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
                layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        internal static string active;

        /// <summary>Loads at the end of the frame: every object not kept by DontDestroyOnLoad is dropped.</summary>
        public static void LoadScene(string sceneName) => Engine.load = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Font font;
    }
}

namespace UnityEngine.Networking
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>A real form POST, done at once: error is set on a refused connection or a non-2xx answer.</summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient();
        public string text = "";
        public string error;

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage answer = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                text = answer.Content.ReadAsStringAsync().Result;
                if (!answer.IsSuccessStatusCode)
                    error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
