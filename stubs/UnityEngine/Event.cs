// A plain stand-in of the Unity engine's Event and EventType, written from the plug-in's calls; not the engine.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        Repaint = 7,
        Used = 12
    }

    /// <summary>The GUI event being handled; set by the host for each OnGUI pass.</summary>
    public sealed class Event
    {
        internal Event(EventType type, Vector2 mousePosition)
        {
            this.type = type;
            this.mousePosition = mousePosition;
        }

        /// <summary>The event of the OnGUI pass in progress; null outside one.</summary>
        public static Event current { get; internal set; }

        public EventType type { get; private set; }

        /// <summary>GUI coordinates: pixels from the top-left of the screen.</summary>
        public Vector2 mousePosition { get; private set; }

        /// <summary>Marks the event handled, so later controls in the pass see EventType.Used.</summary>
        public void Use()
        {
            type = EventType.Used;
        }
    }
}
