// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity 4): the part of a GameObject; gameObject, transform, GetComponent..., SendMessage, Unity 4's animation/particleSystem shortcuts, and enabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        internal void AttachTo(GameObject go)
        {
            owner = go;
        }

        /// <summary>Called on a copy made by Instantiate after its serialized fields were copied.</summary>
        internal virtual void Cloned()
        {
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        /// <summary>Unity 4 shortcut: the Animation of this object (or null).</summary>
        public Animation animation
        {
            get { return owner.GetComponent<Animation>(); }
        }

        /// <summary>Unity 4 shortcut: the ParticleSystem of this object (or null).</summary>
        public ParticleSystem particleSystem
        {
            get { return owner.GetComponent<ParticleSystem>(); }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        /// <summary>Enabled behaviours get Update; switching it sends OnEnable/OnDisable on an active object.</summary>
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (gameObject != null)
                {
                    Engine.Refresh(gameObject);
                }
            }
        }
    }
}
