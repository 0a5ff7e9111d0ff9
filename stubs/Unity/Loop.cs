// Stands in for Unity's player loop: MonoBehaviour messages, coroutines, Invoke, Time, Input and the destroy queue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) { if (value) mb.Wake(); else mb.Sleep(false); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;
        internal void ResetLoopState() { awoken = isOn = started = destroyed = destroyQueued = false; }

        internal void Wake()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Loop.all.Add(this); Loop.Call(this, "Awake"); }
            if (enabled && !isOn && !destroyed && gameObject.activeInHierarchy) { isOn = true; Loop.Call(this, "OnEnable"); }
        }

        internal void Sleep(bool deactivating)
        {
            if (isOn) { isOn = false; Loop.Call(this, "OnDisable"); }
            if (deactivating) Loop.coroutines.RemoveAll(c => c.owner == this && (c.done = true));
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Loop.Find(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string method)
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine, method = method };
            c.stack.Push(routine);
            Loop.coroutines.Add(c);
            Loop.Step(c);
            return c;
        }

        public void StopCoroutine(string methodName) { Loop.coroutines.RemoveAll(c => c.owner == this && c.method == methodName && (c.done = true)); }
        public void StopCoroutine(IEnumerator routine) { Loop.coroutines.RemoveAll(c => c.owner == this && c.root == routine && (c.done = true)); }

        public void Invoke(string methodName, float time) { Loop.invokes.Add(new Loop.Inv { mb = this, name = methodName, at = Time.time + time }); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int stepped;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Frame has no fixed-update phase and calls no FixedUpdate. Ready treats this yield like a
    /// plain one, so the coroutine resumes in the next frame's regular coroutine pass, unlike
    /// Unity, which resumes it after the physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This value advances only by the dt passed to each simulated Frame, so it tracks
        /// simulated time, while Unity's realtimeSinceStartup follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>
    /// Only None and Escape exist here; Unity's KeyCode covers the whole keyboard and the mouse and
    /// joystick buttons.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static KeyCode pending, current;
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == current; }
    }

    internal static class Loop
    {
        internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal class Inv { internal MonoBehaviour mb; internal string name; internal float at; }
        internal static List<Inv> invokes = new List<Inv>();
        internal static List<Object> destroyQueue = new List<Object>();
        static int frame;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            return methods[key] = m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal static void Step(Coroutine c)
        {
            c.stepped = frame;
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    foreach (Coroutine p in coroutines.ToArray()) if (p.wait == c && !p.done) Step(p);
                    return;
                }
                IEnumerator e = c.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; coroutines.Remove(c); return; }
                if (!moved) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until;
            if (w is Coroutine n) return n.done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && (endOfFrame || c.stepped != frame) && Ready(c, endOfFrame)) Step(c);
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in all.ToArray())
                if (mb.isOn && mb.started && !mb.destroyed) Call(mb, message);
        }

        internal static void Frame(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += dt;
            Input.current = Input.pending;
            Input.pending = KeyCode.None;
            foreach (MonoBehaviour mb in all.ToArray())
                if (mb.isOn && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            Each("Update");
            foreach (Inv inv in invokes.ToArray())
                if (inv.at <= Time.time && invokes.Remove(inv) && !inv.mb.destroyed) Call(inv.mb, inv.name);
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            Input.current = KeyCode.None;
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // A Transform passed here matches none of the branches and is left as it is, with no
            // message. Unity refuses to destroy a Transform component and logs an error.
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) g.Deactivate();
                foreach (GameObject x in g.Walk().ToList())
                {
                    foreach (Component c in x.components.ToArray()) Kill(c);
                    x.destroyed = true;
                }
                if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform); else GameObject.roots.Remove(g);
            }
            else if (o is Component c && !(o is Transform))
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Sleep(true);
                if (mb.awoken) Call(mb, "OnDestroy");
                all.Remove(mb);
                invokes.RemoveAll(i => i.mb == mb);
            }
            c.destroyed = true;
        }

        internal static void Reset()
        {
            foreach (GameObject g in GameObject.roots.ToArray()) DestroyNow(g);
            GameObject.roots.Clear();
            all.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Input.pending = Input.current = KeyCode.None;
        }
    }
}
