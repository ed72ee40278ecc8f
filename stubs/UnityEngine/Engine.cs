// Stand-in for Unity's player loop (UnityEngine): frames of 1/50 s that call Start, FixedUpdate,
// the 2D trigger checks and Update, then run coroutines and Invoke, then the end of the frame,
// then the destroys and the scene load that were asked for. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    static class Engine
    {
        /// <summary>
        /// Each frame is exactly one 1/50 s step with one FixedUpdate. Unity's frames vary in
        /// length and can run zero or several FixedUpdates each.
        /// </summary>
        internal const float Step = 0.02f;
        internal static readonly object[] None = new object[0];
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string scene, load;
        internal static ShowResult viewer = ShowResult.Finished;
        internal static double time, realTime;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A coroutine, or with invoke set, a method that Invoke calls by name.</summary>
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string invoke;
            public double at;
            public int frame;
            public bool endOfFrame, real;
        }

        internal static List<GameObject> Live() => objects.Where(g => g.activeSelf).ToList();
        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeSelf;

        static bool Call(MonoBehaviour b, string method, object[] args)
        {
            var key = (b.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            return m != null;
        }

        internal static bool Send(GameObject g, string method, object[] args)
        {
            bool found = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(Alive).ToList()) found |= Call(b, method, args);
            return found;
        }

        internal static void Frame()
        {
            frame++;
            realTime += Step;
            time += Time.deltaTime;
            // The engine calls only Start, FixedUpdate, OnTriggerEnter2D and Update, besides
            // Invoke and coroutines. Awake, OnEnable, LateUpdate, OnTriggerExit2D and OnDestroy
            // are never called, as they are in Unity.
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", None);
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Triggers();
            }
            Each("Update");
            Resume(false);
            Resume(true);
            foreach (var d in doomed.Where(d => d.at <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            Input.down = Input.up = false;
            Input.key = null;
            if (load != null) Build();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList().Where(Alive);
        static void Each(string method)
        {
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, method, None);
        }

        /// <summary>Every pair of boxes that overlaps now and did not at the last check gets OnTriggerEnter2D, both ways.</summary>
        static void Triggers()
        {
            // Any two enabled boxes on active objects trigger each other here. Unity also requires
            // a Rigidbody2D and a collider marked isTrigger.
            var boxes = Live().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Send(a.gameObject, "OnTriggerEnter2D", new object[] { b });
                Send(b.gameObject, "OnTriggerEnter2D", new object[] { a });
            }
        }

        /// <summary>
        /// The boxes are always axis-aligned, because rotation is ignored. Unity turns a collider
        /// with its object's rotation.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 p = a.transform.position, q = b.transform.position, s = a.transform.localScale, t = b.transform.localScale;
            return Math.Abs(p.x - q.x) * 2 < Math.Abs(a.size.x * s.x) + Math.Abs(b.size.x * t.x)
                && Math.Abs(p.y - q.y) * 2 < Math.Abs(a.size.y * s.y) + Math.Abs(b.size.y * t.y);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Advance(new Routine { owner = owner, body = body });
        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            routines.Add(new Routine { owner = owner, invoke = method, at = time + delay, frame = frame });

        /// <summary>Runs a coroutine to its next yield and files it by what it waits for: null a frame, WaitForSeconds scaled time, WaitForSecondsRealtime unscaled time, WaitForEndOfFrame this frame's end.</summary>
        static void Advance(Routine r)
        {
            if (!r.body.MoveNext()) return;
            r.frame = frame;
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.real = r.body.Current is WaitForSecondsRealtime;
            r.at = (r.real ? realTime : time) + (r.body.Current switch { WaitForSeconds w => w.seconds, WaitForSecondsRealtime u => u.seconds, _ => 0 });
            routines.Add(r);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeSelf)
                {
                    routines.Remove(r);
                    continue;
                }
                if (endOfFrame ? !r.endOfFrame : r.endOfFrame || r.frame >= frame || (r.real ? realTime : time) + 1e-6 < r.at) continue;
                routines.Remove(r);
                if (r.invoke != null) Call(r.owner, r.invoke, None);
                else Advance(r);
            }
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, time + delay));

        static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            else if (obj is Component c) c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        /// <summary>Destroys every scene object and builds the scene that was asked for.</summary>
        internal static void Build()
        {
            // Every object is destroyed and none can be kept across the load, unlike Unity's
            // DontDestroyOnLoad.
            objects.ToList().ForEach(Kill);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            scene = load;
            load = null;
            scenes[scene]();
        }
    }
}
