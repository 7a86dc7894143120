// Stand-in for the Unity engine (headless host): host API, frame loop, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        public static float FrameTime = 0.02f;
        public static List<Exception> Errors = new List<Exception>();
        public static event Action OnReset;

        internal const double TimeSlack = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneName = "", pendingScene;
        internal static int prefabDepth, buildDepth;
        static readonly List<Component> pendingWake = new List<Component>();
        static readonly List<MonoBehaviour> notStarted = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static float fixedAccumulator;
        static long invokeSeq;
        static bool dirty;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public long seq;
            public bool cancelled;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); prefabs.Clear(); scenes.Clear(); pendingWake.Clear(); notStarted.Clear();
            updaters.Clear(); fixedUpdaters.Clear(); lateUpdaters.Clear(); bodies.Clear();
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            prefabDepth = buildDepth = 0;
            fixedAccumulator = 0;
            dirty = false;
            Time.Restart();
            PlayerPrefs.Restart();
            Errors.Clear();
            Application.OpenedURLs.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            sceneName = "";
            pendingScene = null;
            Social.Restart();
            OnReset?.Invoke();
        }

        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            prefabDepth++;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                prefabs[name] = go;
                return go;
            }
            finally { prefabDepth--; }
        }

        public static void Build(Action build)
        {
            buildDepth++;
            try { build?.Invoke(); }
            finally { buildDepth--; }
            if (buildDepth > 0) return;
            Component[] woken = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (Component c in woken) c.pending = false;
            foreach (Component c in woken)
                if (!c.destroyed && !c.dying && c.owner.activeInHierarchy) Wake(c);
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && !go.asset && go.transform.parentLink is null && !go.keepOnLoad) KillObject(go);
            Compact();
            sceneName = name;
            scenes.TryGetValue(name, out Action build);
            Build(build);
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            Time.BeginFrame(FrameTime);
            RunStarts();

            fixedAccumulator += Time.deltaTime;
            float step = Time.fixedDeltaTime;
            if (step > 0)
            {
                Time.inFixed = true;
                try
                {
                    while (fixedAccumulator >= step - 1e-6f)
                    {
                        fixedAccumulator -= step;
                        foreach (MonoBehaviour b in fixedUpdaters.ToArray())
                            if (b.live && b.started && !b.destroyed) Call(b, b.messages.FixedUpdate);
                        // Each fixed step here only moves a non-kinematic body by velocity times
                        // step. Unlike Unity's physics, there is no gravity, collision or angular
                        // motion, and velocity never changes on its own.
                        foreach (Rigidbody body in bodies.ToArray())
                            if (!body.destroyed && !body.isKinematic && body.owner.activeInHierarchy)
                                body.transform.position += body.velocity * step;
                    }
                }
                finally { Time.inFixed = false; }
            }

            foreach (MonoBehaviour b in updaters.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, b.messages.Update);

            RunInvokes();
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                bool due = c.waitKind == 1 ? Time.frameCount >= c.readyFrame
                    : c.waitKind == 2 ? Time.now + TimeSlack >= c.resumeAt
                    : c.waitKind == 4 && c.child.done;
                if (due) Resume(c);
            }

            foreach (MonoBehaviour b in lateUpdaters.ToArray())
                if (b.live && b.started && !b.destroyed) Call(b, b.messages.LateUpdate);

            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.waitKind == 3) Resume(c);

            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            routines.RemoveAll(c => c.done);
            Compact();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                LoadScene(next);
            }
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                for (int i = 0; i < notStarted.Count; i++)
                {
                    MonoBehaviour b = notStarted[i];
                    if (b.destroyed) { notStarted.RemoveAt(i--); continue; }
                    if (!b.live) continue;
                    notStarted.RemoveAt(i--);
                    b.started = true;
                    any = true;
                    if (b.messages.Start == null) continue;
                    object result = Call(b, b.messages.Start);
                    if (b.messages.startIsRoutine && result is IEnumerator routine) StartRoutine(b, routine, true);
                }
            }
        }

        static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(o => o.destroyed);
            updaters.RemoveAll(b => b.destroyed);
            fixedUpdaters.RemoveAll(b => b.destroyed);
            lateUpdaters.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        internal static void Register(Component c)
        {
            if (c.owner.asset) return;
            if (buildDepth > 0) { c.pending = true; pendingWake.Add(c); }
            if (c is Rigidbody body) bodies.Add(body);
            if (!(c is MonoBehaviour b)) return;
            notStarted.Add(b);
            if (b.messages.Update != null) updaters.Add(b);
            if (b.messages.FixedUpdate != null) fixedUpdaters.Add(b);
            if (b.messages.LateUpdate != null) lateUpdaters.Add(b);
        }

        internal static object Call(object target, MethodInfo method, object[] args = null)
        {
            if (method == null) return null;
            try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e); return null; }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception: " + e);
            Errors.Add(e);
        }

        // Invokes
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            if (owner.destroyed || owner.dying || owner.owner.asset) return;
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.now + delay, seq = invokeSeq++ });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            for (int i = invokes.Count - 1; i >= 0; i--)
            {
                InvokeEntry e = invokes[i];
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) { e.cancelled = true; invokes.RemoveAt(i); }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.owner, owner) && e.method == method) return true;
            return false;
        }

        static void RunInvokes()
        {
            if (invokes.Count == 0) return;
            var due = new List<InvokeEntry>();
            foreach (InvokeEntry e in invokes) if (e.at <= Time.now + TimeSlack) due.Add(e);
            if (due.Count == 0) return;
            due.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : a.seq.CompareTo(b.seq));
            foreach (InvokeEntry e in due) invokes.Remove(e);
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled || e.owner.destroyed) continue;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Call(e.owner, m);
            }
        }

        // Coroutines
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, bool checkActive)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { c.done = true; return c; }
            if (checkActive && (owner.destroyed || owner.dying || owner.owner.dying || owner.owner.asset || !owner.owner.activeInHierarchy))
            {
                Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                c.done = true;
                return c;
            }
            routines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in routines) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            c.waitKind = 0;
            c.child = null;
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Report(e); Finish(c); return; }
                if (c.done) return;
                if (!more) { Finish(c); return; }
                object y = c.routine.Current;
                if (y is WaitForSeconds w) { c.waitKind = 2; c.resumeAt = Time.now + w.seconds; return; }
                if (y is WaitForEndOfFrame) { c.waitKind = 3; return; }
                Coroutine inner = y as Coroutine;
                if (inner is null && y is IEnumerator nested) inner = StartRoutine(c.owner, nested, false);
                if (inner is null) { c.waitKind = 1; c.readyFrame = Time.frameCount + 1; return; }
                if (inner.done) continue;
                c.waitKind = 4;
                c.child = inner;
                inner.parent = c;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            Coroutine p = c.parent;
            c.parent = null;
            if (!(p is null) && !p.done && p.waitKind == 4 && ReferenceEquals(p.child, c)) Resume(p);
        }
    }
}
