// Stand-in for the Unity engine's player loop and scene loading: the entry points the host program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by exactly this amount, unlike Unity, where frame time follows
        /// real elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        // Texts drawn by GUI.Label/GUI.Button in the last OnGUI pass, with the drawing object's name.
        public static List<(string obj, string text)> GuiTexts { get; private set; } = new();

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> comps = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<string> guiClicks = new();
        internal static readonly List<(string name, Action build)> scenes = new();
        static readonly List<(Object obj, double at)> doomed = new();
        static readonly List<(GameObject ball, Collider other)> touching = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static int defer, frame;           // defer > 0: lifecycle calls wait (scene build, Instantiate)
        internal static double time, levelTime;
        internal static Scene activeScene;
        internal static int? pendingLoad;
        internal static string guiOwner;
        static bool inEndOfFrame;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static void Reset()
        {
            foreach (var c in comps) c.destroyed = true;
            foreach (var g in objects) g.destroyed = true;
            foreach (var c in coroutines) c.done = true;
            objects.Clear(); comps.Clear(); coroutines.Clear(); doomed.Clear(); scenes.Clear();
            touching.Clear(); guiClicks.Clear(); GuiTexts = new();
            defer = frame = 0; time = levelTime = 0; pendingLoad = null; activeScene = default;
            Input.Reset();
            PlayerPrefs.Reload();
        }

        public static void Load(string sceneName)
        {
            int i = SceneManager.IndexOf(sceneName);
            if (i >= 0) { ApplyLoad(i); Purge(); }
        }

        public static void Run(float seconds) => Step((int)Math.Round(seconds / FrameTime));

        public static void Step(int frames)
        {
            for (int n = 0; n < frames; n++) Frame();
        }

        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (var child in go.transform.children) MakePrefab(child.gameObject);
            if (defer == 0) RefreshTree(go);
        }

        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => g.InScene).ToArray();

        public static void Touch(GameObject ball, Collider other)
        {
            // Only the ball's components get the message here, while Unity sends collision and
            // trigger messages to both objects involved.
            if (!other.isTrigger) { Send(ball, "OnCollisionEnter", new Collision(other)); return; }
            Send(ball, "OnTriggerEnter", other);
            if (!touching.Contains((ball, other))) touching.Add((ball, other));
        }

        public static void Leave(GameObject ball, Collider other)
        {
            touching.Remove((ball, other));
            // Leaving a solid collider sends nothing here, unlike Unity, which sends
            // OnCollisionExit.
            if (other.isTrigger) Send(ball, "OnTriggerExit", other);
        }

        public static void PressKey(KeyCode k) => Input.pending.Add(k);

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.held = held;
        }

        public static void ClickGui(string text) => guiClicks.Add(text);

        static void Frame()
        {
            frame++;
            time += FrameTime;
            levelTime += FrameTime;
            Input.NextFrame();
            var all = comps.ToArray();
            foreach (var c in all)
                if (c is MonoBehaviour m && m.on && !m.started)
                {
                    m.started = true;
                    if (Call(m, "Start") is IEnumerator routine) m.StartCoroutine(routine);
                }
            Pass(all, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.frame < frame && Ready(c)) StepCoroutine(c);
            foreach (var (ball, other) in touching.ToArray())
            {
                if (!ball.Running || other == null || !other.enabled || !other.gameObject.Running) touching.Remove((ball, other));
                else Send(ball, "OnTriggerStay", other);
            }
            // Position moves by velocity once per frame here, while Unity runs physics in fixed
            // steps with collisions.
            foreach (var c in all)
                if (c is Rigidbody rb && rb.gameObject.Running && (rb.constraints & RigidbodyConstraints.FreezePosition) != RigidbodyConstraints.FreezePosition)
                    rb.transform.position += rb.velocity * FrameTime;
            Pass(all, "LateUpdate");
            GuiTexts = new();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event.
            Pass(all, "OnGUI");
            guiOwner = null;
            guiClicks.Clear();

            inEndOfFrame = true;
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && !(c.frame == frame && c.inEndOfFrame)) StepCoroutine(c);
            inEndOfFrame = false;
            DestroyDue();
            if (pendingLoad is int load) { pendingLoad = null; ApplyLoad(load); }
            Purge();
        }

        static void DestroyDue()
        {
            int i;
            while ((i = doomed.FindIndex(d => d.at <= time + 1e-6)) >= 0)
            {
                var obj = doomed[i].obj;
                doomed.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        static void Pass(Component[] all, string message)
        {
            foreach (var c in all)
                if (c is MonoBehaviour m && m.on && m.started)
                {
                    guiOwner = m.name;
                    Call(m, message);
                }
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForEndOfFrame _ => false,
            WaitForSeconds _ => time + 1e-6 >= c.until,
            Coroutine child => child.done,
            _ => true,
        };

        static void Purge()
        {
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ApplyLoad(int index)
        {
            foreach (var g in objects.ToArray())
                if (g.InScene && !g.keep && g.transform.parent == null) DestroyNow(g);
            activeScene = new Scene(scenes[index].name, index);
            levelTime = 0;
            defer++;
            try { scenes[index].build(); }
            catch (Exception e) { Report(e); }
            finally { defer--; }
            foreach (var c in comps.ToArray())
                if (c is Behaviour b) Refresh(b);
            DestroyDue();   // copies that destroyed themselves in Awake go before any Start
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity and `enabled`.
        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken && b.gameObject.Running) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.awoken && b.en && b.gameObject.Running;
            if (on != b.on) { b.on = on; Call(b, on ? "OnEnable" : "OnDisable"); }
            if (!b.gameObject.Running && b is MonoBehaviour m) StopCoroutines(m);
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
                if (c is Behaviour b) Refresh(b);
            foreach (var child in g.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (!Object.IsNull(obj)) doomed.Add((obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in g.comps.ToArray()) DestroyNow(c);
                g.transform.parent?.children.Remove(g.transform);
                g.transform.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b)
                {
                    if (b.on) { b.on = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                if (c is MonoBehaviour m) StopCoroutines(m);
                c.gameObject.comps.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines)
                if (ReferenceEquals(c.owner, m)) c.done = true;
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        internal static void StepCoroutine(Coroutine c)
        {
            c.frame = frame;
            c.inEndOfFrame = inEndOfFrame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                var w = c.waiter;
                if (w != null && !w.done && w.wait == c) StepCoroutine(w);
                return;
            }
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = c.owner.StartCoroutine(nested);
            c.wait = y;
            if (y is WaitForSeconds s) c.until = time + s.seconds;
            if (y is Coroutine child) child.waiter = c;
        }

        // Calls the named instance method (public or not, 0 or 1 parameter) on each component of a running object.
        internal static bool Send(GameObject g, string name, object arg)
        {
            if (!g.Running) return false;
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                // Disabled behaviours are skipped here, while Unity also sends collision and
                // trigger messages to disabled MonoBehaviours.
                if (c is Behaviour b && !b.en || c.destroyed) continue;
                var m = Method(c.GetType(), name);
                if (m == null) continue;
                any = true;
                Invoke(c, m, arg);
            }
            return any;
        }

        internal static object Call(Component c, string name)
        {
            var m = Method(c.GetType(), name);
            return m == null ? null : Invoke(c, m, null);
        }

        static object Invoke(Component c, MethodInfo m, object arg)
        {
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (Exception e) { Report(e is TargetInvocationException t ? t.InnerException : e); return null; }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        static void Report(Exception e) => Console.WriteLine(e);
    }
}
