/*
 * Tests for the recorder and the card tracker, driven by a match played by hand. Match.Start sets
 * the GameMgr fields and moves the scene to GAMEPLAY. Receive pushes packets through
 * RecorderMgr.OnGamePacketReceived as the hooked network code would, and the tests raise the
 * GameState events themselves, normally in the order Start, CreateGame, Turn, RaiseGameOver,
 * Leave. Results are read back as notifications through Game.Expect and Game.None, and saved
 * replays are read back through Record and RecordFile. Match's static constructor seeds game
 * fields 18 and 22, which reappear in the saved record's rank info and session record.
 */
using System;
using System.IO;
using System.Linq;
using PegasusGame;
using PegasusShared;
using Xunit;

namespace Elrevex.Tests
{
    /// <summary>A match as the game plays it: packets through the hooked network code, the game state's events.</summary>
    class Match
    {
        /// <summary>
        /// The opponent's game account has low part 600, which MatchIsRecordedToAReplayFile reads
        /// back as the recorded opponent side.
        /// </summary>
        public static readonly BnetPlayer Opponent = Game.NewPlayer("Opp#5678", 5, 500, 6, 600);
        /// <summary>
        /// Set by Start and null before it returns; CreateGame, Turn and the tests raise their
        /// events on this state.
        /// </summary>
        public GameState State;

        /// <summary>
        /// Runs once, before Match is first used. Registering the opponent with the presence
        /// manager lets lookups by its account find it. Field 18 of each side and field 22 of the
        /// local player come back in the record as FriendSideRankInfo {1,2}, OpponentSideRankInfo
        /// {9,9} and SessionRecord {3,4,5}.
        /// </summary>
        static Match()
        {
            BnetPresenceMgr.Get().AddPlayer(Opponent);
            Opponent.GetHearthstoneGameAccount().SetGameField(18, new byte[] { 9, 9 });
            Game.Me.GetHearthstoneGameAccount().SetGameField(18, new byte[] { 1, 2 });
            Game.Me.GetHearthstoneGameAccount().SetGameField(22, new byte[] { 3, 4, 5 });
        }

        /// <summary>
        /// The mode flags are written before the scene change, so whatever reacts to GAMEPLAY
        /// already sees this match's type, format, spectator and tutorial settings.
        /// </summary>
        public static Match Start(GameType type, bool setup = true, bool tutorial = false, bool spectator = false)
        {
            var mgr = GameMgr.Get();
            (mgr.GameType, mgr.FormatType, mgr.Spectator, mgr.Tutorial) = (type, FormatType.FT_STANDARD, spectator, tutorial);
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.GAMEPLAY);
            // Frames run before Drain, so notifications caused by the scene change are drained
            // too.
            Game.Frames();
            Game.Drain();
            var match = new Match();
            // The GameSetup packet is type 16 and carries board 3, which the recording test reads
            // back as record.Board.
            if (setup)
                match.Receive(16, new GameSetup { Board = 3 });
            // Game id 1; the local side is named "Tester" and the opponent "Opp", the names the
            // record stores as its two side names.
            match.State = GameState.Start(1, new Player(Game.Me.GetHearthstoneGameAccountId(), "Tester"), new Player(Opponent.GetHearthstoneGameAccountId(), "Opp"));
            return match;
        }

        /// <summary>
        /// The type goes both into the packet and as a separate argument; the first argument is
        /// left null.
        /// </summary>
        public void Receive(int type, IProtoBuf body) => RecorderMgr.OnGamePacketReceived(null, new PegasusPacket(type, 0, body), type);

