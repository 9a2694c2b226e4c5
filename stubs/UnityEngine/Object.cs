// Stand-in for UnityEngine's Object (Unity is not on this machine): identity, Unity's null for
// destroyed objects, Destroy at the end of the frame, DontDestroyOnLoad, Instantiate of a hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string ownName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return ownName; }
            set { ownName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return id;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Takes effect at the end of the frame (after `t` seconds of scaled time).
        public static void Destroy(Object obj, float t = 0)
        {
            if (!IsNull(obj))
            {
                Engine.Destroy(obj, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.kept = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.Live())
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs here; Unity's CreateInstance also calls Awake and
            // OnEnable.
            return (T)System.Activator.CreateInstance(typeof(T), true);
        }
    }

    public class RangeAttribute : System.Attribute
    {
        /// <summary>
        /// Unlike Unity's, this stub drops min and max instead of keeping them as fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TooltipAttribute : System.Attribute
    {
        /// <summary>
        /// Unlike Unity's, this stub drops the tooltip text instead of keeping it.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class ExecuteInEditMode : System.Attribute
    {
    }

    public class RequireComponent : System.Attribute
    {
        /// <summary>
        /// The type is dropped here; Unity adds the required component along with the one needing
        /// it.
        /// </summary>
        public RequireComponent(System.Type type)
        {
        }
    }
}
