// A plain stand-in of the Unity engine's Collider and BoxCollider, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The box in world space. The setter is the host's side: it places the collider.</summary>
        public Bounds bounds { get; set; }
    }

    public class BoxCollider : Collider
    {
    }
}
