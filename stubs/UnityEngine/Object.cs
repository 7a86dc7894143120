// Stand-in for the Unity engine (headless host): base object, components and behaviours.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed, destroyQueued, dying;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public override string ToString() { return name; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (a is null || b is null) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public static void Destroy(Object obj) { Host.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // A child object here marks its root, so the whole hierarchy survives a scene load.
            // Unity accepts only root objects, or components on them, and warns otherwise.
            if (!(go is null)) go.transform.root.gameObject.keepOnLoad = true;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation, true);
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, Vector3.zero, Quaternion.identity, false);
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.objects)
            {
                if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        internal Object CopyShell()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            copy.destroyed = copy.destroyQueued = copy.dying = false;
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, pending;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }

        internal virtual void AfterCopy() { }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true, live;

        public bool enabled { get { return isEnabled; } set { Host.SetEnabled(this, value); } }
        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly Messages messages;

        public MonoBehaviour() { messages = Messages.For(GetType()); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
        public void CancelInvoke() { Host.CancelInvokes(this, null); }
        public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, true); }
        public void StopCoroutine(Coroutine routine) { if (!(routine is null)) routine.done = true; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int waitKind, readyFrame; // waitKind: 0 running, 1 next frame, 2 seconds, 3 end of frame, 4 child
        internal double resumeAt;
        internal Coroutine child, parent;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Per-type cache of message methods (any visibility, most derived declaration wins).
    internal sealed class Messages
    {
        static readonly ConcurrentDictionary<Type, Messages> byType = new ConcurrentDictionary<Type, Messages>();
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> methods = new ConcurrentDictionary<(Type, string, int), MethodInfo>();
        internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnDestroy;
        internal bool startIsRoutine;

        internal static Messages For(Type type)
        {
            if (byType.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake", 0), OnEnable = Find(type, "OnEnable", 0), OnDisable = Find(type, "OnDisable", 0),
                Start = Find(type, "Start", 0), Update = Find(type, "Update", 0), FixedUpdate = Find(type, "FixedUpdate", 0),
                LateUpdate = Find(type, "LateUpdate", 0), OnDestroy = Find(type, "OnDestroy", 0)
            };
            m.startIsRoutine = m.Start != null && typeof(IEnumerator).IsAssignableFrom(m.Start.ReturnType);
            byType[type] = m;
            return m;
        }

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(flags))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argCount) { found = mi; break; }
            methods[key] = found;
            return found;
        }
    }
}
