// Stand-in for the Unity player loop: the scene's objects, life cycle messages found by reflection, coroutines, Invoke,
// 2D trigger messages, animation ticks, OnGUI and end-of-frame Destroy, stepped by the host one frame at a time (EngineHost.Step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by this same amount; Unity's frame time varies from frame to
        /// frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        const float Eps = 1e-4f;

        internal sealed class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();      // scene objects, creation order
        internal static readonly List<Component> components = new List<Component>();    // their components, creation order
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static event Action<string> OnLog;

        public static IEnumerable<GameObject> Roots => objects.FindAll(go => go.transform.parent == null);

        public static void SetMousePosition(Vector3 screenPos) => Input.mouse = screenPos;
        public static void MouseDown() { Input.held = Input.down = true; }
        public static void MouseUp() { Input.held = false; Input.up = true; }
        public static void KeyDown(KeyCode key) => Input.keys.Add(key);
        public static void ClickGui(string label) => GUI.pending.Add(label);

        public static void Step()
        {
            frame++;
            MainThreadQueue.Drain();   // results of background work (HTTP requests) reach the scripts on the main thread
            Component[] snap = components.ToArray();
            foreach (Component c in snap)
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            RunInvokes();
            // Trigger messages go out once a frame here, before Update. Unity sends them from its
            // fixed-step physics loop, which can run zero, one or several times in a frame.
            Physics2D.SendTriggers();
            // Start, Update and OnGUI are the only per-frame messages this host sends; Unity also
            // sends FixedUpdate and LateUpdate.
            Each(snap, "Update");
            RunCoroutines();
            foreach (Component c in snap) if (c is Animation a && !a.destroyed && a.isActiveAndEnabled) a.Tick();
            GUI.clicks.UnionWith(GUI.pending);
            GUI.pending.Clear();
            // OnGUI is called once a frame here, so GUI.Button sees a click on that single pass.
            // Unity calls OnGUI several times a frame, once per GUI event such as layout and
            // repaint.
            Each(snap, "OnGUI");
            GUI.clicks.Clear();
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Input.down = Input.up = false;
            Input.keys.Clear();
        }

        /// <summary>Destroys every object at once and clears time, input, scheduled work and the engine's static state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); pendingDestroy.Clear(); routines.Clear(); invokes.Clear(); Physics2D.touching.Clear();
            frame = 0;
            Input.mouse = default;
            Input.held = Input.down = Input.up = false;
            Input.keys.Clear();
            GUI.pending.Clear(); GUI.clicks.Clear();
            Resources.cache.Clear();
            Application.ResetDefaults();
            Random.rng = new System.Random();
            PlayerPrefs.Load();
            strange.extensions.context.impl.Context.ResetAll();
        }

        internal static void Log(string line)
        {
            Console.Out.WriteLine(line);
            OnLog?.Invoke(line);
        }

        static void Each(Component[] snap, string message)
        {
            foreach (Component c in snap)
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.isActiveAndEnabled) Message(mb, message);
        }

        // ---- life cycle ----

        internal static void Activate(Component c)
        {
            if (c.destroyed || c.awoken) return;
            c.awoken = true;
            // Activation sends only Awake here. Unity follows Awake with OnEnable and sends
            // OnDisable on deactivation, which this host does not do.
            Message(c, "Awake");
        }

        /// <summary>Awake (or, when deactivated, stopping coroutines) down the part of the tree whose activeInHierarchy became `active`.</summary>
        internal static void PropagateActive(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (active) Activate(c);
                else if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy == active) PropagateActive(child.gameObject, active);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                DestroyTree(go);
                go.transform.DetachFromParent();
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken) Message(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
            }
        }

        // ---- messages by reflection ----

        /// <summary>The most derived method of that name (private too) with at most one parameter, preferring none; cached per type.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= (m == null ? 1 : 0)) m = mi;
            return methodCache[(type, name)] = m;
        }

        static void Message(Component c, string name)
        {
            if (c is MonoBehaviour && FindMethod(c.GetType(), name) is MethodInfo m && m.GetParameters().Length == 0) Call(c, m, null);
        }

        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
        }

        /// <summary>SendMessage: calls the method on every MonoBehaviour of the object, with value if the method takes a parameter.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || !(FindMethod(c.GetType(), name) is MethodInfo m)) continue;
                any = true;
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return any;
        }

        // ---- Invoke and coroutines ----

        static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= Time.time + Eps);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (Invocation inv in due)
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
                if (m == null || m.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.target, m, null);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in routines) if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
                if (!co.done && frame > co.waitFrame && co.waitFor switch
                    {
                        WaitForSeconds _ => Time.time + Eps >= co.waitTime,
                        Coroutine other => other.done,
                        AsyncOperation op => op.isDone,
                        _ => true
                    })
                    Advance(co);
            routines.RemoveAll(co => co.done);
        }

        /// <summary>Runs the routine until it yields something to wait for; a yielded IEnumerator runs nested at once.</summary>
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.waitFrame = frame;
                if (y is WaitForSeconds w) co.waitTime = Time.time + w.seconds;
                return;
            }
        }
    }
}
