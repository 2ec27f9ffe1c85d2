// A plain stand-in of the Unity engine's UnityEngine.Object, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    /// <summary>Base of everything the engine keeps: game objects, components and assets.</summary>
    public class Object
    {
        private string m_name = "";

        // Set once the object is destroyed; read by the frame loop without taking the lock.
        internal volatile bool m_destroyed;

        /// <summary>A component's name is the name of its game object, as in the engine.</summary>
        public string name
        {
            get
            {
                var component = this as Component;
                if (component != null && component.gameObject != null)
                {
                    return component.gameObject.name;
                }
                return m_name;
            }
            set
            {
                var component = this as Component;
                if (component != null && component.gameObject != null)
                {
                    component.gameObject.name = value;
                }
                else
                {
                    m_name = value;
                }
            }
        }

        /// <summary>The stand-in never loads scenes, so there is nothing to keep the object from.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// Destroys at once. A game object takes its children (transform.parent chain) with it;
        /// each MonoBehaviour on them gets OnDestroy and no message after that.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            Registry.Destroy(obj);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
