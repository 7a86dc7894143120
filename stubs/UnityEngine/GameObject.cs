// Stand-in for the Unity engine (headless host): game objects, activation and components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        internal bool keepOnLoad, activeFlag = true;
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            asset = Host.prefabDepth > 0;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Host.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; !(t is null); t = t.parentLink)
                    if (!t.owner.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Host.ActiveChanged(this, was);
        }

        /// <summary>
        /// An undefined tag just compares false in this stub, while Unity reports an error for a
        /// tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return ownTransform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            Host.Register(c);
            if (!asset && !c.pending && activeInHierarchy) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; !(t is null); t = t.parentLink)
            {
                T found = t.owner.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
        public T GetComponentInChildren<T>() { return activeInHierarchy ? FindInChildren<T>() : default(T); }
        T FindInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in ownTransform.children)
            {
                if (!child.owner.activeFlag) continue;
                found = child.owner.FindInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>
        /// Messages reach components even when this object is inactive, unlike Unity, which sends
        /// no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed) continue;
                Type type = c.GetType();
                MethodInfo one = value != null ? Messages.Find(type, methodName, 1) : null;
                MethodInfo m = one ?? Messages.Find(type, methodName, 0) ?? Messages.Find(type, methodName, 1);
                if (m == null) continue;
                received = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    args = new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
                }
                Host.Call(c, m, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.objects)
                if (!go.destroyed && !go.asset && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Host.objects)
                if (!go.destroyed && !go.asset && go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
