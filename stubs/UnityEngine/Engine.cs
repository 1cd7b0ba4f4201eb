// A plain stand-in for what only Unity's player does: it holds the world, runs a frame, loads the
// scenes that the host registers, and takes the host's keys, buttons and mouse. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static int _made;
        internal static List<GameObject> _objects = new List<GameObject>();
        internal static List<Component> _components = new List<Component>();
        internal static List<Object> _pendingDestroy = new List<Object>();
        internal static bool _building;
        internal static int _pendingLoad = -1;
        internal static HashSet<string> _down = new HashSet<string>(), _next = new HashSet<string>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // scene builders by build index, as Unity would load them from scene files
        public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static int Scene = -1;
        public static HashSet<string> Held = new HashSet<string>();
        public static bool QuitRequested;

        public static void Reset()
        {
            _objects = new List<GameObject>();
            _components = new List<Component>();
            _pendingDestroy.Clear();
            _pendingLoad = -1;
            _down.Clear();
            _next.Clear();
            Held.Clear();
            Physics2D._contacts.Clear();
            Time.frameCount = 0;
            Input.mousePosition = new Vector3(960, 540);
            Scene = -1;
            QuitRequested = false;
        }

        // a key (KeyCode name) or mouse button ("Mouse0", "Mouse1") down in the next frame
        public static void Press(string key) => _next.Add(key);

        // keeps an object out of every scene: never updated, found or destroyed by a load
        public static GameObject Prefab(GameObject go)
        {
            go._prefab = true;
            return go;
        }

        public static IEnumerable<GameObject> Objects() => _objects.Where(o => o.InScene);

        internal static IEnumerable<Component> Live() => _components.Where(c => !c._destroyed && c.gameObject.InScene && c.gameObject.activeInHierarchy);

        public static void Frame()
        {
            _down = _next;
            _next = new HashSet<string>();
            foreach (Component c in Live().ToList())
            {
                if (c._awoken && !c._started && Enabled(c))
                {
                    c._started = true;
                    Call(c, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame in this stub, followed by one physics step;
            // Unity runs it zero or more times per frame, once for each fixed time step that has
            // passed.
            Each("FixedUpdate");
            Physics2D.Step();
            Each("Update");
            // No LateUpdate is called here, unlike Unity, which calls it on each enabled script
            // after every Update pass.
            Flush();
            if (_pendingLoad >= 0)
                LoadScene(_pendingLoad);
            _down.Clear();
            Time.frameCount++;
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        static void Each(string message)
        {
            foreach (Component c in Live().ToList())
            {
                if (c._started && !c._destroyed && c.gameObject.activeInHierarchy && Enabled(c))
                    Call(c, message);
            }
        }

        // destroys every object not kept, builds the scene, then calls Awake of all its active components
        public static void LoadScene(int buildIndex)
        {
            _pendingLoad = -1;
            foreach (GameObject go in Objects().Where(o => o.transform.parent == null && !o._kept).ToList())
                Remove(go);
            _building = true;
            Scenes[buildIndex]();
            _building = false;
            Scene = buildIndex;
            // Only Awake is called on load here; Unity also calls OnEnable right after each
            // enabled script's Awake.
            AwakeAll(Live());
            Flush();
        }

        internal static void AwakeAll(IEnumerable<Component> components)
        {
            foreach (Component c in components.ToList())
            {
                if (!c._awoken && !c._destroyed && c.gameObject.activeInHierarchy)
                {
                    c._awoken = true;
                    Call(c, "Awake");
                }
            }
        }

        static void Flush()
        {
            List<Object> pending = _pendingDestroy;
            _pendingDestroy = new List<Object>();
            foreach (Object o in pending)
            {
                if (o is GameObject go)
                    Remove(go);
                else if (o is Component c && !c._destroyed)
                {
                    c._destroyed = true;
                    c.gameObject._components.Remove(c);
                }
            }
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToList())
                Remove(child.gameObject);
            go.transform._parent?._children.Remove(go.transform);
            go._destroyed = true;
            foreach (Component c in go._components)
                c._destroyed = true;
            _objects.RemoveAll(o => ReferenceEquals(o, go));
            _components.RemoveAll(c => ReferenceEquals(c._gameObject, go));
        }

        internal static Component Add(GameObject go, Type type, bool awake)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c._gameObject = go;
            c.name = go.name;
            go._components.Add(c);
            _components.Add(c);
            // null serialized lists, arrays and strings come out empty, as from Unity's serializer
            foreach (FieldInfo f in Serialized(type))
            {
                if (f.GetValue(c) != null)
                    continue;
                if (f.FieldType == typeof(string))
                    f.SetValue(c, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            if (awake && go.InScene)
                AwakeAll(new[] { c });
            return c;
        }

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public readonly fields and public fields marked NonSerialized count here, so
                    // Add fills them and Copy copies them; Unity's serializer skips both.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
                }
            }
        }

        // copies the tree with its components' serialized fields, references inside it pointing to the copies
        internal static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    foreach (FieldInfo f in Serialized(from.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                }
            }
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            if (copy.InScene && !_building)
                AwakeAll(copy.GetComponentsInChildren<Component>());
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, _active = source._active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source._components.Where(c => !(c is Transform)))
                map[c] = Add(copy, c.GetType(), false);
            foreach (Transform child in source.transform._children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    result.Add(Remap(item, map));
                return result;
            }
            return value;
        }

        // a message: an instance method of any access, found by name; an exception is logged, as Unity does
        internal static void Call(Component c, string name, object arg = null, bool convert = false)
        {
            if (!_methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                _methods[(c.GetType(), name)] = m;
            }
            if (m == null)
                return;
            ParameterInfo[] ps = m.GetParameters();
            if (convert && ps.Length == 1 && arg != null)
                arg = Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture);
            try
            {
                m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{c.GetType().Name}.{name}: {e.InnerException}");
            }
        }
    }
}
