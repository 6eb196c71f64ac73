// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: objects with
// Unity's "destroyed equals null", components found by type, activation and the life cycle (run by
// Engine.cs), Instantiate (Serialization.cs), Destroy at the end of the frame and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool Alive(Object o) => (object)o != null && !o.m_destroyed;

        /// <summary>As Unity: a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null, yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (yNull) return !Alive(x);
            if (xNull) return !Alive(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);

        public static T Instantiate<T>(T original) where T : Object => Serialization.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Serialization.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Serialization.Instantiate(original, null, position, rotation);

        /// <summary>Destroyed at the end of the current frame (the next Engine.Step when called between frames).</summary>
        public static void Destroy(Object obj) => Engine.DestroyLater(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        /// <summary>Only a root GameObject (or a component on one) survives scene loads, as in Unity.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects."); return; }
            go.m_dontDestroy = true;
        }

        /// <summary>Live objects in scenes (not prefabs) that are active in the hierarchy; components or GameObjects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.m_components) if (c is T t && !c.m_destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true, m_assetRoot, m_dontDestroy;

        public int layer { get; set; }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            Engine.Register(this);
            Engine.Attach(this, m_transform);
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform => m_transform;

        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        /// <summary>Unity's obsolete flag: reads as activeInHierarchy, writes as SetActive.</summary>
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        /// <summary>A prefab (asset) or a child of one: no life cycle, not found, survives scene loads.</summary>
        internal bool IsAsset => m_transform.root.gameObject.m_assetRoot;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, c);
            Engine.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Depth first, this object included; only objects active in the hierarchy unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components) if (c is T t) list.Add(t);
            foreach (Transform ch in go.m_transform.m_children) Collect(ch.gameObject, includeInactive, list);
        }

        /// <summary>This object's component or its nearest parent's; only objects active in the hierarchy.</summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>Calls the method on every MonoBehaviour of this object (with the value if it takes one parameter).</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>SendMessage to this object and every child active in the hierarchy.</summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject go in Engine.Tree(this)) if (go.activeInHierarchy) any |= Engine.SendMessage(go, methodName, null);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>The active object with this name, or a path "a/b" ("/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (go.name == name) return go; continue; }
                string path = name.TrimStart('/');
                if (name.StartsWith("/") && go.m_transform.m_parent != null) continue;
                int cut = path.IndexOf('/');
                if (go.name != path.Substring(0, cut)) continue;
                Transform t = go.m_transform.Find(path.Substring(cut + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        // Life-cycle state, kept by Engine.cs.
        internal bool m_awoken, m_onEnabled, m_started, m_dying;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.m_transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }

        /// <summary>Whether the component itself is switched on (Behaviour.enabled; always for others).</summary>
        internal virtual bool EnabledSelf => true;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; Engine.Refresh(this); }
        }

        internal override bool EnabledSelf => m_enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield; null (with an error) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return Coroutines.Start(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        /// <summary>Stops the coroutines started by this name (as Unity, only those started with the string form).</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_method == methodName) Coroutines.Stop(c);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToArray()) Coroutines.Stop(c);
        }

        public static void print(object message) => Debug.Log(message);
    }
}
