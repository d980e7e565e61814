// Stand-in for the Unity player loop: the scene's root objects, Start and Update of each active
// behaviour, coroutines, Invoke, delayed Destroy and scene loads. The host drives it with Tick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static string pendingLevel;

        // Builds the objects of a scene by its name; the host registers it.
        public static Action<string> SceneBuilder;

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waiting;
            public int frame;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToArray().SelectMany(r => r.transform.SelfAndDescendants()).Where(g => g).ToArray();
        }

        // Clears the scene and every timer: a new start of the player.
        public static void Reset()
        {
            ClearScene();
            pendingLevel = null;
            Time.Reset();
            Input.Clear();
            Application.quitRequested = false;
        }

        static void ClearScene()
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
        }

        public static void LoadScene(string level)
        {
            ClearScene();
            Application.loadedLevelName = level;
            SceneBuilder?.Invoke(level);
        }

        internal static void RequestLoad(string level) { pendingLevel = level; }

        // One frame of dt seconds.
        public static void Tick(float dt)
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
            Time.Advance(dt);

            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToArray())
            {
                if (!b || !b.gameObject.activeInHierarchy || !b.enabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToArray())
            {
                if (b && b.gameObject.activeInHierarchy && b.enabled) Call(b, "Update");
            }

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }

            RunRoutines(false);
            RunRoutines(true);

            foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Runs a behaviour's method by name, as Unity's messages and NGUI's delegates do.
        internal static void Call(MonoBehaviour target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            // Unity runs a new coroutine at once, up to its first yield.
            Step(r);
            if (r.stack.Count > 0) routines.Add(r);
            return new Coroutine();
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    continue;
                }
                if ((r.waiting is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && r.frame == Time.frameCount) continue;
                if (r.waiting is AsyncOperation op && !op.isDone) continue;
                Step(r);
                if (r.stack.Count == 0) routines.Remove(r);
            }
        }

        static void Step(Routine r)
        {
            r.waiting = null;
            r.frame = Time.frameCount;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                if (!top.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.waiting = top.Current;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, Time.time + delay));
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            destroys.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (!(obj is GameObject go))
            {
                obj.destroyed = true;
                return;
            }
            foreach (GameObject g in go.transform.SelfAndDescendants().ToArray())
            {
                foreach (Component comp in g.components) comp.destroyed = true;
                g.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static Type FindType(string typeName)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return Type.EmptyTypes; } })
                .First(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        }

        // Copies a component's fields as Instantiate does: arrays and plain classes deeply, engine
        // objects by reference.
        internal static object CloneValue(object value)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object && !(value is Component)) return value;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(a.GetValue(i)), i);
                return copy;
            }
            if (value is Delegate || value is Type) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            for (Type t = value.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(value);
                    // Fields that hold engine objects keep pointing at the originals, and every
                    // field is copied, private ones included. Unity's Instantiate copies only
                    // serialized fields, and it remaps any reference to an object inside the
                    // cloned hierarchy to that object's copy.
                    if (v is Object) continue;
                    f.SetValue(clone, CloneValue(v));
                }
            }
            return clone;
        }
    }
}
