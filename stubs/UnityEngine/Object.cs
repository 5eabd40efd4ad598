// A plain stand-in for the Unity engine: objects, components, their lifecycle messages and
// coroutines. No Unity exists here; this keeps only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies the whole hierarchy of a GameObject (or of a component's GameObject). References to
        /// objects inside the original point to their copies; arrays and lists are copied.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map, null);
            copy.name = source.name + "(Clone)";
            // Copies every instance field, private and unmarked ones included, unlike Unity, which
            // copies only serialized fields.
            foreach (var pair in map)
                if (pair.Key is Component)
                    for (Type t = pair.Key.GetType(); t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Host.loading && copy.activeSelf) copy.Notify(true);
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map, GameObject parent)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)d).enabled = b.enabled;
                copy.components.Add(d);
                map[c] = d;
            }
            if (parent != null) { copy.parent = parent; parent.children.Add(copy); }
            foreach (GameObject child in source.children) Clone(child, map, copy);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame, children included.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) Host.destroyQueue.Add(obj);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal GameObject parent;
        internal readonly List<GameObject> children = new List<GameObject>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Of the component types only a Transform type is taken: a UI object is made with a
        /// RectTransform in place of its Transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // The other types listed are not added, unlike Unity, whose constructor adds each of
            // them.
            transform = (Transform)Activator.CreateInstance(Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            transform.gameObject = this;
            this.components.Add(transform);
            scene.Add(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !Host.loading && activeInHierarchy && scene.Contains(this)) mb.Wake();
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && !Host.loading) Notify(value);
        }

        internal void Notify(bool on)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                if (on) mb.Wake(); else mb.Sleep();
            foreach (GameObject child in children.ToList())
                if (child.activeSelf && !child.destroyed) child.Notify(on);
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            // A name that no component defines does nothing, unlike Unity, which by default logs
            // an error when a message has no receiver.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) mb.Message(methodName, value);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (GameObject child in children.ToList()) child.DestroyNow();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb) mb.Sleep();
                c.destroyed = true;
            }
            destroyed = true;
            scene.Remove(this);
            parent?.children.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal override void DestroyNow()
        {
            if (this is MonoBehaviour mb) mb.Sleep();
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends neither OnEnable nor OnDisable, unlike Unity, where
        /// enabled is a property that does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started, live;

        /// <summary>
        /// Returns nothing, unlike Unity, which gives back a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Host.Routine { owner = this, steps = routine };
            Host.routines.Add(r);
            r.Advance();
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Invoke(methodName, null));
        }

        public void StopAllCoroutines()
        {
            Host.routines.RemoveAll(r => r.owner == this);
        }

        /// <summary>
        /// Calls a message method by name at any access level; one that returns IEnumerator runs
        /// as a coroutine.
        /// </summary>
        internal void Message(string methodName, object value)
        {
            if (Invoke(methodName, value) is IEnumerator routine) StartCoroutine(routine);
        }

        object Invoke(string methodName, object value)
        {
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo m))
                methods[(GetType(), methodName)] = m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == methodName);
            if (m == null) return null;
            // An exception from the script goes on up to the caller, so one failing Update ends
            // the frame, unlike Unity, which logs it and goes on.
            try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal void Wake()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awoken) { awoken = true; Message("Awake", null); }
            if (enabled && !live && gameObject.activeInHierarchy) { live = true; Message("OnEnable", null); }
        }

        internal void Sleep()
        {
            StopAllCoroutines();
            if (live) { live = false; Message("OnDisable", null); }
        }
    }
}
