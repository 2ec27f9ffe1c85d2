// A plain stand-in of the Unity engine's ScriptableObject, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    /// <summary>Base of the game's data assets.</summary>
    public class ScriptableObject : Object
    {
    }
}
