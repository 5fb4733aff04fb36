// Stand-in for the Unity engine: Object, GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [SerializeField] string m_Name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// A destroyed object reads as null, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        /// <summary>
        /// Takes effect at the end of the frame; a GameObject takes its children and components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) World.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        /// <summary>
        /// The first live component of that type on an active GameObject, in creation order.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, so asking for GameObject or another non-component type
            // gives null here, while Unity can return an active GameObject for that type.
            foreach (GameObject go in World.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }
    }

    public sealed class GameObject : Object
    {
        [SerializeField] bool m_IsActive = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal Transform m_Transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool isRect)
        {
            this.name = name;
            m_Transform = isRect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            World.objects.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_IsActive; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.gameObject.m_IsActive) return false;
                }
                return !destroyed;
            }
        }

        /// <summary>
        /// Turning on wakes what has not woken and enables the rest; turning off stops the
        /// coroutines of its behaviours and its children's.
        /// </summary>
        public void SetActive(bool value)
        {
            if (m_IsActive == value) return;
            bool wasActive = activeInHierarchy;
            m_IsActive = value;
            World.OnActiveChanged(this, wasActive);
        }

        internal void SetActiveSilently(bool value) { m_IsActive = value; }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// A RectTransform replaces the Transform; UI components bring one. On an active object
        /// outside a scene load the new component wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type)
                || type == typeof(UI.ScrollRect) || type == typeof(CanvasGroup))
            {
                m_Transform.MakeRect();
                if (type == typeof(RectTransform)) return m_Transform;
            }
            // Asking for a Transform hands back the existing one; Unity adds no second Transform
            // either, but logs an error and returns null.
            if (type == typeof(Transform)) return m_Transform;
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            World.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        /// <summary>
        /// Itself first, then its active children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            // Its own components are returned even when this GameObject is inactive; Unity's
            // GetComponentInChildren without includeInactive skips components on inactive
            // GameObjects, itself included.
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform.m_Children)
            {
                if (!child.gameObject.activeSelf) continue;
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive GameObjects on the way up are searched too, where Unity's default skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Calls the method of that name, public or private, on every MonoBehaviour here.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                // Behaviours on an inactive GameObject still receive the call here; Unity sends no
                // messages to inactive objects.
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour == null) continue;
                var method = Messages.Find(behaviour.GetType(), methodName, Type.EmptyTypes);
                if (method == null) continue;
                received = true;
                World.Run(() => method.Invoke(behaviour, null), behaviour);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The first active GameObject with that name, in creation order.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in World.objects)
            {
                // The name is compared whole, so a name holding '/' is not read as a path through
                // the hierarchy as Unity reads it.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        /// <summary>
        /// Engine components hear when their GameObject turns on or off in the hierarchy.
        /// </summary>
        internal virtual void OnActivated() { }
        internal virtual void OnDeactivated() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }

        internal virtual void OnEnabledChanged() { }
    }
}
