// Stand-in for the Unity player loop, for the host (the example or a test): Step runs one frame,
// Reset clears objects, time, input and prefs. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        static long _order;

        /// <summary>
        /// Every line that Debug.Log wrote since the last reset.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        public static int frameCount { get; private set; }

        class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Rate;
        }

        class Routine
        {
            public MonoBehaviour Owner;
            public Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public object Wait;
            public int Frame;
            public Coroutine Handle = new Coroutine();
        }

        internal static long NextOrder() { return ++_order; }

        public static void Reset()
        {
            _objects.Clear();
            _invokes.Clear();
            _routines.Clear();
            _destroys.Clear();
            Log.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Application.platform = RuntimePlatform.LinuxEditor;
            SystemInfo.supportsGyroscope = false;
            RenderTexture.active = null;
            WebCamTexture.Held.Clear();
            TouchScreenKeyboard.lastOpened = null;
            SceneManager.Reset();
        }

        /// <summary>
        /// Marks a hierarchy as a prefab: kept out of the scene, while its clones are live.
        /// </summary>
        public static void MarkPrefab(GameObject root) { root._prefab = true; }

        /// <summary>
        /// One frame: time, Start of new behaviours, Update, due invokes, coroutines,
        /// OnPostRender of cameras, end-of-frame coroutines, pending destroys.
        /// </summary>
        public static void Step(float deltaTime = 0.02f)
        {
            frameCount++;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunStarts();
            // Step calls no FixedUpdate or LateUpdate, which Unity also calls every frame; only
            // Start, Update, invokes, coroutines and OnPostRender run here.
            foreach (var b in LiveBehaviours().Where(b => b._started).ToList())
                if (IsRunning(b)) Call(b, "Update");
            foreach (var inv in _invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (inv.Target._destroyed) { _invokes.Remove(inv); continue; }
                if (inv.Rate < 0) _invokes.Remove(inv); else inv.Due += Math.Max(inv.Rate, 0.0001f);
                Call(inv.Target, inv.Method);
            }
            foreach (var r in _routines.Where(r => r.Frame < frameCount && !(r.Wait is WaitForEndOfFrame)).ToList())
                if (Ready(r)) Resume(r);
            foreach (var b in LiveBehaviours().Where(b => b._started).ToList())
                if (IsRunning(b)) { var cam = b.GetComponent<Camera>(); if (cam != null && cam.enabled) Call(b, "OnPostRender"); }
            foreach (var r in _routines.Where(r => r.Wait is WaitForEndOfFrame).ToList())
                Resume(r);
            foreach (var d in _destroys.Where(d => d.Value <= Time.time).ToList())
            {
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>
        /// Runs steps until the condition holds, at most maxFrames; returns whether it held.
        /// </summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 10000, float deltaTime = 0.02f)
        {
            for (var i = 0; i < maxFrames && !condition(); i++) Step(deltaTime);
            return condition();
        }

        static void RunStarts()
        {
            while (true)
            {
                var pending = LiveBehaviours().Where(b => !b._started && b.enabled).OrderBy(b => b._order).ToList();
                if (!pending.Any()) return;
                foreach (var b in pending)
                {
                    if (b._destroyed || b._started) continue;
                    b._started = true;
                    var result = Call(b, "Start");
                    if (result is IEnumerator e) StartCoroutine(b, e);
                }
            }
        }

        static bool IsRunning(MonoBehaviour b) { return !b._destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.Where(g => !g._destroyed && !g.IsPrefab && g.activeInHierarchy);
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return LiveObjects().SelectMany(g => g._components).Where(c => !c._destroyed);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() { return LiveComponents().OfType<MonoBehaviour>(); }

        internal static void Awaken(GameObject go)
        {
            foreach (var g in go.Hierarchy(false).ToList())
                foreach (var c in g._components.ToList()) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour b && !b._awoken && !b.gameObject.IsPrefab)
            {
                b._awoken = true;
                Call(b, "Awake");
            }
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                if (m != null) return m;
            }
            return null;
        }

        static object Call(Component target, string name)
        {
            var m = Find(target.GetType(), name, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a called method leaves Step with its original stack trace,
                // where Unity logs it and goes on with the frame.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Message(GameObject[] objects, string name, object value, SendMessageOptions options)
        {
            var found = false;
            foreach (var go in objects)
                foreach (var c in go._components.Where(x => !x._destroyed && !(x is Transform)).ToList())
                {
                    var m = Find(c.GetType(), name, 1) ?? Find(c.GetType(), name, 0);
                    if (m == null) continue;
                    found = true;
                    try
                    {
                        m.Invoke(c, m.GetParameters().Length == 1 ? new[] { Argument(value, m.GetParameters()[0].ParameterType) } : null);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            if (!found && options == SendMessageOptions.RequireReceiver)
                throw new InvalidOperationException("SendMessage " + name + " has no receiver!");
        }

        /// <summary>
        /// A number is passed to a parameter of another number type, as Unity does (BeginEffect(1)
        /// reaches BeginEffect(float)).
        /// </summary>
        static object Argument(object value, Type type)
        {
            return value is IConvertible && type.IsPrimitive && value.GetType() != type ? Convert.ChangeType(value, type) : value;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            _invokes.Add(new Invocation { Target = target, Method = method, Due = Time.time + time, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour target) { _invokes.RemoveAll(i => i.Target == (object)target); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { Owner = owner };
            r.Stack.Push(routine);
            _routines.Add(r);
            Resume(r);
            return r.Handle;
        }

        static bool Ready(Routine r)
        {
            // Only a yielded Coroutine is waited on: any other value, WaitForSeconds included,
            // resumes on the next frame, while Unity holds WaitForSeconds until its time has
            // passed.
            return !(r.Wait is Coroutine c) || c._done;
        }

        static void Resume(Routine r)
        {
            // Only destroying the owner ends a coroutine here; in Unity deactivating the owner's
            // GameObject stops its coroutines too.
            if (r.Owner._destroyed) { _routines.Remove(r); r.Handle._done = true; return; }
            while (r.Stack.Count > 0)
            {
                var top = r.Stack.Peek();
                if (!top.MoveNext()) { r.Stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.Stack.Push(nested); continue; }
                r.Wait = top.Current;
                r.Frame = frameCount;
                return;
            }
            _routines.Remove(r);
            r.Handle._done = true;
        }

        internal static void Destroy(Object obj, float when) { _destroys.Add(new KeyValuePair<Object, float>(obj, when)); }

        internal static void DestroyNow(Object obj)
        {
            // No OnDestroy is sent to the destroyed behaviours, unlike Unity, which calls it on
            // them.
            if (obj._destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Hierarchy(true).ToList())
                {
                    g._destroyed = true;
                    foreach (var c in g._components) c._destroyed = true;
                }
                go.transform.SetParent(null);
                _objects.RemoveAll(x => x._destroyed);
            }
            else
            {
                obj._destroyed = true;
                if (obj is Component c) c.gameObject._components.Remove(c);
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad (prefabs are assets and stay).
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (var go in _objects.Where(g => g.transform.parent == null && !g._keep && !g._prefab).ToList())
                DestroyNow(go);
        }

        /// <summary>
        /// Clones the whole hierarchy with its components' fields; references into the original
        /// hierarchy point at their clones, as Unity does with prefabs. Awake runs on the clones.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneObject(root, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy) Awaken(copy);
            return map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            var isRect = source.transform is RectTransform;
            var copy = isRect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                copy._components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform._children)
                CloneObject(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private and non-serialized ones included, while
            // Unity's Instantiate copies only serialized fields.
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = Remap(f.GetValue(from), map);
                    if (t.Assembly == typeof(Object).Assembly) value = CopyState(value);
                    f.SetValue(to, value);
                }
        }

        /// <summary>
        /// An engine component's own state (its material, emission, parameters) is copied, not shared.
        /// </summary>
        static object CopyState(object value)
        {
            switch (value)
            {
                case Material m: return m.Copy();
                case ParticleSystem.EmissionModule e: return e.Copy();
                case Dictionary<string, object> d: return new Dictionary<string, object>(d);
            }
            return value;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var clone)) return clone;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (var i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
