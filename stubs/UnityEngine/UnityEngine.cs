// A plain stand-in for the Unity engine, not Unity: the members the scripts in src/ call, and the engine's
// part that runs them (Engine: frame step, 2D physics and its messages, animation events, scene loading).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.MathF;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.MathF.Abs(f);
    }

    public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = held;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    }

    public static class Application
    {
        /// <summary>
        /// A settable field here; Unity's Application.isPlaying is read-only, and Unity's Quit is
        /// ignored in the editor.
        /// </summary>
        public static bool isPlaying = true;
        public static void Quit() => isPlaying = false;
    }

    public class Object
    {
        /// <summary>
        /// Takes only a GameObject, where Unity's Destroy takes any Object, components too; the
        /// delay is rounded to whole 0.02-second steps.
        /// </summary>
        public static void Destroy(GameObject obj, float t = 0)
        {
            int due = Engine.frame + (int)Round(t / Engine.step);
            if (!Engine.dying.TryGetValue(obj, out int was) || due < was) Engine.dying[obj] = due;
        }

        // A copy of the prefab's object and its components' field values, under parent at the prefab's local position.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Only this object's components are copied, not its children, and their fields are
            // copied shallowly; Unity clones the whole hierarchy and points references inside it
            // at the clones.
            var g = new GameObject(original.name + "(Clone)") { tag = original.tag };
            g.components.AddRange(original.components.Where(c => !(c is Transform)).Select(c => c.Copy(g)));
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            return g;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

        // Calls the method of that name, public or private, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A method no script has is skipped silently, where Unity by default logs an error
            // when nothing receives the message.
            components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Call(b, methodName, value));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position adds up local positions only; a parent's rotation and scale are
            // ignored, unlike in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles => parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public int childCount => children.Count;

        // The x axis turned by the y and z angles (2D: x turns are left out).
        public Vector3 right
        {
            get
            {
                float y = eulerAngles.y * PI / 180, z = eulerAngles.z * PI / 180;
                return new Vector3(Cos(y) * Cos(z), Sin(z), -Sin(y) * Cos(z));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        public void AddForce(Vector2 force) => velocity += force / mass * Engine.step;
    }

    public class Collider2D : Component
    {
        public Vector2 offset;
        public bool isTrigger;

        // The body: the nearest Rigidbody2D on this object or above it.
        public Rigidbody2D attachedRigidbody => Body(transform);
        static Rigidbody2D Body(Transform t) => t == null ? null : t.GetComponent<Rigidbody2D>() ?? Body(t.parent);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Collision
    {
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Animator : Component
    {
        // Each trigger's clip, by the name of the function its animation event calls.
        public Dictionary<string, string> clips = new Dictionary<string, string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => bools[name] = value;

        public void SetTrigger(string name)
        {
            // The function runs at the end of this same step and no clip plays, where Unity calls
            // it when the playing clip reaches the event.
            if (clips.TryGetValue(name, out var function)) Engine.events.Add((gameObject, function));
        }
    }

    // The host's side of the stand-in: its build of scenes, the scene's objects and the frame step.
    public static class Engine
    {
        public const float step = 0.02f;
        public static List<System.Action> build = new List<System.Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static int scene, frame;
        internal static int? pending;
        internal static List<(GameObject, string)> events = new List<(GameObject, string)>();
        internal static Dictionary<GameObject, int> dying = new Dictionary<GameObject, int>();
        static List<(BoxCollider2D, BoxCollider2D)> contacts = new List<(BoxCollider2D, BoxCollider2D)>();

        public static void Load(int index)
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            contacts.Clear();
            dying.Clear();
            scene = index;
            build[index]();
        }

        // One frame: Start, FixedUpdate, a physics step, Update, then animation events, due destroys and a scene load.
        public static void Step(params KeyCode[] keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", null);
            }
            Send("FixedUpdate");
            Physics();
            Send("Update");
            var due = events.ToList();
            events.Clear();
            foreach (var (g, function) in due) g.SendMessage(function);
            foreach (var g in dying.Where(d => d.Value <= frame).Select(d => d.Key).ToList()) Remove(g);
            frame++;
            if (pending is int index)
            {
                pending = null;
                Load(index);
            }
        }

        static List<T> Live<T>() => objects.SelectMany(g => g.components.OfType<T>()).ToList();

        static void Send(string name)
        {
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started)) Call(b, name, null);
        }

        internal static void Call(MonoBehaviour b, string name, object value)
        {
            if (b.gameObject.destroyed) return;
            var m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        static void Remove(GameObject g)
        {
            foreach (var c in g.transform.children.ToList()) Remove(c.gameObject);
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
            dying.Remove(g);
            g.destroyed = true;
        }

        static Vector2 Center(BoxCollider2D c) => (Vector2)c.transform.position + c.offset;

        // How far two boxes overlap along x and y (negative: apart).
        static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 pa = Center(a), pb = Center(b);
            return new Vector2((a.size.x + b.size.x) / 2 - Mathf.Abs(pa.x - pb.x), (a.size.y + b.size.y) / 2 - Mathf.Abs(pa.y - pb.y));
        }

        // Contacts are found where the step begins, then the bodies move.
        static void Physics()
        {
            var colliders = Live<BoxCollider2D>();
            var now = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var d = Overlap(colliders[i], colliders[j]);
                    // Pairs with no Rigidbody2D on either side count too, so touching static boxes
                    // get messages, which Unity sends only when a body is involved.
                    if (colliders[i].attachedRigidbody != colliders[j].attachedRigidbody && d.x > -1e-4f && d.y > -1e-4f)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in contacts.Except(now).ToList())
            {
                Tell(a, b, "Exit");
                Tell(b, a, "Exit");
            }
            foreach (var (a, b) in now.Except(contacts).ToList())
            {
                Tell(a, b, "Enter");
                Tell(b, a, "Enter");
            }
            contacts = now;
            foreach (var rb in Live<Rigidbody2D>())
            {
                rb.velocity += new Vector2(0, -9.81f * rb.gravityScale * step);
                rb.transform.position += (Vector3)(rb.velocity * step);
                foreach (var a in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == rb))
                {
                    // Only a body against colliders with no body is pushed apart; two bodies pass
                    // through each other, which Unity would resolve.
                    foreach (var s in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null))
                    {
                        var d = Overlap(a, s);
                        if (d.x <= 0 || d.y <= 0) continue;
                        Vector2 pa = Center(a), ps = Center(s);
                        if (d.x < d.y) rb.velocity.x = 0; else rb.velocity.y = 0;
                        rb.transform.position += d.x < d.y ? new Vector3(pa.x < ps.x ? -d.x : d.x, 0, 0) : new Vector3(0, pa.y < ps.y ? -d.y : d.y, 0);
                    }
                }
            }
        }

        // Sends a contact's message to the collider's object and to its body's object.
        static void Tell(BoxCollider2D c, BoxCollider2D other, string kind)
        {
            bool solid = !c.isTrigger && !other.isTrigger;
            object value = solid ? new Collision2D { gameObject = other.attachedRigidbody?.gameObject ?? other.gameObject } : other;
            string name = (solid ? "OnCollision" : "OnTrigger") + kind + "2D";
            c.gameObject.SendMessage(name, value);
            var body = c.attachedRigidbody?.gameObject;
            if (body != null && body != c.gameObject) body.SendMessage(name, value);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        // Loads at the frame's end; an index outside the host's build is reported and nothing loads.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.build.Count)
            {
                System.Console.Error.WriteLine("Scene " + sceneBuildIndex + " is not in the build; nothing loads.");
            }
            else
            {
                Engine.pending = sceneBuildIndex;
            }
        }
    }
}

// Only here so that the scripts' using of this namespace finds it.
namespace UnityEngine.UIElements
{
    public class VisualElement
    {
    }
}
