// Stand-in for Unity's UnityEngine object model (Object, GameObject, components, transforms,
// ScriptableObject): not Unity, only the members the scripts in src/ call and the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Copies the object (or a component's object) with its children and components; references
        /// between them point at the copies. An active copy in the scene wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            // Only fields that hold an Object directly are pointed at the copies; arrays and lists
            // stay shared with the original, whereas Unity copies them and remaps the references
            // inside.
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object replaced))
                            field.SetValue(component, replaced);
            copy.name = source.name + "(Clone)";
            // The world position is kept here, while Unity's Instantiate with a parent keeps the
            // local position relative to that parent.
            copy.transform.SetParent(parent);
            Engine.Wake(copy);
            return (T)copies[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, source.m_active);
            copies[source] = copy;
            foreach (Component component in source.m_components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.m_gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.m_awoken = behaviour.m_started = false;
                if (clone is Transform transform)
                {
                    transform.m_parent = null;
                    transform.m_children = new List<Transform>();
                    copy.transform = transform;
                }
                copy.m_components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.m_children)
            {
                Transform childCopy = Copy(child.gameObject, copies).transform;
                childCopy.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy);
            }
            return copy;
        }

        /// <summary>Takes effect at the end of the frame, calling OnDestroy.</summary>
        public static void Destroy(Object obj) => Engine.s_pendingDestroys.Add((GameObject)obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.s_objects.Where(o => o.activeInHierarchy && !o.isPrefab).SelectMany(o => o.m_components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new();
        internal bool m_active = true;
        internal bool m_prefab;

        public Transform transform { get; internal set; }
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool isPrefab => m_prefab || (transform.parent != null && transform.parent.gameObject.isPrefab);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.s_objects.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.m_gameObject = this;
            m_components.Add(transform);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_active = active;
            Engine.s_objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>())
                if (GetComponent(required.m_type) == null)
                    AddComponent(required.m_type);
            var component = (Component)Activator.CreateInstance(type);
            component.m_gameObject = this;
            m_components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, unlike Unity.
            m_active = value;
            Engine.Wake(this);
        }

        /// <summary>
        /// A name containing '/' is matched as plain text, whereas Unity reads it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.s_objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && !o.isPrefab);

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        private Component GetComponent(Type type) => m_components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>Searches this object whatever its state, and its active children.</summary>
        public T[] GetComponentsInChildren<T>() => m_components.OfType<T>()
            .Concat(transform.m_children.Where(c => c.gameObject.activeInHierarchy).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public Transform transform => m_gameObject.transform;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
        public Transform parent => m_parent;

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, which applies both to the local
            // position.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            m_parent?.m_children.Remove(this);
            m_parent = newParent;
            newParent?.m_children.Add(this);
            position = world;
        }

        public IEnumerator GetEnumerator() => m_children.GetEnumerator();
    }

    /// <summary>Anchors and pivot are taken as one point, so the anchored position is the local one.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(0f, 0f, sizeDelta.x, sizeDelta.y);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs here; Unity's CreateInstance also calls Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
