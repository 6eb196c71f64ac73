// Stand-in for UnityEngine.Resources and the asset types that src uses: a TextAsset is read from the
// Resources/ folder next to the running assembly (src/Resources is copied there), any extension; a
// missing TextAsset is null, as in Unity. Art (Sprite, Texture2D, Material, Mesh, a model GameObject ...)
// is never drawn: with no file it is a blank placeholder named after the last part of the path (a model
// carries the Animator that the game's models have).
// Also the inspector attributes (SerializeField, Header, ExecuteInEditMode).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        internal static void Reset() => cache.Clear();

        /// <summary>A TextAsset when a file is there, else a blank model prefab.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        static Object Load(string path, Type type)
        {
            if (cache.TryGetValue((path, type), out Object cached)) return cached;
            string name = Path.GetFileName(path);
            string file = Find(path);
            Object o;
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllText(file)) { name = name };
            else if (type == typeof(TextAsset)) o = null;
            else if (type == typeof(Object) || type == typeof(GameObject)) o = Engine.NewPrefab(name).AddComponent<Animator>().gameObject;
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
            }
            return cache[(path, type)] = o;
        }

        static string Find(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return f;
            return null;
        }

        /// <summary>Nothing to free here: an operation that is already done.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Blank art placeholders.
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class Material : Object { }
    public partial class Mesh : Object { }
    public class GUISkin : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
