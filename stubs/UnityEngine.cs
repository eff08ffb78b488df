// A plain stand-in for the Unity engine, which can't run here: only what src/ and the start call,
// plus the frame loop (Engine.Frame) that the engine would run. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class Range : Attribute { public Range(float a, float b) { } }

    public class Object
    {
        public string name;
        public bool dead;
        /// <summary>
        /// This takes effect at once: the object leaves GameObject.all and its components count as
        /// dead in this call, while Unity delays destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o == null || o.dead) return;
            o.dead = true;
            if (o is Component c) c.gameObject.comps.Remove(c);
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                g.comps.ForEach(k => k.dead = true);
                foreach (GameObject ch in g.Children()) Destroy(ch);
            }
        }
        public static GameObject Instantiate(GameObject o, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject c = Clone(o, map);
            foreach (Object k in map.Values)
                for (Type t = k.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object v && map.TryGetValue(v, out Object n)) f.SetValue(k, n);
            c.prefab = false;
            c.name += "(Clone)";
            c.transform.position = position;
            c.transform.rotation = rotation;
            return c;
        }
        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var c = (GameObject)g.MemberwiseClone();
            map[g] = c;
            GameObject.all.Add(c);
            c.comps = g.comps.Select(k => { var n = (Component)k.MemberwiseClone(); map[k] = n; Component.all.Add(n); return n; }).ToList();
            foreach (GameObject ch in g.Children()) Clone(ch, map);
            return c;
        }
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;
        public static T FindObjectOfType<T>() => Component.all.Where(c => c.gameObject.Live).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public static List<Component> all = new List<Component>();
        public GameObject gameObject;
        public Component() { all.Add(this); }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        bool awoken, started;
        public void StartCoroutine(IEnumerator e) => Engine.Resume(this, e);
        public void Tick()
        {
            // Awake runs just before this script's own Start, on its first live frame; Unity runs
            // Awake on load or instantiation, before any Start in the scene.
            if (!awoken) { awoken = true; Call("Awake"); }
            if (!started) { started = true; Call("Start"); }
            Call("Update");
        }
        void Call(string n) => GetType().GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class GameObject : Object
    {
        public static List<GameObject> all = new List<GameObject>();
        public string tag = "Untagged";
        public Transform transform;
        public List<Component> comps = new List<Component>();
        public bool activeSelf = true, prefab, keep;
        public GameObject(string n, Transform parent = null)
        {
            name = n;
            all.Add(this);
            transform = AddComponent<Transform>();
            transform.parent = parent;
        }
        public bool Live => !dead && !prefab && activeSelf && (transform.parent == null || transform.parent.gameObject.Live);
        public IEnumerable<GameObject> Children() => all.Where(g => g.transform.parent == transform).ToList();
        public void SetActive(bool a) => activeSelf = a;
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public static GameObject Find(string n) => all.FirstOrDefault(g => g.Live && g.name == n);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string t) => all.FirstOrDefault(g => g.Live && g.tag == t);
    }

    public class Transform : Component
    {
        /// <summary>
        /// These are plain fields: position and localPosition don't update each other, and children
        /// don't follow their parent, unlike Unity's Transform.
        /// </summary>
        public Vector3 position, localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Transform parent;
        public Transform GetChild(int i) => gameObject.Children().ElementAt(i).transform;
    }

    public static class Engine
    {
        static int frames;
        static double now => frames / 60.0;
        static List<(MonoBehaviour m, IEnumerator e, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        public static void Resume(MonoBehaviour m, IEnumerator e)
        {
            if (e.MoveNext()) routines.Add((m, e, now + ((e.Current as WaitForSeconds)?.s ?? 0)));
        }
        public static void Frame()
        {
            frames++;
            Component.all.RemoveAll(c => c.dead);
            foreach (Component c in Component.all.ToArray())
                if (c is MonoBehaviour m && !m.dead && m.gameObject.Live) m.Tick();
            foreach (var r in routines.ToArray())
                if (r.m.dead || r.due <= now + 1e-6)
                {
                    routines.Remove(r);
                    if (!r.m.dead) Resume(r.m, r.e);
                }
            if (SceneManagement.SceneManager.next is int i)
            {
                foreach (GameObject g in GameObject.all.ToArray())
                    if (g.transform.parent == null && !g.keep) Object.Destroy(g);
                SceneManagement.SceneManager.next = null;
                SceneManagement.SceneManager.index = i;
                SceneManagement.SceneManager.builders[i]();
            }
        }
    }

    public class WaitForSeconds { public float s; public WaitForSeconds(float s) { this.s = s; } }
    /// <summary>
    /// This is fixed at one sixtieth of a second, whereas Unity measures each frame's real time.
    /// </summary>
    public static class Time { public static float unscaledDeltaTime = 1 / 60f; }
    public static class Debug { public static void Log(object m) => Console.WriteLine(m); }
    public static class Application { public static bool quit; public static void Quit() => quit = true; }
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool down;
        /// <summary>
        /// The button argument is ignored; Unity reports each mouse button separately.
        /// </summary>
        public static bool GetMouseButton(int b) => down;
    }
    public class Camera
    {
        public static Camera main = new Camera();
        /// <summary>
        /// The point comes back unchanged, unlike Unity, which maps screen pixels through the
        /// camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> Load() => File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        public static string GetString(string k, string d) => Load().GetValueOrDefault(k, d);
        public static void SetString(string k, string v)
        {
            var p = Load();
            p[k] = v;
            File.WriteAllLines(path, p.Select(e => e.Key + "=" + e.Value));
        }
    }

    public class AudioClip : Object { public AudioClip(string n) { name = n; } }
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch;
        public bool loop, played;
        float v;
        public float volume
        {
            get => v;
            set { v = value; if (played) Console.WriteLine($"{clip.name} volume {v}"); }
        }
        public void Play()
        {
            played = true;
            Console.WriteLine($"play {clip.name} volume {v}");
        }
    }
    public class Bounds { public Vector3 extents = new Vector3(.5f, .5f); }
    public class Sprite : Object
    {
        public Bounds bounds = new Bounds();
        public Sprite(string n) { name = n; }
    }
    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }
    public class Canvas : Component { public float scaleFactor = 1; }
    public class Grid : Component
    {
        public Vector3 cellSize, cellGap;
        public Vector3 CellToLocal(Vector3Int c) => new Vector3(c.x * (cellSize.x + cellGap.x), c.y * (cellSize.y + cellGap.y), c.z * (cellSize.z + cellGap.z));
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator /(Color x, float d) => new Color(x.r / d, x.g / d, x.b / d, x.a / d);
    }
    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }
    public record struct Vector2(float x, float y);
    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }
    public record struct Vector3Int(int x, int y, int z = 0)
    {
        public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new Vector3Int(a.x + b.x, a.y + b.y, a.z + b.z);
    }
    public struct Quaternion { }
    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI, Deg2Rad = MathF.PI / 180;
        public static float Pow(float a, float b) => MathF.Pow(a, b);
        public static float Sqrt(float a) => MathF.Sqrt(a);
        public static float Asin(float a) => MathF.Asin(a);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Cos(float a) => MathF.Cos(a);
        public static float Sin(float a) => MathF.Sin(a);
        public static float Round(float a) => MathF.Round(a);
        public static int Abs(int a) => Math.Abs(a);
        public static int FloorToInt(float a) => (int)MathF.Floor(a);
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;
    }
    public class Slider : Component
    {
        /// <summary>
        /// Setting value fires no event here, unlike Unity's Slider, which invokes onValueChanged
        /// when the value changes.
        /// </summary>
        public float value;
        public Action onValueChanged;
    }
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }
    public static class SceneManager
    {
        public static Action[] builders;
        public static int? next;
        public static int index;
        public static void LoadScene(int i) => next = i;
        public static Scene GetActiveScene() => new Scene { buildIndex = index };
    }
}

namespace UnityEngine.Tilemaps { }
