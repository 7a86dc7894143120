using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, empty PlayerPrefs, the game's static state at its defaults and the
/// start's prefabs and scenes registered. A test fails if game code threw inside the frame loop.
/// </summary>
public abstract class GameTest : IDisposable
{
    static Dictionary<FieldInfo, object> initialStatics;

    protected GameTest()
    {
        Host.Reset();
        // Invoking a type initializer again does not rerun it here, so the game's static fields are taken as
        // the process started them, once, and put back before each test.
        initialStatics ??= typeof(GameConstants).Assembly.GetTypes()
            .Where(type => !type.ContainsGenericParameters)
            .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(field => !field.IsLiteral && !field.IsInitOnly)
            .ToDictionary(field => field, field => field.GetValue(null));
        foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
        {
            field.Key.SetValue(null, field.Value);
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