        /// <summary>
        /// Sends one type-19 PowerHistory holding the game entity 1, players on entities 2 and 3
        /// with heroes 64 and 66, and both heroes as full entities. It then raises CREATING, so the
        /// packet is already handled when the create event fires. The hero names HERO_08 and
        /// HERO_01 come back in the replay file as FriendHero 8 and OppHero 1.
        /// </summary>
        public void CreateGame()
        {
            var create = new PowerHistoryCreateGame { GameEntity = new PegasusGame.Entity { Id = 1 } };
            create.Players.Add(NewPlayer(2, Game.Me, 64));
            create.Players.Add(NewPlayer(3, Opponent, 66));
            var history = new PowerHistory();
            history.List.Add(new PowerHistoryData { CreateGame = create });
            history.List.Add(new PowerHistoryData { FullEntity = new PowerHistoryEntity { Entity = 64, Name = "HERO_08" } });
            history.List.Add(new PowerHistoryData { FullEntity = new PowerHistoryEntity { Entity = 66, Name = "HERO_01" } });
            Receive(19, history);
            State.RaiseCreateGame(GameState.CreateGamePhase.CREATING);
        }

        /// <summary>
        /// The player id is entity minus one, so entity 2 becomes player 1 and entity 3 becomes
        /// player 2. The game account id is split into its Hi and Lo parts, and the HERO_ENTITY tag
        /// points at the hero's entity number.
        /// </summary>
        private static PegasusGame.Player NewPlayer(int entity, BnetPlayer player, int hero)
        {
            var id = player.GetHearthstoneGameAccountId();
            var p = new PegasusGame.Player { Id = entity - 1, GameAccountId = new BnetId { Hi = id.GetHi(), Lo = id.GetLo() }, Entity = new PegasusGame.Entity { Id = entity } };
            p.Entity.Tags.Add(new Tag { Name = (int)GAME_TAG.HERO_ENTITY, Value = hero });
            return p;
        }

        /// <summary>
        /// The TURN tag change on game entity 1 goes out before the event, and the event is raised
        /// from the previous turn. Turn(2), for example, raises 1 to 2, and Turn(1) leads to a card
        /// tracker round notify with NewRound 1.
        /// </summary>
        public void Turn(int turn)
        {
            var history = new PowerHistory();
            history.List.Add(new PowerHistoryData { TagChange = new PowerHistoryTagChange { Entity = 1, Tag = (int)GAME_TAG.TURN, Value = turn } });
            Receive(19, history);
            State.RaiseTurnChanged(turn - 1, turn);
        }

        /// <summary>
        /// The tests expect CARD_TRACKER_GAME_END only after this, and a match left without a game
        /// over is saved here.
        /// </summary>
        public static void Leave()
        {
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
            Game.Frames();
        }

