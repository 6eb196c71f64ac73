// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaException:
// there is no Java VM; a call is routed by Java class name to the C# AndroidJavaHandler that the host or a
// stand-in in stubs/ registered with Engine.RegisterJavaClass. An unregistered class throws, as a missing
// Java class does.
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>
    /// Not Unity API: the C# stand-in of one Java class. Override what the game calls; the rest throws
    /// AndroidJavaException (as a missing Java method or field does). "instance" is whatever New returned
    /// (or what was passed to Engine.JavaObject). To return a Java object, return Engine.JavaObject(className,
    /// instance); other results are converted to the type the caller asks for.
    /// </summary>
    public abstract class AndroidJavaHandler
    {
        public virtual object New(object[] args) => throw Missing("<init>");
        public virtual object CallStatic(string method, object[] args) => throw Missing(method);
        public virtual object GetStatic(string field) => throw Missing(field);
        public virtual object Call(object instance, string method, object[] args) => throw Missing(method);
        public virtual object Get(object instance, string field) => throw Missing(field);
        protected AndroidJavaException Missing(string member) => new AndroidJavaException("java.lang.NoSuchMethodError: " + GetType().Name + "." + member);
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly AndroidJavaHandler handler;

        /// <summary>Not Unity API: the C# instance behind this Java object (null for a class).</summary>
        public object Instance { get; }

        public AndroidJavaObject(string className, params object[] args)
            : this(className, Engine.JavaClass(className), null)
        {
            Instance = handler.New(args ?? new object[0]);
        }

        internal AndroidJavaObject(string className, AndroidJavaHandler handler, object instance)
        {
            this.className = className;
            this.handler = handler;
            Instance = instance;
        }

        public void Call(string methodName, params object[] args) => handler.Call(Instance, methodName, args ?? new object[0]);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => As<ReturnType>(handler.Call(Instance, methodName, args ?? new object[0]));
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => As<ReturnType>(handler.CallStatic(methodName, args ?? new object[0]));
        public FieldType Get<FieldType>(string fieldName) => As<FieldType>(handler.Get(Instance, fieldName));
        public FieldType GetStatic<FieldType>(string fieldName) => As<FieldType>(handler.GetStatic(fieldName));

        static T As<T>(object r) => r == null ? default : r is T t ? t : (T)Convert.ChangeType(r, typeof(T));

        public void Dispose() { }
        public override string ToString() => "AndroidJavaObject(" + className + ")";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, Engine.JavaClass(className), null) { }
    }
}
