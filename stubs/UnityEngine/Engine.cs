// Stand-in for the Unity player loop: scenes, lifecycle messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, end-of-frame destruction and the trigger pass, one Step a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Step runs one frame in a fixed order: advance time, run the queued actions, Start the
    /// scripts not yet started, then FixedUpdate, the NavMesh and trigger passes, Update, coroutine
    /// steps and LateUpdate, and finally the destroy queue, which is drained until it stays empty.
    /// Scripts receive messages through Send, which finds a method by name and argument count and
    /// caches the lookup. Scenes live in Loaded plus DontDestroyScene, and TargetScene prefers the
    /// scene being built, then the active scene, then a new untitled one.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Scene> Loaded = new List<Scene>();
        internal static Scene DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
        internal static Scene Active;
        internal static Scene Building;
        internal static Scene TargetScene => Building ?? Active ?? AddScene("Untitled", -1);
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> pending = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit; the host's loop ends.</summary>
        public static bool QuitRequested;

        internal static Scene AddScene(string name, int index)
        {
            var s = new Scene(name, index);
            Loaded.Add(s);
            if (Active == null) Active = s;
            return s;
        }

        /// <summary>Clears every scene and object (tests and the host start from nothing).</summary>
        public static void Reset()
        {
            foreach (var g in AllGameObjects().ToList()) g.destroyed = true;
            Loaded.Clear();
            DontDestroyScene = new Scene("DontDestroyOnLoad", -1);
            Active = Building = null;
            toDestroy.Clear();
            pending.Clear();
            QuitRequested = false;
            Debug.Lines.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform)
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }

        internal static IEnumerable<GameObject> AllGameObjects() =>
            Loaded.Append(DontDestroyScene).SelectMany(s => s.Roots.ToArray()).SelectMany(Subtree).Where(g => !g.destroyed);

        internal static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();

        internal static MethodInfo Method(Type t, string name, int args)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(t, name)] = m;
        }

        /// <summary>Sends a message to one script; an exception is printed and the frame goes on, as in Unity.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(b, args);
                if (r is System.Collections.IEnumerator e && m.ReturnType != typeof(void)) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (var c in g.Components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (nowActive) Wake(b);
                else
                {
                    b.StopAllCoroutines();
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (Transform c in g.transform) DestroyNow(c.gameObject);
                bool wasActive = g.activeInHierarchy;
                foreach (var c in g.Components.ToArray().Reverse())
                {
                    if (c is MonoBehaviour b && b.awoken)
                    {
                        b.StopAllCoroutines();
                        if (wasActive && b.enabled) Send(b, "OnDisable");
                        Send(b, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.Children.Remove(g.transform);
                g.scene?.Roots.Remove(g);
            }
            else if (o is Component c)
            {
                // A Transform is silently skipped here; Unity also refuses to destroy one but logs
                // an error.
                if (c is Transform) return;
                if (c is MonoBehaviour b && b.awoken)
                {
                    b.StopAllCoroutines();
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.Components.Remove(c);
            }
            else o.destroyed = true;
        }

        /// <summary>Runs once at the start of the next frame (scene loads, Photon's dispatch).</summary>
        public static void AtNextFrame(Action a) => pending.Add(a);

        /// <summary>Builds a scene with the registered builder; the scene's objects go into it.</summary>
        internal static Scene Build(int index, bool additive)
        {
            var (name, builder) = SceneManager.BuildSettings[index];
            if (!additive)
            {
                foreach (var s in Loaded.ToList())
                    foreach (var g in s.Roots.ToList()) DestroyNow(g);
                Loaded.Clear();
                Active = null;
            }
            var scene = AddScene(name, index);
            if (!additive) Active = scene;
            Building = scene;
            try { builder(); }
            finally { Building = null; }
            return scene;
        }

        internal static void Unload(Scene s)
        {
            foreach (var g in s.Roots.ToList()) DestroyNow(g);
            Loaded.Remove(s);
            if (Active == s) Active = Loaded.FirstOrDefault();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            var now = pending.ToList();
            pending.Clear();
            foreach (var a in now) a();

            var live = LiveBehaviours();
            foreach (var b in live)
                if (!b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            bool ticks(MonoBehaviour b) => b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
            // FixedUpdate runs exactly once per Step, with the same dt, unlike Unity, which runs
            // it zero or more times a frame at the fixed timestep.
            foreach (var b in live) if (ticks(b)) Send(b, "FixedUpdate");
            NavMesh.Tick(dt);
            Physics.TriggerPass();
            foreach (var b in live) if (ticks(b)) Send(b, "Update");
            foreach (var b in live)
                foreach (var c in b.Routines.ToList()) c.Step();
            foreach (var b in live) if (ticks(b)) Send(b, "LateUpdate");

            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Input.EndFrame();
        }
    }
}
