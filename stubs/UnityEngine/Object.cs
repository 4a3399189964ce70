// A stand-in for the Unity engine: its object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour), with only the members that the scripts call. No physics and no
// drawing: the host builds the scene, runs it through Loop and delivers the contacts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Object overloads == so that a destroyed object equals null; this one does not, so a
    /// destroyed object stays non-null here.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        {
                            // Only public, non-readonly fields reach the copies' components; Unity
                            // also copies private fields marked SerializeField, which here keep
                            // their defaults.
                            if (!f.IsInitOnly) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                        }
                    }
                }
            }
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Loop.Wake(copy);
            return copy;
        }

        // Copies an object, its children and its components; their public fields are copied
        // afterwards, once every copy exists for Remap to point at.
        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            // The copy keeps the original's name, where Unity appends (Clone).
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Loop.destroyed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Loop.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Loop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake runs here on activation; the stub calls no OnEnable or OnDisable, which
            // Unity calls when an object is switched on or off.
            Loop.Wake(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Attach((T)Activator.CreateInstance(typeof(T), true));
            Loop.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public static GameObject FindWithTag(string value)
        {
            // Any tag string is accepted here; Unity throws for a tag that is not defined in the
            // project.
            return Loop.Scene().FirstOrDefault(g => g.activeInHierarchy && g.tag == value);
        }

        /// <summary>Calls the method, private or public, on each MonoBehaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour has is skipped silently, where Unity by default logs an
            // error for a message with no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string value)
        {
            return gameObject.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
        public void SetParent(Transform value)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(value);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 scale = parentTransform.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Loop.invokes.Add(new Loop.Invocation { target = this, method = methodName, due = Loop.now + time, rate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Loop.invokes.Add(new Loop.Invocation { target = this, method = methodName, due = Loop.now + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            Loop.invokes.RemoveAll(i => i.target == this);
        }

        internal void Call(string methodName, object value = null)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }
}
