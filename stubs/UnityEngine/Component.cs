// Stand-in for UnityEngine's Component and Behaviour (Unity is not on this machine): a part of a
// GameObject; the engine sends it the lifecycle messages it declares (see Host.cs).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, on;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        // Whether the engine's messages reach this component (Behaviour: its `enabled`).
        internal virtual bool Live
        {
            get { return true; }
        }

        // Called on a clone made by Instantiate after its fields were copied from `source`.
        internal virtual void OnCloned(Component source)
        {
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool ownEnabled = true;

        public bool enabled
        {
            get { return ownEnabled; }
            set
            {
                ownEnabled = value;
                if (value ? awoken && !on && go.activeInHierarchy : on)
                {
                    on = value;
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return ownEnabled && go.activeInHierarchy; }
        }

        internal override bool Live
        {
            get { return ownEnabled; }
        }
    }
}
