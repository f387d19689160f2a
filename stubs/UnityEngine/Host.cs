// Stand-in for the Unity engine (UnityEngine): Host, the host program's part (not a Unity API): the frame loop, and the engine's scene state.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class InvokeEntry
        {
            internal readonly MonoBehaviour Owner;
            internal readonly string Method;
            internal double Due;
            internal readonly float Rate;
            internal bool Cancelled;

            internal InvokeEntry(MonoBehaviour owner, string method, double due, float rate)
            {
                Owner = owner;
                Method = method;
                Due = due;
                Rate = rate;
            }
        }

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, int> s_Order = new Dictionary<Type, int>();
        internal static int s_Tick;
        internal static bool s_Quit;

        // What the scripts threw since the last Reset, as Debug.LogException logged it.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // One frame: pending Starts, FixedUpdate, Update, due invokes and coroutines, LateUpdate, end-of-frame coroutines, then this frame's destroys.
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            MonoBehaviour[] list = Ordered();
            s_Tick++;
            foreach (MonoBehaviour b in list)
            {
                if (b.m_OnEnabled && !b.m_Started)
                {
                    RunStart(b);
                }
            }
            s_Tick++;
            // FixedUpdate runs exactly once per Step, whatever deltaTime is. Unity instead calls
            // it at fixed time steps, so zero, one or several times in a frame.
            Broadcast(list, "FixedUpdate");
            s_Tick++;
            Broadcast(list, "Update");
            s_Tick++;
            RunInvokes();
            s_Tick++;
            RunCoroutines(false);
            s_Tick++;
            Broadcast(list, "LateUpdate");
            s_Tick++;
            RunCoroutines(true);
            RunDestroys();
            Application.LoadPendingLevel();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(Dropped);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.Cancelled || e.Owner.m_Destroyed);
            Input.EndFrame();
        }

        // The device, as the user works it: a key or mouse button held down or let go, and the fingers on the screen now
        // (none: all lifted). Input reads them in the next frame.
        public static void Press(KeyCode key)
        {
            Input.s_Held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.s_Held.Remove(key);
        }

        public static void Touch(params Vector2[] fingers)
        {
            Input.s_Fingers.Clear();
            Input.s_Fingers.AddRange(fingers);
            if (fingers.Length > 0)
            {
                Input.s_MousePosition = fingers[0];
            }
        }

        // Runs frames in real time, one every 1/30 s, until Application.Quit or maxFrames frames (when maxFrames > 0). Returns the frames run.
        public static int Run(int maxFrames)
        {
            const double frame = 1.0 / 30.0;
            Stopwatch clock = Stopwatch.StartNew();
            double last = -frame;
            double next = 0;
            int frames = 0;
            while (!s_Quit && (maxFrames <= 0 || frames < maxFrames))
            {
                double now = clock.Elapsed.TotalSeconds;
                if (now < next)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(next - now));
                    now = clock.Elapsed.TotalSeconds;
                }
                next = Math.Max(next + frame, now);
                float delta = (float)Math.Min(now - last, 1.0 / 3.0);
                last = now;
                Step(delta);
                frames++;
            }
            if (s_Quit)
            {
                foreach (MonoBehaviour b in s_Behaviours.ToArray())
                {
                    if (b.m_OnEnabled)
                    {
                        Messages.Send(b, "OnApplicationQuit");
                    }
                }
            }
            PlayerPrefs.SaveIfLoaded();
            return frames;
        }

        // For tests: destroys everything and clears the clock, the input, the quit flag, the loaded level and cached resources.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Quit = false;
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            Application.ResetLevel();
            Resources.ClearCache();
        }

        static bool Dropped(MonoBehaviour b)
        {
            if (b.m_OnEnabled && !b.m_Destroyed)
            {
                return false;
            }
            b.m_InUpdateList = false;
            return true;
        }

        internal static void AddBehaviour(MonoBehaviour b)
        {
            if (!b.m_InUpdateList)
            {
                b.m_InUpdateList = true;
                s_Behaviours.Add(b);
            }
        }

        static int OrderOf(Type t)
        {
            int order;
            if (!s_Order.TryGetValue(t, out order))
            {
                DefaultExecutionOrder a = t.GetCustomAttribute<DefaultExecutionOrder>(true);
                order = a != null ? a.order : 0;
                s_Order[t] = order;
            }
            return order;
        }

        static MonoBehaviour[] Ordered()
        {
            // OrderBy is stable, so scripts with the same execution order run in the order they
            // joined s_Behaviours. Unity promises no order among them.
            return s_Behaviours.OrderBy(b => OrderOf(b.GetType())).ToArray();
        }

        static void RunStart(MonoBehaviour b)
        {
            b.m_Started = true;
            Messages.Send(b, "Start");
        }

        static void Broadcast(MonoBehaviour[] list, string message)
        {
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_OnEnabled || !b.m_Started)
                {
                    continue;
                }
                MethodInfo m = Messages.Find(b.GetType(), message, false);
                if (m != null)
                {
                    Messages.Call(b, m, null);
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled || e.Owner.m_Destroyed || !Time.Reached(e.Due))
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                    if (Time.Reached(e.Due))
                    {
                        e.Due = Time.s_Time + e.Rate;
                    }
                }
                else
                {
                    e.Cancelled = true;
                }
                MethodInfo m = Messages.Find(e.Owner.GetType(), e.Method, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                    continue;
                }
                Messages.Call(e.Owner, m, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.Due(endOfFrame))
                {
                    c.Resume();
                }
            }
        }

        // Re-evaluates the messages of every script under go after its activation or place changed.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    mb.Refresh();
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Refresh(child.m_GameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
        }

        static void RunDestroys()
        {
            KeyValuePair<Object, double>[] due = s_Destroys.Where(d => Time.Reached(d.Value)).ToArray();
            s_Destroys.RemoveAll(d => Time.Reached(d.Value));
            foreach (KeyValuePair<Object, double> d in due)
            {
                if (!d.Key.m_Destroyed)
                {
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyObject(go);
                return;
            }
            Transform t = obj as Transform;
            if (t != null)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_OnEnabled)
                {
                    mb.m_OnEnabled = false;
                    Messages.Send(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                if (mb.m_Awoken)
                {
                    Messages.Send(mb, "OnDestroy");
                }
            }
            if (c.m_GameObject != null)
            {
                c.m_GameObject.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Dying)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_Dying = true;
            }
            Refresh(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Awoken && !mb.m_Destroyed)
                    {
                        Messages.Send(mb, "OnDestroy");
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, tree);
            }
        }

        // Live scene objects of a type (a GameObject or a component type), in creation order.
        internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }
    }
}
