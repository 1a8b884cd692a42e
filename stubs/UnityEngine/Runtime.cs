// Stand-in for the Unity engine: the frame loop. MonoBehaviour lifecycle by reflection (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, OnApplicationPause), Invoke, coroutines, deferred Destroy, level loads, Time and Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.PendingInvoke
        { owner = this, method = methodName, due = Time.exactTime + time, frame = Engine.frame });
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            // A method name that matches no zero-parameter method leaves m null, so this call
            // throws here, unlike Unity, which logs an error that the coroutine couldn't be
            // started and returns.
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        /// <summary>As in Unity, stops only coroutines started with StartCoroutine(string) under this name.</summary>
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines.Where(c => ReferenceEquals(c.owner, this) && c.methodName == methodName).ToList()) c.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double waitUntil;
        internal int readyFrame;
        internal bool done;

        internal void Stop() { done = true; stack.Clear(); Engine.coroutines.Remove(this); }

        internal bool Ready(bool endOfFrame)
        {
            if (done || Engine.frame < readyFrame) return false;
            switch (wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.exactTime >= waitUntil - 1e-5;
                case Coroutine c: return !endOfFrame && c.done;
                case WWW w: return !endOfFrame && w.isDone;
                case AsyncOperation a: return !endOfFrame && a.isDone;
                default: return !endOfFrame;
            }
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Step()
        {
            while (stack.Count > 0 && !done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                readyFrame = Engine.frame + 1;
                if (y is WaitForSeconds ws) waitUntil = Time.exactTime + ws.seconds;
                if (y is WaitForEndOfFrame) readyFrame = Engine.frame;
                return;
            }
            Stop();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity, whose AsyncOperation.progress
        /// also reports values between those while the operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public static class Time
    {
        internal static double exactTime, exactRealtime;   // accumulated in double so long runs stay exact
        public static float time => (float)exactTime;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>Unscaled seconds of the frames run so far (the host's clock, not the wall clock).</summary>
        public static float realtimeSinceStartup => (float)exactRealtime;
    }

    /// <summary>The host's entry: drives frames for tests and runners.</summary>
    public static class Host
    {
        /// <summary>Per frame: clock, Start for new behaviours, Update, due coroutines and Invokes, HOTween,
        /// end of frame (WaitForEndOfFrame, pending destroys, pending level load).</summary>
        public static void RunFrames(int count, float frameSeconds = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Engine.RunFrame(frameSeconds);
        }
        public static void RunSeconds(float seconds, float frameSeconds = 1f / 60f)
        {
            RunFrames((int)Math.Ceiling(seconds / frameSeconds - 1e-4), frameSeconds);
        }
        /// <summary>Sends OnApplicationPause(paused) to every active, enabled behaviour.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var mb in Engine.Behaviours().Where(b => b.live).ToList())
                if (!mb.destroyed) Engine.Call(mb, "OnApplicationPause", paused);
        }
        /// <summary>Destroys every object (DontDestroyOnLoad ones too), clears tweens, invokes, coroutines and the
        /// prefab cache, and resets Time and Application.loadedLevelName.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.SceneObjects().Where(g => g.transform.parent == null).ToList()) Engine.DestroyNow(go);
            Engine.scene.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            Engine.pendingLevel = null;
            Engine.pendingLevelOp = null;
            Engine.frame = 0;
            Holoville.HOTween.HOTween.Clear();
            Resources.ClearCache();
            Engine.timedDestroy.Clear();
            Time.exactTime = 0; Time.deltaTime = 0; Time.timeScale = 1f; Time.exactRealtime = 0;
            Application.loadedLevelName = "";
        }
    }

    internal static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public double due; public int frame; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(Object obj, double due)> timedDestroy = new List<(Object, double)>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingLevelOp;
        internal static int frame;
        internal static bool buildingAsset;

        internal static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var g in SceneObjects())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Register(GameObject go) { if (!go.isAsset) scene.Add(go); }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
        }

        internal static void MakeRectTransform(GameObject go)
        {
            if (go.transform is RectTransform) return;
            var old = go.transform;
            var rt = new RectTransform { go = go, parentT = old.parentT, localPos = old.localPos, localEuler = old.localEuler, localScl = old.localScl };
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            go.components[0] = rt;
            old.destroyed = true;
        }

        // ---------------- lifecycle ----------------

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (name == "OnApplicationPause" ? 1 : 0));
            return methodCache[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, args.Length == 0 ? null : args);
                if (r is IEnumerator e && mb.isActiveAndEnabled) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        static bool InScene(Component c) => !c.destroyed && c.go != null && !c.go.isAsset && !c.go.destroyed;

        /// <summary>Brings the behaviours of a hierarchy (or just one component) in line with their active/enabled state.</summary>
        internal static void Refresh(GameObject root, Component only = null)
        {
            if (root.isAsset) return;
            foreach (var go in Subtree(root))
                foreach (var c in go.components.ToList())
                {
                    if (only != null && !ReferenceEquals(c, only)) continue;
                    if (!(c is MonoBehaviour mb) || !InScene(mb)) continue;
                    bool active = mb.go.activeInHierarchy;
                    if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    bool wantLive = InScene(mb) && mb.go.activeInHierarchy && mb.enabledFlag;
                    if (wantLive && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
                    else if (!wantLive && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (!mb.go.activeInHierarchy) StopCoroutines(mb);
                }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t) { list.Add(t.gameObject); foreach (var ch in t.children.ToList()) Walk(ch); }
            Walk(root.transform);
            return list;
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in Behaviours().ToList())
                    if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; any = true; Call(mb, "Start"); }
            }
        }

        internal static void RunFrame(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.exactTime += (double)dt * Time.timeScale;
            Time.exactRealtime += dt;
            RunStarts();
            // Only Update is sent each frame here; unlike Unity, LateUpdate and FixedUpdate are
            // never called.
            foreach (var mb in Behaviours().ToList())
                if (mb.live && mb.started && !mb.destroyed) Call(mb, "Update");
            RunCoroutines(false);
            foreach (var inv in invokes.Where(i => i.frame < frame && Time.exactTime >= i.due - 1e-5).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Remove(inv)) continue;
                if (inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method);
                if (m == null) { Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called."); continue; }
                Call(inv.owner, inv.method);
            }
            Holoville.HOTween.HOTween.Update(Time.deltaTime);
            RunCoroutines(true);
            EndOfFrame();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && co.Ready(endOfFrame))
                {
                    if (co.owner.destroyed) { co.Stop(); continue; }
                    co.Step();
                }
        }

        static void EndOfFrame()
        {
            foreach (var td in timedDestroy.Where(d => Time.exactTime >= d.due - 1e-5).ToList()) { timedDestroy.RemoveAll(x => ReferenceEquals(x.obj, td.obj) && x.due == td.due); Destroy(td.obj); }
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            // A level load here only destroys the root objects not marked DontDestroyOnLoad and
            // sets the level name; unlike Unity, no objects of the new scene are created.
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                var op = pendingLevelOp;
                pendingLevel = null; pendingLevelOp = null;
                foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(go);
                Application.loadedLevelName = level;
                if (op != null) op.isDone = true;
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.go == null || owner.go.isAsset || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, mb)).ToList()) c.Stop();
        }

        // ---------------- destroy ----------------

        internal static void Destroy(Object obj, float t)
        {
            if (t <= 0) Destroy(obj);
            else if (!(obj is null)) timedDestroy.Add((obj, Time.exactTime + t));
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyPending) return;
            var owner = obj as GameObject ?? (obj as Component)?.gameObject;
            if (owner != null && owner.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.live && !mb.destroyed) { mb.live = false; Call(mb, "OnDisable"); }
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && !mb.destroyed) { Call(mb, "OnDestroy"); }
                go.transform.parentT?.children.RemoveAll(x => ReferenceEquals(x, go.transform));
                go.transform.parentT = null;
                foreach (var g in all)
                {
                    foreach (var c in g.components) Kill(c);
                    g.destroyed = true;
                    scene.RemoveAll(x => ReferenceEquals(x, g));
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                Kill(c);
                c.go?.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
        }

        // ---------------- instantiate ----------------

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A non-GameObject original is duplicated by a shallow memberwise copy in this
                // stub, so reference fields are shared with the original, unlike Unity, which
                // copies the object's serialized data.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = buildingAsset;
            buildingAsset = false;
            GameObject clone;
            try { clone = CloneTree(srcGo, null, map); }
            finally { buildingAsset = wasBuilding; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) Cloner.CopyFields(sc, (Component)pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            var t = clone.transform;
            // The copy is a root object at the original's world placement (or the one given).
            t.localPos = position ?? srcGo.transform.position;
            t.localEuler = rotation?.euler ?? srcGo.transform.eulerAngles;
            foreach (var g in Subtree(clone)) Register(g);
            Refresh(clone);
            return original is Component oc ? (Object)map[oc] : clone;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            scene.RemoveAll(x => ReferenceEquals(x, dst)); // registered once the whole copy is built
            dst.tag = src.tag; dst.activeFlag = src.activeFlag;
            map[src] = dst;
            var st = src.transform; var dt = dst.transform;
            map[st] = dt;
            dt.localPos = st.localPos; dt.localEuler = st.localEuler; dt.localScl = st.localScl;
            if (st is RectTransform sr && dt is RectTransform dr) { dr.sizeDelta = sr.sizeDelta; dr.anchoredPosition = sr.anchoredPosition; }
            if (parent != null) { dt.parentT = parent; parent.children.Add(dt); }
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                Attach(dst, nc);
                map[c] = nc;
            }
            foreach (var ch in st.children) CloneTree(ch.gameObject, dt, map);
            return dst;
        }
    }
}
