/*
 * Rebuilds the state of a recorded game up to the start of a chosen round and packs it into one
 * PowerHistory message: a create-game entry followed by one full-entity entry for each other
 * entity. StepToRound clears the shared entity map and player list. It then decodes the record
 * frames in order and applies each PowerHistory packet through ProcessPowerHistory until a packet
 * holds the round marker. GetCreateGamePowerHistoryForm reads the state built up this way, so each
 * call rebuilds that state from scratch before reading it.
 */
using System.Collections.Generic;
using PegasusGame;
using PegasusUtil;

namespace Elrevex
{
    /// <summary>
    /// Built-up state of one entity. Tags maps a tag number to its latest value, and a later write
    /// to the same tag replaces the earlier one.
    /// </summary>
    class MyEntity
    {
        public int ID = 0;
        public string CardName = "";
        public Dictionary<int, int> Tags = new Dictionary<int, int>();
    }
    class EntityHelper
    {
        /// <summary>
        /// Entities keyed by entity id, filled by StepToRound and read by
        /// GetCreateGamePowerHistoryForm.
        /// </summary>
        Dictionary<int, MyEntity> m_entitys = new Dictionary<int, MyEntity>();
        /// <summary>
        /// Players as the create-game packets listed them, kept as received. Their current tags
        /// live in m_entitys, not here.
        /// </summary>
        private List<PegasusGame.Player> m_player = new List<PegasusGame.Player>();
        private Record m_record;

        public EntityHelper(Record record)
        {
            m_record = record;
        }

        /// <summary>
        /// Returns false, leaving gameHistory null and packetIndex -1, when no frame marks the
        /// round. On success packetIndex is the index of the frame that starts the round, and that
        /// frame is not included in the returned state.
        /// </summary>
        public bool GetCreateGamePowerHistoryForm(int round, out PowerHistory gameHistory, out int packetIndex)
        {
            gameHistory = null;
            packetIndex = -1;

            int roundPacketIndex = StepToRound(round);
            if (roundPacketIndex == -1)
            {
                return false;
            }

            PowerHistory powerList = new PowerHistory();
            PowerHistoryCreateGame msgCreateGame = new PowerHistoryCreateGame();
            PegasusGame.Entity retEntity = new PegasusGame.Entity();
            msgCreateGame.GameEntity = retEntity;

            // Expects entity 1 to have been created by a create-game packet applied before the
            // round frame. Its tags are the rebuilt current values, not those in the recorded
            // packet.
            MyEntity entity = m_entitys[1];
            retEntity.Id = 1;
            foreach (var tag in entity.Tags)
            {
                retEntity.Tags.Add(new Tag()
                {
                    Name = tag.Key,
                    Value = tag.Value
                });
            }

            foreach (var player in m_player)
            {
                // The header fields come from the recorded create-game player, while the entity
                // tags come from the rebuilt state in m_entitys, so the player reflects the state
                // at the round start.
                PegasusGame.Player p = new PegasusGame.Player()
                {
                    Id = player.Id,
                    CardBack = player.CardBack,
                    GameAccountId = player.GameAccountId,
                    Entity = new PegasusGame.Entity() {Id = player.Entity.Id}
                };
                MyEntity pe = m_entitys[player.Entity.Id];
                foreach (var tag in pe.Tags)
                {
                    p.Entity.Tags.Add(new Tag()
                    {
                        Name = tag.Key,
                        Value = tag.Value
                    });
                }
                msgCreateGame.Players.Add(p);
            }
            powerList.List.Add(new PowerHistoryData()
            {
                CreateGame = msgCreateGame,
            });

            foreach (var item in m_entitys)
            {
                MyEntity entity1 = item.Value;
                // Ids 1, 2 and 3 are taken to be the game and player entities already carried in
                // the create-game entry. Every other entity becomes a FullEntity entry with its
                // last known name and tags.
                if (entity1.ID != 1 && entity1.ID != 2 && entity1.ID != 3) // skip game and players
                {
                    PowerHistoryEntity msg = new PowerHistoryEntity();
                    msg.Entity = entity1.ID;
                    msg.Name = entity1.CardName;
                    foreach (var kv in entity1.Tags)
                    {
                        msg.Tags.Add(new Tag()
                        {
                            Name = kv.Key,
                            Value = kv.Value
                        });
                    }
                    powerList.List.Add(new PowerHistoryData
                    {
                        FullEntity = msg
                    });
                }
            }

            gameHistory = powerList;
            packetIndex = roundPacketIndex;
            return true;
        }
         

