// Stand-in for the Unity engine: only the members the scripts call, a frame loop, coroutines and
// trigger physics that the host drives through Engine. What the renderer would show and the speakers
// would play is written as text on standard output, one line a real change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the scene's objects, frames and touches.</summary>
    public static class Engine
    {
        /// <summary>
        /// The frame time is fixed at 1/64 s, unlike Unity, where the time between frames varies.
        /// </summary>
        public const double FrameTime = 1.0 / 64;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Running> coroutines = new List<Running>();
        static double time;
        static bool running;

        class Running
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double at;
        }

        /// <summary>Drops the loaded scene; nothing prints until the next scene's first frame.</summary>
        public static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            time = 0;
            running = false;
        }

        public static void Frame()
        {
            running = true;
            time += FrameTime;
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (!behaviours[i].started && behaviours[i].gameObject.activeInHierarchy)
                {
                    behaviours[i].started = true;
                    Send(behaviours[i], "Start");
                }
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && time >= coroutine.at)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>Collider a enters (or leaves) collider b: both sides hear of it, if both are active.</summary>
        public static void Trigger(Collider a, Collider b, bool enter)
        {
            // isTrigger is never read here and no Rigidbody is needed, unlike Unity, which sends
            // trigger messages only when a collider is a trigger and a Rigidbody takes part.
            if (a == null || b == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    Send(behaviour, message, other);
                }
            }
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject root)
        {
            // Hiding an object stops its coroutines but sends no OnDisable, unlike Unity, which
            // calls OnDisable on the behaviours that become inactive.
            coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy && behaviour.gameObject.IsUnder(root))
                {
                    Send(behaviour, "OnEnable");
                }
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Running { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        static void Step(Running coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                coroutine.at = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;
            behaviour.GetType().GetMethod(message, flags)?.Invoke(behaviour, flags, null, args, null);
        }

        /// <summary>Prints what a player sees change; a value set again prints nothing.</summary>
        internal static T Changed<T>(string who, T old, T value, string what)
        {
            if (!Equals(old, value))
            {
                Show(who, what);
            }
            return value;
        }

        internal static void Show(string who, string what)
        {
            if (running)
            {
                Console.WriteLine(who + ": " + what);
            }
        }
    }

    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                Engine.Show(name, value ? "shown" : "hidden");
                Engine.ActiveChanged(this);
            }
        }

        internal bool IsUnder(GameObject root)
        {
            return this == root || (transform.parent != null && transform.parent.gameObject.IsUnder(root));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Adding a behaviour sends OnEnable but never Awake, unlike Unity, which calls Awake
            // first.
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public static GameObject Find(string name)
        {
            // Find compares only the plain name, unlike Unity, which also accepts a hierarchy path
            // separated by "/".
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs at once up to the first yield; nothing starts on an inactive object.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (gameObject.activeInHierarchy)
            {
                Engine.Run(this, routine);
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Rotation is the renderer's and is left out.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position here is the parent's position plus the local position, unlike Unity,
            // where the parent's rotation and scale also transform the local position.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value != parentTransform)
                {
                    var world = position;
                    parentTransform?.children.Remove(this);
                    parentTransform = value;
                    value?.children.Add(this);
                    position = world;
                    Engine.Show(gameObject.name, "parent " + (value == null ? "none" : value.gameObject.name));
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    public class Material : Object
    {
        Color32 value;

        public Color32 color
        {
            get { return value; }
            set { this.value = Engine.Changed(name, this.value, value, "colour " + value); }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider { }

    public class AudioSource : Component
    {
        public void Play()
        {
            Engine.Show(gameObject.name, "plays");
        }
    }

    public class MeshRenderer : Component
    {
        Material value;

        public Material material
        {
            // The getter returns the shared Material itself, unlike Unity, where reading
            // renderer.material makes a copy for that renderer.
            get { return value; }
            set { this.value = Engine.Changed(gameObject.name, this.value, value, "material " + value.name); }
        }
    }

    public class SpriteRenderer : Component
    {
        bool value = true;

        public bool enabled
        {
            get { return value; }
            set { this.value = Engine.Changed(gameObject.name, this.value, value, value ? "enabled" : "disabled"); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        Color32 value = new Color32(255, 255, 255, 255);

        public Color32 color
        {
            get { return value; }
            set { this.value = Engine.Changed(gameObject.name, this.value, value, "colour " + value); }
        }
    }

    public class Text : Component
    {
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = Engine.Changed(gameObject.name, this.value, value, "text " + value); }
        }
    }
}
