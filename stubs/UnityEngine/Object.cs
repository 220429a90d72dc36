// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): plain objects kept in memory, rendering nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineHost.Destroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any object or component is accepted and the root of its hierarchy is kept, whereas
            // Unity applies this only to root GameObjects and components on them.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._keep = true;
        }

        public static Object Instantiate(Object original) { return EngineHost.Clone(original, null); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate(original, position, rotation, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = EngineHost.Clone(original, parent);
            var t = clone is GameObject go ? go.transform : ((Component)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        /// <summary>
        /// worldPositionStays is ignored here, unlike Unity, which honours it when parenting the
        /// clone.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)EngineHost.Clone(original, parent); }

        public static Object FindObjectOfType(Type type) { return EngineHost.LiveComponents().FirstOrDefault(type.IsInstanceOfType); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type) { return EngineHost.LiveComponents().Where(type.IsInstanceOfType).ToArray(); }

    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _keep;
        internal bool _prefab;
        bool _active = true;

        /// <summary>
        /// Any string can be stored as a tag in this stub, unlike Unity, whose tag setter throws
        /// for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>
        /// A RectTransform among the types makes this a UI object whose transform is a RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t._gameObject = this;
            _components.Add(t);
            EngineHost._objects.Add(this);
            foreach (var type in components.Where(x => x != typeof(RectTransform) && x != typeof(Transform)))
                AddComponent(type);
        }

        public Transform transform { get { return (Transform)_components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsPrefab { get { return transform.root.gameObject._prefab; } }

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy) EngineHost.Awaken(this);
        }

        internal void SetActiveSilently(bool value) { _active = value; }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component._gameObject = this;
            _components.Add(component);
            if (activeInHierarchy) EngineHost.Awaken(component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type) { return _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (_destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            yield return this;
            foreach (var child in transform._children.ToList())
                foreach (var go in child.gameObject.Hierarchy(includeInactive))
                    yield return go;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Hierarchy(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T GetComponentInParent<T>()
        {
            // The walk up the parents does not skip inactive objects, unlike Unity, which returns
            // components only from active GameObjects.
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent(typeof(T));
                if (found != null) return (T)(object)found;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // The name must match exactly, so a name containing '/' is not read as a path, unlike
            // Unity's GameObject.Find.
            return EngineHost.LiveObjects().FirstOrDefault(g => g.name == name);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineHost.Message(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            EngineHost.Message(Hierarchy(false).ToArray(), methodName, parameter, options);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }

        public Transform transform { get { return _gameObject.transform; } }

        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

        public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// enabled is a plain field here, so changing it runs no OnEnable or OnDisable, unlike
        /// Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal readonly long _order = EngineHost.NextOrder();

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { EngineHost.CancelInvokes(this); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

    }

    public sealed class Coroutine
    {
        internal bool _done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        Vector3 _euler;

        public Vector3 position { get; set; }

        /// <summary>
        /// The local position is the same value as the world position, ignoring the parent, unlike
        /// Unity, where it is relative to the parent.
        /// </summary>
        public Vector3 localPosition { get { return position; } set { position = value; } }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// Kept in [0,360) as Unity reports it.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return _euler; }
            set { _euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Quaternion rotation { get { return Quaternion.Euler(_euler); } set { eulerAngles = value.eulerAngles; } }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles = _euler + new Vector3(xAngle, yAngle, zAngle); }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform value) { SetParent(value, true); }

        /// <summary>
        /// worldPositionStays is ignored and no position, rotation or scale is adjusted, unlike
        /// Unity.
        /// </summary>
        public void SetParent(Transform value, bool worldPositionStays)
        {
            if (_parent != null) _parent._children.Remove(this);
            _parent = value;
            if (value != null) value._children.Add(this);
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Transform GetChild(int index) { return _children[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t._children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }

        internal virtual void CopyFrom(Transform other)
        {
            position = other.position;
            localScale = other.localScale;
            _euler = other._euler;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
