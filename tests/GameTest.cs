using System;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, empty PlayerPrefs, the game's static state at its defaults and the
/// start's prefabs and scenes registered. A test fails if game code threw inside the frame loop.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        foreach (Type type in typeof(GameConstants).Assembly.GetTypes())
        {
            if (!type.ContainsGenericParameters && type.TypeInitializer != null)
            {
                // ConstructorInfo.Invoke only makes sure a static constructor has run; a call in IL runs it again.
                var rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
        GameScenes.Register();
    }

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
