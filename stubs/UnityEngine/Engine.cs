// Stands in for Unity's player loop: the host API, life cycle, coroutines, invokes, destroys, scenes and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        static readonly List<Action> posted = new List<Action>();
        static int pendingLevel = -1;
        static AsyncOperation pendingOp;
        static bool inEndOfFrame;
        internal static int templateDepth, holdActivation;
        internal static readonly List<GameObject> held = new List<GameObject>();

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

        public static string ResourcesRoot { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool QuitRequested { get; internal set; }

        // ---- scenes ----
        public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
        internal static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.Key == name) return s.Key;
            throw new ArgumentException("Scene '" + name + "' is not registered");
        }
        internal static AsyncOperation QueueLoad(int index) { pendingLevel = index; pendingOp = new AsyncOperation(); return pendingOp; }
        public static void LoadScene(int index)
        {
            KeyValuePair<string, Action> s;
            if (!scenes.TryGetValue(index, out s)) throw new ArgumentException("Scene " + index + " is not registered");
            foreach (GameObject g in roots.ToArray()) if (!g.keep) DestroyNow(g);
            Application.loadedLevel = index; Application.loadedLevelName = s.Key;
            Time.sinceLevelLoad = 0;
            if (s.Value != null) s.Value();
        }

        // ---- building ----
        public static GameObject Spawn(string path, params Type[] components) { return Spawn(path, null, components); }
        public static GameObject Spawn(string path, Action<GameObject> beforeAwake, params Type[] components)
        {
            holdActivation++;
            GameObject go;
            try
            {
                string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                go = roots.FirstOrDefault(r => !r.destroyed && r.name == parts[0]) ?? new GameObject(parts[0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    Transform t = go.transform.Find(parts[i]);
                    if (t == null) { t = new GameObject(parts[i]).transform; t.SetParent(go.transform, false); }
                    go = t.gameObject;
                }
                List<Component> had = go.components.ToList();
                foreach (Type t in components) go.AddComponent(t);
                foreach (Component c in go.components.Except(had).ToList()) if (!(c is Transform)) Serializer.Fill(c, 0);
                if (beforeAwake != null) beforeAwake(go);
            }
            finally { ReleaseHold(); }
            if (go.Live) Activate(go);
            return go;
        }

        // ---- frame loop ----
        public static void Post(Action a) { lock (posted) posted.Add(a); }
        public static void SendMessageTo(string objectName, string method, string arg)
        {
            GameObject g = GameObject.Find(objectName);
            if (g != null) g.SendMessage(method, arg);
        }
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (!QuitRequested && n < maxFrames) { Step(); n++; }
            return n;
        }
        public static void Step()
        {
            Input.BeginFrame();
            if (pendingLevel >= 0)
            {
                int lvl = pendingLevel; AsyncOperation op = pendingOp; pendingLevel = -1; pendingOp = null;
                LoadScene(lvl); op.done = true;
            }
            List<Action> acts;
            lock (posted) { acts = new List<Action>(posted); posted.Clear(); }
            foreach (Action a in acts) Guard(a);
            StartNew();
            // FixedUpdate runs exactly once per Step here. Unity instead runs it zero or more
            // times per frame, depending on how much time has passed against the fixed timestep.
            // Physics triggers likewise fire once per Step.
            EachStarted("FixedUpdate");
            Physics.Triggers();
            EachStarted("Update");
            RunCoroutines(false);
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.timeD + 1e-6 < e.due) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (e.rate < 0) invokes.Remove(e); else e.due += Math.Max(e.rate, 1e-4f);
                MethodInfo m = FindMethod(e.owner.GetType(), e.method, null);
                if (m != null) Guard(() => m.Invoke(e.owner, m.GetParameters().Length == 0 ? null : new object[1]));
            }
            StartNew(); // as Unity's player loop, what Update made gets its Start before LateUpdate
            EachStarted("LateUpdate");
            inEndOfFrame = true; RunCoroutines(true); inEndOfFrame = false;
            double now = Time.timeD + 1e-6;
            List<KeyValuePair<Object, double>> due = destroyQueue.Where(d => d.Value <= now).ToList();
            destroyQueue.RemoveAll(d => d.Value <= now);
            foreach (var d in due) DestroyNow(d.Key);
            behaviours.RemoveAll(b => b.destroyed);
            Time.Advance();
        }
        static void StartNew()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; CallLife(mb, "Start"); }
        }
        static void EachStarted(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) CallLife(mb, method);
        }

        public static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); lock (posted) posted.Clear();
            pendingLevel = -1; pendingOp = null; templateDepth = holdActivation = 0; held.Clear();
            QuitRequested = false;
            Time.ResetClock(); Input.Clear(); Physics.ResetTriggers(); Resources.ClearCache(); Random.rng = new System.Random(12345);
            Application.loadedLevel = 0; Application.loadedLevelName = "";
            PlayerPrefs.Reload();
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- life cycle ----
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> d;
            if (!methodCache.TryGetValue(type, out d)) methodCache[type] = d = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (!d.TryGetValue(name, out r))
            {
                List<MethodInfo> l = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !l.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                            l.Add(m);
                d[name] = r = l.ToArray();
            }
            return r;
        }
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo[] ms = Methods(type, name);
            if (value != null)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m;
                }
            return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault();
        }
        // Keyed by a tuple: a KeyValuePair key would compare by reflection on every call, every frame.
        static readonly Dictionary<(Type, string), MethodInfo> lifeCache = new Dictionary<(Type, string), MethodInfo>();
        static void CallLife(MonoBehaviour mb, string name)
        {
            (Type, string) key = (mb.GetType(), name);
            MethodInfo m;
            if (!lifeCache.TryGetValue(key, out m)) lifeCache[key] = m = Methods(key.Item1, name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator && mb.go.Live) mb.StartCoroutine((IEnumerator)r);
            });
        }
        internal static bool Deliver(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, value);
                if (m == null) continue;
                any = true;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType; object v = value;
                    if (v != null && !pt.IsInstanceOfType(v) && v is IConvertible && (pt.IsPrimitive || pt == typeof(string) || pt.IsEnum))
                        v = pt.IsEnum ? Enum.ToObject(pt, v) : Convert.ChangeType(v, pt);
                    if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                    args = new[] { v };
                }
                Guard(() =>
                {
                    object r = m.Invoke(mb, args);
                    if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
                });
            }
            return any;
        }
        internal static void Wake(MonoBehaviour mb)
        {
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true; behaviours.Add(mb);
                CallLife(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.live && !mb.destroyed && mb.go.Live) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb) { mb.live = true; CallLife(mb, "OnEnable"); }
        internal static void Disable(MonoBehaviour mb) { mb.live = false; CallLife(mb, "OnDisable"); }
        internal static void Activate(GameObject g)
        {
            if (!g.Live) return;
            if (holdActivation > 0) { held.Add(g); return; }
            foreach (Component c in g.components.ToArray())
            {
                if (!g.Live) return;
                Wake(c as MonoBehaviour);
            }
            foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) Activate(t.gameObject);
        }
        internal static void ReleaseHold()
        {
            if (--holdActivation > 0) return;
            GameObject[] gs = held.ToArray(); held.Clear();
            foreach (GameObject g in gs) Activate(g);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                StopCoroutines(mb, x => true);
                if (mb.live) Disable(mb);
            }
            foreach (Transform t in g.transform.children.ToArray()) Deactivate(t.gameObject);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, double>(o, Time.timeD + t)); }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.inScene && g.activeInHierarchy) Deactivate(g);
                else foreach (GameObject x in g.SelfAndDescendants(true)) foreach (Component c in x.components) if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, y => true);
                List<GameObject> all = g.SelfAndDescendants(true).ToList();
                foreach (GameObject x in all)
                    foreach (Component c in x.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.awoken && !mb.destroyed) CallLife(mb, "OnDestroy");
                    }
                Transform p = g.transform.parent;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
                foreach (GameObject x in all)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour) { ((MonoBehaviour)c).live = false; invokes.RemoveAll(i => i.owner == c); }
                    }
                }
                return;
            }
            Component comp = o as Component;
            if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, y => true); invokes.RemoveAll(i => i.owner == mb);
                    if (mb.live) Disable(mb);
                    if (mb.awoken) CallLife(mb, "OnDestroy");
                    mb.live = false;
                }
                if (comp.go != null) comp.go.components.Remove(comp);
            }
            o.destroyed = true;
        }

        // ---- coroutines ----
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == mb && which(c)) { c.done = true; coroutines.Remove(c); }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.endOfFrame != endOfFrame || c.resumeFrame > Time.frameCount) continue;
                if (c.waitOn is Coroutine && !((Coroutine)c.waitOn).done) continue;
                if (c.waitOn is AsyncOperation && !((AsyncOperation)c.waitOn).isDone) continue;
                if (c.waitOn is WWW && !((WWW)c.waitOn).isDone) continue;
                if (Time.timeD + 1e-6 < c.resumeTime) continue;
                Advance(c);
            }
        }
        internal static void Advance(Coroutine c)
        {
            c.waitOn = null; c.endOfFrame = false; c.resumeTime = 0;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; coroutines.Remove(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true; coroutines.Remove(c);
                        foreach (Coroutine w in coroutines.ToArray()) if (w.waitOn == c && !w.done) Advance(w);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds) c.resumeTime = Time.timeD + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) { c.endOfFrame = true; c.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; }
                else if (y is Coroutine || y is AsyncOperation || y is WWW)
                {
                    c.waitOn = y;
                    if (y is Coroutine && ((Coroutine)y).done || y is AsyncOperation && ((AsyncOperation)y).isDone) { c.waitOn = null; continue; }
                }
                return;
            }
        }

        // ---- lookups ----
        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            return roots.ToArray().Where(r => !r.destroyed).SelectMany(r => r.SelfAndDescendants(true)).Where(g => !g.destroyed);
        }
        internal static bool PathEndsWith(GameObject g, string path)
        {
            string[] parts = path.Split('/');
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != parts[i]) return false;
                t = t.parent;
            }
            return true;
        }
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type r;
            if (typeCache.TryGetValue(name, out r) && r != null) return r;
            Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
            r = all.FirstOrDefault(t => t.FullName == name)
                ?? all.Where(t => t.Name == name).OrderBy(t => typeof(Component).IsAssignableFrom(t) ? 0 : 1).ThenBy(t => t.Namespace == null ? 0 : t.Namespace == "UnityEngine" ? 1 : 2).FirstOrDefault();
            if (r == null) throw new TypeLoadException("Type '" + name + "' not found");
            typeCache[name] = r;
            return r;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every Step counts as a fixed 1/30 second. Unity measures the real time each frame took,
        /// so frame length there varies with load.
        /// </summary>
        internal const float frame = 1f / 30f;
        internal static double timeD, realD, sinceLevelLoad;
        static float scale = 1f;
        public static float timeScale { get { return scale; } set { scale = value; } }
        /// <summary>
        /// deltaTime is always this fixed frame times timeScale. In Unity it is the measured
        /// duration of the previous frame, scaled.
        /// </summary>
        public static float deltaTime { get { return frame * scale; } }
        /// <summary>
        /// unscaledDeltaTime is the same fixed 1/30 on every Step, not a measured real interval as
        /// in Unity.
        /// </summary>
        public static float unscaledDeltaTime { get { return frame; } }
        public static float time { get { return (float)timeD; } }
        /// <summary>
        /// realtimeSinceStartup moves ahead by one fixed frame per Step and never reads the wall
        /// clock. Unity's value tracks real elapsed time even while the game is paused or slow.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeSinceLevelLoad { get { return (float)sinceLevelLoad; } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// The clock moves only here, at the end of Step, so time and frameCount hold the same
        /// value through the whole Step. Running Step back to back with no delay still moves time
        /// on by 1/30 second each call.
        /// </summary>
        internal static void Advance() { timeD += deltaTime; sinceLevelLoad += deltaTime; realD += frame; frameCount++; }
        internal static void ResetClock() { timeD = realD = sinceLevelLoad = 0; frameCount = 0; scale = 1f; }
    }
}
