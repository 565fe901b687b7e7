// Stand-in for the Unity engine's player loop: steps frames and calls the scripts' Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable and OnDestroy by reflection, runs coroutines and Invoke calls,
// destroys objects at the end of the frame and loads levels. Tests and the Player drive it with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 0.02f;
        internal static int frame;
        static bool inFrame, endOfFramePhase;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingLevel;
        internal static AsyncOperation pendingOperation;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>Steps the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Steps frames until the condition holds or maxFrames have run; true when it held.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Destroys every object and forgets every coroutine, call and pending load; time starts again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.Live().Where(g => g.transform.parent == null)) DestroyNow(go);
            coroutines.Clear();
            invocations.Clear();
            doomed.Clear();
            pendingLevel = null;
            pendingOperation = null;
            frame = 0;
            Time.Restart();
            Input.Clear();
        }

        static void Frame()
        {
            frame++;
            inFrame = true;
            // Every frame lasts exactly FrameTime (0.02 s), so deltaTime never varies. In Unity,
            // deltaTime is the measured length of the frame.
            Time.Advance(FrameTime);
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour mb in scripts)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            // FixedUpdate runs exactly once per frame here, even when timeScale is 0. Unity runs
            // it as many times as fixed steps fit in the scaled time since the last one, which can
            // be none or several.
            foreach (MonoBehaviour mb in scripts) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in scripts) if (Runs(mb) && mb.started) Call(mb, "Update");
            foreach (GameObject go in GameObject.Live())
                if (go.activeInHierarchy)
                    foreach (Animation a in go.GetComponents(typeof(Animation))) a.Advance(Time.deltaTime);
            RunCoroutines();
            foreach (Invocation inv in invocations.ToList())
            {
                if (!Object.IsAlive(inv.owner)) { invocations.Remove(inv); continue; }
                if (Time.time < inv.due || !invocations.Contains(inv)) continue;
                invocations.Remove(inv);
                Message(inv.owner, inv.method, null);
            }
            foreach (MonoBehaviour mb in scripts) if (Runs(mb) && mb.started) Call(mb, "LateUpdate");
            endOfFramePhase = true;
            RunCoroutines();
            endOfFramePhase = false;
            foreach (var entry in doomed.ToList())
                if (Time.time >= entry.Value)
                {
                    doomed.Remove(entry);
                    DestroyNow(entry.Key);
                }
            if (pendingLevel != null) LoadPendingLevel();
            Input.EndFrame();
            inFrame = false;
        }

        static List<MonoBehaviour> Scripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return Object.IsAlive(mb) && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        static void LoadPendingLevel()
        {
            string level = pendingLevel;
            AsyncOperation op = pendingOperation;
            pendingLevel = null;
            pendingOperation = null;
            foreach (GameObject go in GameObject.Live())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            // No scene contents are loaded: the old root objects are destroyed, and only the level
            // name and the sceneLoaded event change. Unity builds the new level's objects. The
            // load is also logged here, which Unity does not do.
            Application.loadedLevelName = level;
            Debug.Log("Loaded level " + level);
            SceneManager.RaiseLoaded(level);
            // An asynchronous load finishes here in the same frame step as the level change, at
            // its end. Unity's load completes over later frames.
            if (op != null) op.Finish();
        }

        // ---- creation, activation, destruction ----

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || !Object.IsAlive(mb) || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.enabled && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
            }
            else if (mb.enabled) Call(mb, "OnEnable");
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    StopCoroutines(mb);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) Remove(c);
                go.transform.AttachTo(null);
                go.destroyed = true;
                GameObject.Forget(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invocations.RemoveAll(i => i.owner == mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- calls by name, as Unity makes them ----

        static MethodInfo Find(Type type, string name, int maxParameters)
        {
            string key = type.FullName + "." + name + "/" + maxParameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxParameters && !m.IsGenericMethodDefinition)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            methods[key] = found;
            return found;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object value, out bool failed)
        {
            failed = false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { Argument(value, m.GetParameters()[0].ParameterType) };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                failed = true;
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                failed = true;
                Debug.LogException(e);
            }
            return null;
        }

        static object Argument(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum)) return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
            return value;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m == null) return;
            if (Invoke(mb, m, null, out _) is IEnumerator routine && Object.IsAlive(mb)) StartCoroutine(mb, routine);
        }

        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            if (m == null) return false;
            if (Invoke(mb, m, value, out _) is IEnumerator routine && Object.IsAlive(mb)) StartCoroutine(mb, routine);
            return true;
        }

        internal static IEnumerator CallForRoutine(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Find(mb.GetType(), name, 1);
            return m == null ? null : Invoke(mb, m, value, out _) as IEnumerator;
        }

        // ---- Invoke ----

        internal static void Schedule(MonoBehaviour mb, string method, float delay)
        {
            invocations.Add(new Invocation { owner = mb, method = method, due = Time.time + delay });
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList()) End(c);
        }

        static void End(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!Object.IsAlive(c.owner) || !c.owner.gameObject.activeInHierarchy) { End(c); continue; }
                if (c.Ready(frame, endOfFramePhase)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more) { End(c); return; }
            object current = c.routine.Current;
            c.Wait(current, frame, inFrame && !endOfFramePhase);
            if (current is IEnumerator nested) c.child = StartCoroutine(c.owner, nested);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal Coroutine child;
        object waitingOn;
        int resumeFrame;
        float resumeTime;
        bool atEndOfFrame;

        internal void Wait(object instruction, int frame, bool endOfThisFrame)
        {
            waitingOn = instruction;
            child = instruction as Coroutine;
            resumeFrame = frame + 1;
            resumeTime = instruction is WaitForSeconds w ? Time.time + w.seconds : 0f;
            atEndOfFrame = instruction is WaitForEndOfFrame;
            if (atEndOfFrame && endOfThisFrame) resumeFrame = frame;
        }

        internal bool Ready(int frame, bool endOfFramePhase)
        {
            if (frame < resumeFrame || atEndOfFrame != endOfFramePhase) return false;
            if (child != null) return child.done;
            if (waitingOn is AsyncOperation op) return op.isDone;
            return Time.time >= resumeTime;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// This behaves like yield null: the coroutine resumes in the next frame's coroutine pass after
    /// Update. Unity resumes it just after the fixed update step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
