using System;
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
    // The game's static fields as first set; a type initializer runs only once, so they are put back for each test.
    static readonly (FieldInfo, object)[] defaults = typeof(GameConstants).Assembly.GetTypes()
        .Where(type => !type.ContainsGenericParameters)
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .Select(field => (field, field.GetValue(null))).ToArray();

    protected GameTest()
    {
        Host.Reset();
        foreach (var (field, value) in defaults)
        {
            field.SetValue(null, value);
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
