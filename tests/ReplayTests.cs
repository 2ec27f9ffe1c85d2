/*
 * Tests for replaying a saved record as a spectated game. MakeRecord writes five PowerHistory
 * frames 30 ms apart to a temp file and returns the record as read back, and Start asks the
 * plug-in over CmdReplayStart to play it. The plug-in then offers a spectate target whose game
 * field 21 holds join info pointing at a TCP endpoint. Client connects there, sends requests and
 * decodes packets while Host.RunFrame drives the engine. Join plays the game the client would
 * create. Notifications are checked through Game.Expect, and Leave in each finally undoes scene,
 * connection and spectating state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using PegasusGame;
using PegasusShared;
using UnityEngine;
using Xunit;

namespace Elrevex.Tests
{
    public class ReplayTests
    {
        /// <summary>
        /// Passed in every start request and echoed back in each replay start, round, switch, end
        /// and error notification.
        /// </summary>
        private const uint UserData = 77;
        /// <summary>
        /// Game account low parts 300 and 400 match the record's two sides, so the replay finds
        /// these players once they are added to the presence manager.
        /// </summary>
        private static readonly BnetPlayer s_friend = Game.NewPlayer("Friend#1", 1, 301, 2, 300);
        private static readonly BnetPlayer s_opponent = Game.NewPlayer("Opponent#2", 1, 401, 2, 400);
        /// <summary>
        /// Kept as fields so the tests can check with Assert.Same that the original arrays are back
        /// after a replay ends.
        /// </summary>
        private static readonly byte[] s_friendRank = { 9 }, s_opponentRank = { 8 }, s_friendSession = { 6 };

        /// <summary>
        /// Static, so the fields are set and the players registered once, before any test of this
        /// class runs.
        /// </summary>
        static ReplayTests()
        {
            s_friend.GetHearthstoneGameAccount().SetGameField(18, s_friendRank);
            s_friend.GetHearthstoneGameAccount().SetGameField(22, s_friendSession);
            s_opponent.GetHearthstoneGameAccount().SetGameField(18, s_opponentRank);
            BnetPresenceMgr.Get().AddPlayer(s_friend);
            BnetPresenceMgr.Get().AddPlayer(s_opponent);
        }

        public ReplayTests() => Game.CommonInit();

        private static PowerHistoryData Change(int entity, int tag, int value)
            => new PowerHistoryData { TagChange = new PowerHistoryTagChange { Entity = entity, Tag = tag, Value = value } };

        /// <summary>
        /// The entity id is the player id plus one, so Side(1, 300, 4) is entity 2. Heroes 4 and 5
        /// tie each side to the full entity of that number in the first frame.
        /// </summary>
        private static PegasusGame.Player Side(int id, ulong lo, int hero) => new PegasusGame.Player
        {
            Id = id,
            GameAccountId = new BnetId { Hi = 2, Lo = lo },
            Entity = new Entity { Id = id + 1, Tags = { new Tag { Name = 27, Value = hero } } },
        };

        /// <summary>A record of 2/300 against 2/400: create game with heroes, turn 1, damage, turn 2, damage, 30 ms apart.</summary>
        private static (Record record, string path) MakeRecord(PegasusShared.GameType type)
        {
            // These rank and session bytes differ from the players' own {9}, {8} and {6}, so the
            // tests can tell the record's values from the originals.
            var record = new Record
            {
                GameType = (int)type, Board = 7,
                FriendSideGameAccountId = new HsAccountId(2, 300), OpponentSideGameAccountId = new HsAccountId(2, 400),
                FriendSideRankInfo = new byte[] { 1, 1 }, OpponentSideRankInfo = new byte[] { 2, 2 }, SessionRecord = new byte[] { 3, 3 },
            };
            var createGame = new PowerHistoryCreateGame { GameEntity = new Entity { Id = 1 }, Players = { Side(1, 300, 4), Side(2, 400, 5) } };
            // Frames 1 and 3 change the turn of game entity 1 to 1 and 2, and frames 2 and 4
            // change a tag on heroes 4 and 5.
            var frames = new[]
            {
                new[] { new PowerHistoryData { CreateGame = createGame },
                        new PowerHistoryData { FullEntity = new PowerHistoryEntity { Entity = 4, Name = "HERO_08" } },
                        new PowerHistoryData { FullEntity = new PowerHistoryEntity { Entity = 5, Name = "HERO_01" } } },
                new[] { Change(1, 20, 1) }, new[] { Change(4, 44, 3) }, new[] { Change(1, 20, 2) }, new[] { Change(5, 44, 2) },
            };
            // The pause comes before each frame but the first, so each record's Time grows by at
            // least 30 ms, the gaps the replay must keep when sending.
            foreach (var frame in frames)
            {
                if (record.GetRecordCount() > 0)
                    Thread.Sleep(30);
                // Every frame is recorded as an encoded type-19 packet.
                record.RecordServerPacket(new PegasusPacket(19, 0, new PowerHistory { List = frame.ToList() }).Encode());
            }
            // One file per game type, so each call with the same type overwrites the previous
            // file.
            var path = Path.Combine(Path.GetTempPath(), $"elrevex-{type}.rp");
            Assert.True(record.WriteRecordToFile(path));
            // The record is returned as read back from the file, so the tests compare against what
            // the replay will load.
            var read = new Record();
            Assert.True(read.ParseFromFile(path));
            return (read, path);
        }

        private static ResponMsg Start(string path, int round) => Game.Send(new RequestMsg
        {
            Cmd = RequestCmd.CmdReplayStart,
            ReplayStart = new ReplayRequest { Path = path, Round = round, UserData = UserData },
        });

        /// <summary>The client makes the game of the spectated match (friendly 2/300) and creates it.</summary>
        private static GameState Join()
        {
            // Friendly 2/300 against 2/400 matches the record's sides, and CREATING is raised at
            // once.
            var game = GameState.Start(1, new Player(new BnetGameAccountId(2, 300), "Friend"), new Player(new BnetGameAccountId(2, 400), "Opponent"));
            game.RaiseCreateGame(GameState.CreateGamePhase.CREATING);
            return game;
        }

        private static byte[] Field(BnetPlayer player, uint field) => (byte[])player.GetHearthstoneGameAccount().GetGameField(field);

        /// <summary>Leaves what a failed test left: the connection closed, the scene back at HUB, spectating off.</summary>
        private static void Leave(Client client)
        {
            // Client is null when the test failed before connecting.
            client?.Dispose();
            if (SceneMgr.Get().GetMode() != SceneMgr.Mode.HUB)
            {
                SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
                Game.Frames(2);
            }
            GameMgr.Get().Spectator = false;
        }

        /// <summary>
        /// The game client's end of a replay: it joins the game that the spectated player's join info names and
        /// reads packets while the engine runs frames.
        /// </summary>
        private sealed class Client : IDisposable
        {
            /// <summary>
            /// Field initializers run before the constructor body, so Target is read and the old
            /// game type saved before the constructor replaces it with the join info's type.
            /// </summary>
            public readonly BnetPlayer Target = SpectatorManager.Get().SpectateTarget;
            private readonly PegasusShared.GameType m_gameType = GameMgr.Get().GameType;
            private readonly TcpClient m_tcp = new TcpClient();
            private readonly byte[] m_buffer = new byte[4096];
            /// <summary>
            /// Each packet is queued with the time its last bytes were decoded; the timing asserts
            /// use that time.
            /// </summary>
            private readonly Queue<(PegasusPacket packet, DateTime at)> m_received = new Queue<(PegasusPacket, DateTime)>();
            /// <summary>
            /// Kept across reads, so a packet split over two reads is finished by the next Decode.
            /// </summary>
            private PegasusPacket m_current = new PegasusPacket();

            public Client()
            {
                // Game field 21 of the target holds the join info: the game type to set and the
                // server's address and port to connect to.
                var info = SpectatorProto.JoinInfo.Deserialize(Field(Target, 21));
                GameMgr.Get().GameType = info.GameType;
                m_tcp.Connect(info.ServerIpAddress, (int)info.ServerPort);
            }

            /// <summary>Sends empty requests of these types; returns the time before sending.</summary>
            public DateTime Send(params int[] types)
            {
                // The time is taken before any write, so an arrival time minus this can only be
                // longer than the replay's own delay.
                var now = DateTime.Now;
                foreach (int type in types)
                    m_tcp.GetStream().Write(new PegasusPacket(type, 0, new byte[0]).Encode());
                return now;
            }

            public (PegasusPacket packet, DateTime at) Next(int timeoutMs = 5000)
            {
                // Default wait is five seconds. A timeout throws instead of returning, so a
                // missing packet fails the test.
                if (!Wait(timeoutMs))
                    throw new TimeoutException("no packet");
                return m_received.Dequeue();
            }

            /// <summary>Runs frames until a packet is there or the time is over.</summary>
            public bool Wait(int ms)
            {
                var until = DateTime.Now.AddMilliseconds(ms);
                while (m_received.Count == 0 && DateTime.Now < until)
                {
                    Host.RunFrame();
                    var stream = m_tcp.GetStream();
                    while (stream.DataAvailable)
                    {
                        int count = stream.Read(m_buffer, 0, m_buffer.Length);
                        for (int at = 0; at < count;)
                        {
                            at += m_current.Decode(m_buffer, at, count - at);
                            if (m_current.IsLoaded())
                            {
                                m_received.Enqueue((m_current, DateTime.Now));
                                m_current = new PegasusPacket();
                            }
                        }
                    }
                    Thread.Sleep(1);
                }
                return m_received.Count > 0;
            }

            public void Dispose()
            {
                m_tcp.Dispose();
                // Puts back the game type the client replaced with the join info's.
                GameMgr.Get().GameType = m_gameType;
            }
        }

        [Fact]
        public void ReplayServesARecordAsASpectatedGame()
        {
            var (record, path) = MakeRecord(PegasusShared.GameType.GT_RANKED);
            // Counted before the replay, so exactly one spectator exit can be checked at its end.
            int exits = SpectatorManager.Get().ExitsSent;
            Game.Drain();
            Client client = null;
            try
            {
                Assert.True(Start(path, 1).Result);
                client = new Client();
                var target = client.Target;
                Assert.NotSame(Game.Me, target);
                // The target is a separate player that carries the local account id 1/100 and
                // battle tag, with the friend side's game account 2/300.
                Assert.Equal((1UL, 100UL, "Tester#1234"), (target.GetAccountId().GetHi(), target.GetAccountId().GetLo(), target.GetAccount().GetBattleTag()));
                Assert.Equal((2UL, 300UL), (target.GetHearthstoneGameAccountId().GetHi(), target.GetHearthstoneGameAccountId().GetLo()));
                Assert.Null(Game.Me.GetHearthstoneGameAccount().GetGameField(21));
                Assert.True(FiresideGatheringManager.Get().IsPlayerInMyFSG(target));
                // During the replay the local player's game account low part reads 0, while
                // CmdGetAccountId still answers with 200.
                Assert.Equal(0UL, Game.Me.GetHearthstoneGameAccountId().GetLo());
                Assert.Equal(200UL, Game.Send(RequestCmd.CmdGetAccountId).GetAcid.Id.Lo);

                // The first answer is type 116. The next packet is the GameSetup with the record's
                // board 7.
                var sent = client.Send(115, 22, 1);
                Assert.Equal(116, client.Next().packet.Type);
                var setup = client.Next().packet;
                Assert.Equal((16, 7), (setup.Type, ProtobufUtil.ParseFrom<GameSetup>((byte[])setup.GetBody(), 0, -1).Board));

                var game = Join();
                // Once joined, field 18 of both players holds the record's rank bytes instead of
                // their own.
                Assert.Equal(record.FriendSideRankInfo, Field(s_friend, 18));
                Assert.Equal(record.OpponentSideRankInfo, Field(s_opponent, 18));
                Assert.True(game.GetFriendlySidePlayer().DisplayUpdates > 0);
                // Every record arrives byte for byte and no earlier after sending than its
                // recorded time. After frames 1 and 3 the turn events are raised with i / 2: 0 to
                // 1 at i = 1 and 1 to 2 at i = 3, the two round notifications checked below.
                for (int i = 0; i < record.GetRecordCount(); i++)
                {
                    var (packet, at) = client.Next();
                    Assert.Equal(record.GetRecordAt(i).RawData, packet.Encode());
                    Assert.True((at - sent).Ticks >= record.GetRecordAt(i).Time);
                    if (i == 1 || i == 3)
                        game.RaiseTurnChanged(i / 2, i / 2 + 1);
                }
                var started = ReplayStartedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_START_NOTIFY));
                Assert.Equal((UserData, 1), (started.UserData, started.Round));
                var rounds = new[] { Game.Expect(NotifyExt.NotifyId.REPLAY_ROUND_NOTIFY), Game.Expect(NotifyExt.NotifyId.REPLAY_ROUND_NOTIFY) }
                    .Select(ReplayRoundNotify.Deserialize).Select(n => (n.UserData, n.OldRound, n.NewRound));
                Assert.Equal(new[] { (UserData, 0, 1), (UserData, 1, 2) }, rounds);
                // A replayed game doesn't start a recording.
                Assert.True(Game.None(NotifyExt.NotifyId.RECORD_START_NOTIFY));

                // Game over and the move to HUB end the replay with one spectator exit. The
                // players' original field arrays are back and the local low part is 200 again.
                game.RaiseGameOver(TAG_PLAYSTATE.WON);
                SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
                Assert.Equal(UserData, ReplayEndedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_END_NOTIFY)).UserData);
                Assert.Equal(exits + 1, SpectatorManager.Get().ExitsSent);
                Assert.Same(s_friendRank, Field(s_friend, 18));
                Assert.Same(s_opponentRank, Field(s_opponent, 18));
                Assert.Equal(200UL, Game.Me.GetHearthstoneGameAccountId().GetLo());
                Assert.False(ReplayerMgr.Get().IsReplayRunning());
            }
            finally
            {
                Leave(client);
            }
        }

        [Fact]
        public void PauseResumeSwitchAndStopControlTheReplay()
        {
            var (record, path) = MakeRecord(PegasusShared.GameType.GT_TAVERNBRAWL);
            Game.Drain();
            Client client = null;
            try
            {
                // A tavern brawl record, started at round 1.
                Assert.True(Start(path, 1).Result);
                client = new Client();
                // No 115 is sent here; the first packet read is the setup.
                var sent = client.Send(22, 1);
                client.Next();
                var game = Join();
                // After joining, field 22 of the friend holds the record's session bytes.
                Assert.Equal(record.SessionRecord, Field(s_friend, 22));
                client.Next();
                client.Next();
                game.RaiseTurnChanged(0, 1);

                Assert.True(Game.Send(RequestCmd.CmdReplayPause).Result);
                var paused = DateTime.Now;
                int next = 2;
                // Packets already on the way still arrive after the pause. The loop counts them,
                // from record 2, until 50 ms pass without one, and at least one record must
                // remain.
                for (; client.Wait(50); next++)
                    client.Next();
                Assert.True(next < record.GetRecordCount());
                Assert.False(client.Wait(300));
                var resumed = DateTime.Now;
                // The first packet after resuming is the next unsent record. It arrives no earlier
                // than its recorded time plus the whole paused span plus a further second after
                // sending.
                Assert.True(Game.Send(RequestCmd.CmdReplayResume).Result);
                var (packet, at) = client.Next();
                Assert.Equal(record.GetRecordAt(next).RawData, packet.Encode());
                Assert.True(at >= sent + TimeSpan.FromTicks(record.GetRecordAt(next).Time) + (resumed - paused) + TimeSpan.FromSeconds(1));
                // A second start fails while a replay runs.
                Assert.False(Start(path, 1).Result);

                int exits = SpectatorManager.Get().ExitsSent;
                Game.Drain();
                // Switching to round 2 leaves to HUB and comes back to GAMEPLAY, sending one more
                // spectator exit. The friend's session field is back to its own bytes until the
                // new game is joined.
                Assert.True(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdReplaySwitchRound, ReplaySwitch = new ReplaySwitchRoundRequst { Round = 2 } }).Result);
                Assert.Equal((int)SceneMgr.Mode.HUB, SceneChanggedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY)).Scene);
                Assert.Equal((int)SceneMgr.Mode.GAMEPLAY, SceneChanggedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY)).Scene);
                Assert.Equal(exits + 1, SpectatorManager.Get().ExitsSent);
                Assert.Equal(s_friendSession, Field(s_friend, 22));

                client.Dispose();
                // A new connection is needed after the switch; it reads the join info again.
                client = new Client();
                client.Send(22, 1);
                client.Next();
                game = Join();
                // The first packet after setup is a snapshot. Its game entity has tag 20 at 1 and
                // hero 4 has tag 44 at 3, the state after records 0 to 2. Records 3 and 4 follow
                // unchanged.
                var snapshot = ProtobufUtil.ParseFrom<PowerHistory>((byte[])client.Next().packet.GetBody(), 0, -1).List;
                Assert.Equal(1, snapshot[0].CreateGame.GameEntity.Tags.Single(t => t.Name == 20).Value);
                Assert.Equal(new[] { (4, "HERO_08"), (5, "HERO_01") }, snapshot.Skip(1).Select(d => (d.FullEntity.Entity, d.FullEntity.Name)));
                Assert.Equal(3, snapshot[1].FullEntity.Tags.Single(t => t.Name == 44).Value);
                Assert.Equal(record.GetRecordAt(3).RawData, client.Next().packet.Encode());
                Assert.Equal(record.GetRecordAt(4).RawData, client.Next().packet.Encode());
                game.RaiseTurnChanged(1, 2);
                var switched = ReplaySwitchNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_SWITCH_NOTIFY));
                Assert.Equal((UserData, 2), (switched.UserData, switched.Round));

                // Stopping returns to HUB, ends spectating and sends the second exit of this test.
                // The friend's original session array is back.
                Assert.True(Game.Send(RequestCmd.CmdReplayStop).Result);
                Assert.Equal(UserData, ReplayEndedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_END_NOTIFY)).UserData);
                Assert.Equal((SceneMgr.Mode.HUB, false, exits + 2), (SceneMgr.Get().GetMode(), GameMgr.Get().IsSpectator(), SpectatorManager.Get().ExitsSent));
                Assert.Same(s_friendSession, Field(s_friend, 22));
            }
            finally
            {
                Leave(client);
            }
        }

        [Fact]
        public void SwitchThatCannotSpectateAgainEndsTheReplay()
        {
            var (_, path) = MakeRecord(PegasusShared.GameType.GT_RANKED);
            // The private pending patron list is cleared here and again in finally, so the patron
            // added below doesn't reach other tests.
            var patrons = (List<BnetPlayer>)typeof(FiresideGatheringManager).GetField("m_pendingPatrons", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(FiresideGatheringManager.Get());
            Game.Drain();
            Client client = null;
            try
            {
                Assert.True(Start(path, 1).Result);
                client = new Client();
                client.Send(22, 1);
                client.Next();
                Join().RaiseTurnChanged(0, 1);
                // a patron with the same low ids keeps the target out of the gathering
                patrons.Clear();
                FiresideGatheringManager.Get().AddPendingPatron(Game.NewPlayer("Other#3", 9, 100, 9, 300));
                // The switch request itself succeeds. The replay then ends with an end
                // notification because the target can no longer be spectated.
                Assert.True(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdReplaySwitchRound, ReplaySwitch = new ReplaySwitchRoundRequst { Round = 2 } }).Result);
                Assert.Equal(UserData, ReplayEndedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_END_NOTIFY)).UserData);
                Assert.False(ReplayerMgr.Get().IsReplayRunning());
            }
            finally
            {
                patrons.Clear();
                Leave(client);
            }
        }

        [Fact]
        public void TurnHistoryIsTheSameWhenAskedAgain()
        {
            var helper = new EntityHelper(MakeRecord(PegasusShared.GameType.GT_RANKED).record);
            // The first call's results are dropped; only the second call is checked. Round 2
            // starts at record 3 and the create game frame holds both players.
            Assert.True(helper.GetCreateGamePowerHistoryForm(2, out _, out _));
            Assert.True(helper.GetCreateGamePowerHistoryForm(2, out var again, out int index));
            Assert.Equal((3, 2), (index, again.List[0].CreateGame.Players.Count));
        }

        [Fact]
        public void StartAndControlsOutOfTurnFail()
        {
            // With no replay running, pause, resume, switch and stop all fail.
            foreach (var cmd in new[] { RequestCmd.CmdReplayPause, RequestCmd.CmdReplayResume, RequestCmd.CmdReplaySwitchRound, RequestCmd.CmdReplayStop })
                Assert.False(Game.Send(new RequestMsg { Cmd = cmd, ReplaySwitch = new ReplaySwitchRoundRequst { Round = 2 } }).Result);
            var unreadable = Path.Combine(Path.GetTempPath(), "elrevex-unreadable.rp");
            File.WriteAllBytes(unreadable, new byte[] { 1, 2, 3, 4, 5 });
            // A five-byte file is no readable record, so the start fails.
            Assert.False(Start(unreadable, 1).Result);

            var (_, path) = MakeRecord(PegasusShared.GameType.GT_RANKED);
            // A start from the collection manager scene fails. Leave brings the scene back to HUB.
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.COLLECTIONMANAGER);
            try
            {
                Assert.False(Start(path, 1).Result);
            }
            finally
            {
                Leave(null);
            }

            Game.Drain();
            // The local player is replaced by one built with a null second argument; the start
            // then fails and sends an error notification carrying UserData.
            BnetPresenceMgr.Get().MyPlayer = new BnetPlayer(Game.Me.GetAccount(), null);
            try
            {
                Assert.False(Start(path, 1).Result);
                Assert.Equal(UserData, ReplayErrNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.REPLAY_ERR_NOTIFY)).UserData);
            }
            finally
            {
                // The real local player is put back even when an assert fails.
                BnetPresenceMgr.Get().MyPlayer = Game.Me;
                Leave(null);
            }
            Assert.False(ReplayerMgr.Get().IsReplayRunning());
        }
    }
}
