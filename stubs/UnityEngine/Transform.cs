// A plain stand-in of the Unity engine's Transform (only the parent/child links), written from the plug-in's calls; not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        // Both guarded by Registry.Lock.
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        // Only a GameObject makes its transform.
        internal Transform()
        {
        }

        /// <summary>Setting it moves this transform under the new parent (null: to the root).</summary>
        public Transform parent
        {
            get
            {
                lock (Registry.Lock)
                {
                    return m_parent;
                }
            }
            set
            {
                lock (Registry.Lock)
                {
                    if (value == m_parent)
                    {
                        return;
                    }
                    for (Transform t = value; t != null; t = t.m_parent)
                    {
                        if (t == this)
                        {
                            Console.Error.WriteLine("UnityEngine stand-in: a transform cannot be parented under itself or its own child ("
                                                    + name + ")");
                            return;
                        }
                    }
                    if (m_parent != null)
                    {
                        m_parent.m_children.Remove(this);
                    }
                    m_parent = value;
                    if (value != null)
                    {
                        value.m_children.Add(this);
                    }
                }
            }
        }
    }
}
