// Stand-in for UnityEngine.GameObject (Unity 4): a named object with a Transform and components; active state, components lookup/adding (with Awake/OnEnable sent as Unity sends them), SendMessage, layer.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool activeSelfValue = true;
        private readonly Transform transformValue;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.AttachTo(this);
            components.Add(transformValue);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return transformValue; }
        }

        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which rejects a layer outside
        /// 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        /// <summary>Active itself and all its parents, and part of the running scene (not a prefab asset nor destroyed).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || isDestroyed)
                {
                    return false;
                }
                var parent = transformValue.parent;
                if (parent == null)
                {
                    return !isAsset;
                }
                return parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transformValue;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.AttachTo(this);
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectComponents(this, list);
            if (!includeInactive)
            {
                list.RemoveAll(c => !((Component)(object)c).gameObject.activeInHierarchy);
            }
            return list.ToArray();
        }

        private static void CollectComponents<T>(GameObject go, List<T> list)
        {
            foreach (var c in go.components)
            {
                if (!c.isDestroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (var child in go.transform.children)
            {
                CollectComponents(child.gameObject, list);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the method of that name (public or not, also declared in a base class) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            var received = false;
            foreach (var c in components.ToArray())
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null && !behaviour.isDestroyed && Engine.Invoke(behaviour, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }
    }
}
