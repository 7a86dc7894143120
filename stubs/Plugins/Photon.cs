// Stand-in for the Photon networking plug-in: one local client that is master; RPCs run locally.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public static class PhotonNetwork
{
    /// <summary>
    /// Always true in this stub; in PUN only the client that is master of the room gets true.
    /// </summary>
    public static bool isMasterClient => true;
}

public class PhotonView : MonoBehaviour
{
    static int nextViewID = 1001;
    static PhotonView() { Host.OnReset += () => nextViewID = 1001; }

    public int viewID;
    public bool isMine => true;

    void Awake() { viewID = nextViewID++; }

    /// <summary>
    /// Matching [PunRPC] methods run at once and only on this client; PUN also delivers the call to
    /// the other clients in the room.
    /// </summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return; // no other clients
        bool found = false;
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindRpc(component.GetType(), methodName);
            if (method == null) continue;
            found = true;
            try { method.Invoke(component, parameters); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute");
    }

    static MethodInfo FindRpc(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(flags))
                if (m.Name == name && m.IsDefined(typeof(PunRPC), true)) return m;
        return null;
    }
}
