namespace Elrevex.Networking
{
    /// <summary>
    /// RecorderMgr keeps one instance; nothing calls it beyond its construction.
    /// </summary>
    class PacketDecoderManager
    {
        public PacketDecoderManager(bool register)
        {
        }
    }
}
