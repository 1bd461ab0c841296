// Stand-in for the Unity engine, the host that runs the game's scripts: only the members that the scripts
// and the example call. Nothing is drawn or heard and no contact is detected; Engine.RunFrame runs one frame.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal static List<(GameObject obj, float due)> dueDestroys = new List<(GameObject, float)>();

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Casts to GameObject, so destroying a component throws here, while Unity destroys just
        /// that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => dueDestroys.Add(((GameObject)obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Unlike Unity, the copy keeps the original's name with no (Clone) suffix, its scripts get
        /// Awake only at the next RunFrame and not during the call, and cloned fields still point
        /// at the original's objects instead of being remapped to the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Instantiate(child.gameObject, copy.transform);
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal static void DestroyDue()
        {
            foreach (var d in dueDestroys.Where(d => d.due <= Time.time).ToArray())
            {
                d.obj.Kill();
                dueDestroys.Remove(d);
            }
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake waits for the next RunFrame here; Unity calls it during AddComponent on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }

        internal void Kill()
        {
            destroyed = true;
            live.Remove(this);
            components.ForEach(c => c.destroyed = true);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Kill();
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent does not move its children, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    // The host's side of the frame loop.
    public static class Engine
    {
        internal static void Call(Component c, string methodName, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && !c.destroyed)
            {
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
        }

        static void CallAll(string methodName)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started && b.gameObject.activeInHierarchy))
            {
                Call(b, methodName);
            }
        }

        /// <summary>
        /// One Update and then one FixedUpdate per frame, then gravity of 9.81 on every simulated
        /// body; Unity runs FixedUpdate before Update, at its own fixed rate, which can mean zero
        /// or several calls in a frame.
        /// </summary>
        public static void RunFrame()
        {
            Input.NextFrame();
            MonoBehaviour[] fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started).ToArray();
            foreach (MonoBehaviour b in fresh.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in fresh)
            {
                b.started = true;
                Call(b, "Start");
            }
            CallAll("Update");
            CallAll("FixedUpdate");
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated))
            {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            CallAll("LateUpdate");
            Time.time += Time.deltaTime;
            Object.DestroyDue();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // Empties the world between tests: objects, scenes, saved data, input, time and the ad service.
        public static void Reset()
        {
            GameObject.live.ToList().ForEach(g => g.Kill());
            Object.dueDestroys.Clear();
            SceneManagement.SceneManager.Reset();
            Advertisements.Advertisement.Reset();
            PlayerPrefs.DeleteAll();
            Input.NextFrame();
            Input.NextFrame();
            Time.time = 0f;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 up => new Vector2(0, 1);
        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Vector3Int
    {
        public int x, y, z;
        public Vector3Int(int x, int y, int z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }

    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object
    {
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        public Vector2 velocity;

        /// <summary>
        /// Changes velocity at once, as if mass were 1; Unity divides by the body's mass and
        /// applies the force at the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, unlike Unity, where
        /// it turns false once the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // The host presses a key or begins a touch for the next frame.
    public static class Input
    {
        static List<KeyCode> pressed = new List<KeyCode>(), down = new List<KeyCode>();
        static Touch[] began = new Touch[0];
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static void Press(KeyCode key) => pressed.Add(key);
        public static void BeginTouch() => began = new[] { new Touch { phase = TouchPhase.Began } };

        internal static void NextFrame()
        {
            (down, pressed, touches, began) = (pressed, new List<KeyCode>(), began, new Touch[0]);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    // Saved data, kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> saved = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => saved.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void SetString(string key, string value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    // No remote value can be fetched here: every key answers its default.
    public static class RemoteSettings
    {
        public static float GetFloat(string key, float defaultValue) => defaultValue;
    }

    public static class Application
    {
        public static string openedURL;
        public static bool quitCalled;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("[open " + url + "]");
        }

        public static void Quit()
        {
            quitCalled = true;
            Console.WriteLine("[quit]");
        }
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;

        public static void SetResolution(int w, int h, bool full)
        {
            (width, height, fullScreen) = (w, h, full);
            Console.WriteLine("[screen " + w + "x" + h + (full ? " full screen]" : "]"));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Component
    {
        /// <summary>
        /// A plain field: setting it neither clamps it to a range nor raises onValueChanged, as
        /// Unity's Slider does.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        static Scene active;

        // The host lays out each scene's objects when it hears of its load.
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The old roots die and sceneLoaded fires within this call, for any name; Unity completes
        /// the load on the next frame and refuses scenes that are not in the build.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                GameObject.live.Where(g => !g.kept && g.transform.parent == null).ToList().ForEach(g => g.Kill());
                active.name = sceneName;
            }
            sceneLoaded?.Invoke(new Scene { name = sceneName }, mode);
        }

        internal static void Reset() => (active, sceneLoaded) = (default, null);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // Stand-in for the ad service: no ad is shown; the viewer's answer is the one that the host sets.
    public static class Advertisement
    {
        static bool initialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) => initialized = true;
        public static bool IsReady() => initialized;
        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
        internal static void Reset() => (initialized, result) = (false, ShowResult.Finished);
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tile : Object
    {
        public GameObject gameObject;
        public virtual bool StartUp(Vector3Int position, ITilemap tilemap, GameObject go) => true;
        /// <summary>
        /// Leaves tileData unchanged; Unity's Tile fills in its sprite, color, transform and
        /// gameObject.
        /// </summary>
        public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
        }
    }

    public struct TileData
    {
        public Sprite sprite;
        public GameObject gameObject;
    }

    public class ITilemap
    {
    }
}
