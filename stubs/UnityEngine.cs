// Stand-in for the Unity engine, not the engine: only the members the scripts in src/ call, and a
// player loop (Engine.Frame) that sends their messages in Unity's order. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        public string name;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // This object's components and those of every object below it, active or not.
        internal IEnumerable<Component> ComponentsBelow() =>
            all.Where(o => o.IsBelow(this)).SelectMany(o => o.components);

        bool IsBelow(GameObject root) => this == root || (transform.parent != null && transform.parent.gameObject.IsBelow(root));

        public override string ToString() => name;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Transform parent;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // Holds the angles it was made from, in degrees.
    public struct Quaternion
    {
        /// <summary>
        /// Angles are kept as given, so -90 reads back as -90. Unity returns eulerAngles within 0
        /// to 360.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public enum KeyCode { F, LeftShift }

    // Input as the player loop's caller sets it: axes hold until changed, a key is down or up for
    // the one frame after it was pressed or released.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new();
        static readonly HashSet<KeyCode> pressed = new(), released = new();

        /// <summary>
        /// Returns the raw value last set, with no smoothing. Unity's keyboard axes ease toward the
        /// held value.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(KeyCode key) => pressed.Add(key);
        public static void Release(KeyCode key) => released.Add(key);

        internal static void Clear(bool axesToo)
        {
            pressed.Clear();
            released.Clear();
            if (axesToo)
            {
                axes.Clear();
            }
        }
    }

    // One frame and one fixed step alike.
    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, whereas Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Mesh
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    // A box centred on its object's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.localPosition, b = other.transform.localPosition;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        // The nearest box of an active object that the ray meets within the distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Engine.Active<Collider2D>())
            {
                Vector3 centre = box.transform.localPosition;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x, centre.x, box.size.x, ref near, ref far)
                    && Slab(origin.y, direction.y, centre.y, box.size.y, ref near, ref far))
                {
                    hit.collider = box;
                    hit.point = new Vector2(origin.x + direction.x * near, origin.y + direction.y * near);
                    distance = near;
                }
            }
            return hit;
        }

        // Narrows [near, far] to where the ray lies between the box's faces on one axis.
        static bool Slab(float origin, float direction, float centre, float size, ref float near, ref float far)
        {
            float low = centre - size / 2, high = centre + size / 2;
            if (direction == 0)
            {
                return origin >= low && origin <= high;
            }
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    // The player loop: what the engine does each frame for every object active with its parents.
    public static class Engine
    {
        static HashSet<(Collider2D, Collider2D)> touching = new();

        // Empties the scene, so that a new one can be built.
        public static void Clear()
        {
            GameObject.all.Clear();
            touching.Clear();
            Input.Clear(true);
        }

        public static void Frame()
        {
            // Awake and Start wait for the next Frame in this stub. Unity calls Awake as soon as
            // an active object gets the script or is activated.
            var fresh = Active<MonoBehaviour>().Where(b => !b.started).ToList();
            fresh.ForEach(b => Send(b, "Awake"));
            fresh.ForEach(b => { b.started = true; Send(b, "Start"); });
            // Update runs before FixedUpdate here, once each per frame. Unity runs its fixed steps
            // before Update, as many as elapsed time calls for.
            Active<MonoBehaviour>().ToList().ForEach(b => Send(b, "Update"));
            Active<MonoBehaviour>().ToList().ForEach(b => Send(b, "FixedUpdate"));

            foreach (var body in Active<Rigidbody2D>())
            {
                // Velocity moves the body with no gravity and no collision response. A Unity
                // Rigidbody2D falls under gravity by default.
                body.transform.localPosition += body.velocity * Time.deltaTime;
            }
            var colliders = Active<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>(
                from a in colliders where a.GetComponent<Rigidbody2D>() != null
                from b in colliders where b.isTrigger && b != a && a.Overlaps(b)
                select (a, b));
            Send(now.Except(touching), "OnTriggerEnter2D");
            Send(touching.Except(now), "OnTriggerExit2D");
            touching = now;
            Input.Clear(false);
        }

        internal static IEnumerable<T> Active<T>() =>
            GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        // Tells the scripts of both objects of each pair about the other's collider.
        static void Send(IEnumerable<(Collider2D a, Collider2D b)> pairs, string message)
        {
            foreach (var (self, other) in pairs.SelectMany(p => new[] { p, (p.b, p.a) }).ToList())
            {
                self.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, other));
            }
        }

        // Calls the script's method of that name, private ones too, as Unity does.
        static void Send(MonoBehaviour target, string message, params object[] arguments) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
    }
}
