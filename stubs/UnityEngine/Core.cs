// Stand-in for the Unity engine (objects, hierarchy, lifecycle, coroutines): not Unity's code,
// written from what the game's scripts call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(GameObject go)
        {
            foreach (var t in go.transform.Walk().ToList())
            {
                t.gameObject.destroyed = true;
                GameObject.live.Remove(t.gameObject);
                foreach (var c in t.gameObject.components)
                {
                    c.destroyed = true;
                    if (c.awoken)
                    {
                        c.Call("OnDestroy");
                    }
                }
            }
            go.transform.SetParent(null);
            Transform.roots.Remove(go.transform);
        }

        public static void DontDestroyOnLoad(GameObject go) => go.kept = true;
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
            transform = AddComponent<RectTransform>();
            Transform.roots.Add(transform);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Awake runs when an object first becomes active.
            foreach (var c in transform.Walk().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components).ToList())
            {
                c.Awaken();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (transform == null || activeInHierarchy)
            {
                c.Awaken();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            transform.Walk().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag) => live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        internal bool awoken, started;
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal void Awaken()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
        }

        // Calls a message method, found on the most derived type that declares one.
        internal void Call(string method)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var type = GetType(); m == null && type != null; type = type.BaseType)
                {
                    m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            m?.Invoke(this, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            co.Step();
            Host.routines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine co) => co.stack.Clear();

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        int frame;
        float until;
        Coroutine waitFor;

        internal bool Done => stack.Count == 0;
        internal bool Ready => Host.frameCount > frame && Time.time >= until && (waitFor == null || waitFor.Done);

        // Runs the routine to its next yield; a nested routine starts at once and the outer one
        // goes on when it ends.
        internal void Step()
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    if (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                    continue;
                }
                if (stack.Count == 0)
                {
                    return;
                }
                object y = stack.Peek().Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                frame = Host.frameCount;
                until = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                waitFor = y as Coroutine;
                return;
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component, IEnumerable
    {
        internal static List<Transform> roots = new List<Transform>();
        List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        List<Transform> Siblings => parent == null ? roots : parent.children;

        public void SetParent(Transform p)
        {
            Siblings.Remove(this);
            parent = p;
            Siblings.Add(this);
        }

        public void SetAsLastSibling() => SetParent(parent);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        // This transform and all below it, in draw order.
        internal IEnumerable<Transform> Walk() => children.ToList().SelectMany(c => c.Walk()).Prepend(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(position.x - sizeDelta.x / 2, position.y - sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