        /// <summary>The saved file's path from RECORD_RESULT_NOTIFY.</summary>
        public static string Saved()
        {
            // Fails the test unless the notification reports a successful save.
            var notify = RecordResultNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.RECORD_RESULT_NOTIFY));
            Assert.True(notify.Result);
            return notify.Path;
        }

        public static RecordFile ReadFile(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                // RecordFile starts at byte 4 of the saved file, so the first four bytes are
                // skipped before deserializing.
                stream.Position = 4;
                return RecordFile.Deserialize(stream);
            }
        }
    }

    public class RecordTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts after its own CommonInit.
        /// </summary>
        public RecordTests() => Game.CommonInit();

        [Fact]
        public void CardTrackerReportsTheMatchStartedHere()
        {
            // Hooks CardTracker's FindGameHook with the game type, format and deck id 77. That
            // deck id comes back as the start notify's DeckId and as the last byte of the deck
            // save notification.
            Game.Hook(typeof(CardTracker), "FindGameHook", null, GameType.GT_RANKED, FormatType.FT_STANDARD, 0, 77L, 0L, 0, null);
            var match = Match.Start(GameType.GT_RANKED);
            match.CreateGame();
            var start = CardTrackerGameStartNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_GAME_START));
            // 200 is the low part of the local player's game account id.
            Assert.Equal(((int)GameType.GT_RANKED, 77L, 200UL, (int)FormatType.FT_STANDARD), (start.GameType, start.DeckId, start.BnetId.Lo, start.Format));
            Assert.Equal(new byte[] { 8, 77 }, Game.Expect(NotifyExt.NotifyId.GAME_SAVE_LAST_DECKID));

            match.Turn(1);
            Assert.Equal(1, CardTrackerRoundNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_ROUND)).NewRound);
            // Drops what the turn produced, so the next two Expect calls read only the
            // notifications caused by the timer packet.
            Game.Drain();
            // The type-9 packet yields a timer notify with its seconds and a package notify that
            // carries the id 9 and the raw body, which parses back into the same TurnTimer.
            match.Receive(9, new TurnTimer { Seconds = 75, Turn = 1 });
            Assert.Equal(75, CardTrackerTimerTurnNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_TIMER_TURN)).Seconds);
            var package = CardTrackerPackageNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_PACKAGE));
            Assert.Equal(9, package.PackageId);
            Assert.Equal(75, ProtobufUtil.ParseFrom<TurnTimer>(package.Data, 0, -1).Seconds);

            // The game end notify is expected only after leaving, not at game over.
            match.State.RaiseGameOver(TAG_PLAYSTATE.WON);
            Match.Leave();
            Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_GAME_END);
        }

        [Fact]
        public void CardTrackerStartRules()
        {
            // With the first argument true, the hook sets the last deck to 11 straight away. With
            // it false, the game that follows reports 12 as its deck in the start notify.
            FriendChallengeMgr.Get().SetChallenge(true, 11, 12);
            Game.Hook(typeof(CardTracker), "StartFriendlyChallengeGameIfReadyHook", new object[] { null });
            Assert.Equal(11, CardTracker.Get().GetLastDeckId());
            FriendChallengeMgr.Get().SetChallenge(false, 11, 12);
            Game.Hook(typeof(CardTracker), "StartFriendlyChallengeGameIfReadyHook", new object[] { null });
            var challenge = Match.Start(GameType.GT_VS_FRIEND);
            challenge.CreateGame();
            Assert.Equal(12, CardTrackerGameStartNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_GAME_START)).DeckId);
            Match.Leave();
            Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_GAME_END);

            // the challenge ended: without a hook only the deck save and the end are sent
            var unhooked = Match.Start(GameType.GT_VS_AI);
            // No FindGameHook is installed for this match, so only the deck save is expected and
            // the tracker's start, round and package notifications are absent.
            unhooked.CreateGame();
            Game.Expect(NotifyExt.NotifyId.GAME_SAVE_LAST_DECKID);
            unhooked.Turn(1);
            Assert.True(Game.None(NotifyExt.NotifyId.CARD_TRACKER_GAME_START));
            Assert.True(Game.None(NotifyExt.NotifyId.CARD_TRACKER_ROUND));
            Assert.True(Game.None(NotifyExt.NotifyId.CARD_TRACKER_PACKAGE));
            Match.Leave();
            Game.Expect(NotifyExt.NotifyId.CARD_TRACKER_GAME_END);

            // Spectator is switched on after Start but before the game is created, and then
            // neither a start nor an end notify is sent.
            Game.Hook(typeof(CardTracker), "FindGameHook", null, GameType.GT_VS_AI, FormatType.FT_WILD, 0, 5L, 0L, 0, null);
            var spectated = Match.Start(GameType.GT_VS_AI);
            GameMgr.Get().Spectator = true;
            spectated.CreateGame();
            Match.Leave();
            // Reset before the asserts, so a failing assert still leaves later matches not
            // spectating.
            GameMgr.Get().Spectator = false;
            Assert.True(Game.None(NotifyExt.NotifyId.CARD_TRACKER_GAME_START));
            Assert.True(Game.None(NotifyExt.NotifyId.CARD_TRACKER_GAME_END));
        }

        [Fact]
        public void MatchIsRecordedToAReplayFile()
        {
            // Card 9101 and deck 9100 with two copies of it are what the file's deck name and card
            // list are read from, because FindGameHook reports deck 9100.
            CardTable.Add(new CardDbfRecord { ID = 9101, NoteMiniGuid = "RC_001", Name = new DbfLocValue("Recorded"), Cost = 2 });
            var deck = new CollectionDeck { ID = 9100, Name = "Recorded deck", HeroCardID = "HERO_08" };
            deck.AddCard("RC_001", TAG_PREMIUM.NORMAL, 2);
            CollectionManager.Get().AddDeck(deck);
            Game.Hook(typeof(CardTracker), "FindGameHook", null, GameType.GT_RANKED, FormatType.FT_STANDARD, 0, 9100L, 0L, 0, null);
            string eventPath = null;
            // Catches the path from RecordResultEvent. It is removed right after the save, so
            // later saves don't write into this local.
            RecorderMgr.RecordResultHandler onResult = (path, result) => eventPath = path;
            RecorderMgr.Get().RecordResultEvent += onResult;

            var match = Match.Start(GameType.GT_RANKED);
            Game.Expect(NotifyExt.NotifyId.RECORD_START_NOTIFY);
            match.CreateGame();
            match.Turn(1);
            // Choices id 5 with choice type 2 arrive as packet type 17. The player's
            // ChooseEntities for id 5 then leaves through SendGamePacket as type 3.
            var choices = new EntityChoices { Id = 5, ChoiceType = 2 };
            match.Receive(17, choices);
            var chosen = new ChooseEntities { Id = 5 };
            chosen.Entities.Add(64);
            RecorderMgr.SendGamePacket(null, 3, chosen);
            var userUI = new UserUI { PlayerId = 7 };
            // The outgoing UserUI is recorded too. The later assert on PlayerId 7 checks that
            // recording leaves the sent object as it was.
            RecorderMgr.SendGamePacket(null, 15, userUI);
            match.Turn(2);
            match.State.RaiseGameOver(TAG_PLAYSTATE.WON);
            string saved = Match.Saved();
            RecorderMgr.Get().RecordResultEvent -= onResult;
            Match.Leave();

            // Saved as fourteen digits plus .rp in a folder named Replay. The event and the
            // notification report the same path.
            Assert.Matches(@"^\d{14}\.rp$", Path.GetFileName(saved));
            Assert.Equal("Replay", Path.GetFileName(Path.GetDirectoryName(saved)));
            Assert.Equal(saved, eventPath);
            Assert.Equal(7, userUI.PlayerId);
            var record = new Record();
            Assert.True(record.ParseFromFile(saved));
            Assert.Equal((3, "Tester", "Opp", GameResult.WON), (record.Board, record.FriendSideName, record.OpponentSideName, record.Result));
            // 2/200 is the local player's game account and 600 the opponent's low part.
            Assert.Equal((2UL, 200UL, 600UL), (record.FriendSideGameAccountId.Hi, record.FriendSideGameAccountId.Lo, record.OpponentSideGameAccountId.Lo));
            Assert.Equal(new byte[] { 1, 2 }, record.FriendSideRankInfo);
            Assert.Equal(new byte[] { 9, 9 }, record.OpponentSideRankInfo);
            Assert.Equal(new byte[] { 3, 4, 5 }, record.SessionRecord);
            // create game, turn 1, choices, the player's choice and UI, turn 2
            Assert.Equal(6, record.GetRecordCount());
            // Record 3 is the player's choice. It is stored as a type-13 packet holding
            // EntitiesChosen, with the choices' type 2, player 1 (entity 2 minus one) and the
            // choices id 5.
            var frame = new PegasusPacket();
            frame.Decode(record.GetRecordAt(3).RawData, 0, record.GetRecordAt(3).RawData.Length);
            var entitiesChosen = ProtobufUtil.ParseFrom<EntitiesChosen>((byte[])frame.GetBody(), 0, -1);
            Assert.Equal((13, 2, 1, 5), (frame.Type, entitiesChosen.ChoiceType, entitiesChosen.PlayerId, entitiesChosen.ChooseEntities.Id));

            var file = Match.ReadFile(saved);
            // FriendHero 8 and OppHero 1 match HERO_08 and HERO_01. Round 2 is the last turn sent
            // and StartRound 1 the first.
            Assert.Equal((8, 1, 2, 1), (file.FriendHero, file.OppHero, file.Round, file.StartRound));
            Assert.Equal("Recorded deck", file.DeckName);
            Assert.Equal("RC_001", DeckInfo.Deserialize(file.Cards).Slots.Single().Card.CardId);
        }

        [Fact]
        public void UnfinishedMatchesAreSavedAndOthersNotRecorded()
        {
            // An arena match takes its deck from the draft deck, so the file's deck name is
            // "Draft".
            var draft = new CollectionDeck { ID = 9200, Name = "Draft", HeroCardID = "HERO_05" };
            DraftManager.Get().SetDraftDeck(draft);
            // The arena match is spectated and left without a game over. It is still saved, with
            // result UNKNOW and IsSpectator true.
            Match.Start(GameType.GT_ARENA, spectator: true).CreateGame();
            Match.Leave();
            GameMgr.Get().Spectator = false;
            var leftPath = Match.Saved();
            var leftRecord = new Record();
            Assert.True(leftRecord.ParseFromFile(leftPath));
            Assert.Equal((GameResult.UNKNOW, true), (leftRecord.Result, leftRecord.IsSpectator));
            Assert.Equal("Draft", Match.ReadFile(leftPath).DeckName);

            var replacedMatch = Match.Start(GameType.GT_CASUAL);
            replacedMatch.CreateGame();
            // A second GameSetup during a running match saves that match, with result LOST.
            replacedMatch.Receive(16, new GameSetup { Board = 4 });
            var replaced = new Record();
            Assert.True(replaced.ParseFromFile(Match.Saved()));
            Assert.Equal(GameResult.LOST, replaced.Result);
            Match.Leave();

            // A tutorial started without a setup packet doesn't start recording.
            Match.Start(GameType.GT_TUTORIAL, setup: false, tutorial: true);
            Assert.True(Game.None(NotifyExt.NotifyId.RECORD_START_NOTIFY));
            Match.Leave();
            GameMgr.Get().Tutorial = false;

            // Eight arbitrary bytes in a temp file don't parse as a record.
            var bad = Path.GetTempFileName();
            File.WriteAllBytes(bad, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.False(new Record().ParseFromFile(bad));
        }
    }
}

