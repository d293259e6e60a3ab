// A plain stand-in for the Unity engine: objects, components, behaviours and their messages, and
// transforms, with only the members that the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;
        static readonly List<Object> toDestroy = new List<Object>();

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : (GameObject)target;
            gameObject.kept = true;
        }

        internal static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToArray())
            {
                if (obj is GameObject gameObject)
                {
                    // Child objects stay live here; Unity destroys a GameObject's children with
                    // it.
                    gameObject.destroy();
                }
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            toDestroy.Clear();
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        // Awake comes at once on an active object, or after the scene is built while it loads.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeSelf && !SceneManagement.SceneManager.loading)
            {
                awake();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only the flag changes and Awake may be sent; no OnEnable or OnDisable is sent, unlike
        /// Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !SceneManagement.SceneManager.loading)
            {
                awake();
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        internal MonoBehaviour[] behaviours()
        {
            return components.OfType<MonoBehaviour>().ToArray();
        }

        internal void awake()
        {
            foreach (MonoBehaviour behaviour in behaviours())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.send("Awake");
                }
            }
        }

        internal void destroy()
        {
            destroyed = true;
            all.Remove(this);
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
        }

        // The live objects that get messages.
        internal static GameObject[] active()
        {
            // Only each object's own flag counts here: a child of an inactive parent still gets
            // messages and collides, unlike Unity, where activeInHierarchy also depends on the
            // parents.
            return all.Where(gameObject => gameObject.activeSelf).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines =
            new List<(MonoBehaviour owner, IEnumerator routine, float at)>();

        // Messages are found by name, private ones included; an exception is logged, as Unity does.
        internal void send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        // The coroutine runs to its first yield at once, as in Unity.
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
            advance(this, routine);
        }

        static void advance(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0;
                routines.Add((owner, routine, Time.time + wait));
            }
        }

        // A coroutine stops with its behaviour or object.
        internal static void runCoroutines()
        {
            foreach (var entry in routines.ToArray())
            {
                if (entry.owner.destroyed || !entry.owner.gameObject.activeSelf)
                {
                    routines.Remove(entry);
                }
                else if (Time.time + 0.0001f >= entry.at)
                {
                    routines.Remove(entry);
                    advance(entry.owner, entry.routine);
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// A plain field: setting it keeps localPosition as it is, while Unity's parent setter
        /// changes localPosition so the world position stays.
        /// </summary>
        public Transform parent;

        // The object's own turn; the game turns only objects that have no parent.
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Read-only here; Unity's position can also be set.
            get { return parent == null ? localPosition : parent.transformPoint(localPosition); }
        }

        // Moves in local space; the game translates only objects that have no parent.
        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + turn(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        Vector3 transformPoint(Vector3 point)
        {
            Vector3 local = localPosition + turn(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z));
            return parent == null ? local : parent.transformPoint(local);
        }

        // Unity turns around Z, then X, then Y.
        Vector3 turn(Vector3 v)
        {
            spin(ref v.x, ref v.y, eulerAngles.z);
            spin(ref v.y, ref v.z, eulerAngles.x);
            spin(ref v.z, ref v.x, eulerAngles.y);
            return v;
        }

        static void spin(ref float a, ref float b, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            float turned = a * cos - b * sin;
            b = a * sin + b * cos;
            a = turned;
        }
    }
}
