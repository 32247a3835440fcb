// Stand-in for the Unity engine: a scene object with its components, layer, tag and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity-like game object that keeps its own transform, components and active flag, and hands
    /// registration, activation and destruction to Engine.
    /// </summary>
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf_;
        internal string sceneName;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; private set; }


        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf_ = true;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelf_; } internal set { activeSelf_ = value; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelf_ || destroyed) return false;
                Transform p = transform.parentTransform;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// An undefined tag simply gives false here, whereas Unity reports the use of a tag that is
        /// not defined as an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        internal void Attach(Component c)
        {
            c.gameObjectOwner = this;
            c.sequence = Engine.NextSequence();
            components.Add(c);
            Engine.Attached(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            var before = new List<GameObject>();
            Engine.Collect(this, before);
            var wasActive = before.ConvertAll(g => g.activeInHierarchy);
            activeSelf_ = value;
            for (int i = 0; i < before.Count; i++)
            {
                bool now = before[i].activeInHierarchy;
                if (now && !wasActive[i]) Engine.Activated(before[i]);
                else if (!now && wasActive[i]) Engine.Deactivated(before[i]);
            }
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return null;
        }

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            if (type.Namespace == "UnityEngine.UI" && !(transform is RectTransform)) ReplaceTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = transform;
            var rect = new RectTransform();
            rect.gameObjectOwner = this;
            components[components.IndexOf(old)] = rect;
            rect.TakeOver(old);
            transform = rect;
        }

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.All())
            {
                // Only the whole name is compared, so a path with slashes matches nothing unless
                // an object bears that exact name, unlike Unity, which follows such a path down
                // the hierarchy.
                if (g.name == name && g.activeInHierarchy) return g;
            }
            return null;
        }
    }
}
