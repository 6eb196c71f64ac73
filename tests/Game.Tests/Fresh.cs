using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The base of every test class: each test starts, and leaves the process, as a new process would:
/// the engine reset, and the game's static state (its singletons, static events, caches and lists) as the
/// process had it before any test ran.</summary>
public abstract class Fresh : IDisposable
{
    // The game's static fields that a new process holds null, zero or an empty list in.
    static readonly FieldInfo[] s_state = typeof(SharedData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && f.GetValue(null) is var v
            && (v == null || v is IList { IsFixedSize: false, Count: 0 } || f.FieldType.IsValueType && v.Equals(Activator.CreateInstance(f.FieldType))))
        .ToArray();

    protected Fresh() => NewProcess();

    public void Dispose() => NewProcess();

    protected static void NewProcess()
    {
        Engine.Reset();
        foreach (FieldInfo f in s_state)
            if (f.GetValue(null) is IList { IsFixedSize: false } list) list.Clear();
            else f.SetValue(null, null);
    }
}
