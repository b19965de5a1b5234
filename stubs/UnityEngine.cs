// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events): only what src/ and
// the host's part use. No renderer and no physics solver; Engine.Frame plays the frames Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it plays frames and, for tests, empties the scene.
    /// </summary>
    public static class Engine
    {
        internal static int frameCount;

        /// <summary>
        /// Plays one frame: Awake, then Start, then Update on every behaviour of an active object,
        /// then the coroutines and Invoke calls that are due.
        /// </summary>
        public static void Frame(float seconds)
        {
            // Unity runs Awake as soon as a component is added to an active object. This stub
            // holds Awake, like Start, until the next Frame, so a behaviour added between frames
            // gets both in the same frame.
            frameCount++;
            // Unity caps deltaTime at Time.maximumDeltaTime. This stub passes any length through,
            // so Frame(70) advances 70 seconds in one step.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            foreach (var b in Behaviours().Where(b => b.started))
            {
                Call(b, "Update");
            }
            foreach (var b in Behaviours())
            {
                b.Resume();
            }
        }

        public static void Reset()
        {
            GameObject.all.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Time.deltaTime = 0;
            AudioListener.pause = false;
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            Application.loadedLevelName = null;
            Application.openedURL = null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static object Call(object target, string methodName, params object[] args)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method == null ? null : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Removes a component from its object at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy takes effect after the current update and also destroys whole
            // GameObjects. This stub removes only components, and does so at once; a GameObject
            // passed in stays.
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Unity runs OnEnable and OnDisable when an object's active state changes. This stub only
        /// sets the flag.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return all.Find(g => g.activeSelf && g.name == name);
        }

        /// <summary>
        /// Calls the method on each behaviour of this object, as physics does for contacts.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // With no receiver, Unity's SendMessage logs an error by default. This stub calls the
            // method only on behaviours that have it and skips the rest without a message.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
        readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs the routine at once up to its first yield, as Unity does.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        /// <summary>
        /// In Unity, StopAllCoroutines leaves pending Invoke calls alone. Here Invoke runs as a
        /// coroutine, so StopAllCoroutines drops it too.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(After(time, methodName));
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        IEnumerator After(float time, string methodName)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }

        /// <summary>
        /// Goes on with each routine that waited since an earlier frame and whose wait is over.
        /// </summary>
        internal void Resume()
        {
            foreach (var r in routines.ToList())
            {
                if (r.frame == Engine.frameCount || !routines.Contains(r))
                {
                    continue;
                }
                r.wait -= Time.deltaTime;
                if (r.wait <= 0)
                {
                    Step(r);
                }
            }
        }

        void Step(Routine r)
        {
            r.frame = Engine.frameCount;
            if (r.body.MoveNext())
            {
                var delay = r.body.Current as WaitForSeconds;
                r.wait = delay == null ? 0 : delay.seconds;
            }
            else
            {
                routines.Remove(r);
            }
        }

        class Routine
        {
            public IEnumerator body;
            public float wait;
            public int frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }

    /// <summary>
    /// Scenes are not written, so loading one only records its name; there is no browser either.
    /// </summary>
    public static class Application
    {
        public static string loadedLevelName;
        public static string openedURL;

        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
            loadedLevelName = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
            openedURL = url;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Unity writes PlayerPrefs to disk. This stub keeps only int values, and only in memory for
    /// the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    /// <summary>
    /// No hierarchy: local and world values are the same. Euler angles read back between 0 and 360.
    /// </summary>
    public class Transform : Component
    {
        Vector3 euler;

        public Vector3 position;
        public Vector3 localPosition { get { return position; } set { position = value; } }
        public Vector3 localEulerAngles { get { return eulerAngles; } set { eulerAngles = value; } }
        public Quaternion rotation { get { return new Quaternion { eulerAngles = euler }; } set { eulerAngles = value.eulerAngles; } }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle)
        {
            angle %= 360;
            return angle < 0 ? angle + 360 : angle;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// Carries the Euler angles it was made from.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public static Color red { get { return new Color { r = 1, a = 1 }; } }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    /// <summary>
    /// Mass 1 and no solver: only an explosion's impulse changes the velocity.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;

        /// <summary>
        /// Pushes away from the position, lowered by upwardsModifier, with the force falling to
        /// nothing at the radius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var away = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
            float distance = away.magnitude;
            if (distance > 0 && distance < explosionRadius)
            {
                velocity = velocity + away * (explosionForce * (1 - distance / explosionRadius) / distance);
            }
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Unity tests each collider's shape against the sphere. This stub tests only the
            // object's position.
            return GameObject.all.Where(g => g.activeSelf && (g.transform.position - position).magnitude <= radius)
                .SelectMany(g => g.components.OfType<Collider>()).ToArray();
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Component
    {
        /// <summary>
        /// The state last played.
        /// </summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// Unity's Slider clamps value to its range, 0 to 1 by default. This stub stores any value.
        /// </summary>
        public float value;
    }

    public class Text : Component
    {
        public string text;
        public Color color;
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// Ad.cs imports this namespace and uses nothing in it.
    /// </summary>
    public class UnityEvent { }
}
