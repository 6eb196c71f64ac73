// Stand-in for the Android runtime-permission plug-in (AndroidPermissionsManager, AndroidPermissionCallback):
// every permission is granted, unless a test's own call Deny(permission) refused it (until
// the handle it returns is disposed).
using System;
using System.Collections.Generic;

public class AndroidPermissionCallback
{
    internal readonly Action<string> onGranted, onDenied;

    /// <summary>A refused permission is reported as denied, never as denied for good.</summary>
    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied, Action<string> onDeniedAndNeverAskAgain)
    {
        this.onGranted = onGranted;
        this.onDenied = onDenied;
    }
}

public static class AndroidPermissionsManager
{
    private static readonly HashSet<string> s_denied = new HashSet<string>();

    /// <summary>Test-only: the user refuses this permission until the returned handle is disposed.</summary>
    public static IDisposable Deny(string permission)
    {
        s_denied.Add(permission);
        return new Undo(() => s_denied.Remove(permission));
    }

    private class Undo : IDisposable
    {
        private readonly Action m_undo;
        public Undo(Action undo) { m_undo = undo; }
        public void Dispose() { m_undo(); }
    }

    public static bool IsPermissionGranted(string permission)
    {
        return !s_denied.Contains(permission);
    }

    public static void RequestPermission(string[] permissions, AndroidPermissionCallback callback)
    {
        foreach (string p in permissions)
        {
            UnityEngine.Debug.Log("[Permission] " + p + (IsPermissionGranted(p) ? ": granted" : ": denied"));
            if (IsPermissionGranted(p)) callback.onGranted(p);
            else callback.onDenied(p);
        }
    }
}
