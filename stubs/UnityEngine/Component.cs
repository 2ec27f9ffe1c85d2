// A plain stand-in of the Unity engine's Component, Behaviour and MonoBehaviour, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    public class Component : Object
    {
        /// <summary>Set by GameObject.AddComponent; null for a component made with new alone.</summary>
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Scripts derive from this. The host calls their messages (FixedUpdate, OnGUI, OnDestroy,
    /// OnApplicationQuit) by name, private ones too, as the engine does.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }
}
