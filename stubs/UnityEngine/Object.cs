// A plain stand-in for Unity's object model (Object, GameObject, Component, Transform),
// written from what the scripts call; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name = "";
        internal bool _destroyed;
        internal readonly int _order = Engine._made++;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && _destroyed;
        public override int GetHashCode() => _order;
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Copy(original, parent, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Copy(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Engine.Copy(original, parent, position, rotation);
        }

        // takes effect at the end of the frame (or right after a load's Awake calls)
        public static void Destroy(Object obj)
        {
            if (!Dead(obj))
                Engine._pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // This stub marks the root of the object's tree as kept; Unity keeps only root objects
            // and warns when given a child.
            GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
            go.transform.root.gameObject._kept = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return Engine.Live().OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool _active = true, _kept, _prefab;
        internal readonly List<Component> _components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { _gameObject = this };
            _components.Add(transform);
            Engine._objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !transform.root.gameObject._prefab && !_destroyed;

        public void SetActive(bool value)
        {
            // Activating here runs only the Awake calls still due; Unity also calls OnEnable on
            // each enabled script of the activated tree, and OnDisable on deactivation.
            bool was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy && InScene && !Engine._building)
                Engine.AwakeAll(GetComponentsInChildren<Component>());
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T), !Engine._building);

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return _components.OfType<T>().Concat(transform._children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        // calls the named method on every MonoBehaviour of this object, the value converted to its parameter
        public void SendMessage(string methodName, object value = null)
        {
            // This stub calls every component, Transform included, converts the value to the
            // parameter type, and does nothing when no component has the method. Unity passes the
            // value unconverted and, by default, logs an error when there is no receiver.
            foreach (Component c in _components.ToArray())
                Engine.Call(c, methodName, value, true);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects().Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken, _started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public bool CompareTag(string t) => _gameObject.CompareTag(t);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale);

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // world position: the parent's plus localPosition times the parent's scale (no parent rotation)
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Scale(localPosition, _parent.lossyScale);
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 d = value - _parent.position, s = _parent.lossyScale;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.AngleAxis(value._angle - _parent.rotation._angle, Vector3.forward);
        }

        // setting it turns the z rotation so that x points along it
        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.AngleAxis((float)(Math.Atan2(value.y, value.x) * 180 / Math.PI), Vector3.forward);
        }
    }
}
