// Stand-in for Unity's engine API (UnityEngine): objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;
        static int nextId;
        int id = ++nextId;

        public Object() { }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;
        internal virtual bool Alive => !destroyed;

        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || !o.Alive;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, position, rotation);
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, position, rotation);

        internal Object CloneRaw()
        {
            var o = (Object)MemberwiseClone();
            o.destroyed = false;
            o.id = ++nextId;
            return o;
        }

        public static void Destroy(Object obj) { if (obj) World.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object gets its whole root kept here, even one that has a parent. Unity keeps
            // only root objects, and for an object with a parent it logs a warning instead.
            if (go != null) World.keep.Add(go.transform.root.gameObject);
        }

        public static Object FindObjectOfType(Type type) => World.Live(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => World.Live(typeof(T)).OfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => World.Live(typeof(T)).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, dying;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            World.objects.Add(this);
            tr = (Transform)Activator.CreateInstance(transformType, true);
            Attach(tr);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            World.Register(c);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dying && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            World.RefreshTree(this);
        }

        /// <summary>
        /// A tag that is not defined simply compares unequal here. Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return ReplaceTransform(componentType);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Cloner.InitSerialized(c);
            World.Refresh(c);
            return c;
        }

        // A RectTransform added to an object takes the place of its plain Transform (children, parent and values kept).
        Transform ReplaceTransform(Type type)
        {
            if (type.IsInstanceOfType(tr)) return tr;
            Transform old = tr, nt = (Transform)Activator.CreateInstance(type, true);
            nt.CopyLocal(old);
            nt.go = this;
            nt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = nt;
            nt.children.AddRange(old.children);
            foreach (Transform c in nt.children) c.parentT = nt;
            comps[comps.IndexOf(old)] = nt;
            old.destroyed = true;
            World.Register(nt);
            tr = nt;
            return nt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            // The object's own component is returned here even when the object is inactive. Unity,
            // with includeInactive false, returns a component only from an active game object.
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in tr.children)
            {
                if (!includeInactive && !child.go.activeInHierarchy) continue;
                T found = child.go.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.GetComponents<T>());
                foreach (Transform c in g.tr.children) Walk(c.go);
            }
            Walk(this);
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
            {
                // Components on inactive objects are returned here too. Unity's
                // GetComponentInParent without includeInactive skips inactive game objects.
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName) => World.SendMessage(this, methodName, null, false, true);
        public void SendMessage(string methodName, object value) => World.SendMessage(this, methodName, value, true, true);

        public static GameObject FindWithTag(string tag) => World.objects.FirstOrDefault(o => o.Alive && o.tag == tag && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.objects.Where(o => o.Alive && o.tag == tag && o.activeInHierarchy).ToArray();
        /// <summary>
        /// Only an exact name is matched here. Unity also accepts a path of names separated by '/'.
        /// </summary>
        public static GameObject Find(string name) => World.objects.FirstOrDefault(o => o.Alive && o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        // Lifecycle state: Awake done, currently enabled (OnEnable sent), Start done, being destroyed.
        internal bool awoken, on, started, dying;
        internal int order;

        public Component() { }

        internal override string GetName() => go?.name;
        internal override void SetName(string value) { if (go != null) go.name = value; }
        internal override bool Alive => !destroyed && go != null && !go.destroyed;
        internal virtual bool EnabledFlag => true;
        internal virtual void EngineAwake() { }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal override bool EnabledFlag => m_Enabled;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; World.Refresh(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Alive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            routines.Add(co);
            World.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines) if (c.stack.Count > 0 && c.stack.Last() == routine) c.done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

        public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.invokes.Add(new World.Invocation(this, methodName, time, repeatRate));
        public void CancelInvoke() { foreach (var i in World.invokes) if (i.owner == (object)this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (var i in World.invokes) if (i.owner == (object)this && i.method == methodName) i.cancelled = true; }
        public bool IsInvoking(string methodName) => World.invokes.Any(i => i.owner == (object)this && !i.cancelled && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int minFrame;
        internal double until = double.NegativeInfinity, untilReal = double.NegativeInfinity;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;

        internal bool Ready =>
            !endOfFrame && World.frame >= minFrame && Time.t >= until && Time.ut >= untilReal
            && (waitFor == null || waitFor.done) && (waitOp == null || waitOp.isDone);

        // Runs the routine up to its next yield and records what it waits for.
        internal void Advance()
        {
            until = untilReal = double.NegativeInfinity;
            waitFor = null; waitOp = null; endOfFrame = false;
            minFrame = World.frame + 1;
            while (!done)
            {
                if (stack.Count == 0) { Finish(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: until = Time.t + w.seconds; return;
                    case WaitForSecondsRealtime w: untilReal = Time.ut + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case Coroutine c: waitFor = c; return;
                    case AsyncOperation op: waitOp = op; return;
                    default: return;
                }
            }
        }

        void Finish()
        {
            done = true;
            owner?.routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}
