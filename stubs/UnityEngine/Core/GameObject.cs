// Stand-in for the Unity engine's GameObject (no Unity here): a named, tagged holder of components with an active flag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, keep, dying;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddInternal(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            Engine.Register(this);
            foreach (var t in components)
            {
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool isScene { get { return !transform.root.gameObject.asset; } }
        /// <summary>Active in the hierarchy of a scene (not an asset) and not destroyed: what Find and the physics see.</summary>
        internal bool inScene
        {
            get
            {
                var t = transform;
                for (; t.parent is not null; t = t.parent) if (!t.gameObject.active) return false;
                return t.gameObject.active && !t.gameObject.asset && !destroyed;
            }
        }
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }
        internal void SetActiveQuiet(bool value) { active = value; }

        internal Component AddInternal(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (t != null && GetComponent(t) == null) AddComponent(t == typeof(Collider) ? typeof(BoxCollider) : t);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform tr)
            {
                if (transform != null) { tr.CopyFrom(transform); components[0] = tr; }
                else components.Add(tr);
                transform = tr;
            }
            else components.Add(c);
            return c;
        }

        /// <summary>
        /// DisallowMultipleComponent is not checked, so a second copy of such a script is added,
        /// where Unity refuses it with an error.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || (componentType == typeof(RectTransform) && transform is RectTransform)) return transform;
            var c = AddInternal(componentType);
            Engine.Refresh(this, c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(list, type, includeInactive);
            return list.ToArray();
        }
        void Collect(List<Component> list, Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(components.Where(type.IsInstanceOfType));
            foreach (var child in transform.children) child.gameObject.Collect(list, type, includeInactive);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        /// <summary>
        /// Inactive parents are searched as well, where Unity by default returns only components
        /// found on active objects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// An unknown tag gives an empty array here, unlike Unity, which throws for a tag that is
        /// not defined; FindGameObjectWithTag then gives null.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().Where(g => g.tag == tag).ToArray(); }
    }
}
