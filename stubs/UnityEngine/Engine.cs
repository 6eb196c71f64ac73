// Not Unity API: the host's handle on the engine stand-in (UnityEngine.Engine). It runs the frame loop,
// the life cycle, scene loading and the settings that the device would give. The reference for hosts:
//
// Reset and frames
//   Engine.Reset(string prefsPath = null)  destroys every object (no callbacks), forgets the active scene
//       and pending loads/destroys/coroutines, resets Time, Input, Random (seed 0), the settings below, the
//       billing stand-in's paid purchase and the Play Games sign-in, and opens PlayerPrefs at prefsPath (loaded if the file exists; a fresh temp file when null). Scene
//       builders and the stand-ins' own Java classes stay registered; Java classes that a host or test
//       registered are forgotten. Call it at the start of each test.
//   Engine.Step()                one frame: Time advances by FrameStep * Time.timeScale (unscaled time by
//       FrameStep); then pending Starts, FixedUpdate (once a frame, with that frame's deltaTime; skipped
//       while timeScale is 0), Starts, Update, coroutines, LateUpdate, WaitForEndOfFrame coroutines,
//       async scene loads, Destroy()ed objects, LoadScene. Nothing waits on the wall clock.
//   Engine.RunFrames(int n), Engine.RunSeconds(float s) (ceil(s / FrameStep) frames),
//   Engine.RunUntil(Func<bool> done, float maxSeconds) -> done() (checked before each frame).
//   Engine.FrameStep: 1/30 s.
//   Engine.Exceptions: every exception that a message (Awake, Update, SendMessage ...) or a coroutine
//       threw; each is also logged to standard output and the engine carries on, as Unity does. (A scene
//       builder's exception goes to the caller.) Debug.Log* write to standard output.
//
// Scenes and prefabs
//   Engine.RegisterScene(string name, Action build, bool autoFill = false): SceneManager.LoadScene(name)
//       (at the end of the frame) and LoadSceneAsync(name) (done at the end of the next frame) destroy
//       every root object that is not DontDestroyOnLoad (OnDisable/OnDestroy sent), then run build with
//       the life cycle deferred, then Awake+OnEnable for the scene's active components; Start comes before
//       their first Update.
//       autoFill: after build, each inspector field (public or [SerializeField]) of the scene's own
//       scripts that is left null is filled: a component field with the scene's component of that type
//       when there is exactly one (for the game's own types: the first when several; never for Transform),
//       else for UnityEngine types a blank child object named after the field carrying that component
//       (for a GameObject field the child itself; for an asset type such as Sprite a blank asset); a null
//       array, List or string becomes empty, as Unity's deserialising leaves them.
//   Engine.LoadScene(string name): loads at once (host use, outside a frame). Engine.ActiveScene: its name.
//   Engine.NewPrefab(string name, bool ui = false) -> GameObject: a prefab (asset) root (with a RectTransform
//       when ui, as a UI prefab has): it and its children get no life
//       cycle, are not found by Find/FindObjectsOfType and survive scene loads; Object.Instantiate of it
//       makes a live copy. Parent children to a prefab before adding components (or build inside a scene
//       builder) so that no Awake runs on them.
//
// Application and device settings (read by Application, SystemInfo and the stand-ins in stubs/)
//   Engine.QuitRequested (set by Application.Quit), Engine.ApplicationPause(bool) (OnApplicationPause to
//   every awake component on an active object), Engine.ApplicationQuit() (OnApplicationQuit likewise,
//   then PlayerPrefs.Save; no teardown), Engine.SystemLanguage (English), Engine.InternetReachability
//   (ReachableViaLocalAreaNetwork), Engine.HostMap (host name -> "127.0.0.1:port" for WWW and
//   UnityWebRequest), Engine.OpenedUrls (Application.OpenURL appends), Engine.DeviceSettings (string ->
//   string: "android_id" (also SystemInfo.deviceUniqueIdentifier), "network_country", "identifier"
//   (Application.identifier)), Engine.PersistentDataPath (settable; a fresh temp directory after each Reset).
//
// Input (Input.*)
//   Engine.PressKey(KeyCode) and Engine.PressMouse(int button): GetKeyDown / GetMouseButtonDown are true
//   during the next frame. Pointer events go to UI objects through EventSystems.PointerInput.
//
// Android Java classes (AndroidJavaClass / AndroidJavaObject, see AndroidJava.cs)
//   Engine.RegisterJavaClass(string javaClassName, AndroidJavaHandler handler): calls on that Java class
//   go to the handler (New, CallStatic, GetStatic, Call, Get); an unregistered class throws
//   AndroidJavaException. A handler from outside stubs/ (a host's, a test's) replaces a stand-in's until
//   the next Reset. Engine.JavaObject(className, instance) wraps a C# instance as a Java object
//   of a registered class (for a handler's return values); AndroidJavaObject.Instance reads it back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---------------- settings ----------------
        public const float FrameStep = 1f / 30f;
        public static bool QuitRequested;
        public static SystemLanguage SystemLanguage = SystemLanguage.English;
        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly Dictionary<string, string> DeviceSettings = new Dictionary<string, string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string ActiveScene { get; private set; }

        static string persistentDataPath;
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null) persistentDataPath = TempDir();
                Directory.CreateDirectory(persistentDataPath);
                return persistentDataPath;
            }
            set => persistentDataPath = value;
        }

        static string TempDir() => Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));

        // ---------------- state ----------------
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> updatables = new List<Component>(); // components with Start/Update/...
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, (Action build, bool autoFill)> scenes = new Dictionary<string, (Action, bool)>();
        static readonly List<(string scene, AsyncOperation op, int frame)> asyncLoads = new List<(string, AsyncOperation, int)>();
        // The stand-ins' own Java classes (registered from stubs/) last; a host's or test's last until Reset.
        static readonly Dictionary<string, AndroidJavaHandler> javaClasses = new Dictionary<string, AndroidJavaHandler>(),
            javaOverrides = new Dictionary<string, AndroidJavaHandler>();
        static string pendingScene;
        static List<GameObject> building; // objects created by the scene builder that runs now
        internal static int deferDepth;

        static Engine() => Reset();

        public static void Reset(string prefsPath = null)
        {
            foreach (GameObject go in objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            objects.Clear();
            updatables.Clear();
            pendingDestroy.Clear();
            asyncLoads.Clear();
            pendingScene = null;
            ActiveScene = null;
            building = null;
            deferDepth = 0;
            javaOverrides.Clear();
            Coroutines.Reset();
            Time.Reset();
            Random.InitState(0);
            Input.Reset();
            Resources.Reset();
            Purchasing.FakeStore.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            QuitRequested = false;
            SystemLanguage = SystemLanguage.English;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            HostMap.Clear();
            OpenedUrls.Clear();
            Exceptions.Clear();
            DeviceSettings.Clear();
            DeviceSettings["android_id"] = "0123456789abcdef";
            DeviceSettings["network_country"] = "us";
            DeviceSettings["identifier"] = "com.example.runner";
            persistentDataPath = null;
            Application.targetFrameRate = -1;
            PlayerPrefs.Open(prefsPath ?? Path.Combine(TempDir(), "prefs.json"));
        }

        // ---------------- frames ----------------
        public static void Step()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            RunStarts();
            if (Time.deltaTime > 0f) Pass(m => m.FixedUpdate);
            RunStarts();
            Pass(m => m.Update);
            Coroutines.Run(false);
            Pass(m => m.LateUpdate);
            Coroutines.Run(true);
            EndOfFrame();
            Input.EndFrame();
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Step(); }

        public static void RunSeconds(float s) => RunFrames((int)Math.Ceiling(s / FrameStep - 1e-4));

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Ceiling(maxSeconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        static void RunStarts()
        {
            foreach (Component c in updatables.ToArray())
            {
                if (c.m_destroyed || !c.m_onEnabled || c.m_started) continue;
                c.m_started = true;
                Call(c, Table(c.GetType()).Start);
            }
        }

        static void Pass(Func<Messages, MethodInfo> pick)
        {
            foreach (Component c in updatables.ToArray())
                if (!c.m_destroyed && c.m_onEnabled && c.m_started) Call(c, pick(Table(c.GetType())));
        }

        static void EndOfFrame()
        {
            foreach (var load in asyncLoads.ToArray())
            {
                if (Time.frameCount <= load.frame) continue;
                asyncLoads.Remove(load);
                LoadNow(load.scene);
                load.op.isDone = true;
            }
            FlushDestroys();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
            objects.RemoveAll(g => g.m_destroyed);
            updatables.RemoveAll(c => c.m_destroyed);
        }

        // ---------------- scenes and prefabs ----------------
        public static void RegisterScene(string name, Action build, bool autoFill = false) => scenes[name] = (build, autoFill);

        public static void LoadScene(string name) { if (Known(name)) LoadNow(name); }

        internal static bool Known(string name)
        {
            if (scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void RequestLoad(string name) { if (Known(name)) pendingScene = name; }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation();
            if (Known(name)) asyncLoads.Add((name, op, Time.frameCount));
            return op;
        }

        static void LoadNow(string name)
        {
            FlushDestroys();
            foreach (GameObject go in objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroy && !go.m_assetRoot) DestroyNow(go);
            FlushDestroys();
            ActiveScene = name;
            var (build, autoFill) = scenes[name];
            var created = building = new List<GameObject>();
            deferDepth++;
            try
            {
                build();
                if (autoFill) Serialization.AutoFill(created);
            }
            finally
            {
                deferDepth--;
                building = null;
            }
            WakeAll();
        }

        static void WakeAll()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) RefreshTree(go);
        }

        public static GameObject NewPrefab(string name, bool ui = false)
        {
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.m_assetRoot = true;
            return go;
        }

        // ---------------- objects and the life cycle ----------------
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            building?.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects() =>
            objects.ToArray().Where(g => !g.m_destroyed && !g.IsAsset);

        internal static void Attach(GameObject go, Component c)
        {
            c.m_gameObject = go;
            go.m_components.Add(c);
            Messages t = Table(c.GetType());
            if (t.Start != null || t.Update != null || t.FixedUpdate != null || t.LateUpdate != null) updatables.Add(c);
        }

        /// <summary>The object and all its descendants, parents first.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform ch in list[i].m_transform.m_children) list.Add(ch.gameObject);
            return list;
        }

        internal static void RefreshTree(GameObject go)
        {
            if (deferDepth > 0) return;
            foreach (GameObject g in Tree(go))
                foreach (Component c in g.m_components.ToArray()) Refresh(c);
        }

        /// <summary>Brings a component's life cycle in line with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(Component c)
        {
            if (deferDepth > 0 || c.m_destroyed || c.m_dying) return;
            GameObject go = c.m_gameObject;
            if (!go.activeInHierarchy || go.IsAsset)
            {
                if (c.m_onEnabled) { c.m_onEnabled = false; Call(c, Table(c.GetType()).OnDisable); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                return;
            }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, Table(c.GetType()).Awake);
                if (c.m_destroyed || c.m_dying || !go.activeInHierarchy) return;
            }
            bool want = c.EnabledSelf;
            if (want && !c.m_onEnabled) { c.m_onEnabled = true; Call(c, Table(c.GetType()).OnEnable); }
            else if (!want && c.m_onEnabled) { c.m_onEnabled = false; Call(c, Table(c.GetType()).OnDisable); }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            if (obj is Component comp)
            {
                if (comp.m_dying) return;
                Dispose(new[] { comp });
                comp.m_gameObject.m_components.Remove(comp);
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                if (go.m_components.Count > 0 && go.m_components[0].m_dying) return;
                Dispose(tree.SelectMany(g => g.m_components).ToArray());
                foreach (GameObject g in tree) g.m_destroyed = true;
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                return;
            }
            obj.m_destroyed = true;
        }

        // OnDisable for the enabled ones, then OnDestroy for the awoken ones, as Unity does.
        static void Dispose(Component[] comps)
        {
            foreach (Component c in comps) c.m_dying = true;
            foreach (Component c in comps)
            {
                if (c.m_onEnabled) { c.m_onEnabled = false; Call(c, Table(c.GetType()).OnDisable); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Component c in comps) if (c.m_awoken) Call(c, Table(c.GetType()).OnDestroy);
            foreach (Component c in comps) c.m_destroyed = true;
        }

        // ---------------- messages ----------------
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy,
                OnApplicationPause, OnApplicationQuit;
        }

        static readonly Dictionary<Type, Messages> tables = new Dictionary<Type, Messages>();

        static Messages Table(Type t)
        {
            if (tables.TryGetValue(t, out Messages m)) return m;
            m = new Messages
            {
                Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                Update = FindMethod(t, "Update", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0),
                LateUpdate = FindMethod(t, "LateUpdate", 0), OnDisable = FindMethod(t, "OnDisable", 0),
                OnDestroy = FindMethod(t, "OnDestroy", 0), OnApplicationPause = FindMethod(t, "OnApplicationPause", 1),
                OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0)
            };
            return tables[t] = m;
        }

        /// <summary>A message method by name, private ones and base classes' too, as Unity finds them.</summary>
        internal static MethodInfo FindMethod(Type t, string name, int maxParams = 1)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        static void Call(Component c, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            object[] a = m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null };
            try
            {
                object r = m.Invoke(c, a);
                if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static bool SendMessage(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), method);
                if (m == null) continue;
                any = true;
                Call(c, m, value);
            }
            return any;
        }

        public static void ApplicationPause(bool paused) => Broadcast(m => m.OnApplicationPause, paused);

        public static void ApplicationQuit()
        {
            Broadcast(m => m.OnApplicationQuit);
            PlayerPrefs.Save();
        }

        static void Broadcast(Func<Messages, MethodInfo> pick, params object[] args)
        {
            foreach (GameObject go in LiveObjects().ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components.ToArray())
                        if (c.m_awoken && !c.m_destroyed) Call(c, pick(Table(c.GetType())), args);
        }

        // ---------------- input ----------------
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
        public static void PressMouse(int button) => Input.pendingButtons.Add(button);

        // ---------------- Android Java ----------------
        public static void RegisterJavaClass(string javaClassName, AndroidJavaHandler handler) =>
            (handler.GetType().Assembly == typeof(Engine).Assembly ? javaClasses : javaOverrides)[javaClassName] = handler;

        internal static AndroidJavaHandler JavaClass(string name) =>
            javaOverrides.TryGetValue(name, out var h) || javaClasses.TryGetValue(name, out h) ? h
                : throw new AndroidJavaException("java.lang.ClassNotFoundException: " + name);

        public static AndroidJavaObject JavaObject(string className, object instance) => new AndroidJavaObject(className, JavaClass(className), instance);
    }
}
