// Stand-in for the Unity engine: the player loop that owns the scene objects, wakes scripts, steps frames,
// coroutines, delayed calls, the fixed step with its 2D triggers, and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        class Delayed
        {
            public Object owner;
            public string method;
            public double at;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Collider2D> shapes = new List<Collider2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Delayed> delayed = new List<Delayed>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long sequence;
        static int frameCount;
        static float fixedAccumulator;
        /// <summary>The scaled time, kept in double so that a wait of n frames ends on the nth frame however long the run.</summary>
        static double clock;
        const double Epsilon = 1e-4;
        static bool inFrame;
        internal static int building;
        internal static string sceneName = "";
        internal static Action pendingLoad;

        internal static long NextSequence() { return ++sequence; }

        internal static void Attached(Component c)
        {
            if (c is MonoBehaviour mb) scripts.Add(mb);
            else if (c is Collider2D col) shapes.Add(col);
        }

        internal static void Register(GameObject g)
        {
            g.sceneName = sceneName;
            objects.Add(g);
        }

        internal static List<GameObject> Objects() { return new List<GameObject>(objects); }

        /// <summary>The live objects themselves, for lookups that call no script.</summary>
        internal static List<GameObject> All() { return objects; }

        internal static void Collect(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform child in g.transform.children) Collect(child.gameObject, into);
        }

        // ---- lifecycle ----

        internal static void Created(GameObject root)
        {
            if (building > 0) return;
            var tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject g in tree)
            {
                if (g.activeInHierarchy) Activated(g);
            }
        }

        internal static void Added(Component c)
        {
            if (building > 0) return;
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Activated(GameObject g)
        {
            if (building > 0) return;
            foreach (Component c in new List<Component>(g.components))
            {
                if (c is MonoBehaviour mb) Wake(mb);
                else if (c is Animator a && a.runtimeAnimatorController != null) a.runtimeAnimatorController.Raise(a, null, 0f);
            }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner.gameObject == g) c.done = true;
            }
        }

        internal static void Enabled(MonoBehaviour mb)
        {
            if (building > 0) return;
            if (mb.awoken) Call(mb, "OnEnable");
            else Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Builds a scene: Awake waits until the builder returns, then runs in creation order.</summary>
        internal static void Build(string name, Action builder, bool additive)
        {
            string previous = sceneName;
            sceneName = name;
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0)
            {
                var pending = new List<MonoBehaviour>();
                foreach (GameObject g in Objects())
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.components)
                    {
                        if (c is MonoBehaviour mb && !mb.awoken) pending.Add(mb);
                    }
                }
                pending.Sort((a, b) => a.sequence.CompareTo(b.sequence));
                foreach (MonoBehaviour mb in pending) Wake(mb);
                foreach (GameObject g in Objects())
                {
                    foreach (Component c in g.components)
                    {
                        if (c is Animator a && a.runtimeAnimatorController != null && g.activeInHierarchy && g.sceneName == name) a.runtimeAnimatorController.Raise(a, null, 0f);
                    }
                }
            }
            if (additive) sceneName = previous;
        }

        internal static void DestroyObject(GameObject g)
        {
            var tree = new List<GameObject>();
            Collect(g, tree);
            if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
            g.transform.parentTransform = null;
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
                objects.Remove(o);
            }
            coroutines.RemoveAll(c => c.owner.destroyed);
            delayed.RemoveAll(d => d.owner.destroyed);
            scripts.RemoveAll(c => c.destroyed);
            shapes.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                scripts.Remove(mb);
                coroutines.RemoveAll(x => x.owner == mb);
                delayed.RemoveAll(d => d.owner == mb);
            }
            else if (c is Collider2D col) shapes.Remove(col);
        }

        /// <summary>Ends the objects of one scene, or of every scene.</summary>
        internal static void Unload(string name)
        {
            foreach (GameObject g in Objects())
            {
                if (!g.destroyed && (name == null || g.sceneName == name) && g.transform.parentTransform == null) DestroyObject(g);
            }
            if (name == null)
            {
                coroutines.Clear();
                delayed.Clear();
                contacts.Clear();
            }
        }

        // ---- calls by name ----

        static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
                }
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a method of any access by name; an exception in it is logged, as the engine does.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void SendMessage(GameObject g, string name, params object[] args)
        {
            foreach (Component c in new List<Component>(g.components))
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, args);
            }
        }

        // ---- coroutines and delayed calls ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more) { c.done = true; return; }
            c.frame = frameCount;
            // Here any yielded value other than WaitForSeconds, including a nested coroutine or
            // WaitUntil, resumes on the next frame. Unity would instead wait for the nested
            // routine to finish or for the condition to become true.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? clock + w.seconds : double.NegativeInfinity;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && match(c)) c.done = true;
            }
        }

        internal static void Invoke(Object owner, string method, float time)
        {
            delayed.Add(new Delayed { owner = owner, method = method, at = clock + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            delayed.RemoveAll(d => d.owner == owner);
        }

        // ---- the frame ----

        static void StartNew(List<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void Frame(float dt)
        {
            inFrame = true;
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            clock += Time.deltaTime;
            Time.time = (float)clock;
            // As in Unity, scripts woken since the last frame start before the fixed step and its triggers.
            StartNew(ActiveBehaviours());
            if (Input.mouseDown) MouseDown();
            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                // Unity limits catch-up with Time.maximumDeltaTime, but here every accumulated
                // fixed step runs. A long frame therefore runs as many FixedStep calls as fit in
                // it.
                while (fixedAccumulator >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    FixedStep();
                }
            }
            var behaviours = ActiveBehaviours();
            StartNew(behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (Live(mb) && mb.started) Call(mb, "Update");
            }
            foreach (Delayed d in delayed.FindAll(d => d.at <= clock + Epsilon))
            {
                if (!delayed.Remove(d) || d.owner.destroyed) continue;
                if (d.owner is MonoBehaviour mb) Call(mb, d.method);
                else if (((GameObject)d.owner).activeInHierarchy) SendMessage((GameObject)d.owner, d.method);
            }
            foreach (Coroutine c in new List<Coroutine>(coroutines))
            {
                if (c.done || c.owner.destroyed || c.frame >= frameCount || clock + Epsilon < c.resumeAt) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            SceneManager.Progress(dt);
            Input.EndFrame();
            inFrame = false;
            if (pendingLoad != null)
            {
                Action load = pendingLoad;
                pendingLoad = null;
                load();
            }
        }

        internal static void Load(Action load)
        {
            if (inFrame) pendingLoad = load;
            else load();
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            return scripts.FindAll(mb => mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy);
        }

        // ---- physics ----

        internal static List<Collider2D> ActiveColliders()
        {
            return shapes.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
        }

        static void FixedStep()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (Live(mb)) Call(mb, "FixedUpdate");
            }
            foreach (GameObject g in objects)
            {
                Rigidbody2D body = g.activeInHierarchy ? g.GetComponent<Rigidbody2D>() : null;
                // Bodies move here only by their velocity. Unlike Unity's physics, no gravity,
                // drag or collision response is applied.
                if (body != null && body.velocity != Vector2.zero) g.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            var colliders = ActiveColliders();
            int n = colliders.Count;
            var bodies = new GameObject[n];
            var heard = new bool[n];
            var min = new Vector2[n];
            var max = new Vector2[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = Body(colliders[i]);
                heard[i] = colliders[i].gameObject.GetComponent<MonoBehaviour>() != null;
                colliders[i].Bounds(out min[i], out max[i]);
            }
            var order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (x, y) => min[x].x.CompareTo(min[y].x));
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n && min[order[oj]].x <= max[i].x; oj++)
                {
                    int j = order[oj];
                    // Unlike Unity, a pair here needs no Rigidbody2D and no isTrigger flag. Any
                    // two overlapping enabled colliders on different bodies get trigger messages,
                    // as long as either collider's own object carries a script.
                    if (min[j].y > max[i].y || max[j].y < min[i].y || ReferenceEquals(bodies[i], bodies[j]) || !(heard[i] || heard[j])) continue;
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b)) continue;
                    var key = a.sequence < b.sequence ? (a, b) : (b, a);
                    now.Add(key);
                }
            }
            var ended = new List<(Collider2D, Collider2D)>();
            foreach (var pair in contacts)
            {
                if (!now.Contains(pair)) ended.Add(pair);
            }
            ended.Sort(BySequence);
            foreach (var pair in ended)
            {
                contacts.Remove(pair);
                Trigger(pair.Item1, "OnTriggerExit2D", pair.Item2);
                Trigger(pair.Item2, "OnTriggerExit2D", pair.Item1);
            }
            // Only enter and exit messages are sent here; OnTriggerStay2D, which Unity sends while
            // a contact lasts, never is.
            var started = new List<(Collider2D, Collider2D)>();
            foreach (var pair in now)
            {
                if (contacts.Add(pair)) started.Add(pair);
            }
            started.Sort(BySequence);
            foreach (var pair in started)
            {
                if (!contacts.Contains(pair)) continue;
                Trigger(pair.Item1, "OnTriggerEnter2D", pair.Item2);
                Trigger(pair.Item2, "OnTriggerEnter2D", pair.Item1);
            }
        }

        static int BySequence((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
        {
            return x.Item1.sequence != y.Item1.sequence ? x.Item1.sequence.CompareTo(y.Item1.sequence) : x.Item2.sequence.CompareTo(y.Item2.sequence);
        }

        /// <summary>Colliders on one body (a Rigidbody2D's object and its children) do not meet each other.</summary>
        static GameObject Body(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parentTransform)
            {
                if (t.gameObject.GetComponent<Rigidbody2D>() != null) return t.gameObject;
            }
            return c.gameObject;
        }

        static void Trigger(Collider2D target, string message, Collider2D other)
        {
            if (target.destroyed || !target.gameObject.activeInHierarchy) return;
            SendMessage(target.gameObject, message, other);
        }

        static void MouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 point = cam.ScreenToWorldPoint(Input.mousePosition);
            // Here every active collider under the point gets OnMouseDown, so stacked objects all
            // receive it. Unity sends it only to the first collider its ray hits.
            foreach (Collider2D c in ActiveColliders())
            {
                if (c.OverlapPoint(point)) SendMessage(c.gameObject, "OnMouseDown");
            }
        }
    }
}
