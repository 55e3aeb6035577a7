// Stand-in for GameObject (UnityEngine): a named node with a Transform, components, tag, layer and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        /// <summary>True while the object's behaviours have been told they are active (Awake/OnEnable sent).</summary>
        internal bool m_live;
        /// <summary>Prefab-like asset tree: never awake, never updated, never found.</summary>
        internal bool m_isAsset;
        /// <summary>Scene of a root object (children use their root's).</summary>
        internal int m_sceneId;
        string m_tag = "Untagged";
        int m_layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            m_name = name ?? "";
            m_sceneId = StandIn.ActiveSceneId;
            m_isAsset = StandIn.s_creatingAssets > 0;
            var t = new Transform();
            AttachComponent(t);
            m_transform = t;
            StandIn.RegisterGameObject(this);
            RefreshLive();
            if (components != null)
                foreach (Type type in components) AddComponent(type);
        }

        /// <summary>Bare object for Instantiate: no Transform, no registration, nothing sent.</summary>
        internal GameObject(bool bare) { }

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;

        /// <summary>
        /// Any string is accepted and null becomes Untagged, unlike Unity, which throws a
        /// UnityException for a tag not defined in the tag manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_tag == tag;
        /// <summary>
        /// Any number is stored, unlike Unity, which logs an error and refuses a layer outside 0 to
        /// 31.
        /// </summary>
        public int layer { get => m_layer; set => m_layer = value; }

        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform p = m_transform?.m_parent;
                return (object)p == null || p.m_gameObject.activeInHierarchy;
            }
        }

        internal bool IsAssetTree
        {
            get
            {
                Transform t = m_transform;
                if ((object)t == null) return m_isAsset;
                while ((object)t.m_parent != null) t = t.m_parent;
                return t.m_gameObject.m_isAsset;
            }
        }

        internal GameObject RootObject
        {
            get
            {
                Transform t = m_transform;
                if ((object)t == null) return this;
                while ((object)t.m_parent != null) t = t.m_parent;
                return t.m_gameObject;
            }
        }

        internal int SceneId => RootObject.m_sceneId;

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            RefreshLive();
        }


        /// <summary>Brings the Awake/OnEnable/OnDisable state of this object and its children in line with activeInHierarchy.</summary>
        internal void RefreshLive()
        {
            bool now = !m_destroyed && activeInHierarchy && !IsAssetTree;
            if (now != m_live)
            {
                m_live = now;
                if (now)
                {
                    foreach (Component c in m_components.ToArray())
                    {
                        if (!m_live) break;
                        if (c is Behaviour b && !b.m_destroyed) b.GoLive();
                    }
                }
                else
                {
                    foreach (Component c in m_components.ToArray())
                        if (c is Behaviour b && !b.m_destroyed) b.GoDead();
                }
            }
            if ((object)m_transform != null)
                foreach (Transform child in m_transform.m_children.ToArray())
                    child.m_gameObject.RefreshLive();
        }

        // ---- Components -------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => StandIn.AddComponent(this, componentType);

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_components)
                if (!c.m_destroyed && c is T t) results.Add(t);
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in StandIn.DepthFirst(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject g in StandIn.DepthFirst(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.m_components)
                    if (!c.m_destroyed && c is T t) results.Add(t);
            }
        }

        // ---- Find -------------------------------------------------------------------------------

        /// <summary>Finds an active object by name, or by a path "a/b/c" (a leading "/" anchors it at a root).</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject g in StandIn.SceneGameObjects())
            {
                if (g.m_name != last || !g.activeInHierarchy) continue;
                Transform t = g.m_transform.m_parent;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--, t = t.m_parent)
                {
                    if ((object)t == null || t.m_gameObject.m_name != parts[i]) { ok = false; break; }
                }
                if (ok && rooted && (object)t != null) ok = false;
                if (ok) return g;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in StandIn.SceneGameObjects())
                if (g.m_tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }
}
