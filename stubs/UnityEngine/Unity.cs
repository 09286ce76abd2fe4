// A stand-in for Unity, not Unity: only the members that the scripts in src/ and the example host call,
// and the engine's part that a host drives (Engine.Frame runs one frame). It knows nothing of the game.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Ignores the rotation and copies only each component's public fields, so private
        /// [SerializeField] fields keep their defaults in the clone; Unity applies the rotation and
        /// copies serialized private fields too.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var c in original.components)
            {
                var copy = c is Transform ? clone.transform : clone.AddComponent(c.GetType());
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    f.SetValue(copy, f.GetValue(c));
                }
            }
            clone.transform.position = position;
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Routines keep running here when their object is made inactive, until the next scene
        /// load; Unity stops a GameObject's coroutines when it is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add(routine);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }

        /// <summary>
        /// Angles add up without wrapping, so a -30 turn reads -30; Unity reports eulerAngles from
        /// 0 to 360, so it would read 330.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            eulerAngles = new Vector3(eulerAngles.x + x, eulerAngles.y + y, eulerAngles.z + z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    // An axis-aligned box; a body's box doesn't turn with it.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;
        internal float x => transform.position.x + offset.x;
        internal float y => transform.position.y + offset.y;

        internal bool Overlaps(Collider2D other, float dy = 0)
        {
            return Math.Abs(x - other.x) < (size.x + other.size.x) / 2 && Math.Abs(y + dy - other.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Camera : Component
    {
        // One world unit a pixel, from the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 point) => new Vector3(transform.position.x + point.x, transform.position.y + point.y, 0);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 second here; in Unity it changes with the real time each frame takes.
        /// </summary>
        public static float deltaTime => 1f / 60;
        internal static float time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        // Set by the host while it holds the left button down.
        public static bool leftButton;
        internal static bool wasDown;
        public static bool GetMouseButton(int button) => button == 0 && leftButton;
        public static bool GetMouseButtonDown(int button) => button == 0 && leftButton && !wasDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && !leftButton && wasDown;
    }

    public static class Application
    {
        // Read by the host, which ends when the player quits.
        public static bool quit;
        public static void Quit() => quit = true;
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs = File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        public static string GetString(string key) => prefs.TryGetValue(key, out var value) ? value : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        readonly float end;
        public WaitForSeconds(float seconds) => end = Time.time + seconds;
        internal override bool keepWaiting => Time.time < end;
    }

    public class WaitUntil : YieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
        internal override bool keepWaiting => !predicate();
    }

    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static List<GameObject> objects = new List<GameObject>();
        internal static string pending;
        internal static List<IEnumerator> routines = new List<IEnumerator>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeSelf).ToList();

        static IEnumerable<MonoBehaviour> Scripts() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // The scripts' messages are private, so they are found by name.
        static void Call(MonoBehaviour script, string method, params object[] args)
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }

        static void Send(Collider2D trigger, string method, Collider2D body)
        {
            foreach (var b in trigger.gameObject.components.OfType<MonoBehaviour>())
            {
                Call(b, method, body);
            }
        }

        public static void Frame()
        {
            if (pending != null)
            {
                objects.Clear();
                routines.Clear();
                scene = pending;
                pending = null;
                scenes[scene]();
            }
            foreach (var b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs once a frame here; Unity runs it on its fixed timestep, zero or
            // more times a frame.
            foreach (var b in Scripts().Where(b => b.started))
            {
                Call(b, "FixedUpdate");
            }
            Physics();
            foreach (var b in Scripts().Where(b => b.started))
            {
                Call(b, "Update");
            }
            foreach (var r in routines.ToList())
            {
                if (!(r.Current is YieldInstruction y && y.keepWaiting) && !r.MoveNext())
                {
                    routines.Remove(r);
                }
            }
            Input.wasDown = Input.leftButton;
            Time.time += Time.deltaTime;
        }

        // A body falls and rests on the first solid box under it; triggers get Stay each step and
        // Exit once on parting, also when a scene load takes the body or the trigger away.
        static void Physics()
        {
            var boxes = Active().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            var bodies = boxes.Where(c => c.GetComponent<Rigidbody2D>() is Rigidbody2D r && !r.isKinematic && !c.isTrigger).ToList();
            foreach (var body in bodies)
            {
                var rigid = body.GetComponent<Rigidbody2D>();
                rigid.velocity.y -= 9.81f * Time.deltaTime;
                float dy = rigid.velocity.y * Time.deltaTime, bottom = body.y - body.size.y / 2;
                var under = boxes.Where(b => b != body && !b.isTrigger && body.Overlaps(b, dy) && b.y + b.size.y / 2 <= bottom + 0.001f);
                if (under.Any())
                {
                    dy = under.Max(b => b.y + b.size.y / 2) - bottom;
                    rigid.velocity = new Vector2();
                }
                body.transform.Translate(0, dy, 0);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in boxes.Where(c => c.isTrigger))
            {
                foreach (var body in bodies.Where(b => trigger.Overlaps(b)))
                {
                    now.Add((trigger, body));
                    // Only the trigger's scripts hear of it, and OnTriggerEnter2D is never sent;
                    // Unity sends Enter on first contact and messages the scripts on both objects.
                    Send(trigger, "OnTriggerStay2D", body);
                }
            }
            foreach (var (trigger, body) in touching.Except(now))
            {
                Send(trigger, "OnTriggerExit2D", body);
            }
            touching = now;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color { a = 1 };
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(string name) => Engine.pending = name;
    }
}
