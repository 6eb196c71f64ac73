// Stand-in for UnityEngine's coroutines and simulated time: Coroutine, WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation and Time. Engine.Step advances Time by
// Engine.FrameStep (scaled by timeScale) and resumes the coroutines whose wait is over.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>Waits while keepWaiting is true (checked once a frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>0 while loading (the load happens at once, at its frame's end), 1 when done.</summary>
        public float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_method;
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal float m_waitUntil;
        internal Coroutine m_waiter; // the coroutine that yielded this one
        internal Coroutine() { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>Kept as a value only: FixedUpdate runs once a frame with the frame's deltaTime.</summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0f;
            scaled = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }

        // Summed in double so that a run of frames lands on the times that it should.
        static double scaled;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time = (float)(scaled += deltaTime);
        }
    }

    /// <summary>The coroutine scheduler.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static void Reset() => all.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
            owner.m_coroutines.Add(c);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            c.m_done = true;
            c.m_owner.m_coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            if (c.m_done) return;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Engine.LogException(e); more = false; }
            if (c.m_done) return;
            if (!more) { Finish(c); return; }
            object y = c.m_routine.Current;
            c.m_wait = y;
            c.m_waitFrame = Time.frameCount;
            if (y is WaitForSeconds w) c.m_waitUntil = Time.time + w.m_seconds;
            else if (y is IEnumerator nested)
            {
                // The nested routine runs as a coroutine of the same behaviour; this one waits for it.
                var inner = new Coroutine { m_owner = c.m_owner, m_routine = nested, m_waiter = c };
                c.m_wait = inner;
                c.m_owner.m_coroutines.Add(inner);
                all.Add(inner);
                Advance(inner);
            }
            else if (y is Coroutine other)
            {
                if (other.m_done) c.m_wait = null;
                else other.m_waiter = c;
            }
        }

        static void Finish(Coroutine c)
        {
            Stop(c);
            Coroutine w = c.m_waiter;
            c.m_waiter = null;
            if (w != null && !w.m_done && w.m_wait == c) Advance(w);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.m_wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case Coroutine _: return false;
                case WaitForSeconds _: return !endOfFrame && Time.frameCount > c.m_waitFrame && Time.time >= c.m_waitUntil;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Time.frameCount > c.m_waitFrame;
            }
        }

        /// <summary>Resumes the coroutines whose wait is over (after Update, or at the end of the frame).</summary>
        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine c in all.ToArray())
                if (!c.m_done && Ready(c, endOfFrame)) Advance(c);
            all.RemoveAll(c => c.m_done);
        }
    }
}
