// Stand-in for Unity's engine (player loop): Engine is the host's frame loop (not part of Unity's API),
// Time is driven by it. One Engine.Frame(dt): Time advances, Start for new behaviours, Update,
// coroutines step, the Tick event (the tween stand-ins), actions posted with Post (HTTP callbacks),
// canvas rebuilds, then the objects Destroy was called on are destroyed. Busy tells the host that work is
// pending.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_Destroys = new List<Object>();
        static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static int s_InFlight;

        public static event Action Tick;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            GameObject[] objs = s_Objects.ToArray();
            ForLive(objs, mb => { if (!mb.m_Started) { mb.m_Started = true; mb.Send(MonoBehaviour.Msg.Start); } });
            ForLive(objs, mb => { if (mb.m_Started) mb.Send(MonoBehaviour.Msg.Update); });
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && Time.frameCount >= c.m_WaitFrame) Step(c);
            Action tick = Tick;
            if (tick != null)
                foreach (Action a in tick.GetInvocationList()) Run(a);
            Action p;
            for (int n = s_Posted.Count; n > 0 && s_Posted.TryDequeue(out p); n--) Run(p);
            UI.CanvasUpdateRegistry.PerformUpdate();
            Object[] due = s_Destroys.ToArray();
            s_Destroys.Clear();
            foreach (Object d in due) Object.DestroyImmediate(d);
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 10000, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame(deltaTime);
            }
            return done();
        }

        // Thread-safe: the action runs on the main thread during the next Frame.
        public static void Post(Action a) { s_Posted.Enqueue(a); }

        // Work off the main thread (an HTTP request, a Loom job) counts as in flight from BeginWork until its
        // EndWork, which comes after it has posted its callbacks.
        internal static void BeginWork() { Interlocked.Increment(ref s_InFlight); }
        internal static void EndWork() { Interlocked.Decrement(ref s_InFlight); }

        // True while a coroutine is running, work is in flight or a posted action has not run yet.
        public static bool Busy
        {
            get { return s_Coroutines.Count > 0 || Volatile.Read(ref s_InFlight) > 0 || !s_Posted.IsEmpty; }
        }

        // Destroys every scene object, drops pending coroutines, destroys and posted actions, and sets
        // Time back to 0. Tick handlers stay.
        public static void Reset()
        {
            Action a;
            while (s_Posted.TryDequeue(out a)) { }
            foreach (Coroutine c in s_Coroutines) c.m_Done = true;
            s_Coroutines.Clear();
            s_Destroys.Clear();
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null) Object.DestroyImmediate(go);
            s_Objects.Clear();
            Time.Reset();
            Resources.s_Cache.Clear();
            UI.CanvasUpdateRegistry.Clear();
            Microphone.s_Recordings.Clear();
        }

        static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void ForLive(GameObject[] objs, Action<MonoBehaviour> act)
        {
            foreach (GameObject go in objs)
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_Live && !mb.m_Destroyed) act(mb);
                }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            s_Destroys.Add(obj);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Method = method;
            c.m_Routine = routine;
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (match(c)) c.m_Done = true;
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // Runs the coroutine to its next yield; whatever it yields (the project yields null), it goes on in
        // the next frame.
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (more && !c.m_Done)
            {
                c.m_WaitFrame = Time.frameCount + 1;
                return;
            }
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }
    }

    // Game time: deltaTime is the dt given to Engine.Frame; realtimeSinceStartup follows the same clock.
    public static class Time
    {
        internal static double s_Time;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; s_Time += dt; frameCount++; }
        internal static void Reset() { s_Time = 0; deltaTime = 0; frameCount = 0; }
    }
}