        /// <summary>
        /// Frames are applied in order from an empty state, so state holds everything before the
        /// frame that starts the turn; that frame is not applied. For example, if turn 3 begins in
        /// frame 7, frames 0 to 6 are applied and 7 is returned.
        /// </summary>
        private int StepToRound(int round)
        {
            // Clearing first makes each call a fresh replay. Otherwise state from an earlier
            // request would carry over, and ProcessCreateGame would append the players again.
            m_entitys.Clear();
            m_player.Clear();
            int step = 0;
            foreach (var rawData in m_record.GetRecordFrames())
            {
                PegasusPacket p = new PegasusPacket();
                // Frames that fail to load or carry another packet type are not applied but still
                // advance step, so step always equals the frame index.
                p.Decode(rawData.RawData, 0, rawData.RawData.Length);
                if (p.IsLoaded() && p.Type == (int) PegasusGame.PowerHistory.PacketID.ID)
                {
                    PowerHistory h = ProtobufUtil.ParseFrom<PowerHistory>(p.GetBody() as byte[], 0, -1);
                    // The marker check runs before applying the frame, so the frame that starts
                    // the round is left out of the state.
                    if (IsStepedRound(h, round))
                    {
                        return step;
                    }
                    ProcessPowerHistory(h);
                }
                step++;
            }
            return -1;
        }

        private bool IsStepedRound(PowerHistory h, int round)
        {
            foreach (var power in h.List)
            {
                if (power.HasTagChange)
                {
                    PowerHistoryTagChange c = power.TagChange;
                    // A frame counts as the start when any tag change in it sets tag 20 of entity
                    // 1 to exactly round. With round 3, a change to value 3 matches, while value 2
                    // or 4 does not.
                    if (c.Entity == 1 &&
                        c.Tag == 20 &&
                        c.Value == round)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void ProcessPowerHistory(PowerHistory h)
        {
            // Only FullEntity and CreateGame add entities. Show, hide, change and tag-change items
            // for an id not yet known are ignored.
            foreach (var power in h.List)
            {
                if (power.HasFullEntity)
                {
                    PowerHistoryEntity p = power.FullEntity;
                    MyEntity entity;
                    if (m_entitys.TryGetValue(p.Entity, out entity) == false)
                    {
                        entity = new MyEntity();
                        m_entitys[p.Entity] = entity;
                    }
                    UpdateEntity(entity, p);
                }
                else if (power.HasShowEntity)
                {
                    PowerHistoryEntity p = power.ShowEntity;
                    MyEntity entity;
                    if (m_entitys.TryGetValue(p.Entity, out entity))
                    {
                        UpdateEntity(entity, p);
                    }
                }
                else if (power.HasHideEntity)
                {
                    PowerHistoryHide p = power.HideEntity;
                    MyEntity entity;
                    if (m_entitys.TryGetValue(p.Entity, out entity))
                    {
                        // A hide keeps every other tag and only overwrites the zone tag with the
                        // new zone.
                        entity.Tags[(int)global::GAME_TAG.ZONE] = p.Zone;
                    }
                }
                else if (power.HasTagChange)
                {
                    PowerHistoryTagChange c = power.TagChange;
                    MyEntity entity;
                    if (m_entitys.TryGetValue(c.Entity, out entity))
                    {
                        entity.Tags[c.Tag] = c.Value;
                    }
                }
                else if (power.HasCreateGame)
                {
                    ProcessCreateGame(power.CreateGame);
                }
                else if (power.HasChangeEntity)
                {
                    PowerHistoryEntity p = power.ChangeEntity;
                    MyEntity entity;
                    if (m_entitys.TryGetValue(p.Entity, out entity))
                    {
                        UpdateEntity(entity, p);
                    }
                }
            }
        }

        private void UpdateEntity(MyEntity entity, PowerHistoryEntity power)
        {
            entity.ID = power.Entity;
            // An empty name keeps the name learned earlier, so an unnamed update does not erase
            // it. Tags are merged into the existing ones, not replaced.
            if (!string.IsNullOrEmpty(power.Name))
                entity.CardName = power.Name;
            foreach (var t in power.Tags)
            {
                entity.Tags[t.Name] = t.Value;
            }
        }

        private void ProcessCreateGame(PowerHistoryCreateGame game)
        {
            PegasusGame.Entity ge = game.GameEntity;
            MyEntity mge = new MyEntity();
            // A repeated create-game replaces the game and player entities with fresh ones and
            // drops their earlier tags, while its players are appended to m_player again.
            m_entitys[ge.Id] = mge;
            mge.ID = ge.Id;
            foreach (var tag in ge.Tags)
            {
                mge.Tags[tag.Name] = tag.Value;
            }

            foreach (var player in game.Players)
            {
                m_player.Add(player);
                MyEntity me = new MyEntity();
                PegasusGame.Entity pe = player.Entity;
                me.ID = pe.Id;
                m_entitys[pe.Id] = me;
                foreach (var tag in pe.Tags)
                {
                    me.Tags[tag.Name] = tag.Value;
                }
            }
        }
    }
}
