// Stand-in for Unity's engine API (UnityEngine): Animator parameters, with host-registered events standing in for animation clips' events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A clip's event: `function` (with `argument`) sent to the object, or `action` invoked, `time` s after its state starts.
        internal sealed class ClipEvent
        {
            public string state, function;
            public float time;
            public object argument;
            public bool hasArgument;
            public Action action;
        }

        internal sealed class Pending
        {
            internal Animator animator;
            internal string state;
            internal double due;
            internal ClipEvent ev;
        }

        internal static readonly List<Pending> pending = new List<Pending>();

        readonly List<ClipEvent> events = new List<ClipEvent>();
        readonly HashSet<string> finalStates = new HashSet<string>();
        bool held;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, bool> triggers = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public float speed { get; set; } = 1f;

        // (host) When a trigger `state` is set, a bool `state` turns true, or (state "") the object becomes active:
        // after `time` s of scaled time, `function` is sent to this object as SendMessage (with `argument` if given).
        public void AddEvent(string state, float time, string function, object argument = null) =>
            events.Add(new ClipEvent { state = state ?? "", time = time, function = function, argument = argument, hasArgument = argument != null });

        // (host) The same with an Action invoked instead (where a clip animates a field).
        public void AddEvent(string state, float time, Action action) =>
            events.Add(new ClipEvent { state = state ?? "", time = time, action = action });

        // (host) A state with no way out (a death): once it is entered, later triggers and bools start nothing.
        public void AddFinalState(string state) => finalStates.Add(state);

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Enter(name);   // as in Unity, a bool that stays true enters its state again once its clip has ended (Enter skips a state still playing)
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) { triggers[name] = true; Enter(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        void Enter(string state)
        {
            if (!enabled || !Alive || !go.activeInHierarchy || held) return;
            foreach (Pending p in pending) if (p.animator == this && p.state == state) return;
            held = finalStates.Contains(state);
            foreach (ClipEvent e in events)
                if (e.state == state) pending.Add(new Pending { animator = this, state = state, due = Time.t + e.time, ev = e });
        }

        internal override void EngineEnable() => Enter("");

        // As in Unity, a disabled animator starts over: parameters back to defaults, pending events dropped.
        internal override void EngineDisable()
        {
            pending.RemoveAll(p => p.animator == this);
            bools.Clear(); triggers.Clear(); floats.Clear(); ints.Clear();
            held = false;
        }

        internal static void RunEvents()
        {
            foreach (Pending p in pending.ToArray())
            {
                if (!pending.Contains(p)) continue;
                Animator a = p.animator;
                if (!a.Alive || !a.on) { pending.Remove(p); continue; }
                if (Time.t < p.due) continue;
                pending.Remove(p);
                if (p.ev.action != null)
                {
                    try { p.ev.action(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                else World.SendMessage(a.go, p.ev.function, p.ev.argument, p.ev.hasArgument, true);
            }
        }
    }
}
