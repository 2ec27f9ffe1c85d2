// A plain stand-in of the Unity engine's Screen, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    /// <summary>The game window. The setters are the host's side: the host says what the window is.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1024;

        public static int height { get; set; } = 768;

        public static bool fullScreen { get; set; }
    }
}
