// A plain stand-in of the Unity engine's AssetBundle, written from the plug-in's calls; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();

        /// <summary>The asset added under exactly that name, or null.</summary>
        public Object LoadAsset(string name)
        {
            lock (m_assets)
            {
                Object asset;
                return m_assets.TryGetValue(name, out asset) ? asset : null;
            }
        }

        /// <summary>The host's side: puts an asset in the bundle under a name.</summary>
        public void Add(string name, Object asset)
        {
            lock (m_assets)
            {
                m_assets[name] = asset;
            }
        }
    }
}
