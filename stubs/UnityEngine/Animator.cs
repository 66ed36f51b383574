// Stands in for UnityEngine.Animator: parameters by name or StringToHash id, and, instead of animator
// controllers, events the host attaches (OnParam, OnStart) that send method calls to the object's components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        sealed class Rule
        {
            internal int id;
            internal object value;
            internal Func<Animator, bool> when;
            internal (float delay, string method)[] events;
        }

        internal static readonly List<Animator> pending = new List<Animator>(); // animators with queued events
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        readonly List<Rule> rules = new List<Rule>();
        readonly List<(float delay, string method)> onStart = new List<(float delay, string method)>();
        readonly List<(int frame, string method)> queue = new List<(int frame, string method)>();

        // FNV-1a: a pure function, so ids made in static field initializers stay valid across Engine.Reset.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name)
            {
                h = (h ^ ch) * 16777619;
            }
            names[(int)h] = name;
            return (int)h;
        }

        public void SetBool(string name, bool value)
        {
            Set(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            Set(id, value);
        }

        public void SetInteger(string name, int value)
        {
            Set(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            Set(id, value);
        }

        public bool GetBool(int id)
        {
            return values.TryGetValue(id, out var v) && v is bool b && b;
        }

        // Stops playback: queued events are dropped.
        public void Stop()
        {
            queue.Clear();
        }

        // Host API: when SetBool/SetInteger sets name to value (and it was not already that value), send the events.
        public void OnParam(string name, object value, params (float delay, string method)[] events)
        {
            OnParam(name, value, null, events);
        }

        public void OnParam(string name, object value, Func<Animator, bool> when, params (float delay, string method)[] events)
        {
            rules.Add(new Rule { id = StringToHash(name), value = value, when = when, events = events });
        }

        // Host API: events sent each time the object becomes active in the hierarchy.
        public void OnStart(params (float delay, string method)[] events)
        {
            onStart.AddRange(events);
        }

        // Host API: the current value (false / 0 when never set).
        public object GetParam(string name)
        {
            int id = StringToHash(name);
            if (values.TryGetValue(id, out var v))
            {
                return v;
            }
            var rule = rules.Find(r => r.id == id);
            return rule?.value is int ? (object)0 : false;
        }

        // Host API: the parameters that are set (bool true, nonzero int), as "Name" or "Name n".
        public List<string> SetParams()
        {
            var set = new List<string>();
            foreach (var p in values)
            {
                if (p.Value is true || p.Value is int n && n != 0)
                {
                    set.Add(names[p.Key] + (p.Value is int ? " " + p.Value : ""));
                }
            }
            return set;
        }

        void Set(int id, object value)
        {
            if (!values.TryGetValue(id, out var old))
            {
                old = value is int ? (object)0 : false;
            }
            values[id] = value;
            if (Equals(old, value) || !enabled || !gameObject.live)
            {
                return;
            }
            foreach (var rule in rules.ToArray())
            {
                if (rule.id == id && Equals(rule.value, value) && (rule.when == null || rule.when(this)))
                {
                    Schedule(rule.events);
                }
            }
        }

        void Schedule(IEnumerable<(float delay, string method)> events)
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 45;
            foreach (var e in events)
            {
                queue.Add((Engine.frame + (int)Math.Round(e.delay * fps, MidpointRounding.AwayFromZero), e.method));
            }
            if (queue.Count > 0 && !pending.Contains(this))
            {
                pending.Add(this);
            }
        }

        internal override void Activated(bool active)
        {
            if (active && enabled)
            {
                Schedule(onStart);
            }
            if (!active)
            {
                queue.Clear();
            }
        }

        // Sends the events that are due, like SendMessage to every script on the object; events that a
        // handler queues with no delay go out in the same frame.
        internal static void FireDue()
        {
            for (bool fired = true; fired;)
            {
                fired = false;
                foreach (var a in pending.ToArray())
                {
                    var due = a.destroyed || !a.enabled || !a.gameObject.live ? a.queue.ToArray() : a.queue.FindAll(e => e.frame <= Engine.frame).ToArray();
                    a.queue.RemoveAll(e => Array.IndexOf(due, e) >= 0);
                    foreach (var e in due)
                    {
                        if (a.destroyed || !a.enabled || !a.gameObject.live)
                        {
                            break;
                        }
                        a.Send(e.method);
                        fired = true;
                    }
                    if (a.queue.Count == 0)
                    {
                        pending.Remove(a);
                    }
                }
            }
        }

        void Send(string method)
        {
            bool received = false;
            foreach (var c in gameObject.components.ToArray())
            {
                var m = c is MonoBehaviour ? Engine.Method(c.GetType(), method) : null;
                if (m != null)
                {
                    received = true;
                    Engine.Call(c, m);
                }
            }
            if (!received)
            {
                Engine.Print("AnimationEvent '" + method + "' has no receiver!");
            }
        }
    }
}
