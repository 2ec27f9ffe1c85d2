// Plain stand-in of the game client's network messages (namespace PegasusUtil): only the packet ids src/ registers handlers for.
namespace PegasusUtil
{
    public class DraftChoicesAndContents
    {
        public enum PacketID { ID = 248 }
    }

    public class DraftChosen
    {
        public enum PacketID { ID = 249 }
    }
}
