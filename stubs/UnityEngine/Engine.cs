// Stand-in for the Unity engine (UnityEngine): the player loop that the host program drives, one
// Frame() a frame, with scene loading, cloning, coroutines, Invoke and deferred Destroy.
// Written from what the scripts in src/ call; not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks a stand-in value that a clone gets anew rather than copied (event listeners).</summary>
    internal interface IFreshOnClone { }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The live scene objects in creation order, for the host.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferDepth;
        static string pendingScene;
        static float fixedTime;

        /// <summary>While a scene is being built no Awake or OnEnable runs.</summary>
        public static bool Loading { get; private set; }
        /// <summary>The host's builder of a scene by name, called by SceneManager.LoadScene.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Runs at Reset: stand-ins with static state subscribe from their static constructors.</summary>
        public static event Action OnReset;
        /// <summary>Runs once a frame after Update and coroutines (the network stand-in hooks in here); kept across Reset.</summary>
        public static event Action AfterUpdate;
        /// <summary>Every line the engine and the scripts printed, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by scripts; the loop logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string CurrentScene { get; private set; } = "";

        /// <summary>
        /// Every frame lasts exactly 1/60 s here, so time and deltaTime advance by a fixed step. In
        /// Unity, deltaTime comes from the real frame rate.
        /// </summary>
        public const float DeltaTime = 1f / 60f;
        public static float time { get; private set; }
        /// <summary>The world's clock in seconds: it follows game time and goes on while the app is paused.</summary>
        public static double Clock { get; private set; }
        public static int FrameCount { get; private set; }
        public static bool Paused { get; private set; }

        public static void Output(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>Forgets every object, timer and asset, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            resources.Clear(); Log.Clear(); Errors.Clear();
            time = 0; fixedTime = 0; Clock = 0; FrameCount = 0; Paused = false; pendingScene = null; deferDepth = 0;
            Loading = false; CurrentScene = ""; SceneBuilder = null;
            Input.Clear();
            OnReset?.Invoke();
        }

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        internal static Object LoadResource(string path) => resources.TryGetValue(path, out var o) ? o : null;

        // ---- scenes ----
        public static void BeginScene(string name)
        {
            CurrentScene = name;
            Loading = true;
        }

        /// <summary>Ends the build: Awake and OnEnable run for the active objects, in creation order.</summary>
        public static void EndScene()
        {
            Loading = false;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.awoken && mb.go.activeInHierarchy) Activate(mb);
        }

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Takes an object built during a scene build out of the scene: a prefab that Resources
        /// or a field hands to Instantiate. It gets no Awake and no frame, and Find does not see it.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var mb in new List<MonoBehaviour>(Subtree(root))) behaviours.Remove(mb);
            RemoveTree(root);
            return root;
        }

        static void RemoveTree(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform ch in g.transform) RemoveTree(ch.gameObject);
        }

        public static void LoadSceneNow(string name)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
            BeginScene(name);
            SceneBuilder?.Invoke(name);
            EndScene();
        }

        internal static void KeepOnLoad(Object o)
        {
            var g = o is Component c ? c.gameObject : o as GameObject;
            // This keeps the whole tree from its root, even when o sits lower down. Unity's
            // DontDestroyOnLoad keeps only root objects or components on root objects.
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        // ---- objects and components ----
        internal static void Register(GameObject g) => objects.Add(g);

        internal static Component NewComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            if (!IsEngineType(t)) FillSerialized(c, 0);
            return c;
        }

        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (!Loading && deferDepth == 0 && mb.go.activeInHierarchy) Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnEnable");
        }

        static IEnumerable<MonoBehaviour> Subtree(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
            foreach (Transform ch in g.transform)
                foreach (var mb in Subtree(ch.gameObject)) yield return mb;
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now == was || Loading || deferDepth > 0) return;
            foreach (var mb in new List<MonoBehaviour>(Subtree(g)))
            {
                if (now)
                {
                    if (mb.go.activeInHierarchy && !mb.destroyed) Activate(mb);
                }
                else if (mb.awoken && mb.enabled)
                {
                    Call(mb, "OnDisable");
                    coroutines.RemoveAll(co => co.owner == mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || Loading || deferDepth > 0 || mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else if (mb.awoken) Call(mb, "OnDisable");
        }

        // ---- messages ----
        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message method of that name whatever its access; false when it has none.</summary>
        public static bool Call(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null && args.Length > 0 && (m = FindMethod(target.GetType(), name, 0)) != null) args = new object[0];
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            return true;
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Output("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends a message to every script on the object, as contacts and pauses are sent.</summary>
        public static void Send(GameObject g, string name, params object[] args)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && !g.destroyed) Call(mb, name, args);
        }

        // ---- the frame ----
        public static void Frame()
        {
            FrameCount++;
            time += DeltaTime;
            Clock += DeltaTime;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs on a fixed 0.02 s step, which is Unity's default fixedDeltaTime but
            // cannot be changed in this stub. With 1/60 s frames, the first frame gets no
            // FixedUpdate, and after that each of six frames (0.1 s) gets one call except one, so
            // six frames bring five calls.
            while (fixedTime + 0.02f <= time + 1e-5f)
            {
                fixedTime += 0.02f;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            }
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            RunInvokes();
            RunCoroutines();
            try { AfterUpdate?.Invoke(); } catch (Exception e) { Report(e); }
            RunDestroys();
            Input.EndFrame();
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        /// <summary>The app is sent to the background (true) or back (false).</summary>
        public static void Pause(bool paused)
        {
            Paused = paused;
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Time passes in the world while the app runs no frames (paused in the background).</summary>
        public static void Suspend(double seconds) => Clock += seconds;

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float t, float rate) => invokes.Add((mb, name, time + t, rate));
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && i.name == name);

        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.mb.destroyed) { invokes.RemoveAt(i--); continue; }
                if (inv.at > time + 1e-5f || !inv.mb.go.activeInHierarchy) continue;
                if (inv.rate > 0) invokes[i] = (inv.mb, inv.name, inv.at + inv.rate, inv.rate);
                else invokes.RemoveAt(i--);
                Call(inv.mb, inv.name);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine(mb, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == (object)mb) co.done = true;
            coroutines.RemoveAll(co => co.owner == (object)mb);
        }

        static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var e = co.stack.Peek();
                    if (!e.MoveNext()) { co.stack.Pop(); continue; }
                    var y = e.Current;
                    if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                    co.waiting = y;
                    co.waitUntil = y is WaitForSeconds w ? time + w.seconds : FrameCount + 1;
                    return;
                }
            }
            catch (Exception ex) { Report(ex); }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case WaitForSeconds _: return time + 1e-5f >= co.waitUntil;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return FrameCount >= co.waitUntil;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            pendingDestroy.Add((o, time + t));
        }

        static void RunDestroys()
        {
            var due = pendingDestroy.FindAll(p => p.at <= time + 1e-5f);
            pendingDestroy.RemoveAll(p => p.at <= time + 1e-5f);
            foreach (var p in due) DestroyNow(p.obj);
        }

        public static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var list = new List<MonoBehaviour>(Subtree(g));
                foreach (var mb in list) if (mb.awoken && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
                foreach (var mb in list) if (mb.awoken) Call(mb, "OnDestroy");
                g.transform._parent?.children.Remove(g.transform);
                g.transform._parent = null;
                MarkDestroyed(g);
            }
            else if (o is Transform) DestroyNow(((Component)o).gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
                if (c is MonoBehaviour m2) behaviours.Remove(m2);
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (Transform ch in g.transform) MarkDestroyed(ch.gameObject);
            g.destroyed = true;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            objects.Remove(g);
        }

        // ---- serialized fields ----
        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) &&
            t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;

        static IEnumerable<FieldInfo> Fields(Type t, Type stop)
        {
            for (; t != null && t != stop; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Null serialized lists, arrays and [Serializable] objects get empty ones, as Unity's serializer gives them.</summary>
        static void FillSerialized(object o, int depth)
        {
            if (depth > 6) return;
            foreach (var f in Fields(o.GetType(), typeof(MonoBehaviour)))
            {
                if (!IsSerialized(f) || f.GetValue(o) != null) continue;
                var ft = f.FieldType;
                if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (IsSerializableClass(ft))
                {
                    var v = Activator.CreateInstance(ft);
                    FillSerialized(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, Vector3? pos, Quaternion? rot) where T : Object
        {
            var srcGo = original is Component oc ? oc.gameObject : original as GameObject;
            // Unity's Instantiate copies any Object, such as a ScriptableObject. This stub accepts
            // only a GameObject or a Component and throws for anything else.
            if (srcGo == null) throw new ArgumentException("Instantiate takes a GameObject or a Component here");
            var map = new Dictionary<Object, Object>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(srcGo, map);
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                copy.name = srcGo.name + "(Clone)";
                var tr = copy.transform;
                if (parent != null) tr.SetParent(parent, false);
                if (pos.HasValue) tr.position = pos.Value;
                if (rot.HasValue) tr.rotation = rot.Value;
            }
            finally { deferDepth--; }
            if (!Loading && deferDepth == 0 && copy.activeInHierarchy)
                foreach (var mb in new List<MonoBehaviour>(Subtree(copy)))
                    if (!mb.awoken && mb.go.activeInHierarchy) Activate(mb);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            var st = src.transform;
            if (st is RectTransform srt)
            {
                var rt = g.AddComponent<RectTransform>();
                // Only anchoredPosition and sizeDelta reach the clone's RectTransform. Unity's
                // Instantiate copies the whole RectTransform, including anchors and pivot.
                rt.anchoredPosition = srt.anchoredPosition; rt.sizeDelta = srt.sizeDelta;
            }
            var t = g.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = g.AddComponent(c.GetType());
            foreach (var ch in st.children)
            {
                var cc = CloneTree(ch.gameObject, map);
                cc.transform._parent = t;
                t.children.Add(cc.transform);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType(), typeof(Component)))
            {
                if (f.DeclaringType == typeof(MonoBehaviour)) continue;
                bool engine = IsEngineType(f.DeclaringType);
                if (!engine && (!IsSerialized(f) || !IsUnitySerializable(f.FieldType))) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static bool IsUnitySerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsUnitySerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsUnitySerializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return IsSerializableClass(t) || typeof(IFreshOnClone).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is IFreshOnClone) return Activator.CreateInstance(v.GetType(), true);
            if (v is Delegate || depth > 6) return null;
            var t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                return nd;
            }
            if (t.IsValueType) return v;
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in Fields(t, null)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
