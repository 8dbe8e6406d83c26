// Stand-in for the engine's player loop: frames, messages by reflection, coroutines, Invoke,
// Instantiate and Destroy, so the scripts under src/ can run; not the real Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: the start and the tests tick frames through it.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static int building;
        internal static bool inFrame;
        static float fixedAccum;
        /// <summary>Called once a frame after LateUpdate (animators, audio managers).</summary>
        public static event Action frameEnd;
        /// <summary>Every live GameObject, active or not.</summary>
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed);

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Starts to build a scene or a clone: life-cycle messages wait until EndBuild.</summary>
        public static void BeginBuild() => building++;
        public static void EndBuild(IEnumerable<GameObject> created)
        {
            building--;
            foreach (var g in created.ToList()) if (g.transform.parent == null || !created.Contains(g.transform.parent.gameObject)) if (g.activeInHierarchy) Activate(g);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name, args), out var m)) return m;
            for (var ty = t; ty != null && m == null; ty = ty.BaseType)
                m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name, args)] = m;
        }
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }
        internal static void Activate(GameObject g)
        {
            if (building > 0 || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Wake(mb);
                else if (c is AudioSource a && a.playOnAwake && a.enabled && !a.isPlaying) a.Play();
            foreach (var ps in g.GetComponents<ParticleSystem>()) if (ps.playOnAwake) ps.Play();
            foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.active) Activate(ch.gameObject);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    coroutines.ForEach(r => { if (r.owner == mb) r.stopped = true; });
                    if (mb.enabled) Send(mb, "OnDisable");
                }
                else if (c is Animator an) an.ResetState();
            foreach (var ch in g.transform.children.ToList()) if (ch.gameObject.active) Deactivate(ch.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { owner = owner, method = method };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.stopped && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.stopped = true; break; }
                if (!moved) { c.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction)) { c.stack.Push(e2); continue; }
                c.waiting = cur;
                if (cur is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waiting)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                case Coroutine o: return !endOfFrame && (o.done || o.stopped);
                default: return !endOfFrame;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && !c.stopped && !c.owner.destroyed && Ready(c, endOfFrame)) Advance(c);
            coroutines.RemoveAll(c => c.done || c.stopped || c.owner.destroyed);
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
        static void Broadcast(string message)
        {
            foreach (var mb in Live()) if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message);
        }

        /// <summary>Runs one frame of 1/60 s (scaled by Time.timeScale).</summary>
        public static void Tick()
        {
            inFrame = true;
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s here, and realtimeSinceStartup grows by that same
            // step, whereas Unity measures both from the real clock, so frame times in this stub
            // never vary.
            Time.unscaledDeltaTime = 1f / 60f;
            Time.realtimeSinceStartup += Time.unscaledDeltaTime;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var mb in Live()) if (mb.enabled && !mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Broadcast("Update");
            foreach (var i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at - 1e-5f) continue;
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 1e-4f);
                Send(i.owner, i.method);
            }
            RunCoroutines(false);
            Broadcast("LateUpdate");
            frameEnd?.Invoke();
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToList()) if (Time.time >= d.at - 1e-5f) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            inFrame = false;
            SceneManagement.SceneManager.LoadPending();
        }
        public static void Run(int frames) { for (int i = 0; i < frames; i++) Tick(); }
        /// <summary>Host side: makes a template built inactive into a prefab asset: active, but outside
        /// the scene (never ticked or found), so that Instantiate makes live copies of it.</summary>
        public static GameObject Prefab(GameObject g)
        {
            void Out(GameObject x) { objects.Remove(x); foreach (var ch in x.transform.children) Out(ch.gameObject); }
            Out(g); g.active = true; g.dontDestroy = true;
            return g;
        }
        /// <summary>Destroys every object, kept ones too, so a host can start over (the tests do).</summary>
        public static void Reset()
        {
            foreach (var g in AllObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Time.timeScale = 1f; Time.time = 0f; // a new start begins at time 0, as scripts that read Time.time expect
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) destroyQueue.Add((obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                void Kill(GameObject x)
                {
                    foreach (var ch in x.transform.children.ToList()) Kill(ch.gameObject);
                    foreach (var c in x.components.ToList()) { if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy"); c.destroyed = true; }
                    x.destroyed = true;
                    objects.Remove(x);
                }
                Kill(g);
                g.transform._parent?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored in this stub; Unity also keeps the
                // Transform but logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Instantiate: copies the tree, then the fields that Unity serializes (public or
        // [SerializeField]), pointing references inside the tree at their copies.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var created = new List<GameObject>();
            BeginBuild();
            GameObject CopyTree(GameObject s, Transform p)
            {
                var d = new GameObject(s.name) { tag = s.tag, layer = s.layer };
                d.active = s.active;
                created.Add(d);
                map[s] = d; map[s.transform] = d.transform;
                d.transform._parent = p; p?.children.Add(d.transform);
                d.transform.localPosition = s.transform.localPosition;
                d.transform.localRotation = s.transform.localRotation;
                d.transform.localScale = s.transform.localScale;
                foreach (var c in s.components) if (!(c is Transform) && !c.destroyed)
                    {
                        var n = (Component)Activator.CreateInstance(c.GetType(), true);
                        n.go = d; d.components.Add(n); map[c] = n;
                    }
                foreach (var ch in s.transform.children) CopyTree(ch.gameObject, d.transform);
                return d;
            }
            var root = CopyTree(srcGo, null);
            foreach (var kv in map.ToList()) if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) { root.transform._parent = parent; parent.children.Add(root.transform); }
            if (position.HasValue) root.transform.position = position.Value;
            else if (parent != null) root.transform.localPosition = srcGo.transform.localPosition;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            EndBuild(created);
            return (Object)map[original];
        }
        /// <summary>
        /// Unity copies only public or [SerializeField] fields, but this also copies private fields
        /// of any type declared in the same assembly as Engine, so clones of such types keep
        /// private state too.
        /// </summary>
        static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Engine).Assembly);
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(CopyValue(e, map));
                return n;
            }
            if (v.GetType().IsSerializable && !(v is Delegate))
            {
                var n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                return n;
            }
            return null;
        }
    }
}
