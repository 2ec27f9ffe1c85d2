// A plain stand-in of the Unity engine's immediate-mode GUI (only GUI.Button), written from the plug-in's calls; not the engine.
using System;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>
        /// Draws the image in the rect on Repaint; returns true for a mouse-up inside the rect, and
        /// then uses the event so a control handled after it in the same pass does not get it too.
        /// </summary>
        public static bool Button(Rect position, Texture image)
        {
            Event e = Event.current;
            if (e == null)
            {
                throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
            }
            if (e.type == EventType.Repaint)
            {
                if (image != null)
                {
                    Graphics.Record(position, image);
                }
                return false;
            }
            if (e.type == EventType.MouseUp && position.Contains(e.mousePosition))
            {
                e.Use();
                return true;
            }
            return false;
        }
    }
}
