// A plain stand-in of the Unity engine's GameObject, written from the plug-in's calls; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Guarded by Registry.Lock; the transform is always the first entry.
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Registry.AddGameObject(this, transform);
        }

        public Transform transform { get; }

        /// <summary>
        /// Creates the component with new and attaches it. A MonoBehaviour gets its first messages
        /// in the next frame the host runs.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Registry.AddComponent(this, component);
            return component;
        }

        /// <summary>The first attached component that is a T, or null.</summary>
        public T GetComponent<T>()
        {
            lock (Registry.Lock)
            {
                foreach (Component component in m_components)
                {
                    if (component is T found)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
    }
}
