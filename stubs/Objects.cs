// Stand-in for the Unity engine's object model (UnityEngine: Object, GameObject, Component,
// Transform, RectTransform, Behaviour, MonoBehaviour). Plain C#: a hierarchy of objects with their
// components, activation, Awake/Start/Update, Invoke, coroutines, SendMessage and Instantiate.
// The frame loop that drives it is the host's part (StandIn.Host). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        [NonSerialized] internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be copied in this stub, because any other
            // Object, such as a Sprite, fails with an invalid cast, whereas Unity clones it.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.AwakeTree();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destroys at once and calls neither OnDestroy nor OnDisable, unlike Unity, which calls
        /// OnDestroy and removes the object only after the current frame's update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
                g.DestroyTree();
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? ((Component)target).gameObject;
            SceneState.kept.Add(g.transform.root.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool m_Active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            SceneState.roots.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform))
                    AddComponent(t);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            SceneState.Deserialize(c);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                SceneState.behaviours.Add(b);
                if (activeInHierarchy)
                    b.CallAwake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag and, on activation, runs any Awake not yet run, unlike Unity, which
        /// also calls OnEnable or OnDisable on the object's behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
            if (value)
                AwakeTree();
        }

        /// <summary>Awake for every behaviour under here that is now active and has not had it.</summary>
        internal void AwakeTree()
        {
            if (destroyed || !activeInHierarchy)
                return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                b.CallAwake();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.AwakeTree();
        }

        /// <summary>Calls method, private ones too, on every component that has it, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = SceneState.FindMethod(c.GetType(), methodName, value == null ? -1 : 1);
                if (m == null)
                    continue;
                received = true;
                SceneState.Call(m, c, value);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => SceneState.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any tag is accepted here, and an unused one gives an empty array, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneState.All().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = tag, m_Active = m_Active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (c is Transform)
                    continue;
                Component clone = c.ShallowClone();
                copy.Attach(clone);
                if (clone is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                    SceneState.behaviours.Add(b);
                }
                map[c] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(copy.transform, map);
            if (parent == null)
                foreach (Component c in copy.GetComponentsInTree())
                    if (!(c is Transform))
                        SceneState.RemapFields(c, map);
            return copy;
        }

        IEnumerable<Component> GetComponentsInTree() =>
            components.Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInTree()));

        internal void DestroyTree()
        {
            if (destroyed)
                return;
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            transform.SetParent(null, true);
            SceneState.roots.Remove(this);
            SceneState.kept.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_GameObject;
        public GameObject gameObject { get => m_GameObject; internal set => m_GameObject = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal override string GetName() => gameObject.name;
        internal override void SetName(string value) { gameObject.name = value; }
        internal Component ShallowClone() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_Parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>
        /// Adds only the parent's position and ignores its rotation and scale, unlike Unity, where
        /// a child's world position also follows its parent's rotation and scale. For example, a
        /// child at local (10, 0, 0) under a parent at (100, 0, 0) scaled by 2 is at (110, 0, 0)
        /// here but at (120, 0, 0) in Unity.
        /// </summary>
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root => m_Parent == null ? this : m_Parent.root;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (m_Parent != null)
                m_Parent.children.Remove(this);
            else
                SceneState.roots.Remove(gameObject);
            m_Parent = parent;
            if (parent != null)
                parent.children.Add(this);
            else if (!gameObject.destroyed)
                SceneState.roots.Add(gameObject);
            if (worldPositionStays)
                position = world;
            gameObject.AwakeTree();
        }

        List<Transform> Siblings => m_Parent != null ? m_Parent.children : SceneState.roots.Select(g => g.transform).ToList();
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // A root object's index can't be changed in this stub, whereas Unity also reorders
            // root objects within their scene.
            if (m_Parent == null)
                return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Math.Min(Math.Max(index, 0), m_Parent.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            rotation = other.rotation;
        }
    }

    /// <summary>Centred anchors and pivot: anchoredPosition is the local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
                sizeDelta = r.sizeDelta;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal void CallAwake()
        {
            if (awoken)
                return;
            awoken = true;
            SceneState.Call(SceneState.FindMethod(GetType(), "Awake", 0), this);
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = SceneState.FindMethod(GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            SceneState.invokes.Add(new SceneState.Invocation { owner = this, method = m, due = Time.time + time });
        }

        public void CancelInvoke() => SceneState.invokes.RemoveAll(i => i.owner == (object)this);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            SceneState.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in SceneState.routines.Where(c => c.owner == (object)this))
                c.done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            if (done || !routine.MoveNext())
            {
                done = true;
                return;
            }
            // Only a WaitForSeconds delays the coroutine. Null or any other yielded value, a
            // nested Coroutine included, resumes it on the next frame, unlike Unity, which waits
            // for a yielded Coroutine to finish.
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            frame = SceneState.frame;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The scene's objects and the pending Invokes and coroutines, driven by StandIn.Host.</summary>
    internal static class SceneState
    {
        internal class Invocation { public MonoBehaviour owner; public MethodInfo method; public float due; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static string sceneName = "Scene";
        internal static int frame;

        internal static IEnumerable<GameObject> All()
        {
            var stack = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                    stack.Push(t.children[i]);
            }
        }

        /// <summary>Calls m, with the argument when it takes one; the game's exceptions come through as they are.</summary>
        internal static void Call(MethodInfo m, object target, object argument = null)
        {
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        /// <summary>A method by name, private ones and those of base classes too; args -1 takes either count.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                        return m;
            return null;
        }

        /// <summary>
        /// As Unity's serializer leaves a new component: its public strings, arrays and UnityEvents
        /// are empty, never null.
        /// </summary>
        internal static void Deserialize(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null)
                {
                    if (f.FieldType == typeof(string))
                        f.SetValue(c, "");
                    else if (f.FieldType.IsArray)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        /// <summary>
        /// After Instantiate: references into the copied tree point at the copies, and arrays, lists
        /// and the stand-in's serializable classes (UnityEvents, EventTrigger entries) are copied.
        /// </summary>
        internal static void RemapFields(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0)
                        f.SetValue(target, Copy(f.GetValue(target), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                        arr.SetValue(Copy(arr.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l)
                        list.Add(Copy(item, map));
                    return list;
            }
            Type type = value.GetType();
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly == typeof(SceneState).Assembly)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                RemapFields(copy, map);
                return copy;
            }
            return value;
        }
    }
}
