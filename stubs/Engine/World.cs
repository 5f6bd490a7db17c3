// Stand-in for Unity's engine API (UnityEngine): the frame loop, the lifecycle of scripts, messages and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // (host) Drives the world: one Step per frame.
    public static class Engine
    {
        // (host) One frame of dt real seconds.
        public static void Step(float dt)
        {
            World.inStep = true;
            try
            {
                World.frame++;
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.deltaTime = dt * Time.timeScale;
                Time.t += Time.deltaTime;
                Time.ut += dt;
                SceneManager.RunAsync();
                World.RunStarts();
                if (Time.deltaTime > 0)
                {
                    // FixedUpdate and the physics step run exactly once per frame with the whole
                    // scaled delta. Unity instead runs them zero or more times per frame in steps
                    // of Time.fixedDeltaTime. This stub never reads fixedDeltaTime to size or
                    // count those steps.
                    World.Broadcast(s => s.FixedUpdate);
                    Physics2D.Step(Time.deltaTime);
                }
                World.Broadcast(s => s.Update);
                World.RunCoroutines(false);
                World.RunInvokes();
                Animator.RunEvents();
                World.Broadcast(s => s.LateUpdate);
                World.RunCoroutines(true);
                World.FlushDestroys();
                SceneManager.RunDeferred();
            }
            finally
            {
                World.inStep = false;
                Input.EndFrame();
            }
        }

        // (host) A fresh world: every object forgotten (no callbacks), time, input, scenes and layers back to their start.
        public static void Reset()
        {
            foreach (GameObject o in World.objects) { o.destroyed = true; foreach (Component c in o.comps) c.destroyed = true; }
            World.objects.Clear();
            World.components.Clear();
            World.behaviours.Clear();
            World.pendingStart.Clear();
            World.coroutines.Clear();
            World.invokes.Clear();
            World.pendingDestroy.Clear();
            World.keep.Clear();
            World.holding = false;
            World.frame = 0;
            Animator.pending.Clear();
            Physics2D.contacts.Clear();
            Camera.all.Clear();
            Time.t = Time.ut = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.Reset();
            SceneManager.ResetAll();
            LayerMask.ResetLayers();
            Application.isQuitting = false;
            Application.quitRequested = null;
            Application.urlOpened = null;
        }

        // (host) Every live GameObject, in the order they were made.
        public static IReadOnlyList<GameObject> Objects => World.objects.Where(o => o.Alive).ToList();
    }

    public static class Time
    {
        internal static double t, ut;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        /// <summary>
        /// realtimeSinceStartup here is the sum of the dt values passed to Engine.Step. It is not
        /// wall-clock time as in Unity, so a test that steps 0.5 s twice reads 1 however long it
        /// really took.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime here always equals time. In Unity, fixedTime advances only in whole
        /// fixedDeltaTime steps and so usually lags time by part of a step.
        /// </summary>
        public static float fixedTime => (float)t;
        public static int frameCount { get; internal set; }
    }

    // The script methods the engine calls, found by name (private ones and base classes' too), cached per type.
    internal sealed class Script
    {
        static readonly Dictionary<Type, Script> cache = new Dictionary<Type, Script>();
        readonly Type type;
        readonly Dictionary<string, MethodInfo[]> byName = new Dictionary<string, MethodInfo[]>();
        public readonly MethodInfo Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnApplicationQuit;

        Script(Type t)
        {
            type = t;
            Awake = Find("Awake"); OnEnable = Find("OnEnable"); OnDisable = Find("OnDisable"); Start = Find("Start");
            Update = Find("Update"); FixedUpdate = Find("FixedUpdate"); LateUpdate = Find("LateUpdate");
            OnApplicationQuit = Find("OnApplicationQuit");
        }

        public static Script Of(Type t)
        {
            if (!cache.TryGetValue(t, out Script s)) cache[t] = s = new Script(t);
            return s;
        }

        // Methods of that name taking at most one parameter, most derived first.
        public MethodInfo[] All(string name)
        {
            if (byName.TryGetValue(name, out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return byName[name] = list.ToArray();
        }

        public MethodInfo Find(string name) => All(name).FirstOrDefault();

        // The overload to call with (or without) an argument.
        public MethodInfo Pick(string name, object arg, bool hasArg)
        {
            MethodInfo[] all = All(name);
            if (hasArg)
                foreach (MethodInfo m in all)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg) || World.Convertible(arg, ps[0].ParameterType))) return m;
                }
            foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) return m;
            return all.FirstOrDefault();
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        internal static bool holding, inStep;
        internal static int frame;
        static int nextOrder;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float rate;
            internal double due;
            internal int minFrame;
            internal bool cancelled;
            internal Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner; this.method = method; this.rate = rate;
                due = Time.t + time;
                minFrame = frame + 1;
            }
        }

        internal static void Register(Component c)
        {
            c.order = ++nextOrder;
            components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static IEnumerable<Object> Live(Type type) =>
            components.Where(c => c.Alive && type.IsInstanceOfType(c) && c.go.activeInHierarchy).Cast<Object>()
                .Concat(objects.Where(o => o.Alive && type.IsInstanceOfType(o) && o.activeInHierarchy));

        // ---- lifecycle ----

        internal static void RefreshTree(GameObject go)
        {
            if (holding || go == null) return;
            foreach (Component c in go.comps.ToArray()) Refresh(c);
            foreach (Transform child in go.tr.children.ToArray()) RefreshTree(child.go);
        }

        // Brings a component's Awake / OnEnable / OnDisable up to date with its object's state.
        internal static void Refresh(Component c)
        {
            if (holding || c.destroyed || c.go == null) return;
            bool active = c.go.activeInHierarchy;
            var mb = c as MonoBehaviour;
            if (active && !c.awoken && !c.dying)
            {
                c.awoken = true;
                c.EngineAwake();
                if (mb != null) Call(mb, Script.Of(mb.GetType()).Awake);
                active = c.go.activeInHierarchy;
            }
            bool want = active && c.EnabledFlag && c.awoken && !c.dying && !c.destroyed;
            if (want && !c.on)
            {
                c.on = true;
                c.EngineEnable();
                if (mb != null)
                {
                    if (!mb.started) pendingStart.Add(mb);
                    Call(mb, Script.Of(mb.GetType()).OnEnable);
                }
            }
            else if (!want && c.on)
            {
                c.on = false;
                if (mb != null) Call(mb, Script.Of(mb.GetType()).OnDisable);
                c.EngineDisable();
            }
            if (mb != null && !c.go.activeInHierarchy) Halt(mb);
        }

        // An inactive or destroyed behaviour's coroutines and invokes end.
        static void Halt(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            mb.CancelInvoke();
        }

        internal static object Call(Component target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try
            {
                object[] a = m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null };
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, a, null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.Alive && mb.go.activeInHierarchy) mb.StartCoroutine(e);
                return r;
            }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static bool Convertible(object arg, Type to) =>
            arg is IConvertible && (to.IsPrimitive || to.IsEnum || to == typeof(decimal) || to == typeof(string));

        static object ConvertArg(object arg, Type to)
        {
            if (arg == null || to.IsInstanceOfType(arg)) return arg;
            if (to.IsEnum) return Enum.ToObject(to, arg);
            return Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        // SendMessage: every MonoBehaviour of the object that has the method, enabled or not.
        internal static bool SendMessage(GameObject go, string name, object arg, bool hasArg, bool requireReceiver)
        {
            bool found = false;
            foreach (Component c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                MethodInfo m = Script.Of(mb.GetType()).Pick(name, arg, hasArg);
                if (m == null) continue;
                found = true;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { Call(mb, m); continue; }
                object value;
                try { value = hasArg ? ConvertArg(arg, ps[0].ParameterType) : null; }
                catch (Exception e) { Debug.LogException(e); continue; }
                if (value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
                Call(mb, m, value);
            }
            if (!found && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
            return found;
        }

        // ---- the frame ----

        internal static void RunStarts()
        {
            for (int guard = 0; pendingStart.Count > 0 && guard < 100; guard++)
            {
                MonoBehaviour[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.started || !mb.on || !mb.Alive) continue;
                    mb.started = true;
                    Call(mb, Script.Of(mb.GetType()).Start);
                }
            }
        }

        internal static void Broadcast(Func<Script, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.on || mb.destroyed) continue;
                MethodInfo m = pick(Script.Of(mb.GetType()));
                if (m != null) Call(mb, m);
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.Alive || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (endOfFrame) { if (co.endOfFrame) co.Advance(); }
                else if (co.Ready) co.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled) continue;
                if (!i.owner.Alive || !i.owner.go.activeInHierarchy) { i.cancelled = true; continue; }
                if (frame < i.minFrame || Time.t < i.due) continue;
                if (i.rate > 0) { i.due += i.rate; i.minFrame = frame + 1; }
                else i.cancelled = true;
                MethodInfo m = Script.Of(i.owner.GetType()).Pick(i.method, null, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.owner, m);
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go) DestroyObject(go);
            else if (o is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
            else if (o is Component c)
            {
                if (!c.Alive) return;
                c.dying = true;
                Refresh(c);
                if (c is MonoBehaviour mb) Halt(mb);
                c.destroyed = true;
                c.go.comps.Remove(c);
                Compact();
            }
            else if (o != null) o.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            go.dying = true;
            bool wasHolding = holding;
            holding = false;
            RefreshTree(go);
            holding = wasHolding;
            void Mark(GameObject g)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Halt(mb); }
                foreach (Transform child in g.tr.children) Mark(child.go);
            }
            Mark(go);
            go.tr.parentT?.children.Remove(go.tr);
            go.tr.parentT = null;
            keep.Remove(go);
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
        }

        // ---- scenes ----

        // Destroys the scene's objects, builds the next with the lifecycle held back, then wakes what was built.
        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.Alive && go.tr.parentT == null && !keep.Contains(go)) DestroyObject(go);
            holding = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { holding = false; }
            foreach (Component c in components.ToArray()) Refresh(c);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.Alive && mb.go.activeInHierarchy) Call(mb, Script.Of(mb.GetType()).OnApplicationQuit);
        }
    }
}
