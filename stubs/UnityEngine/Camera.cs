// A plain stand-in of the Unity engine's Camera, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The stand-in camera's world units are screen pixels with y up (from the bottom), so the
        /// screen point is the world point itself.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }
}
