// Stand-in for the Unity engine: the player loop (lifecycle messages, Invoke, coroutines, destroys) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return PlayerLoop.inFixed ? fixedDeltaTime : scaledDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        internal static float scaledDelta;
    }

    public static class PlayerLoop
    {
        internal class Timer { public MonoBehaviour target; public string method; public float due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Object> doomed = new List<Object>();
        static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static GameObject touched;
        static double fixedTime;
        internal static bool inFixed;
        internal static int frame;
        public static int exceptions;

        public static void RunFrame()
        {
            frame++;
            int rate = Application.targetFrameRate;
            // Each frame advances by a fixed step of 1/targetFrameRate, or 1/30 when no rate is
            // set, not by measured time; realtimeSinceStartup advances by this step too.
            float dt = 1f / (rate > 0 ? rate : 30);
            Time.unscaledDeltaTime = dt;
            Time.scaledDelta = dt * Time.timeScale;
            // No smoothing here: smoothDeltaTime is just this frame's scaled step.
            Time.smoothDeltaTime = Time.scaledDelta;
            Time.realtimeSinceStartup += dt;
            Time.timeSinceLevelLoad += Time.scaledDelta;
            RunStarts();
            fixedTime += Time.scaledDelta;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime - 1e-5)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixed = false;
            }
            RunStarts();
            Each("Update");
            foreach (Timer t in invokes.ToArray())
                if (Time.timeSinceLevelLoad >= t.due && invokes.Remove(t)) Call(t.target, t.method, null);
            Resume(false);
            Each("LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity may call it several times per frame
            // for layout and input events.
            Each("OnGUI");
            // Drag goes to the object given to Touch while button 0 is held, not to one found by a
            // raycast.
            if (touched is not null && Input.GetMouseButton(0)) Send(touched, "OnMouseDrag");
            Resume(true);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Host-only reset with no Unity counterpart: root objects are destroyed without OnDisable
        /// or OnDestroy, and timers, coroutines, input, registered resources and physics state are
        /// cleared.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null) Kill(go);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            doomed.Clear();
            touched = null;
            fixedTime = 0;
            frame = 0;
            Time.timeScale = 1;
            Time.realtimeSinceStartup = Time.timeSinceLevelLoad = Time.unscaledDeltaTime = Time.smoothDeltaTime = Time.scaledDelta = 0;
            Application.targetFrameRate = -1;
            Application.quitRequested = false;
            Input.Reset();
            Resources.registered.Clear();
            Physics2D.contacts.Clear();
            Physics2D.gravity = new Vector2(0, -9.81f);
        }

        /// <summary>
        /// Host-driven press: OnMouseDown goes straight to the given object instead of one found by
        /// hit-testing colliders.
        /// </summary>
        public static void Touch(GameObject go)
        {
            Input.SetMouseButton(0, true);
            touched = go;
            Send(go, "OnMouseDown");
        }

        public static void Release()
        {
            Input.SetMouseButton(0, false);
            GameObject go = touched;
            touched = null;
            if (go is null) return;
            Send(go, "OnMouseUp");
            Send(go, "OnMouseUpAsButton");
        }

        public static void ApplicationPause(bool paused)
        {
            // Host-triggered; only awake behaviours on active objects receive OnApplicationPause.
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && b.go.activeInHierarchy) Call(b, "OnApplicationPause", new object[] { paused });
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && !b.started)
                {
                    b.started = true;
                    object r = Call(b, "Start", null);
                    if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
                }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.live && b.started) Call(b, message, null);
        }

        internal static void Send(GameObject go, string message)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).live) Call(c, message, null);
        }

        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name, withArg), out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0)) { m = mi; break; }
            if (m == null && withArg) m = Find(type, name, false);
            return methods[(type, name, withArg)] = m;
        }

        internal static object Call(Component c, string name, object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args != null);
            if (m == null) return null;
            // Exceptions are counted in exceptions and printed to standard error with one stack
            // line; the caller then carries on.
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(c, name, e.InnerException); }
            return null;
        }

        static void Report(Component c, string name, Exception e)
        {
            exceptions++;
            string[] stack = (e.StackTrace ?? "").Split('\n');
            Console.Error.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(stack[0].Trim());
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
            foreach (Transform t in go.transform.placeholders.ToArray()) Activate(t.gameObject);
        }

        internal static void Sync(Component c)
        {
            if (c is ParticleSystem ps && !ps.destroyed) ps.Sync();
            var b = c as MonoBehaviour;
            if (b is null || b.destroyed) return;
            if (!b.awoken && b.go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (b.destroyed) return;
            }
            bool run = b.awoken && b.enabled && b.go.activeInHierarchy;
            if (run && !b.live)
            {
                b.live = true;
                Call(b, "OnEnable", null);
            }
            else if (!run && b.live)
            {
                b.live = false;
                if (!b.go.activeInHierarchy) coroutines.ForEach(r => { if (ReferenceEquals(r.owner, b)) r.stopped = true; });
                Call(b, "OnDisable", null);
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float time)
        {
            invokes.Add(new Timer { target = b, method = method, due = Time.timeSinceLevelLoad + time });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            try { more = !co.stopped && !co.owner.destroyed && co.routine.MoveNext(); }
            catch (Exception e) { Report(co.owner, co.routine.GetType().Name, e); }
            co.done = !more;
            if (!more) return;
            co.waitFor = co.routine.Current;
            co.yieldFrame = frame;
            if (co.waitFor is WaitForSeconds) co.resumeTime = Time.timeSinceLevelLoad + ((WaitForSeconds)co.waitFor).seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.stopped || co.owner.destroyed) co.done = true;
                if (co.done || (co.waitFor is WaitForEndOfFrame) != endOfFrame) continue;
                // Any yielded value other than WaitForSeconds or WaitForEndOfFrame waits just one
                // frame, so yielding another Coroutine does not wait for it to finish as Unity
                // does.
                if (!endOfFrame && (co.yieldFrame == frame || Time.timeSinceLevelLoad < co.resumeTime)) continue;
                co.resumeTime = 0;
                Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void QueueDestroy(Object o)
        {
            if ((object)o != null && !doomed.Contains(o)) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            var list = new List<MonoBehaviour>();
            if (go is not null) Collect(go, list);
            else if (o is MonoBehaviour) list.Add((MonoBehaviour)o);
            foreach (MonoBehaviour b in list)
                if (b.live) { b.live = false; Call(b, "OnDisable", null); }
            foreach (MonoBehaviour b in list)
                if (b.awoken && !b.destroyed) Call(b, "OnDestroy", null);
            if (go is not null) Kill(go);
            else if (o is Component && !(o is Transform))
            {
                o.destroyed = true;
                ((Component)o).go.components.Remove((Component)o);
            }
            invokes.RemoveAll(t => t.target.destroyed);
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
        }

        static void Kill(GameObject go)
        {
            Transform tr = go.transform;
            if (tr.parent is not null) { tr.parent.children.Remove(tr); tr.parent.placeholders.Remove(tr); }
            foreach (Transform t in tr.children.ToArray()) Kill(t.gameObject);
            foreach (Transform t in tr.placeholders.ToArray()) Kill(t.gameObject);
            go.destroyed = tr.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }
    }
}
