// Stand-in for the Unity engine, written from the scripts' calls: objects, components and the
// transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component keeps its own name here, null unless set; in Unity, a component's name is
        /// its GameObject's.
        /// </summary>
        public string name;

        /// <summary>Clones a GameObject with its components and children; fields that point inside
        /// the original point at the clone's own parts.</summary>
        public static Object Instantiate(Object _original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            // The cast means only a GameObject can be cloned here, whereas Unity also clones a
            // component along with its object and returns the component's copy.
            GameObject copy = Clone((GameObject)_original, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(Transform)
                    && type != typeof(GameObject); type = type.BaseType)
                {
                    // Every field is copied, private ones included, whereas Unity copies only
                    // serialized fields.
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object && map.ContainsKey(value) ? map[value] : value);
                    }
                }
            }
            return copy;
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            GameObject copy = (GameObject)Instantiate(_original);
            copy.transform.position = _position;
            copy.transform.rotation = _rotation;
            return copy;
        }

        private static GameObject Clone(GameObject _original, Transform _parent, Dictionary<object, object> _map)
        {
            // The clone keeps the original's name, whereas Unity adds '(Clone)' to it.
            GameObject copy = new GameObject(_original.name);
            copy.SetActive(_original.activeSelf);
            copy.transform.parent = _parent;
            copy.transform.localPosition = _original.transform.localPosition;
            copy.transform.localRotation = _original.transform.localRotation;
            copy.transform.localScale = _original.transform.localScale;
            _map[_original] = copy;
            _map[_original.transform] = copy.transform;
            foreach (Component component in _original.m_components.Skip(1))
            {
                _map[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in _original.transform.m_children)
            {
                Clone(child.gameObject, copy.transform, _map);
            }
            return copy;
        }

        /// <summary>Destroys at the end of the frame.</summary>
        public static void Destroy(Object _object) => Engine.m_destroyed.Add((GameObject)_object);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.m_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string _name)
        {
            name = _name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.m_objects.Add(this);
        }

        public static GameObject Find(string _name) => Engine.m_objects.Find(o => o.name == _name && o.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here, whereas Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool _value) => activeSelf = _value;
        public T GetComponent<T>() where T : Component => m_components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type _type)
        {
            // No Awake or OnEnable runs on adding, unlike Unity; the engine calls Start just
            // before a behaviour's first message.
            Component component = (Component)Activator.CreateInstance(_type);
            component.gameObject = this;
            m_components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        /// <summary>Components on this object and its descendants, active ones only.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            if (!gameObject.activeInHierarchy)
            {
                return new T[0];
            }
            return gameObject.m_components.OfType<T>()
                .Concat(transform.m_children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_started;
    }

    /// <summary>Local position, rotation and scale under a parent; world values follow the parents'.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;
        private Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        /// <summary>Keeps the world position.</summary>
        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 world = position;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
                position = world;
            }
        }

        public int childCount => m_children.Count;
        public Transform GetChild(int _index) => m_children[_index];
        public Transform FindChild(string _name) => m_children.Find(c => c.gameObject.name == _name);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public void Rotate(float _x, float _y, float _z) => localRotation *= Quaternion.Euler(_x, _y, _z);
        internal Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
            set
            {
                if (m_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position), scale = m_parent.lossyScale;
                // A flat scale (z of 0) leaves that axis at 0 rather than dividing by it.
                localPosition = new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
            }
        }

        private static float Divide(float _a, float _b) => _b == 0 ? 0 : _a / _b;
    }
}
