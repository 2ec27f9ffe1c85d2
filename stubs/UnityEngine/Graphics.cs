// A plain stand-in of the Unity engine's Graphics (only DrawTexture), written from the plug-in's calls; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        private static readonly object s_lock = new object();
        private static List<(Rect rect, Texture texture)> s_drawing = new List<(Rect rect, Texture texture)>();
        private static (Rect rect, Texture texture)[] s_lastDrawn = new (Rect rect, Texture texture)[0];

        /// <summary>Records the texture as drawn in the rect, when called during a repaint.</summary>
        public static void DrawTexture(Rect screenRect, Texture texture)
        {
            Event e = Event.current;
            if (e != null && e.type == EventType.Repaint)
            {
                Record(screenRect, texture);
            }
        }

        internal static void Record(Rect rect, Texture texture)
        {
            lock (s_lock)
            {
                s_drawing.Add((rect, texture));
            }
        }

        internal static void BeginRepaint()
        {
            lock (s_lock)
            {
                s_drawing = new List<(Rect rect, Texture texture)>();
            }
        }

        internal static void EndRepaint()
        {
            lock (s_lock)
            {
                s_lastDrawn = s_drawing.ToArray();
            }
        }

        internal static (Rect rect, Texture texture)[] LastDrawn()
        {
            lock (s_lock)
            {
                return s_lastDrawn;
            }
        }
    }
}
