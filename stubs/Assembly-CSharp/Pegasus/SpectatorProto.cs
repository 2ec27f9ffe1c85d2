// Plain stand-in of the game client's network messages (namespace SpectatorProto), serialized in the real protobuf wire format.
using System.IO;
using PegasusStandIn;
using SilentOrbit.ProtocolBuffers;

namespace SpectatorProto
{
    public class JoinInfo : IProtoBuf
    {
        public int CurrentNumSpectators { get; set; }
        public PegasusShared.FormatType FormatType { get; set; }
        public int GameHandle { get; set; }
        public PegasusShared.GameType GameType { get; set; }
        public bool IsJoinable { get; set; }
        public int MaxNumSpectators { get; set; }
        public int MissionId { get; set; }
        public PegasusShared.BnetId PartyId { get; set; }
        public string SecretKey { get; set; }
        public string ServerIpAddress { get; set; }
        public uint ServerPort { get; set; }

        public static JoinInfo Deserialize(byte[] buffer)
        {
            JoinInfo info = new JoinInfo();
            info.Deserialize(new MemoryStream(buffer));
            return info;
        }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, CurrentNumSpectators);
            Pb.Int(s, 2, (int)FormatType);
            Pb.Int(s, 3, GameHandle);
            Pb.Int(s, 4, (int)GameType);
            Pb.Bool(s, 5, IsJoinable);
            Pb.Int(s, 6, MaxNumSpectators);
            Pb.Int(s, 7, MissionId);
            Pb.Msg(s, 8, PartyId);
            Pb.Str(s, 9, SecretKey);
            Pb.Str(s, 10, ServerIpAddress);
            Pb.ULong(s, 11, ServerPort);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: CurrentNumSpectators = Pb.ReadInt(r); return true;
                    case 2: FormatType = (PegasusShared.FormatType)Pb.ReadInt(r); return true;
                    case 3: GameHandle = Pb.ReadInt(r); return true;
                    case 4: GameType = (PegasusShared.GameType)Pb.ReadInt(r); return true;
                    case 5: IsJoinable = ProtocolParser.ReadBool(r); return true;
                    case 6: MaxNumSpectators = Pb.ReadInt(r); return true;
                    case 7: MissionId = Pb.ReadInt(r); return true;
                    case 8: PartyId = Pb.ReadMsg<PegasusShared.BnetId>(r); return true;
                    case 9: SecretKey = ProtocolParser.ReadString(r); return true;
                    case 10: ServerIpAddress = ProtocolParser.ReadString(r); return true;
                    case 11: ServerPort = ProtocolParser.ReadUInt32(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }
}
