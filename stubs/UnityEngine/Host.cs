// A plain stand-in of the Unity engine: this file is the host's side, what the engine does by itself.
// Tests and the example program call it in the engine's place; the plug-in never does.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in engine: runs frames, feeds clicks, quits, and shows what was
    /// drawn. Calls are serialized; objects made on other threads meanwhile join the next call.
    /// </summary>
    public static class Host
    {
        private static readonly object s_passLock = new object();

        /// <summary>
        /// One frame: FixedUpdate on every live MonoBehaviour, then one OnGUI pass with a Repaint
        /// event. Scripts added during the frame first run in the next one.
        /// </summary>
        public static void RunFrame()
        {
            lock (s_passLock)
            {
                MonoBehaviour[] behaviours = Registry.Behaviours();
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.m_destroyed)
                    {
                        Registry.Send(behaviour, "FixedUpdate");
                    }
                }

                Graphics.BeginRepaint();
                try
                {
                    GuiPass(behaviours, new Event(EventType.Repaint, new Vector2(0, 0)));
                }
                finally
                {
                    Graphics.EndRepaint();
                }
            }
        }

        /// <summary>
        /// One OnGUI pass with a mouse-up event at (x, y), in GUI coordinates: pixels from the
        /// top-left of the screen.
        /// </summary>
        public static void Click(float x, float y)
        {
            lock (s_passLock)
            {
                GuiPass(Registry.Behaviours(), new Event(EventType.MouseUp, new Vector2(x, y)));
            }
        }

        /// <summary>OnApplicationQuit on each live MonoBehaviour, then every object is destroyed (OnDestroy runs).</summary>
        public static void Quit()
        {
            lock (s_passLock)
            {
                foreach (MonoBehaviour behaviour in Registry.Behaviours())
                {
                    if (!behaviour.m_destroyed)
                    {
                        Registry.Send(behaviour, "OnApplicationQuit");
                    }
                }
                Registry.DestroyAll();
            }
        }

        /// <summary>What the last completed repaint drew, in order: Graphics.DrawTexture calls and GUI.Button images.</summary>
        public static IReadOnlyList<(Rect rect, Texture texture)> LastDrawn
        {
            get { return Graphics.LastDrawn(); }
        }

        /// <summary>The game objects not yet destroyed, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> LiveGameObjects
        {
            get { return Registry.GameObjects(); }
        }

        private static void GuiPass(MonoBehaviour[] behaviours, Event e)
        {
            Event.current = e;
            try
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (!behaviour.m_destroyed)
                    {
                        Registry.Send(behaviour, "OnGUI");
                    }
                }
            }
            finally
            {
                Event.current = null;
            }
        }
    }
}
