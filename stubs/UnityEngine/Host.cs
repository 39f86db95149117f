// Stand-in for the engine's player loop (UnityEngine.Host, the stand-in's own): the world, frames and messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Does the engine's part: holds the objects, runs frames (Start, Update, coroutines, LateUpdate, end of frame,
    /// destruction, scene loads) and passes the host's input and focus to the scripts.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(float at, int frame, Action act)> later = new List<(float, int, Action)>();

        /// <summary>A new run begins: the other stand-ins drop what belonged to the last one.</summary>
        internal static event Action Resetting;

        /// <summary>Runs an outside service's callback on a later frame, as the service would answer.</summary>
        internal static void Later(Action act, float delay = 0f) => later.Add((Time.time + delay, Time.frameCount, act));
        internal static int pendingScene = -1;
        internal static bool quitting;

        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float at;
            internal Invocation(MonoBehaviour owner, string method, float at)
            {
                this.owner = owner; this.method = method; this.at = at;
            }
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToArray();

        /// <summary>The scripts that run: all of them in play, only [ExecuteInEditMode] ones while the editor edits.</summary>
        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>().Where(Runs);

        static bool Runs(MonoBehaviour m) => Application.isPlaying || m.GetType().IsDefined(typeof(ExecuteInEditMode), true);

        /// <summary>Empties the world, time, input and scene, and points PlayerPrefs at the data folder.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            later.Clear();
            Resetting?.Invoke();
            pendingScene = -1;
            quitting = false;
            Time.Reset();
            Input.Reset();
            Screen.width = 1080;
            Screen.height = 1920;
            Application.isPlaying = true;
            SceneManager.Reset();
            Physics.Reset();
            PlayerPrefs.Open(dataFolder);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            Input.NextFrame();
            // A press on a collider sends OnMouseDown to its object's scripts.
            if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                foreach (MonoBehaviour m in hit.collider.gameObject.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToArray())
                    Send(m, "OnMouseDown");
            foreach (MonoBehaviour m in Scripts())
                if (m.onEnableCalled && !m.started && !m.destroyed)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            Physics.Step();
            foreach (MonoBehaviour m in Scripts()) if (m.onEnableCalled && m.started) Send(m, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            Resume(false);
            foreach (var l in later.ToArray())
                if (l.at <= Time.time && l.frame < Time.frameCount) { later.Remove(l); l.act(); }
            foreach (MonoBehaviour m in Scripts()) if (m.onEnableCalled && m.started) Send(m, "LateUpdate");
            Resume(true);
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time)
                {
                    doomed.Remove(d);
                    if (!d.obj.destroyed) DestroyNow(d.obj);
                }
            if (pendingScene >= 0) LoadPendingScene();
        }

        /// <summary>Runs frames until the given time has passed or the application quits.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (!quitting && Time.realtimeSinceStartup < end - 1e-4f) Step(frame);
        }

        /// <summary>Sets the pointer for the next frame.</summary>
        public static void Mouse(Vector3 position, bool held) => Input.Set(position, held);

        /// <summary>Presses a key for the next frame.</summary>
        public static void Key(KeyCode key) => Input.Press(key);

        /// <summary>Tells the scripts that the application gained or lost focus.</summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour m in Scripts()) if (m.gameObject.activeInHierarchy) Send(m, "OnApplicationFocus", focus);
        }

        internal static void Quit()
        {
            if (quitting) return;
            quitting = true;
            foreach (MonoBehaviour m in Scripts()) if (m.gameObject.activeInHierarchy) Send(m, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
                if (c.done) coroutines.Remove(c);
            }
        }

        /// <summary>Brings a component's Awake, OnEnable and OnDisable up to date with its object and its enabled flag.</summary>
        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour m) || m.destroyed || !Runs(m)) return;
            bool active = m.gameObject.activeInHierarchy;
            if (active && !m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            bool on = active && m.enabledField && !m.destroyed;
            if (on && !m.onEnableCalled)
            {
                m.onEnableCalled = true;
                Send(m, "OnEnable");
            }
            else if (!on && m.onEnableCalled)
            {
                m.onEnableCalled = false;
                Send(m, "OnDisable");
            }
        }

        internal static MethodInfo FindMessage(Type type, string name, int args)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= args);
            return messages[(type, name)] = found;
        }

        /// <summary>Calls a message method if the script has one; an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo mi = FindMessage(m.GetType(), name, args.Length);
            if (mi == null) return;
            try
            {
                object r = mi.Invoke(m, mi.GetParameters().Length == 0 ? null : args);
                if (r is System.Collections.IEnumerator e) m.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void ScheduleDestroy(Object obj, float t) => doomed.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m) Finish(new[] { m });
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Transform)?.gameObject;
            if (go == null) { obj.destroyed = true; return; }
            GameObject[] tree = go.transform.Tree().ToArray();
            Finish(tree.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray());
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component k in g.components) k.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        // The engine's last messages to scripts that go away: OnDisable, then OnDestroy.
        static void Finish(MonoBehaviour[] scripts)
        {
            foreach (MonoBehaviour m in scripts)
                if (m.onEnableCalled) { m.onEnableCalled = false; Send(m, "OnDisable"); }
            foreach (MonoBehaviour m in scripts)
            {
                if (m.awoken) Send(m, "OnDestroy");
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray()) DestroyNow(g);
            SceneManager.Activate(index);
        }
    }
}
