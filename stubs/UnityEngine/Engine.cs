// Stand-in for the Unity engine: the frame loop that the real engine runs, driven by a host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(float due, Object owner, Action run)> jobs = new List<(float, Object, Action)>();

        // The live objects of the scene, as a host may look them up.
        public static IReadOnlyList<GameObject> Objects => objects;

        // An empty scene: no objects, time 0, default gravity.
        public static void Reset()
        {
            objects.Clear();
            jobs.Clear();
            Time.time = 0f;
            Physics2D.gravity = new Vector2(0f, -9.81f);
        }

        // One frame: Start once, Update, bodies move, then the Invokes, coroutines and Destroys that are due.
        public static void Step(float seconds)
        {
            Time.time += seconds;
            List<MonoBehaviour> behaviours = Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours)
                if (b) Call(b, "Update");
            foreach (Rigidbody2D body in Live().SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
                if (body) body.Move(seconds);
            var due = jobs.Where(j => j.due <= Time.time).ToList();
            jobs.RemoveAll(due.Contains);
            foreach (var job in due)
                if (job.owner) job.run();
        }

        static List<GameObject> Live() => objects.Where(o => Active(o.transform)).ToList();
        static bool Active(Transform t) => t.gameObject.activeSelf && (t.parent == null || Active(t.parent));

        internal static void Schedule(Object owner, float delay, Action run) => jobs.Add((Time.time + delay, owner, run));

        // Runs the coroutine up to its next yield: null waits a frame, WaitForSeconds its time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner || !routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
            Schedule(owner, wait, () => Resume(owner, routine));
        }

        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }
}
