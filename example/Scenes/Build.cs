// Plain helpers for the scene builders: an object with components under a parent, a text, a button
// whose click calls a method of a component (what Unity keeps as a persistent listener).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class B
    {
        /// <summary>A UI object (RectTransform) under parent, with the given components.</summary>
        public static GameObject Go(string name, UnityEngine.Object parent, bool active = true, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform, false);
            foreach (Type t in components) go.AddComponent(t);
            go.SetActive(active);
            return go;
        }

        /// <summary>A child object carrying T.</summary>
        public static T Add<T>(string name, UnityEngine.Object parent, bool active = true) where T : Component =>
            Go(name, parent, active).AddComponent<T>();

        public static Text Txt(string name, UnityEngine.Object parent, string text = "")
        {
            Text t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A button that calls target's method (no argument, or arg: an object, an int or a bool).</summary>
        public static Button Btn(string name, UnityEngine.Object parent, Component target, string method, object arg = null, bool active = true)
        {
            Button b = Add<Button>(name, parent, active);
            Listen(b.gameObject, target, method, arg);
            return b;
        }

        /// <summary>Has a click on go call target's method (no argument, or arg: an object, an int or a bool).</summary>
        public static void Listen(GameObject go, Component target, string method, object arg = null)
        {
            OnClick c = go.AddComponent<OnClick>();
            c.target = target;
            c.method = method;
            c.obj = arg as UnityEngine.Object;
            c.hasObj = c.obj != null;
            c.arg = arg == null || arg is UnityEngine.Object ? null : arg.ToString();
        }

        /// <summary>A UI prefab (asset) root (RectTransform); build its children under it before adding components.</summary>
        public static GameObject Prefab(string name) => Engine.NewPrefab(name, true);
    }

    /// <summary>The listener a scene gives a Button (or a Toggle, when it is switched on): it calls target.method.</summary>
    public class OnClick : MonoBehaviour
    {
        public Component target;
        public string method;
        public UnityEngine.Object obj;
        public bool hasObj;
        public string arg;

        void Awake()
        {
            if (GetComponent<Button>() is Button b) b.onClick.AddListener(Call);
            else GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) Call(); });
        }

        public void Call()
        {
            foreach (MethodInfo m in target.GetType().GetMethods())
            {
                if (m.Name != method) continue;
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0) { m.Invoke(target, null); return; }
                if (p.Length != 1 && !(p.Length == 2 && p[1].IsOptional)) continue;
                object a = hasObj ? obj : null;
                if (a == null && !string.IsNullOrEmpty(arg))
                    try { a = Convert.ChangeType(arg, p[0].ParameterType); } catch (Exception e) when (e is FormatException || e is InvalidCastException) { continue; }
                if (a == null ? p[0].ParameterType.IsValueType : !p[0].ParameterType.IsInstanceOfType(a)) continue;
                try { m.Invoke(target, p.Length == 1 ? new[] { a } : new[] { a, p[1].DefaultValue }); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }
    }
}
