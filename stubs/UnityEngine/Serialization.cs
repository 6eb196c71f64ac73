// Stand-in for Unity's serialisation as far as Object.Instantiate and scene loading use it: a copy of a
// GameObject hierarchy gets new components whose serialised fields are copied (public non-static fields
// without [NonSerialized] and [SerializeField] private ones; every field of the stand-ins' own types),
// with references into the original hierarchy pointed at the copy; arrays, Lists and [Serializable]
// classes are copied deeply. Also Engine's opt-in AutoFill of a scene's empty inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly object Skip = new object();

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Anything that is neither a GameObject nor a Component is copied shallowly here,
                // so its arrays, lists and class-typed fields stay shared with the original. Unity
                // gives the copy its own copies of the serialised fields.
                var copy = (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.deferDepth++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally { Engine.deferDepth--; }
            Engine.RefreshTree(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = src.m_transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.m_transform, t = go.m_transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                Engine.Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform ch in st.m_children)
            {
                GameObject child = CopyTree(ch.gameObject, map);
                child.m_transform.m_parent = t;
                t.m_children.Add(child.m_transform);
            }
            return go;
        }

        // The fields that Unity would serialise: the engine's own bookkeeping (Object..MonoBehaviour) is left out.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !all || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = Copy(f.GetValue(src), f.FieldType, map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object Copy(object v, Type type, Dictionary<object, object> map, int depth)
        {
            // A field whose type cannot be serialised, or one nested deeper than depth 7, is not
            // copied. It keeps whatever the new object's constructor set. Unity's serialisation
            // depth limit is 10.
            if (!CanSerialize(type) || depth > 7) return Skip;
            // Any struct comes across whole, including its private and [NonSerialized] fields,
            // even without [Serializable]. Unity copies only the serialisable fields of a
            // [Serializable] struct and does not copy other custom structs.
            if (v == null || type.IsValueType || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (type.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), type.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) list.Add(Copy(e, type.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            object obj = New(v.GetType());
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType()) && !t.GetElementType().IsArray;
            if (IsList(t)) return CanSerialize(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
                && (t.Assembly == stubs || t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object New(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // ---------------- AutoFill (Engine.RegisterScene(..., autoFill: true)) ----------------
        internal static void AutoFill(List<GameObject> scene)
        {
            var comps = scene.Where(g => !g.m_destroyed).SelectMany(g => g.m_components).ToList();
            foreach (Component c in comps.ToArray())
            {
                if (c.GetType().Assembly == stubs || c.m_destroyed) continue;
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(c);
                    Type t = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(t))
                    {
                        if ((Object)v == null && Fill(c, f.Name, t, comps) is Object filled) f.SetValue(c, filled);
                    }
                    else if (v == null && t == typeof(string)) f.SetValue(c, "");
                    else if (v == null && t.IsArray && CanSerialize(t)) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (v == null && IsList(t) && CanSerialize(t)) f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        static Object Fill(Component owner, string field, Type t, List<Component> comps)
        {
            if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t))
            {
                var found = comps.Where(c => !c.m_destroyed && t.IsInstanceOfType(c)).ToList();
                if (found.Count == 1 || found.Count > 1 && t.Assembly != stubs) return found[0];
            }
            if (t.Assembly != stubs || t.IsAbstract) return null;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                var asset = (Object)New(t);
                asset.name = field;
                return asset;
            }
            bool ui = owner.transform is RectTransform || t == typeof(RectTransform);
            var child = ui ? new GameObject(field, typeof(RectTransform)) : new GameObject(field);
            child.transform.SetParent(owner.transform, false);
            if (t == typeof(GameObject)) return child;
            return t == typeof(Transform) || t == typeof(RectTransform) ? child.transform : child.AddComponent(t);
        }
    }
}
