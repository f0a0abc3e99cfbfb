// Stand-in for the Unity engine's runtime: the frame loop, script lifecycle, coroutines, destroy and clone.
// `Engine` is the stand-in's own API (not Unity's): the Launcher and the tests drive the program through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static float fixedAccum;
        internal static AsyncOperation pendingLoad;
        internal static string pendingLevel;

        /// <summary>The last 200 exceptions thrown by scripts (logged, as Unity does, and kept here for tests).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Registers the builder of a scene: Application.LoadLevel(name) calls it after unloading the old scene.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Registers the scripts a named prefab/bundle carries where they differ from its name (what the prefab file held).</summary>
        public static void RegisterPrefab(string name, params string[] scripts) { prefabScripts[name] = scripts; }
        internal static readonly Dictionary<string, string[]> prefabScripts = new Dictionary<string, string[]>();

        /// <summary>Registers what a named prefab holds beyond its script (components, children); the stand-in then fills their empty fields.</summary>
        public static void RegisterPrefab(string name, Action<GameObject> build) { prefabBuilders[name] = build; }
        internal static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();

        /// <summary>Loads a scene now (what Application.LoadLevel does at the end of the frame).</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.tr.parentTr == null && !go.asset && !go.keep && !go.destroyed) DestroyNow(go);
            Application.loadedLevel = name;
            Action build;
            if (scenes.TryGetValue(name, out build)) Build(build);
            else Debug.LogWarning("Scene '" + name + "' is not registered: loaded empty");
        }

        /// <summary>Runs <paramref name="build"/> with the new root objects kept inactive, then activates them
        /// (Awake/OnEnable run after the builder has set the fields, as after loading a scene).</summary>
        public static void Build(Action build)
        {
            HashSet<GameObject> before = new HashSet<GameObject>(objects);
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.ToArray())
                if (!before.Contains(go) && go.building && !go.destroyed)
                {
                    go.building = false;
                    if (go.tr.parentTr == null) ChangeHierarchy(go, () => go.asset = false);
                }
        }
        internal static int building;

        /// <summary>Creates a scene object named <paramref name="name"/> carrying the script of that name (if the code has one),
        /// its null GameObject/Component fields filled with blank children, then activates it.</summary>
        public static GameObject Placeholder(string name)
        {
            GameObject go = Resources.MakePlaceholder(name);
            go.building = false;
            ChangeHierarchy(go, () => go.asset = false);
            return go;
        }

        /// <summary>Runs one frame of <paramref name="dt"/> seconds: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate,
        /// end of frame, destroy, scene load.</summary>
        public static void Tick(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.realtimeSinceStartup += dt;
            // deltaTime is dt times timeScale with no upper cap. The fixed-step loop below runs as
            // many steps as have built up, unlike Unity's Time.maximumDeltaTime limit. For
            // example, Tick(1f) at the default 0.02 fixed step runs FixedUpdate 50 times in one
            // frame.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            fixedAccum += Time.deltaTime;
            float d = Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachRunning("FixedUpdate");
            }
            Time.deltaTime = d;
            ForEachRunning("Update");
            RunInvokes();
            Animator.FireEvents();
            NavMeshAgent.MoveAll(Time.deltaTime);
            Resume(c => !(c.wait is WaitForEndOfFrame) && Ready(c));
            RunStarts();
            ForEachRunning("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (KeyValuePair<Object, float> p in destroyQueue.ToArray())
                if (p.Value <= Time.time) { destroyQueue.Remove(p); DestroyNow(p.Key); }
            if (pendingLevel != null && (pendingLoad == null || pendingLoad.allowSceneActivation))
            {
                string level = pendingLevel;
                AsyncOperation op = pendingLoad;
                pendingLevel = null; pendingLoad = null;
                LoadScene(level);
                if (op != null) { op.progress = 1f; op.done = true; }
            }
        }

        /// <summary>Tells the scripts the application was paused or resumed (OnApplicationPause(bool)).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", 1);
                if (m != null && mb.isActiveAndEnabled) Invoke(mb, m, paused);
            }
        }

        /// <summary>Clears every object, scene, coroutine and clock (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingStart.Clear();
            scenes.Clear(); prefabScripts.Clear(); prefabBuilders.Clear(); Exceptions.Clear(); Resources.cache.Clear();
            pendingLevel = null; pendingLoad = null; fixedAccum = 0f; building = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f; Time.frameCount = 0;
            Application.loadedLevel = ""; Application.quitRequested = false;
        }

        // ---- lifecycle ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add '" + type + "'");
                return null;
            }
            if (type == typeof(Transform)) return go.tr;
            Component c = AddRaw(go, type);
            if (c is MonoBehaviour mb && go.activeInHierarchy)
            {
                Awake(mb);
                if (mb.isEnabled && go.activeInHierarchy && !mb.destroyed) EnableBehaviour(mb);
            }
            return c;
        }
        static Component AddRaw(GameObject go, Type type)
        {
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }
        static void Awake(MonoBehaviour mb) { mb.awoken = true; Call(mb, "Awake"); }
        internal static void EnableBehaviour(MonoBehaviour mb)
        {
            if (mb.live) return;
            mb.live = true;
            Call(mb, "OnEnable");
            if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
        }
        internal static void DisableBehaviour(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Call(mb, "OnDisable");
        }
        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    mb.startQueued = false;
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
        }
        static void ForEachRunning(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && FindMethod(mb.GetType(), method, 0) != null) Call(mb, method);
        }

        // Runs the activation/deactivation callbacks for what `change` switches on or off below `root`.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<Transform> sub = root.tr.Subtree();
            bool[] was = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) was[i] = sub[i].go.activeInHierarchy;
            change();
            for (int i = 0; i < sub.Count; i++)
            {
                GameObject go = sub[i].go;
                if (!was[i] || go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        DisableBehaviour(mb);
                        coroutines.RemoveAll(co => co.owner == mb);
                    }
            }
            for (int i = 0; i < sub.Count; i++)
            {
                GameObject go = sub[i].go;
                if (was[i]) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!go.activeInHierarchy) break;
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (!mb.awoken) Awake(mb);
                        if (mb.isEnabled && go.activeInHierarchy && !mb.destroyed) EnableBehaviour(mb);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float at)
        {
            foreach (KeyValuePair<Object, float> p in destroyQueue) if (ReferenceEquals(p.Key, obj)) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                List<Transform> sub = go.tr.Subtree();
                foreach (Transform t in sub)
                    foreach (Component c in t.go.components.ToArray())
                        if (c is MonoBehaviour mb) DisableBehaviour(mb);
                foreach (Transform t in sub)
                    foreach (Component c in t.go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                go.tr.parentTr = null;
                foreach (Transform t in sub)
                {
                    foreach (Component c in t.go.components) Forget(c);
                    t.go.destroyed = true;
                    objects.Remove(t.go);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the Transform component is not allowed");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    DisableBehaviour(mb);
                    Call(mb, "OnDestroy");
                }
                c.go?.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }
        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                coroutines.RemoveAll(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> l = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !(includeInactive ? !go.tr.root.go.asset : go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }
        internal static List<T> Collect<T>(IEnumerable<Transform> nodes, bool includeInactive)
        {
            List<T> l = new List<T>();
            foreach (Transform t in nodes)
                if (includeInactive || t.go.activeChain)
                    foreach (Component c in t.go.components) if (c is T x) l.Add(x);
            return l;
        }

        // ---- reflection: magic methods, messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            methodCache[key] = m;
            return m;
        }
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, null);
        }
        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            if (Exceptions.Count > 200) Exceptions.RemoveAt(0);
            Debug.LogException(e);
        }
        internal static bool Send(GameObject go, string name, object value)
        {
            bool got = false;
            if (!go.activeInHierarchy) return false;   // messages are not sent to inactive objects
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, 1);
                if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                { Invoke(mb, m, value); got = true; continue; }
                m = FindMethod(mb.GetType(), name, 0);
                if (m != null) { Invoke(mb, m, null); got = true; }
            }
            return got;
        }
        /// <summary>Finds a loaded Component type by simple name (the project's scripts, NGUI, the engine's own).</summary>
        public static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) { found = t; break; }
                if (found != null) break;
            }
            typeCache[name] = found;
            return found;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.wait = y;
            co.frame = Time.frameCount;
            co.child = null;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is Coroutine c) { if (!c.done) { co.child = c; c.waiter = co; } }
            else if (y is IEnumerator e && !(y is IAwaitable))
            {
                co.child = StartCoroutine(co.owner, e, null);
                if (co.child != null) { if (co.child.done) co.child = null; else co.child.waiter = co; }
            }
        }
        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine w = co.waiter;
            if (w != null && w.child == co && !w.done && coroutines.Contains(w)) { w.child = null; Step(w); }
        }
        static bool Ready(Coroutine c)
        {
            if (c.child != null) return c.child.done;
            if (c.wait is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.wait is Coroutine) return true;
            if (c.wait is IAwaitable a) return a.Ready;
            return c.frame < Time.frameCount;
        }
        static void Resume(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
                if ((co.child == null || co.child.done) && which(co)) { co.child = null; Step(co); }
            }
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == mb && match(co)) { co.done = true; coroutines.Remove(co); }
        }
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
        {
            if (FindMethod(mb.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = mb, method = method, at = Time.time + delay, rate = rate });
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.CloneAsset();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Transform> nodes = src.tr.Subtree();
            GameObject root = null;
            foreach (Transform t in nodes)
            {
                GameObject g = new GameObject(t == src.tr ? src.name + "(Clone)" : t.go.name, true);
                g.selfActive = t.go.selfActive; g.tag = t.go.tag; g.layer = t.go.layer; g.isStatic = t.go.isStatic;
                map[t.go] = g; map[t] = g.tr;
                if (root == null) root = g;
                else { g.asset = false; g.tr.parentTr = (Transform)map[t.parentTr]; g.tr.parentTr.children.Add(g.tr); }
                g.tr.lpos = t.lpos; g.tr.lrot = t.lrot; g.tr.lscale = t.lscale;
                foreach (Component c in t.go.components)
                    if (!(c is Transform)) { Component d = AddRaw(g, c.GetType()); if (d != null) map[c] = d; }
            }
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
                if (p.Key is Component c && !(c is Transform))
                {
                    Component d = (Component)p.Value;
                    if (c is Behaviour b) ((Behaviour)d).isEnabled = b.isEnabled;
                    CopyFields(c, d, map, 0);
                }
            root.tr.lpos = pos ?? src.tr.position;
            root.tr.lrot = rot ?? src.tr.rotation;
            // Inside Engine.Build the clone stays inactive, and its Awake and OnEnable run only
            // when the builder returns. Unity runs them during Instantiate.
            if (building > 0) root.building = true;
            else ChangeHierarchy(root, () => root.asset = false);
            return (Object)map[original];
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !Serializable(f.FieldType)) continue;
                    // Backing fields of public auto-properties count as serialized here, so
                    // Instantiate copies them. Unity does not serialize such fields unless the
                    // field itself carries SerializeField.
                    bool backing = f.Name.StartsWith("<") && f.Name.EndsWith(">k__BackingField")
                        && t.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly) != null;
                    if (f.IsPublic || backing || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
        }
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any non-generic struct is copied here, whether or not it is marked [Serializable].
            // Unity serializes a custom struct only when it is marked [Serializable].
            if (t.IsValueType) return !t.IsGenericType;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t) && !t.IsAbstract;
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }
        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) { object m; return map.TryGetValue(o, out m) ? m : o; }
            if (depth > 8) return v;
            if (v is Array a)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (v.GetType().IsValueType || v.GetType().GetConstructor(Type.EmptyTypes) == null) return v;
            object copy = Activator.CreateInstance(v.GetType());
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
