// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): objects and components, the
// frame loop (Awake, Start, Update, Invoke, coroutines), maths, time, assets, settings, PlayerPrefs,
// falling particles and scene loading. Not Unity: nothing is rendered or heard; the host drives the
// frames through Engine.Step and builds the scenes and prefabs that the editor would have made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        string _name = string.Empty;
        public virtual string name { get { return _name; } set { _name = value; } }

        // A prefab handed out by Resources.Load is built afresh by the host's builder for each copy.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject handed out by Resources.Load gets through here. Any other original
            // fails on the cast or on the missing builder, where Unity clones any object.
            GameObject copy = ((GameObject)original).prefab();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> prefab;
        internal bool destroyed;
        bool _active = true;

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform to objects
            // that are not UI.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal GameObject(string name, Func<GameObject> prefab)
        {
            this.name = name;
            this.prefab = prefab;
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent, unlike Unity; activating only runs Awake on
            // behaviours that have not had it.
            _active = value;
            if (value) { Engine.Awaken(); }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { return transform; }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is ParticleSystem) { Engine.particleSystems.Add((ParticleSystem)c); AddComponent<ParticleSystemRenderer>(); }
            if (c is Camera) { Engine.cameras.Add((Camera)c); }
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
                Engine.sleeping.Add((MonoBehaviour)c);
                Engine.Awaken();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) { if (c is T) { return (T)(object)c; } }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also reads a name containing '/' as a path down
            // the hierarchy.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Just the local rotation, where Unity's rotation also takes in every parent's rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } }
        public Transform parent { get { return _parent; } }

        // World position is the parents' positions added up; scale and rotation of parents are left out.
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        // As Unity's SetParent(parent): the world position stays, and a parent that is the transform
        // itself or one of its children is refused.
        public void SetParent(Transform parent)
        {
            for (Transform t = parent; t != null; t = t._parent)
            {
                if (t == this) { return; }
            }
            Vector3 world = position;
            _parent = parent;
            position = world;
        }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName)
        {
            foreach (Engine.Invocation i in Engine.invokes.Where(i => i.owner == this && i.method == methodName).ToList())
            {
                i.done = true;
                Engine.invokes.Remove(i);
            }
        }

        /// <summary>
        /// Starts even on an inactive object, and deactivating the object later does not stop it.
        /// Unity refuses the first and stops coroutines on the second.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.Run(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.owner == this).ToList())
            {
                c.stopped = true;
                Engine.coroutines.Remove(c);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool stopped;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The player loop. The host registers a builder for each scene index and each prefab name, loads
    /// scene 0, then calls Step once a frame and sends the app's pause and quit.
    /// </summary>
    public static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due, rate;
            internal bool done;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        internal static List<Camera> cameras = new List<Camera>();
        internal static List<ParticleSystem> particleSystems = new List<ParticleSystem>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static AsyncOperation pendingScene;
        internal static float time;
        static int frame;

        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>Every object of the loaded scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>Drops the current scene and has the host's builder make the scene of that index.</summary>
        public static void LoadScene(int index)
        {
            // Dropped objects only get the destroyed flag; no OnDisable or OnDestroy runs, as it
            // would in Unity.
            foreach (GameObject o in objects) { o.destroyed = true; }
            objects.Clear(); behaviours.Clear(); sleeping.Clear(); cameras.Clear();
            particleSystems.Clear(); invokes.Clear(); coroutines.Clear();
            scenes[index]();
        }

        /// <summary>One frame of dt seconds: Start, Update, invokes, coroutines, tweens, particles.</summary>
        public static void Step(float dt)
        {
            float scaled = dt * Time.timeScale;
            time += scaled;
            frame++;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                // Start and Update are the only per-frame messages; Unity's LateUpdate and
                // FixedUpdate are never called.
                if (b.started && b.gameObject.activeInHierarchy) { Call(b, "Update"); }
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (i.done || i.due > time) { continue; }
                if (i.rate < 0) { i.done = true; invokes.Remove(i); }
                else { i.due += i.rate; }
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.stopped && c.frame != frame && c.resumeAt <= time) { Run(c); }
            }
            LeanTween.update(scaled);
            foreach (ParticleSystem p in particleSystems.ToList())
            {
                if (p.gameObject.activeInHierarchy) { p.Simulate(scaled); }
            }
            if (pendingScene != null && pendingScene.allowSceneActivation)
            {
                AsyncOperation op = pendingScene;
                pendingScene = null;
                LoadScene(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
        }

        /// <summary>The phone sending the app away (true) or bringing it back (false).</summary>
        public static void SendPause(bool paused) { Send("OnApplicationPause", paused); }

        public static void SendQuit() { Send("OnApplicationQuit"); }

        static void Send(string method, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.gameObject.activeInHierarchy) { Call(b, method, args); }
            }
        }

        internal static void Awaken()
        {
            foreach (MonoBehaviour b in sleeping.ToList())
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) { continue; }
                b.awoken = true;
                sleeping.Remove(b);
                Call(b, "Awake");
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            // A missing method throws here when the invoke is made; Unity logs an error instead of
            // throwing.
            if (Find(owner.GetType(), method, 0) == null) { throw new MissingMethodException(owner.GetType().Name, method); }
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, rate = rate });
        }

        internal static void Run(Coroutine c)
        {
            c.frame = frame;
            if (!c.routine.MoveNext() || c.stopped)
            {
                coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            // Only WaitForSeconds delays. Any other yielded value, a nested coroutine or an
            // AsyncOperation included, resumes next frame, where Unity waits for those to finish.
            c.resumeAt = wait == null ? time : time + wait.seconds;
            if (!coroutines.Contains(c)) { coroutines.Add(c); }
        }

        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        // Unity calls its messages whatever their visibility, the most derived one first.
        static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo m;
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out m)) { return m; }
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            }
            methods[key] = m;
            return m;
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), method, args.Length);
            // An exception from a message leaves Step and skips the rest of the frame, where Unity
            // logs it and goes on with the other scripts.
            if (m != null) { m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null); }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Floor(float f) { return MathF.Floor(f); }
        public static float Ceil(float f) { return MathF.Ceiling(f); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
    }

    public class Random
    {
        static System.Random rng = new System.Random();
        /// <summary>
        /// Always below 1, as NextDouble is; Unity's Random.value and float Range can also return
        /// their upper bound.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity's order: z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z)
        {
            float d = MathF.PI / 360f;
            Quaternion qx = new Quaternion(MathF.Sin(x * d), 0, 0, MathF.Cos(x * d));
            Quaternion qy = new Quaternion(0, MathF.Sin(y * d), 0, MathF.Cos(y * d));
            Quaternion qz = new Quaternion(0, 0, MathF.Sin(z * d), MathF.Cos(z * d));
            return qy * qx * qz;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color Lerp(Color from, Color to, float t)
        {
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class ColorUtility
    {
        /// <summary>Reads #RGB, #RRGGBB and #RRGGBBAA; anything else gives false and leaves black.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0, 0, 0, 1);
            // Only '#' hex forms are read; Unity also accepts #RGBA and colour names such as red,
            // which give false here.
            string hex = htmlString.StartsWith("#") ? htmlString.Substring(1) : string.Empty;
            if (hex.Length == 3) { hex = string.Concat(hex.Select(ch => new string(ch, 2))); }
            if ((hex.Length != 6 && hex.Length != 8) || !hex.All(Uri.IsHexDigit)) { return false; }
            Func<int, float> part = i => Convert.ToInt32(hex.Substring(i, 2), 16) / 255f;
            color = new Color(part(0), part(2), part(4), hex.Length == 8 ? part(6) : 1);
            return true;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    // The art is missing: every asset that is not a text file or a host's prefab is a blank placeholder.
    public class Material : Object
    {
        public void SetFloat(string name, float value) { }
        public void SetFloat(int nameID, float value) { }
    }

    public class Texture2D : Object
    {
        public int width = 100, height = 100;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
        /// <summary>
        /// Always 1 by 1 world units, from the fixed 100-pixel texture at 100 pixels a unit; in
        /// Unity the size follows the sprite's rect and pixels per unit.
        /// </summary>
        public Bounds bounds { get { return new Bounds { size = new Vector3(texture.width / 100f, texture.height / 100f, 0) }; } }
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// A host's prefab by name, a text file under Resources/ beside the program, else a blank
        /// asset of the asked type (null when the type is a plain object or a GameObject).
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Func<GameObject> build;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && Engine.prefabs.TryGetValue(path, out build))
            {
                return new GameObject(path, build);
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = path };
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) { return null; }
            // Unity returns null for a path with no asset; here any other asset type comes back as
            // a new blank object, so null checks on loaded sprites or clips never trip.
            Object blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
            blank.name = path;
            return blank;
        }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string _dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "smash");

        public static int targetFrameRate;

        /// <summary>Where the save and PlayerPrefs live: a setting of this stand-in (the host's --data).</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(_dataPath); return _dataPath; }
            set { _dataPath = value; }
        }

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The phone's language, from LANG.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English; }
        }

        /// <summary>
        /// Prints the address to stdout and opens nothing, where Unity hands it to the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    /// <summary>Writes to stderr while unityLogger.logEnabled.</summary>
    public static class Debug
    {
        public static Logger unityLogger { get; private set; } = new Logger();

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogError(object message, Object context) { Write("error: ", message); }
        public static void LogException(Exception exception) { Write("exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write("exception: ", exception); }

        static void Write(string kind, object message)
        {
            if (unityLogger.logEnabled) { Console.Error.WriteLine(kind + message); }
        }
    }

    /// <summary>Kept in memory and written to PlayerPrefs.json in persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        static Store Prefs
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static void SetInt(string key, int value) { Prefs.ints[key] = value; }
        public static void SetFloat(string key, float value) { Prefs.floats[key] = value; }
        public static void SetString(string key, string value) { Prefs.strings[key] = value; }
        public static int GetInt(string key) { int v; return Prefs.ints.TryGetValue(key, out v) ? v : 0; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { float v; return Prefs.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { string v; return Prefs.strings.TryGetValue(key, out v) ? v : string.Empty; }
        /// <summary>
        /// Only this call writes the file; Unity also writes PlayerPrefs to disk on its own when
        /// the app quits.
        /// </summary>
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Prefs)); }
    }

    public sealed class Camera : Component
    {
        /// <summary>Width over height; the host's --aspect.</summary>
        public float aspect = 0.5625f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main { get { return Engine.cameras.FirstOrDefault(c => c.gameObject.activeInHierarchy); } }
    }

    // Nothing is heard.
    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public void Play() { }
        public void Stop() { }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public sealed class Canvas : Component
    {
        public int sortingOrder;
    }

    public sealed class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 size;
    }

    public sealed class ParticleSystemRenderer : Component
    {
        public Material material;
    }

    /// <summary>Emitted particles keep their emit position (z included) and fall under gravity.</summary>
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
        }

        public struct EmitParams
        {
            public Vector3 position;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { set { system.startColor = value; } }
        }

        readonly List<Particle> particles = new List<Particle>();
        Color startColor = Color.white;

        public MainModule main { get { return new MainModule { system = this }; } }

        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // A random burst of up to 1.5 to either side and 3 upward, with 5 seconds to live.
                // Unity would use the system's start settings, startColor included.
                Vector3 burst = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(0f, 3f), 0);
                particles.Add(new Particle { position = emitParams.position, velocity = burst, remainingLifetime = 5 });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Count);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        /// <summary>Writes back the first size particles; one whose remainingLifetime is 0 is gone.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            for (int i = 0; i < size; i++) { this.particles[i] = particles[i]; }
            this.particles.RemoveAll(p => p.remainingLifetime <= 0);
        }

        internal void Simulate(float dt)
        {
            for (int i = 0; i < particles.Count; i++)
            {
                Particle p = particles[i];
                // A fixed 9.81 downward pull; in Unity gravity comes only from the system's
                // gravity modifier, which defaults to 0.
                p.velocity.y -= 9.81f * dt;
                p.position = p.position + p.velocity * dt;
                p.remainingLifetime -= dt;
                particles[i] = p;
            }
            particles.RemoveAll(p => p.remainingLifetime <= 0);
        }
    }

    /// <summary>Loads the file at once (only Android reads streaming assets this way).</summary>
    public sealed class WWW
    {
        public WWW(string url) { text = File.ReadAllText(url); }
        public bool isDone { get { return true; } }
        public string text { get; }
    }

    public sealed class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress stands at 0.9 until activation is allowed; the swap happens at the frame's end.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Engine.pendingScene = new AsyncOperation { scene = sceneBuildIndex, progress = 0.9f };
            return Engine.pendingScene;
        }
    }
}
