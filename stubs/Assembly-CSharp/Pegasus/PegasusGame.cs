// Plain stand-in of the game client's network messages (namespace PegasusGame), serialized in the real protobuf wire format.
using System.Collections.Generic;
using System.IO;
using PegasusStandIn;

namespace PegasusGame
{
    public class PowerHistory : IProtoBuf
    {
        public enum PacketID { ID = 19 }

        public List<PowerHistoryData> List { get; set; }

        public PowerHistory() { List = new List<PowerHistoryData>(); }

        public void Serialize(Stream s) { Pb.Msgs(s, 1, List); }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                if (k.Field != 1)
                    return false;
                List.Add(Pb.ReadMsg<PowerHistoryData>(r));
                return true;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class PowerHistoryData : IProtoBuf
    {
        public PowerHistoryEntity FullEntity { get; set; }
        public PowerHistoryEntity ShowEntity { get; set; }
        public PowerHistoryEntity ChangeEntity { get; set; }
        public PowerHistoryHide HideEntity { get; set; }
        public PowerHistoryTagChange TagChange { get; set; }
        public PowerHistoryCreateGame CreateGame { get; set; }

        public bool HasFullEntity { get { return FullEntity != null; } }
        public bool HasShowEntity { get { return ShowEntity != null; } }
        public bool HasChangeEntity { get { return ChangeEntity != null; } }
        public bool HasHideEntity { get { return HideEntity != null; } }
        public bool HasTagChange { get { return TagChange != null; } }
        public bool HasCreateGame { get { return CreateGame != null; } }

        public void Serialize(Stream s)
        {
            Pb.Msg(s, 1, FullEntity);
            Pb.Msg(s, 2, ShowEntity);
            Pb.Msg(s, 3, ChangeEntity);
            Pb.Msg(s, 4, HideEntity);
            Pb.Msg(s, 5, TagChange);
            Pb.Msg(s, 6, CreateGame);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: FullEntity = Pb.ReadMsg<PowerHistoryEntity>(r); return true;
                    case 2: ShowEntity = Pb.ReadMsg<PowerHistoryEntity>(r); return true;
                    case 3: ChangeEntity = Pb.ReadMsg<PowerHistoryEntity>(r); return true;
                    case 4: HideEntity = Pb.ReadMsg<PowerHistoryHide>(r); return true;
                    case 5: TagChange = Pb.ReadMsg<PowerHistoryTagChange>(r); return true;
                    case 6: CreateGame = Pb.ReadMsg<PowerHistoryCreateGame>(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class PowerHistoryEntity : IProtoBuf
    {
        public int Entity { get; set; }
        public string Name { get; set; }
        public List<Tag> Tags { get; set; }

        public PowerHistoryEntity() { Tags = new List<Tag>(); }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Entity);
            Pb.Str(s, 2, Name);
            Pb.Msgs(s, 3, Tags);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Entity = Pb.ReadInt(r); return true;
                    case 2: Name = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadString(r); return true;
                    case 3: Tags.Add(Pb.ReadMsg<Tag>(r)); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class PowerHistoryHide : IProtoBuf
    {
        public int Entity { get; set; }
        public int Zone { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Entity);
            Pb.Int(s, 2, Zone);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Entity = Pb.ReadInt(r); return true;
                    case 2: Zone = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class PowerHistoryTagChange : IProtoBuf
    {
        public int Entity { get; set; }
        public int Tag { get; set; }
        public int Value { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Entity);
            Pb.Int(s, 2, Tag);
            Pb.Int(s, 3, Value);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Entity = Pb.ReadInt(r); return true;
                    case 2: Tag = Pb.ReadInt(r); return true;
                    case 3: Value = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class PowerHistoryCreateGame : IProtoBuf
    {
        public Entity GameEntity { get; set; }
        public List<Player> Players { get; set; }

        public PowerHistoryCreateGame() { Players = new List<Player>(); }

        public void Serialize(Stream s)
        {
            Pb.Msg(s, 1, GameEntity);
            Pb.Msgs(s, 2, Players);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: GameEntity = Pb.ReadMsg<Entity>(r); return true;
                    case 2: Players.Add(Pb.ReadMsg<Player>(r)); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class Entity : IProtoBuf
    {
        public int Id { get; set; }
        public List<Tag> Tags { get; set; }

        public Entity() { Tags = new List<Tag>(); }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Id);
            Pb.Msgs(s, 2, Tags);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Id = Pb.ReadInt(r); return true;
                    case 2: Tags.Add(Pb.ReadMsg<Tag>(r)); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class Tag : IProtoBuf
    {
        public int Name { get; set; }
        public int Value { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Name);
            Pb.Int(s, 2, Value);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Name = Pb.ReadInt(r); return true;
                    case 2: Value = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class Player : IProtoBuf
    {
        public int Id { get; set; }
        public PegasusShared.BnetId GameAccountId { get; set; }
        public int CardBack { get; set; }
        public Entity Entity { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Id);
            Pb.Msg(s, 2, GameAccountId);
            Pb.Int(s, 3, CardBack);
            Pb.Msg(s, 4, Entity);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Id = Pb.ReadInt(r); return true;
                    case 2: GameAccountId = Pb.ReadMsg<PegasusShared.BnetId>(r); return true;
                    case 3: CardBack = Pb.ReadInt(r); return true;
                    case 4: Entity = Pb.ReadMsg<Entity>(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class GameSetup : IProtoBuf
    {
        public enum PacketID { ID = 16 }

        public int Board { get; set; }
        public int MaxFriendlyMinionsPerPlayer { get; set; }
        public int MaxSecretsPerPlayer { get; set; }
        public int KeepAliveFrequencySeconds { get; set; }
        public int DisconnectWhenStuckSeconds { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Board);
            Pb.Int(s, 2, MaxFriendlyMinionsPerPlayer);
            Pb.Int(s, 3, MaxSecretsPerPlayer);
            Pb.Int(s, 4, KeepAliveFrequencySeconds);
            Pb.Int(s, 5, DisconnectWhenStuckSeconds);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Board = Pb.ReadInt(r); return true;
                    case 2: MaxFriendlyMinionsPerPlayer = Pb.ReadInt(r); return true;
                    case 3: MaxSecretsPerPlayer = Pb.ReadInt(r); return true;
                    case 4: KeepAliveFrequencySeconds = Pb.ReadInt(r); return true;
                    case 5: DisconnectWhenStuckSeconds = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class EntityChoices : IProtoBuf
    {
        public enum PacketID { ID = 17 }

        public int Id { get; set; }
        public int ChoiceType { get; set; }
        public List<int> Entities { get; set; }

        public EntityChoices() { Entities = new List<int>(); }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Id);
            Pb.Int(s, 2, ChoiceType);
            Pb.Ints(s, 3, Entities);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Id = Pb.ReadInt(r); return true;
                    case 2: ChoiceType = Pb.ReadInt(r); return true;
                    case 3: Pb.ReadInts(k, r, Entities); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class ChooseEntities : IProtoBuf
    {
        public enum PacketID { ID = 3 }

        public int Id { get; set; }
        public List<int> Entities { get; set; }

        public ChooseEntities() { Entities = new List<int>(); }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Id);
            Pb.Ints(s, 2, Entities);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Id = Pb.ReadInt(r); return true;
                    case 2: Pb.ReadInts(k, r, Entities); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class EntitiesChosen : IProtoBuf
    {
        public enum PacketID { ID = 13 }

        public ChooseEntities ChooseEntities { get; set; }
        public int ChoiceType { get; set; }
        public int PlayerId { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Msg(s, 1, ChooseEntities);
            Pb.Int(s, 2, ChoiceType);
            Pb.Int(s, 3, PlayerId);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: ChooseEntities = Pb.ReadMsg<ChooseEntities>(r); return true;
                    case 2: ChoiceType = Pb.ReadInt(r); return true;
                    case 3: PlayerId = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class UserUI : IProtoBuf
    {
        public enum PacketID { ID = 15 }

        public int PlayerId { get; set; }
        public int MouseInfo { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, PlayerId);
            Pb.Int(s, 2, MouseInfo);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: PlayerId = Pb.ReadInt(r); return true;
                    case 2: MouseInfo = Pb.ReadInt(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class TurnTimer : IProtoBuf
    {
        public enum PacketID { ID = 9 }

        public int Seconds { get; set; }
        public int Turn { get; set; }
        public bool Show { get; set; }

        public void Serialize(Stream s)
        {
            Pb.Int(s, 1, Seconds);
            Pb.Int(s, 2, Turn);
            Pb.Bool(s, 3, Show);
        }

        public void Deserialize(Stream s)
        {
            Pb.Read(s, (k, r) =>
            {
                switch (k.Field)
                {
                    case 1: Seconds = Pb.ReadInt(r); return true;
                    case 2: Turn = Pb.ReadInt(r); return true;
                    case 3: Show = SilentOrbit.ProtocolBuffers.ProtocolParser.ReadBool(r); return true;
                }
                return false;
            });
        }

        public uint GetSerializedSize() { return Pb.Size(this); }
    }

    public class Pong : IProtoBuf
    {
        public enum PacketID { ID = 116 }

        public void Serialize(Stream s) { }

        public void Deserialize(Stream s) { Pb.Read(s, (k, r) => false); }

        public uint GetSerializedSize() { return 0; }
    }
}
