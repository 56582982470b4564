// Stand-in for Unity's player loop: Awake and Start once, then FixedUpdate, Update and coroutines
// every 0.02 second step. Messages are found by name, private ones included, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> added = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wake;
        }

        // Unloads the scene: what comes after belongs to a new one.
        public static void Reset() {
            objects.Clear();
            added.Clear();
            routines.Clear();
            Time.time = 0f;
        }

        public static void Step(float seconds) {
            for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) {
                Tick();
            }
        }

        static void Tick() {
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.fixedDeltaTime;
            Component[] fresh = added.ToArray();
            added.Clear();
            // Awake and Start wait for the next step here, while Unity runs Awake inside
            // AddComponent, so a new component's Awake has not run when AddComponent returns.
            foreach (Component c in fresh) Send(c, "Awake");
            foreach (Component c in fresh) Send(c, "Start");
            List<Behaviour> live = new List<Behaviour>();
            foreach (GameObject go in objects) {
                // Only the object's own activeSelf is checked, so children of an inactive parent
                // still update, unlike Unity, which uses activeInHierarchy.
                if (go.activeSelf) foreach (Component c in go.components) if (c is Behaviour b) live.Add(b);
            }
            foreach (Behaviour b in live) if (b != null && b.enabled) Send(b, "FixedUpdate");
            foreach (Behaviour b in live) if (b != null && b.enabled) Send(b, "Update");
            foreach (Routine r in routines.ToArray()) {
                if (r.owner == null) routines.Remove(r);
                else if (Time.time >= r.wake) Advance(r);
            }
        }

        internal static void Added(Component c) {
            added.Add(c);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r) {
            if (!r.body.MoveNext()) routines.Remove(r);
            else r.wake = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        internal static void Send(Component target, string message, params object[] args) {
            (Type, string) key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method)) {
                method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method != null) method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }
    }
}