namespace Elrevex.Tests
{
    /// <summary>
    /// This class has no constructor, so the test calls CommonInit itself.
    /// </summary>
    public class QuitTests
    {
        [Fact]
        public void QuitSavesTheRunningMatchAndNotifies()
        {
            Game.CommonInit();
            Match.Start(GameType.GT_RANKED).CreateGame();
            // Quitting while a ranked match runs saves it and sends the quit notification.
            UnityEngine.Host.Quit();
            Assert.NotNull(Match.Saved());
            Game.Expect(NotifyExt.NotifyId.GAME_QUIT_NOTIFY);

            // the engine is gone: start the plug-in again, as a new game would
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Clearing both private init flags lets Initialize.Main run its setup again. It
            // returns 0xC001, the same value StartTests expects from the first start.
            typeof(RequestDispatcher).GetField("m_inited", flags).SetValue(RequestDispatcher.Get(), false);
            typeof(UIMapping).GetField("m_isInited", flags).SetValue(UIMapping.Get(), false);
            Assert.Equal(0xC001, Initialize.Main());
            RequestDispatcher.OnConnectBreak();
            Match.Leave();
            // After the connection break and the return to HUB, a new common init request must
            // succeed.
            Assert.True(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdInitCommonService, CommonInit = new InitCommonServiceReq() }).Result);
        }
    }
}
