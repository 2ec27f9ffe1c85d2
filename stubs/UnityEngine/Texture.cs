// A plain stand-in of the Unity engine's Texture and TextureFormat, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }
    }
}
