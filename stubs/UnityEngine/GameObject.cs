// Stand-in for the engine: a scene object holding a Transform and components. Objects made inside
// EngineHost.BuildAssets() are assets (prefabs): they get no messages and belong to no scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_Components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal bool m_Destroying;
        string m_Tag = "Untagged";
        int m_Layer;

        public GameObject(string name)
        {
            this.name = name;
            m_IsAsset = Lifecycle.s_AssetScope > 0;
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored as the tag here; Unity rejects a tag that is not defined in the
            // project's tag list.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored as the layer here; Unity accepts only layers 0 to 31 and reports
            // an error for any other value.
            set { m_Layer = value; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroying && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            Lifecycle.SyncTree(this);
        }

        /// <summary>
        /// Components named by the type's [RequireComponent] come first when missing. Adding a
        /// RectTransform turns the object's Transform into one, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform))
                    m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!m_Components.Exists(c => required.requiredComponent.IsInstanceOfType(c)))
                    AddComponent(required.requiredComponent);
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Lifecycle.SyncBehaviour(component as MonoBehaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        // Depth first, the object itself before its children.
        void Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.Collect(found, includeInactive, firstOnly);
                if (firstOnly && found.Count > 0)
                    return;
            }
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            if (component is MonoBehaviour)
                Lifecycle.s_Behaviours.Add((MonoBehaviour)component);
        }

        // This object and all below it, parents first.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> all = new List<GameObject> { this };
            for (int i = 0; i < all.Count; i++)
                foreach (Transform child in all[i].m_Transform.m_Children)
                    all.Add(child.m_GameObject);
            return all;
        }

        internal void DestroyHierarchy()
        {
            List<GameObject> all = Hierarchy();
            foreach (GameObject go in all)
                go.m_Destroying = true;
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour)
                        Lifecycle.Disable((MonoBehaviour)c);
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).m_Awoken)
                        Lifecycle.Send((MonoBehaviour)c, "OnDestroy");
            m_Transform.AttachTo(null);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components)
                    c.Release();
                go.m_Components.Clear();
                go.MarkDestroyed();
            }
        }
    }
}
