// Stand-in for the game engine: not the engine, only the members this game's scripts call. Nothing is
// drawn; objects, components and transforms keep what they are told, and Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return o is not null && !o.m_Destroyed; }

        public override string ToString() { return name; }

        public static void Destroy(Object o)
        {
            if (o) Engine.ml_ToDestroy.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            (o is Component c ? c.gameObject : (GameObject)o).m_Keep = true;
        }

        /// <summary>
        /// Only a GameObject can be copied here, and any other Object fails the cast, while Unity
        /// also clones components; the rotation argument is ignored.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.f_Copy((GameObject)original);
            copy.transform.position = position;
            Engine.f_Wake(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> ml_Components = new List<Component>();
        internal bool m_Active = true, m_Keep;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            ml_Components.Add(new Transform { m_GameObject = this });
            Engine.ml_Objects.Add(this);
        }

        public Transform transform { get { return (Transform)ml_Components[0]; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool b)
        {
            if (m_Active == b) return;
            m_Active = b;
            if (b) Engine.f_Wake(this);
            else Engine.f_Sleep();
        }

        public T AddComponent<T>() where T : Component
        {
            var c = Activator.CreateInstance<T>();
            c.m_GameObject = this;
            ml_Components.Add(c);
            Engine.f_Wake(this);
            return c;
        }

        public T GetComponent<T>() { return ml_Components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return ml_Components.OfType<T>().ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awake, m_Started;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
        public void SendMessage(string methodName, object value = null) { Engine.f_Send(m_GameObject, methodName, value); }

        internal Component f_Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.m_GameObject = owner;
            c.m_Awake = c.m_Started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> ml_Children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, eulerAngles;

        public Vector3 position
        {
            // The world position is only the parent's position plus localPosition, ignoring the
            // parent's scale and rotation, unlike Unity, which applies both.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 lossyScale
        {
            get { var s = m_Parent == null ? Vector3.one : m_Parent.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
        }

        // Setting a parent keeps the world position.
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                var p = position;
                if (m_Parent != null) m_Parent.ml_Children.Remove(this);
                m_Parent = value;
                if (value != null) value.ml_Children.Add(this);
                position = p;
            }
        }

        public int childCount { get { return ml_Children.Count; } }
        public Transform GetChild(int i) { return ml_Children[i]; }
        /// <summary>
        /// Only a direct child with exactly this name is found; Unity's Find also follows paths
        /// separated by slashes.
        /// </summary>
        public Transform Find(string n) { return ml_Children.FirstOrDefault(c => c.name == n); }
        public Transform FindChild(string n) { return Find(n); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // The scripts' own console lines go to standard error, apart from the player's log.
        public static void print(object message) { Console.Error.WriteLine(message); }

        public void StartCoroutine(IEnumerator routine) { Engine.f_StartRoutine(this, routine); }

        public void Invoke(string methodName, float time)
        {
            Engine.ml_Invokes.Add(new Engine.C_Invoke { m_Owner = this, m_Method = methodName, m_Time = Time.time + time });
        }

        public void CancelInvoke() { Engine.ml_Invokes.RemoveAll(i => i.m_Owner == this); }
    }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        /// <summary>
        /// Time runs only with frames here: each frame counts a fixed 0.02 s, whereas Unity
        /// measures real time.
        /// </summary>
        public static float time { get { return Engine.m_Frame * deltaTime; } }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum KeyCode { Escape }

    // Set by the host each frame: the mouse position, whether the button is held, the keys pressed.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool ms_Held;
        public static readonly List<KeyCode> ml_Keys = new List<KeyCode>();
        private static bool ms_Was, ms_Down, ms_Up;

        internal static void f_Frame()
        {
            ms_Down = ms_Held && !ms_Was;
            ms_Up = !ms_Held && ms_Was;
            ms_Was = ms_Held;
        }

        /// <summary>
        /// Only button 0 is ever pressed in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && ms_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && ms_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && ms_Up; }
        public static bool GetKeyDown(KeyCode key) { return ml_Keys.Contains(key); }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>
        /// The camera built last becomes main, whatever its tag, unlike Unity, which picks an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public Camera() { main = this; }

        /// <summary>
        /// This is always an orthographic mapping that ignores the camera's rotation; Unity also
        /// handles perspective cameras.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / (orthographicSize * aspect) + 1f) * Screen.width / 2f,
                ((p.y - c.y) / orthographicSize + 1f) * Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), new Vector3(0f, 0f, 1f));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public static class Physics
    {
        // The nearest enabled box of an active object under the ray, along +z within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            // The ray's direction is never read, and only unrotated BoxColliders can be hit,
            // unlike Unity, which casts along the direction against any collider.
            var best = maxDistance;
            foreach (var go in Engine.ml_Objects.Where(o => o.activeInHierarchy))
                foreach (var c in go.ml_Components.OfType<BoxCollider>().Where(c => c.enabled))
                {
                    var s = go.transform.lossyScale;
                    var p = go.transform.position + c.center;
                    var e = new Vector3(Mathf.Abs(c.size.x * s.x), Mathf.Abs(c.size.y * s.y), Mathf.Abs(c.size.z * s.z)) * 0.5f;
                    var d = p.z - e.z - ray.origin.z;
                    if (Mathf.Abs(ray.origin.x - p.x) <= e.x && Mathf.Abs(ray.origin.y - p.y) <= e.y && d >= 0 && d < best)
                    {
                        best = d;
                        hit.collider = c;
                    }
                }
            return hit.collider != null;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds;
        public Sprite(float width, float height) { name = "sprite"; bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        internal bool? m_Visible;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f, 1f);

        // The sprite's box in the world: its bounds scaled and moved by the transform.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var s = transform.lossyScale;
                var b = sprite.bounds;
                return new Bounds(transform.position + new Vector3(b.center.x * s.x, b.center.y * s.y, b.center.z * s.z),
                    new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Engine.Log("particles " + name); }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> md_Bools = new Dictionary<string, bool>();

        public void SetBool(string flag, bool value)
        {
            md_Bools[flag] = value;
            Engine.Log("anim " + name + ": " + flag + " " + value);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        // Reads a .wav file's header: its length is the data size over the byte rate.
        internal static AudioClip f_Read(string file, string clipName)
        {
            var b = File.ReadAllBytes(file);
            var i = 12;
            while (i + 8 <= b.Length && Encoding.ASCII.GetString(b, i, 4) != "data")
                i += 8 + BitConverter.ToInt32(b, i + 4);
            var data = i + 8 <= b.Length ? BitConverter.ToInt32(b, i + 4) : 0;
            return new AudioClip { name = clipName, length = (float)data / BitConverter.ToInt32(b, 28) };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void PlayOneShot(AudioClip c) { f_Sound(c); }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas in Unity it turns false once the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; f_Sound(clip); }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { f_Sound(c); }

        private static void f_Sound(AudioClip c)
        {
            if (c != null) Engine.Log("sound " + c.name + (AudioListener.volume == 0f ? " (muted)" : ""));
        }
    }

    public enum SystemLanguage
    {
        Unknown, English, French, German, Polish, Portuguese, Russian, Ukrainian, Belarusian, Spanish, Italian, Greek,
        Chinese, Czech, Dutch
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal int m_Level;
    }

    public static class Application
    {
        private static readonly string[] ms_Codes = { "", "en", "fr", "de", "pl", "pt", "ru", "uk", "be", "es", "it", "el", "zh", "cs", "nl" };

        // The machine's language, from the LANG setting (fr_FR.UTF-8 is French).
        public static SystemLanguage systemLanguage
        {
            get
            {
                var code = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('_', '.')[0];
                return (SystemLanguage)Math.Max(0, Array.IndexOf(ms_Codes, code));
            }
        }

        public static void LoadLevel(int level) { Engine.m_Load = level; }

        public static AsyncOperation LoadLevelAsync(int level)
        {
            var op = new AsyncOperation { m_Level = level };
            Engine.ml_Async.Add(op);
            return op;
        }

        public static void Quit() { Engine.m_Quit = true; Engine.Log("quit"); }
        public static void OpenURL(string url) { Engine.Log("open " + url); }
    }

    // Assets under src/Assets/Resources, copied beside the build: .wav files load as AudioClips,
    // named by their path; anything else is not there.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return LoadAll<T>(path).FirstOrDefault(); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            var full = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(full);
            var files = Directory.Exists(full) ? Directory.GetFiles(full, "*.wav")
                : Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".wav") : new string[0];
            if (typeof(T) != typeof(AudioClip)) return new T[0];
            return files.OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => AudioClip.f_Read(f, Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/')))
                .Cast<T>().ToArray();
        }
    }

    public static class Random
    {
        private static System.Random ms_Random = new System.Random();

        public static void InitState(int seed) { ms_Random = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : ms_Random.Next(min, max); }
        /// <summary>
        /// Here max is never returned, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)ms_Random.NextDouble() * (max - min); }
    }
}
