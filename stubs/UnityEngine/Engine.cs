// A plain stand-in for the Unity engine: the frame loop, messages, coroutines, scenes and the
// host's handles (keys, output, scene builders). Not part of Unity's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f, FixedStep = 0.02f;

        public static TextWriter Output = Console.Out;
        public static bool QuitRequested;
        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Objects => Active();

        internal static readonly List<GameObject> objects = new();
        internal static readonly HashSet<GameObject> doomed = new();
        internal static readonly List<MonoBehaviour> scripts = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(MonoBehaviour script, string method, double due)> invokes = new();
        internal static readonly List<(string name, Action build)> scenes = new();
        internal static HashSet<KeyCode> keys = new(), lastKeys = new();
        internal static double time, realtime, fixedTime;
        internal static bool inFixedUpdate;
        internal static long frame;
        internal static string pendingScene;
        internal static System.Random random;

        static Engine() => Reset();

        /// <summary>Starts from an empty engine: no objects, scenes or keys, time at 0.</summary>
        public static void Reset()
        {
            doomed.UnionWith(objects);
            DestroyDoomed();
            scenes.Clear();
            keys.Clear(); lastKeys.Clear(); Physics2D.Reset();
            time = realtime = fixedTime = 0; frame = 0; Time.timeScale = 1;
            pendingScene = SceneName = null; QuitRequested = false;
            GUI.color = Color.white;
            random = new System.Random(1);
        }

        /// <summary>Sets a serialized field, public or private, as Unity's serializer does from scene data.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
            return target;
        }

        /// <summary>Holds these keys from the next frame on, each pressed down afresh on that frame.</summary>
        public static void Press(IEnumerable<KeyCode> held)
        {
            keys = new HashSet<KeyCode>(held);
            lastKeys.Clear();
        }

        /// <summary>Adds a scene to the build list; its place in the list is its build index.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Loads a scene at once: what is not kept across loads goes, the builder makes the rest.</summary>
        public static void Load(string name)
        {
            foreach (var go in objects.Where(g => !g.transform.root.gameObject.persistent)) doomed.Add(go);
            DestroyDoomed();
            SceneName = name;
            scenes[SceneIndex(name)].build();
            Print("scene: " + name);
            Wake();
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.alive && g.activeInHierarchy).ToList();

        internal static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.alive && m.gameObject.activeInHierarchy;

        internal static void Print(string line) => Output.WriteLine(line);

        static void Wake()
        {
            // Unity calls Awake on a disabled script of an active object too. Here Live also
            // requires the script to be enabled, so a disabled script gets Awake only once it is
            // enabled.
            foreach (var m in scripts.ToList())
                if (!m.awoken && Live(m)) { m.awoken = true; Call(m, "Awake"); }
        }

        /// <summary>Runs one frame of 1/60 s; ui, if given, runs first in the Update phase, as Unity's UI events do.</summary>
        public static void Frame(Action ui = null)
        {
            Wake();
            foreach (var m in scripts.ToList())
                if (m.awoken && !m.started && Live(m)) { m.started = true; Call(m, "Start"); }

            frame++;
            realtime += FrameTime;
            // Frames always last exactly 1/60 s here, while Unity's vary. At timeScale 1 the loop
            // below runs one fixed step or none per frame, five steps in every six frames.
            time += FrameTime * Time.timeScale;
            inFixedUpdate = true;
            while (fixedTime + FixedStep <= time + 1e-9)
            {
                fixedTime += FixedStep;
                Broadcast("FixedUpdate");
                Physics2D.Step(FixedStep);
            }
            inFixedUpdate = false;

            try { ui?.Invoke(); }
            catch (Exception e) { Print("error: " + e); }
            Broadcast("Update");
            RunCoroutines();
            foreach (var inv in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(inv);
                if (Live(inv.script)) Call(inv.script, inv.method);
            }
            foreach (var animator in Active().SelectMany(g => g.components.OfType<Animator>()).ToList())
                animator.Advance();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");

            DestroyDoomed();
            lastKeys = new HashSet<KeyCode>(keys);
            if (pendingScene != null)
            {
                var next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static void Broadcast(string method)
        {
            foreach (var m in scripts.ToList())
                if (m.started && Live(m)) Call(m, method);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        internal static void Call(MonoBehaviour m, string method, params object[] args)
        {
            var key = (m.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
                methods[key] = info = m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null || info.GetParameters().Length != args.Length) return;
            try { info.Invoke(m, args); }
            catch (TargetInvocationException e) { Print("error: " + e.InnerException); }
        }

        /// <summary>Sends a message to every live script on the object, as Unity's SendMessage does.</summary>
        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                if (Live(m)) Call(m, method, args);
        }

        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Print("error: " + e); more = false; }
            if (!more) { co.stopped = true; coroutines.Remove(co); return; }
            co.resumeFrame = frame + 1;
            // Only WaitForSeconds and WaitForSecondsRealtime are waited on. Any other yielded
            // value resumes on the next frame, whereas Unity waits for a yielded coroutine to
            // finish.
            co.resumeTime = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
            co.resumeRealtime = co.routine.Current is WaitForSecondsRealtime r ? realtime + r.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
                if (!co.stopped && frame >= co.resumeFrame && time >= co.resumeTime - 1e-9 && realtime >= co.resumeRealtime - 1e-9)
                    Step(co);
            coroutines.RemoveAll(c => c.stopped);
        }

        /// <summary>Deactivating or destroying an object stops the coroutines of its scripts.</summary>
        internal static void StopDeadCoroutines()
        {
            foreach (var co in coroutines)
                if (co.owner.destroyed || !co.owner.gameObject.alive || !co.owner.gameObject.activeInHierarchy) co.stopped = true;
        }

        static void DestroyDoomed()
        {
            foreach (var go in objects.ToList())
                for (var t = go.transform; t != null; t = t.parent)
                    if (doomed.Contains(t.gameObject)) { doomed.Add(go); break; }
            foreach (var go in doomed)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            scripts.RemoveAll(m => m.destroyed);
            invokes.RemoveAll(i => i.script.destroyed);
            StopDeadCoroutines();
            coroutines.RemoveAll(c => c.stopped);
            doomed.Clear();
        }
    }
}
