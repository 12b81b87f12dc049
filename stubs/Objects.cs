// A plain stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour),
// written for this project so that the scripts in src/ run on .NET. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject original is copied, unlike Unity, which also clones from a
            // component and returns the copy's matching component.
            var copy = CopyHierarchy(original as GameObject, null, map);
            foreach (var pair in map.Where(pair => pair.Key is Component && !(pair.Key is Transform)))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.position = position;
            Host.Awake(copy);
            return copy as T;
        }

        public static void Destroy(Object obj)
        {
            Host.Destroy(obj as GameObject);
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.activeSelf = source.activeSelf;
            if (parent != null)
            {
                copy.transform.parent = parent;
            }
            copy.transform.localPosition = source.transform.localPosition;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                map[component] = copy.AddComponent(component.GetType());
            }
            foreach (var child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // As Unity's serializer: public and [SerializeField] fields, with references into the copied hierarchy pointed at the copy.
        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object reference && map.TryGetValue(reference, out var copy))
            {
                return copy;
            }
            if (value is IList list)
            {
                var copyList = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copyList.Add(CopyValue(item, map));
                }
                return copyList;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Host.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only Awake is sent, to behaviours not yet woken; Unity also sends OnEnable and
        /// OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Awake(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            var own = gameObject.activeInHierarchy ? GetComponent<T>() : default;
            return own != null ? own : transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }

        public bool TryGetComponent(Type type, out Component component)
        {
            component = gameObject.components.Find(type.IsInstanceOfType);
            return component != null;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.coroutines.Remove(routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        public Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                Host.Detach(gameObject);
                parentTransform = value;
                value.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // World position is the sum of local positions; parent rotation and scale are not
            // applied, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform Find(string name)
        {
            // Only a direct child's name matches; Unity's Find also takes a path with slashes.
            return children.Find(child => child.gameObject.name == name);
        }
    }
}
