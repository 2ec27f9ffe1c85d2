/*
 * Tests the deck requests and notifications against the shared session in Game. The static
 * constructor seeds the card table with hero records and three DK_ cards and sets their owned
 * counts. Each test instance runs the companion's common init first. Helpers build decks, send
 * requests through Game.Send, queue scene changes and run frames, and call the Decks hooks by
 * reflection as the loader would. The CollectionManager and DraftManager singletons keep what
 * earlier tests added. Because notifications arrive over UDP from the whole run, tests call
 * Game.Drain before checking for a notification that must not come.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Elrevex.Tests
{
    public class DeckTests
    {
        /// <summary>
        /// Notification ids the tests wait for; Game.Expect matches each against the first four
        /// bytes of a received packet.
        /// </summary>
        private const NotifyExt.NotifyId Refreshed = NotifyExt.NotifyId.DECKS_INFO_REFRESHED_NOTIFY;
        private const NotifyExt.NotifyId Selected = NotifyExt.NotifyId.DECKS_SELECTED_DECK;
        private const NotifyExt.NotifyId DraftInfo = NotifyExt.NotifyId.DECKS_DRAFT_INFO;

        /// <summary>
        /// Runs once for the class, so the records are added once per run. HERO_01 to HERO_09 (IDs
        /// 90101 to 90109) are added only where CardTable.ByCardId finds none, since another class
        /// may have seeded them already; the DK_ cards are added without that check.
        /// </summary>
        static DeckTests()
        {
            for (int i = 1; i <= 9; i++)
                if (CardTable.ByCardId($"HERO_0{i}") == null)
                    CardTable.Add(new CardDbfRecord { ID = 90100 + i, NoteMiniGuid = $"HERO_0{i}", Name = new DbfLocValue($"Hero {i}"), Health = 30 });
            CardTable.Add(new CardDbfRecord { ID = 90201, NoteMiniGuid = "DK_A", Name = new DbfLocValue("Alpha"), Cost = 1, Attack = 2, Health = 3, CraftBuyCost = 40, CraftSellCost = 5 });
            CardTable.Add(new CardDbfRecord { ID = 90202, NoteMiniGuid = "DK_B", Name = new DbfLocValue("Beta"), Cost = 4, CraftBuyCost = 100, CraftSellCost = 20 });
            CardTable.Add(new CardDbfRecord { ID = 90203, NoteMiniGuid = "DK_C", Name = new DbfLocValue("Gamma"), Cost = 2, Attack = 1, Health = 1 });
            // Two normal DK_A and one golden DK_B are owned, and no DK_C. The Owned values
            // asserted below rest on these counts.
            CollectionManager.Get().SetOwnedCount("DK_A", TAG_PREMIUM.NORMAL, 2);
            CollectionManager.Get().SetOwnedCount("DK_B", TAG_PREMIUM.GOLDEN, 1);
        }

        /// <summary>
        /// CommonInit sends the init request only on its first call in the run, so every later test
        /// instance skips it.
        /// </summary>
        public DeckTests() => Game.CommonInit();

        /// <summary>
        /// Adds each tuple separately, so one card may appear twice with different premiums, as in
        /// deck 1002.
        /// </summary>
        private static CollectionDeck Deck(long id, string name, string hero, params (string card, TAG_PREMIUM premium, int count)[] cards)
        {
            var deck = new CollectionDeck { ID = id, Name = name, HeroCardID = hero };
            foreach (var c in cards)
                deck.AddCard(c.card, c.premium, c.count);
            return deck;
        }

        private static List<DeckInfo> DeckInfos(params long[] ids)
            => Game.Send(new RequestMsg { Cmd = RequestCmd.CmdGetDeckInfos, DeckInfo = new DeckInfoRequest { Id = ids.ToList() } }).DeckInfo.DeckInfos;

        private static ResponMsg NewDeck(string name, int heroId, params NewDeckCardSlot[] slots)
            => Game.Send(new RequestMsg { Cmd = RequestCmd.CmdNewDeck, NewDeck = new NewDeckRequest { Name = name, HeroId = heroId, FormatType = (int)PegasusShared.FormatType.FT_STANDARD, Slots = slots.ToList() } });

        /// <summary>
        /// SetNextMode only queues the mode; the two frames let the host run before the caller's
        /// next assertion.
        /// </summary>
        private static void ToScene(SceneMgr.Mode mode)
        {
            SceneMgr.Get().SetNextMode(mode);
            Game.Frames(2);
        }

        /// <summary>
        /// The third argument passed to the private hook is always false here.
        /// </summary>
        private static void SelectHook(DeckPickerTrayDisplay tray, CollectionDeckBoxVisual box)
            => Game.Hook(typeof(Decks), "SelectCustomDeckHook", tray, box, false);

        /// <summary>
        /// Each slot becomes (card id, Num, GoldNum, Owned), so whole slot lists compare in one
        /// assertion.
        /// </summary>
        private static IEnumerable<(string, int, int, bool)> Slots(DeckInfo info) => info.Slots.Select(s => (s.Card.CardId, s.Num, s.GoldNum, s.Owned));

        [Fact]
        public void DeckListAnswersIdsAndRefreshesOnceContentsLoad()
        {
            // A deck with ContentsLoaded false; Drain then drops older notifications so that the
            // None check sees only new ones.
            CollectionManager.Get().AddDeck(new CollectionDeck { ID = 1001, Name = "Unloaded", HeroCardID = "HERO_01", ContentsLoaded = false });
            Game.Drain();

            var rsp = Game.Send(RequestCmd.CmdGetDecks);

            Assert.True(rsp.Result);
            // The answered ids must match the collection's keys in the same order.
            Assert.Equal(CollectionManager.Get().GetDecks().Keys, rsp.ListDeck.DeckIds);
            // No refresh may be sent while a deck's contents are missing; loading them must then
            // produce exactly the awaited refresh.
            Assert.True(Game.None(Refreshed));
            CollectionManager.Get().LoadMissingDeckContents();
            Game.Expect(Refreshed);
        }

        [Fact]
        public void DeckInfosAnswerKnownDecksTheDraftAndTheDungeonDeck()
        {
            CollectionManager.Get().AddDeck(Deck(1002, "Mage", "HERO_08", ("DK_A", TAG_PREMIUM.NORMAL, 2), ("DK_B", TAG_PREMIUM.NORMAL, 1), ("DK_B", TAG_PREMIUM.GOLDEN, 1)));
            DraftManager.Get().SetDraftDeck(Deck(1003, "Draft", "HERO_05", ("DK_C", TAG_PREMIUM.NORMAL, 1)));
            CollectionManager.Get().SetPreconDeck(TAG_CLASS.PRIEST, Deck(1005, "Precon", "HERO_09"));
            // Passes a dungeon display holding deck 1004 with class PRIEST, plus an empty id list,
            // to the save-data hook.
            Game.Hook(typeof(Decks), "HandleGameSaveDataHook", new DungeonCrawlDeckDisplay(Deck(1004, "Dungeon", "HERO_09", ("DK_A", TAG_PREMIUM.NORMAL, 1)), TAG_CLASS.PRIEST), new List<long>());

            // Trace: 1002 gives Mage; 99999 gives nothing; 0 gives the draft deck; -1 gives the
            // dungeon deck. 1005, the Priest precon's id, is expected to answer with the dungeon
            // deck as well. That makes four infos with heroes 8, 5, 9, 9.
            var infos = DeckInfos(1002, 99999, 0, -1, 1005);

            Assert.Equal(new[] { "Mage", "Draft", "Dungeon", "Dungeon" }, infos.Select(i => i.Name));
            Assert.Equal(new[] { 8, 5, 9, 9 }, infos.Select(i => i.HeroId));
            Assert.Equal(1002, infos[0].Id);
            // DK_B's normal and golden copies merge into one slot with Num 2 and GoldNum 1. It
            // reads Owned false and card Owned 0, although one golden DK_B is owned.
            Assert.Equal(new[] { ("DK_A", 2, 0, true), ("DK_B", 2, 1, false) }, Slots(infos[0]));
            var a = infos[0].Slots[0].Card;
            // Each field comes straight from the DK_A record and its owned count of 2.
            Assert.Equal(("Alpha", 1, 2, 3, 40, 5, 2, 90201), (a.Name, a.ManaCost, a.Attack, a.Health, a.BuyCost, a.SellCost, a.Owned, a.Dbid));
            Assert.Equal(0, infos[0].Slots[1].Card.Owned);
            Assert.Equal(new[] { ("DK_C", 1, 0, false) }, Slots(infos[1]));
            Assert.Equal(new[] { ("DK_A", 1, 0, true) }, Slots(infos[2]));
        }

        [Fact]
        public void DeckInfoHeroTypeComesFromTheHeroIdsFirstSevenCharacters()
        {
            // "HERO_08a" cut to seven characters is "HERO_08", giving 8. "DK_HERO_1" gives
            // "DK_HERO", which yields 0. "DK_H" has fewer than seven characters, and no info is
            // expected for deck 1008.
            CollectionManager.Get().AddDeck(Deck(1006, "Skin", "HERO_08a"));
            CollectionManager.Get().AddDeck(Deck(1007, "Other", "DK_HERO_1"));
            CollectionManager.Get().AddDeck(Deck(1008, "Short", "DK_H"));

            var infos = DeckInfos(1006, 1007, 1008);

            Assert.Equal(new[] { ("Skin", 8), ("Other", 0) }, infos.Select(i => (i.Name, i.HeroId)));
        }

        [Fact]
        public void CardsAreTheOwnedOnes()
        {
            var rsp = Game.Send(RequestCmd.CmdGetCards);

            Assert.True(rsp.Result);
            // The filter keeps only this class's cards. DK_C, owned by no one, is expected to be
            // missing, and DK_B counts its one golden copy.
            var cards = rsp.GetCards.Cards.Where(c => c.CardId.StartsWith("DK_"));
            Assert.Equal(new[] { ("DK_A", 2), ("DK_B", 1) }, cards.Select(c => (c.CardId, c.Owned)));
        }

        [Fact]
        public void NewDeckIsPastedInTheCollectionManager()
        {
            // Ids before the request, so the one new deck can be singled out with Except.
            var before = CollectionManager.Get().GetDecks().Keys.ToList();
            try
            {
                // A card id wins over the db id given with it.
                var rsp = NewDeck("Fresh", 8, new NewDeckCardSlot { CardId = "DK_A", Dbid = 90202, Num = 2 }, new NewDeckCardSlot { Dbid = 90203, Num = 1 });

                Assert.True(rsp.Result);
                // The deck is handed over as clipboard text headed by its name, and the request
                // switches to the collection manager.
                Assert.StartsWith("### Fresh\n", ClipboardUtils.Text);
                Assert.Equal(SceneMgr.Mode.COLLECTIONMANAGER, SceneMgr.Get().GetMode());
                Game.Frames(2);
                long id = Assert.Single(CollectionManager.Get().GetDecks().Keys.Except(before));
                Assert.Contains(id, Game.Send(RequestCmd.CmdGetDecks).ListDeck.DeckIds);
                var info = Assert.Single(DeckInfos(id));
                Assert.Equal(("Fresh", 8), (info.Name, info.HeroId));
                Assert.Equal(new[] { ("DK_A", 2, 0, true), ("DK_C", 1, 0, false) }, Slots(info));

                // Leaving and re-entering the collection manager must not add the pasted deck a
                // second time.
                ToScene(SceneMgr.Mode.HUB);
                ToScene(SceneMgr.Mode.COLLECTIONMANAGER);
                Assert.Equal(before.Count + 1, CollectionManager.Get().GetDecks().Count);

                Assert.True(NewDeck("Second", 1, new NewDeckCardSlot { CardId = "DK_C", Num = 1 }).Result);
                Assert.Equal("Second", CollectionManager.Get().GetDecks().Values.Last().Name);

                // Hero 0 with no slots fails and adds nothing, leaving two new decks in all.
                Assert.False(NewDeck("Nobody", 0).Result);
                Assert.Equal(before.Count + 2, CollectionManager.Get().GetDecks().Count);
            }
            finally
            {
                // Returns to the hub so the next test starts from the same scene.
                ToScene(SceneMgr.Mode.HUB);
            }
        }

        [Fact]
        public void SelectingAnInvalidDeckResetsThePreviousBox()
        {
            var tray = new DeckPickerTrayDisplay();
            var previous = new CollectionDeckBoxVisual(1010, true);
            tray.Select(previous);
            Game.Drain();

            // Box 1011 is built with false. Selecting it sends its id and is expected to reset the
            // previously selected box to mouse-off and enabled.
            SelectHook(tray, new CollectionDeckBoxVisual(1011, false));

            Assert.Equal(1011, SelectedDeckNotify.Deserialize(Game.Expect(Selected)).DeckId);
            Assert.Equal((ActorStateType.HIGHLIGHT_MOUSE_OFF, true), (previous.HighlightState, previous.Enabled));

            // A fresh tray with nothing chosen; entering the tournament scene must then announce
            // -1.
            DeckPickerTrayDisplay.Instance = new DeckPickerTrayDisplay();
            try
            {
                ToScene(SceneMgr.Mode.TOURNAMENT);
                Assert.Equal(-1, SelectedDeckNotify.Deserialize(Game.Expect(Selected)).DeckId);
            }
            finally
            {
                DeckPickerTrayDisplay.Instance = null;
                ToScene(SceneMgr.Mode.HUB);
            }
        }

        [Fact]
        public void SelectionLeavesBoxesAloneForAValidOrTheSameDeckAndTournamentSendsNothingWithADeck()
        {
            var tray = new DeckPickerTrayDisplay();
            var same = new CollectionDeckBoxVisual(1012, false);
            var previous = new CollectionDeckBoxVisual(1013, true);
            tray.Select(same);
            Game.Drain();

            // Reselecting the same box, even one built with false, still sends its id but touches
            // no box. A box built with true leaves the previous one as it was.
            SelectHook(tray, same);
            tray.Select(previous);
            SelectHook(tray, new CollectionDeckBoxVisual(1014, true));

            Assert.Equal(1012, SelectedDeckNotify.Deserialize(Game.Expect(Selected)).DeckId);
            Assert.Equal(1014, SelectedDeckNotify.Deserialize(Game.Expect(Selected)).DeckId);
            Assert.Equal((ActorStateType.HIGHLIGHT_SELECTED, false), (same.HighlightState, same.Enabled));
            Assert.Equal((ActorStateType.HIGHLIGHT_SELECTED, false), (previous.HighlightState, previous.Enabled));

            // With deck 1013 known and the tray's choice, entering the tournament scene must send
            // no selection.
            CollectionManager.Get().AddDeck(Deck(1013, "Chosen", "HERO_02"));
            DeckPickerTrayDisplay.Instance = tray;
            try
            {
                ToScene(SceneMgr.Mode.TOURNAMENT);
                Assert.True(Game.None(Selected));
            }
            finally
            {
                DeckPickerTrayDisplay.Instance = null;
                ToScene(SceneMgr.Mode.HUB);
            }
        }

        [Fact]
        public void ArenaDraftSendsTheDeckAndEachPick()
        {
            Game.Drain();
            DraftManager.Get().SetDraftDeck(Deck(1020, "Arena", "HERO_03"));
            // Setting the draft deck sends an empty info (id 0, empty name, hero 0, no slots), not
            // the contents of deck 1020.
            var begin = DeckInfo.Deserialize(Game.Expect(DraftInfo));
            Assert.Equal((0L, "", 0), (begin.Id, begin.Name, begin.HeroId));
            Assert.Empty(begin.Slots);

            var contents = new Network.DraftChoicesAndContents { Hero = new Network.CardDefinition { Name = "HERO_08" } };
            contents.DeckInfo.Cards.Add(new Network.CardUserData { DbId = 90201, Count = 2, Premium = TAG_PREMIUM.NORMAL });
            contents.DeckInfo.Cards.Add(new Network.CardUserData { DbId = 90202, Count = 1, Premium = TAG_PREMIUM.GOLDEN });
            // Cards arrive by db id: 90201 twice in normal and 90202 once in golden. They become
            // DK_A (2, 0) and DK_B (1, 1), both owned, under hero HERO_08, which is 8.
            Network.Get().Deliver(PegasusUtil.DraftChoicesAndContents.PacketID.ID, contents);
            var info = DeckInfo.Deserialize(Game.Expect(DraftInfo));
            Assert.Equal((0L, 8), (info.Id, info.HeroId));
            Assert.Equal(new[] { ("DK_A", 2, 0, true), ("DK_B", 1, 1, true) }, Slots(info));
            Assert.Equal(("Beta", 4, 90202), (info.Slots[1].Card.Name, info.Slots[1].Card.ManaCost, info.Slots[1].Card.Dbid));

            DraftManager.Get().SlotType = DraftSlotType.DRAFT_SLOT_CARD;
            // A golden DK_B picked for a card slot is sent as that slot type, db id 90202 and
            // IsGold true.
            Network.Get().Deliver(PegasusUtil.DraftChosen.PacketID.ID, new Network.DraftChosen { ChosenCard = new Network.CardDefinition { Name = "DK_B", Premium = TAG_PREMIUM.GOLDEN } });
            var chosen = DraftChosen.Deserialize(Game.Expect(NotifyExt.NotifyId.DECKS_DRAFT_CHOSEN));
            Assert.Equal(((uint)DraftSlotType.DRAFT_SLOT_CARD, 90202, true), (chosen.Type, chosen.Dbid, chosen.IsGold));
        }
    }
}
