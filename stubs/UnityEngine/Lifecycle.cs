// Stand-in for the Unity engine (headless host): activation, destruction and instantiation.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        // Activation
        internal static void Wake(Component c)
        {
            if (c.destroyed || c.dying || c.pending || c.owner.asset || !c.owner.activeInHierarchy) return;
            var mono = c as MonoBehaviour;
            if (!c.awoken)
            {
                c.awoken = true;
                if (!(mono is null)) Call(mono, mono.messages.Awake);
            }
            if (c is Behaviour b && b.isEnabled && !b.live && !b.destroyed && !b.dying && b.owner.activeInHierarchy)
            {
                b.live = true;
                if (!(mono is null)) Call(mono, mono.messages.OnEnable);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive && !now) Leave(go);
            else if (!wasActive && now) Enter(go);
        }

        static void Enter(GameObject go)
        {
            if (go.asset || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.owner.activeFlag) Enter(child.owner);
        }

        static void Leave(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    if (b is MonoBehaviour m) Call(m, m.messages.OnDisable);
                }
                if (c is MonoBehaviour mono) StopRoutines(mono);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.owner.activeFlag) Leave(child.owner);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value) return;
            b.isEnabled = value;
            if (b.destroyed || b.dying || b.pending || !b.awoken || b.owner.asset) return;
            var mono = b as MonoBehaviour;
            if (value && !b.live && b.owner.activeInHierarchy)
            {
                b.live = true;
                if (!(mono is null)) Call(mono, mono.messages.OnEnable);
            }
            else if (!value && b.live)
            {
                b.live = false;
                if (!(mono is null)) Call(mono, mono.messages.OnDisable);
            }
        }

        // Destruction
        internal static void QueueDestroy(Object o)
        {
            if (o is null || o.destroyed || o.destroyQueued) return;
            o.destroyQueued = true;
            destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go) KillObject(go);
            else if (o is Transform) Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            else if (o is Component c) KillComponent(c);
            else o.destroyed = true;
        }

        static void KillObject(GameObject go)
        {
            if (go.destroyed || go.dying) return;
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree) g.dying = true;
            if (go.activeInHierarchy) Leave(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, m.messages.OnDestroy);
            go.transform.parentLink?.children.Remove(go.transform);
            go.transform.parentLink = null;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour m) { StopRoutines(m); CancelInvokes(m, null); }
                    c.destroyed = true;
                }
                g.destroyed = true;
            }
            dirty = true;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.owner, into);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed || c.dying) return;
            c.dying = true;
            var mono = c as MonoBehaviour;
            if (c is Behaviour b && b.live)
            {
                b.live = false;
                if (!(mono is null)) Call(mono, mono.messages.OnDisable);
            }
            if (!(mono is null))
            {
                if (mono.awoken) Call(mono, mono.messages.OnDestroy);
                StopRoutines(mono);
                CancelInvokes(mono, null);
            }
            c.owner.components.Remove(c);
            c.destroyed = true;
            dirty = true;
        }

        // Instantiation
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, bool> copyableCache = new ConcurrentDictionary<Type, bool>();

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation, bool placed)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.owner;
            if (source is null)
            {
                Object copy = original.CopyShell();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<Component>();
            GameObject root = CopyTree(source, null, map, made);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = placed ? position : source.transform.position;
            root.transform.localRotation = placed ? rotation : source.transform.rotation;
            foreach (Component c in made) FixFields(c, c.GetType(), map);
            foreach (Component c in made) Register(c);
            if (!root.asset && buildDepth == 0 && root.activeInHierarchy) Enter(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> made)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.activeFlag = source.activeFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (!(parent is null)) { to.parentLink = parent; parent.children.Add(to); }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // CopyShell is a MemberwiseClone, so every field of the copy starts with the
                // source's values, including private and non-serialized ones. Unity's Instantiate
                // builds a new instance and copies only serialized fields, so the rest keep their
                // field initializers.
                var copy = (Component)c.CopyShell();
                copy.owner = go;
                copy.awoken = copy.pending = false;
                copy.AfterCopy();
                if (copy is Behaviour b) b.live = false;
                if (copy is MonoBehaviour m) m.started = false;
                go.components.Add(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in from.children) CopyTree(child.owner, to, map, made);
            return go;
        }

        static void FixFields(object target, Type type, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(type))
            {
                object value = f.GetValue(target);
                // A field whose type is not an Object, array, List or [Serializable] game type
                // keeps the source's reference, so the clone and the original share it. A field of
                // such a type, for example a Dictionary, is not serialized by Unity, so a Unity
                // clone would not carry it over.
                object fixedValue = Remap(value, map);
                if (!ReferenceEquals(value, fixedValue)) f.SetValue(target, fixedValue);
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is null) return null;
            if (value is Object o) return map.TryGetValue(o, out object clone) ? clone : o;
            Type type = value.GetType();
            if (!type.IsValueType && map.TryGetValue(value, out object copied)) return copied;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && NeedsRemap(type.GetElementType()))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, source.Count);
                map[value] = copy;
                foreach (object item in source) copy.Add(Remap(item, map));
                return copy;
            }
            if (!Copyable(type)) return value;
            object result = type.IsValueType ? value : memberwiseClone.Invoke(value, null);
            if (!type.IsValueType) map[value] = result;
            FixFields(result, type, map);
            return result;
        }

        static bool NeedsRemap(Type type)
        {
            return !(type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && !Copyable(type)));
        }

        // Game-side [Serializable] classes and structs are deep-copied; framework types are not.
        static bool Copyable(Type type)
        {
            if (copyableCache.TryGetValue(type, out bool ok)) return ok;
            string assembly = type.Assembly.GetName().Name;
            ok = type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && !type.IsEnum
                && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                && !assembly.StartsWith("System") && !assembly.StartsWith("Microsoft");
            copyableCache[type] = ok;
            return ok;
        }

        // Instance fields declared below the engine base classes (for components), or all of them (for plain types).
        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (!f.IsLiteral && NeedsRemap(f.FieldType)) list.Add(f);
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }
    }
}
