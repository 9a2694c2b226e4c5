// Stand-in for UnityEngine's GameObject (Unity is not on this machine): a named object holding
// components, active state with Unity's wake/sleep semantics, lookup by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, kept, asset;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            asset = Engine.assetBuilds > 0;
            Engine.objects.Add(this);
            Attach(new Transform());
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parent;
                return self && !asset && !destroyed && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == self)
            {
                return;
            }
            bool was = activeInHierarchy;
            self = value;
            if (was && !activeInHierarchy)
            {
                Engine.Sleep(this);
            }
            else if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        /// <summary>
        /// Any string is compared here, defined tag or not, while Unity reports an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy)
            {
                Engine.Wake(this);
            }
            return c;
        }

        // A Transform subclass (RectTransform) replaces the plain Transform, keeping its place.
        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t && components.Count > 0)
            {
                t.TakeOver(transform);
                components[0] = t;
            }
            else
            {
                components.Add(c);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> all = new List<T>();
            Engine.Collect(this, all, includeInactive);
            return all.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (t.gameObject.activeInHierarchy && found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Live())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
