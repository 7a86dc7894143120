// Stand-in for the iTween and LeanTween plug-ins: tweens run on the engine's frame loop from a component on the tweened object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad }
    public enum LoopType { none, loop, pingPong }

    float delay, duration, elapsed;
    EaseType ease;
    LoopType loop;
    // ValueTo
    float from, to;
    GameObject updateTarget;
    string updateMethod;
    // MoveTo
    Vector3[] walk;
    bool local;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        // An odd trailing key is dropped silently here, while iTween logs an error for an odd
        // number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.from = Convert.ToSingle(args["from"]);
        tween.to = Convert.ToSingle(args["to"]);
        tween.updateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.updateMethod = args["onupdate"] as string;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.local = args["islocal"] is bool b && b;
        Vector3 start = tween.local ? target.transform.localPosition : target.transform.position;
        var points = new List<Vector3>();
        if (args["path"] is Vector3[] path) points.AddRange(path);
        else if (args["position"] is Vector3 position) points.Add(position);
        if (points.Count == 0 || points[0] != start) points.Insert(0, start); // walk from where it stands
        tween.walk = points.ToArray();
    }

    static iTween Add(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        // Defaults to linear in this stub, whereas iTween's default ease is easeOutExpo.
        tween.ease = args["easetype"] is EaseType e ? e : EaseType.linear;
        tween.loop = args["looptype"] is LoopType l ? l : LoopType.none;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float u = duration > 0f ? (elapsed - delay) / duration : 1f;
        bool done = false;
        if (loop == LoopType.loop) u %= 1f;
        else if (loop == LoopType.pingPong) { u %= 2f; if (u > 1f) u = 2f - u; }
        else if (u >= 1f) { u = 1f; done = true; }
        Apply(done ? 1f : Ease(u));
        if (done) Destroy(this);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default: return t;
        }
    }

    void Apply(float t)
    {
        if (walk == null)
        {
            float value = t >= 1f ? to : from + (to - from) * t;
            if (updateMethod != null && updateTarget != null) CallOnUpdate(value);
            return;
        }
        Vector3 p = walk[walk.Length - 1];
        if (walk.Length > 1 && t < 1f)
        {
            // Path points are joined by straight segments that share the time evenly; iTween moves
            // along a curve through them. With 3 points and t = 0.75, s = 1.5, so the object is
            // halfway from point 1 to point 2.
            float s = t * (walk.Length - 1);
            int i = (int)s;
            p = Vector3.Lerp(walk[i], walk[i + 1], s - i);
        }
        if (local) transform.localPosition = p; else transform.position = p;
    }

    void CallOnUpdate(float value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (MonoBehaviour component in updateTarget.GetComponents<MonoBehaviour>())
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Only a method taking one float and declared on a component class is called, on
                // each component that has it; iTween delivers the value with SendMessage, which
                // also reaches methods of other signatures.
                MethodInfo m = t.GetMethod(updateMethod, flags | BindingFlags.DeclaredOnly, null, new[] { typeof(float) }, null);
                if (m == null) continue;
                m.Invoke(component, new object[] { value });
                break;
            }
    }
}

public class LTDescr
{
    internal GameObject go;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal bool pingPong;
    internal Action<Vector3> set;

    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    // Advances one frame; false when finished.
    internal bool Step(float dt)
    {
        elapsed += dt;
        float u = time > 0f ? elapsed / time : 1f;
        if (pingPong) { u %= 2f; if (u > 1f) u = 2f - u; }
        else if (u >= 1f) { set(to); return false; }
        set(Vector3.Lerp(from, to, u));
        return true;
    }
}

public static class LeanTween
{
    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.position, to, time, v => go.transform.position = v);

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Vector3 p = go.transform.localPosition;
        return Add(go, p, new Vector3(to, p.y, p.z), time, v => { Vector3 q = go.transform.localPosition; q.x = v.x; go.transform.localPosition = q; });
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Vector3 p = go.transform.localPosition;
        return Add(go, p, new Vector3(p.x, to, p.z), time, v => { Vector3 q = go.transform.localPosition; q.y = v.y; go.transform.localPosition = q; });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localScale, to, time, v => go.transform.localScale = v);

    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        Vector3 s = go.transform.localScale;
        return Add(go, s, new Vector3(to, s.y, s.z), time, v => { Vector3 q = go.transform.localScale; q.x = v.x; go.transform.localScale = q; });
    }

    static LTDescr Add(GameObject go, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        var tween = new LTDescr { go = go, from = from, to = to, time = time, set = set };
        LeanTweenRunner runner = go.GetComponent<LeanTweenRunner>();
        if (runner == null) runner = go.AddComponent<LeanTweenRunner>();
        runner.tweens.Add(tween);
        return tween;
    }
}

// Drives the LeanTween tweens of one GameObject; stops with it.
class LeanTweenRunner : MonoBehaviour
{
    internal List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
            if (tween.go != gameObject || !tween.Step(Time.deltaTime)) tweens.Remove(tween); // a clone drops the original's tweens
    }
}
