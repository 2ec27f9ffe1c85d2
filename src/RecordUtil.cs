/*
 * Extension helpers that read facts back out of a Record by scanning its frames. Each frame whose
 * first four bytes hold packet id 19 is decoded as a PowerHistory from offset 8, and the helpers
 * look for a player's hero entity, that entity's card id, or turn tag changes. GetHeroType and
 * GetHeroName chain two scans: GetPlayerHeroEntityId finds the hero entity id in a game-creation
 * block, then GetHeroCardId makes a second full pass to find the full-entity block carrying that
 * id. Record.WriteRecordToFile uses these values to fill the file header.
 */
using PegasusGame;
using PegasusShared;
using System;
using System.IO;

namespace Elrevex
{
    static class RecordUtil
    {
        /// <summary>
        /// 比较HsAccountId
        /// </summary>
        /// <param name="id1"></param>
        /// <param name="id2"></param>
        /// <returns></returns>
        public static bool Equal(this HsAccountId id1, BnetId id2)
        {
            // Lets a recorded HsAccountId be compared with the BnetId carried in game-creation
            // packets, matching on both halves.
            return id1.Hi == id2.Hi && id1.Lo == id2.Lo;
        }

        public static ID2Name.HeroType GetHeroType(this Record record, HsAccountId id)
        {
            foreach (var recordFrame in record.GetRecordFrames())
            {
                byte[] rawData = recordFrame.RawData;
                // The packet id is the first four bytes of the encoded frame, read in the
                // machine's byte order. The body decoded below starts at byte 8.
                uint packetId = BitConverter.ToUInt32(rawData, 0);
                if (packetId == 19)
                {
                    PowerHistory ph = new PowerHistory();
                    ph.Deserialize(new MemoryStream(rawData, 8, rawData.Length - 8));
                    int heroEntityId = GetPlayerHeroEntityId(ph, id);
                    // The first PowerHistory that names this player's hero decides the result. If
                    // the card id lookup then fails, the method returns unknown without looking at
                    // later frames.
                    if (heroEntityId != -1)
                    {
                        string cardId = GetHeroCardId(record, heroEntityId);
                        if (!string.IsNullOrEmpty(cardId))
                        {
                            return ID2Name.GetHeroType(cardId);
                        }
                        else
                        {
                            return ID2Name.HeroType.HERO_UNKNOW;
                        }

                    }

                }
            }
            return ID2Name.HeroType.HERO_UNKNOW;
        }

        public static string GetHeroName(this Record record, HsAccountId id)
        {
            foreach (var recordFrame in record.GetRecordFrames())
            {
                byte[] rawData = recordFrame.RawData;
                uint packetId = BitConverter.ToUInt32(rawData, 0);
                // Follows the same path as GetHeroType but maps the card id to a display name. The
                // fixed fallback string is returned when no hero or card id is found.
                if (packetId == 19)
                {
                    PowerHistory ph = new PowerHistory();
                    ph.Deserialize(new MemoryStream(rawData, 8, rawData.Length - 8));
                    int heroEntityId = GetPlayerHeroEntityId(ph, id);
                    if (heroEntityId != -1)
                    {
                        string cardId = GetHeroCardId(record, heroEntityId);
                        if (!string.IsNullOrEmpty(cardId))
                        {
                            return ID2Name.GetHeroName(cardId);
                        }
                        else
                        {
                            return "未知";
                        }

                    }

                }
            }
            return "未知";
        }


        /// <summary>
        /// 获取玩家英雄entity id
        /// </summary>
        /// <param name="ph"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private static int GetPlayerHeroEntityId(PowerHistory ph, HsAccountId id)
        {
            // Only game-creation blocks are checked. The value of the player's HERO_ENTITY tag is
            // the entity id of that player's hero. If no block lists the player, -1 is returned.
            foreach (var block in ph.List)
            {
                if (block.CreateGame != null)
                {
                    foreach (var player in block.CreateGame.Players)
                    {
                        if (Equal(id, player.GameAccountId))
                        {
                            foreach (var tag in player.Entity.Tags)
                            {
                                if (tag.Name == (int)GAME_TAG.HERO_ENTITY)
                                {
                                    return tag.Value;
                                }
                            }
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// 获取英雄的Card Id
        /// </summary>
        /// <returns></returns>
        public static string GetHeroCardId(this Record record, int entityId)
        {
            // Scans every PowerHistory frame from the start and returns the Name of the first
            // full-entity block whose entity id matches. Null means no such block was recorded.
            foreach (var recordFrame in record.GetRecordFrames())
            {
                byte[] rawData = recordFrame.RawData;
                uint packetId = BitConverter.ToUInt32(rawData, 0);
                if (packetId == 19)
                {
                    PowerHistory ph = new PowerHistory();
                    ph.Deserialize(new MemoryStream(rawData, 8, rawData.Length - 8));
                    foreach (var block in ph.List)
                    {
                        if (block.FullEntity != null)
                        {
                            var internalEntity = block.FullEntity;
                            if (internalEntity.Entity == entityId)
                            {
                                return internalEntity.Name;
                            }
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取回合数
        /// </summary>
        public static int GetRoundCount(this Record record)
        {
            // Counts every TURN tag change seen, not the highest turn value. For example, TURN
            // changes to 2, 3 and 4 give a count of 3.
            int roundCount = 0;
            foreach (var recordFrame in record.GetRecordFrames())
            {
                byte[] rawData = recordFrame.RawData;
                uint packetId = BitConverter.ToUInt32(rawData, 0);
                if (packetId == 19)
                {
                    PowerHistory ph = new PowerHistory();
                    ph.Deserialize(new MemoryStream(rawData, 8, rawData.Length - 8));
                    foreach (var block in ph.List)
                    {
                        if (block.TagChange != null)
                        {
                            var tagChange = block.TagChange;
                            if (tagChange.Tag == (int)GAME_TAG.TURN)
                            {
                                roundCount += 1;
                            }
                        }

                    }
                }
            }
            return roundCount;
        }


        /// <summary>
        /// Returns the value of the first TURN tag change in the recording. A recording whose first
        /// change sets TURN to 5 gives 5, and a recording with no TURN changes gives 1.
        /// </summary>
        public static int GetStartRound(this Record record)
        {
            foreach (var recordFrame in record.GetRecordFrames())
            {
                byte[] rawData = recordFrame.RawData;
                uint packetId = BitConverter.ToUInt32(rawData, 0);
                if (packetId == 19)
                {
                    PowerHistory ph = new PowerHistory();
                    ph.Deserialize(new MemoryStream(rawData, 8, rawData.Length - 8));
                    foreach (var block in ph.List)
                    {
                        if (block.TagChange != null)
                        {
                            var tagChange = block.TagChange;
                            if (tagChange.Tag == (int)GAME_TAG.TURN)
                            {
                                return tagChange.Value;
                            }
                        }

                    }
                }
            }
            return 1;
        }


    }
}
