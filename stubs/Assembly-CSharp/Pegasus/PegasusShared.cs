// Plain stand-in of the game client's network messages (namespace PegasusShared), serialized in the real protobuf wire format.
using System.IO;
using PegasusStandIn;
using SilentOrbit.ProtocolBuffers;

namespace PegasusShared
{
    public enum GameType
    {
        GT_UNKNOWN = 0,
        GT_VS_AI = 1,
        GT_VS_FRIEND = 2,
        GT_TUTORIAL = 4,
        GT_ARENA = 5,
        GT_TEST = 6,
        GT_RANKED = 7,
        GT_CASUAL = 8,
        GT_TAVERNBRAWL = 16,
        GT_TB_1P_VS_AI = 17,
        GT_TB_2P_COOP = 18,
        GT_LAST = 19,
    }

    public enum FormatType
    {
        FT_UNKNOWN = 0,
        FT_WILD = 1,
        FT_STANDARD = 2,
    }

    public class BnetId : IProtoBuf
    {
        public ulong Hi { get; set; }
        public ulong Lo { get; set; }

        public void Serialize(Stream s)
        {
            Pb.ULong(s, 1, Hi);
            Pb.ULong(s, 2, Lo);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Hi = ProtocolParser.ReadUInt64(r); return true;
                    case 2: Lo = ProtocolParser.ReadUInt64(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class CardDef : IProtoBuf
    {
        public int Asset { get; set; }
        public int Premium { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Asset);
            Pb.Int(s, 2, Premium);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Asset = Pb.ReadInt(r); return true;
                    case 2: Premium = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }
}
