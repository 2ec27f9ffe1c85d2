/*
 * Singleton that connects deck and collection data to an external client. The request handlers
 * OnGetDecksHandler, OnGetDeckInfoHandler, OnNewDeckHandler and OnGetCardsHandler fill a
 * ResponMsg. Event listeners and static hooks push notifications through NotifyExt for deck
 * selection, arena draft progress and deck-list refresh. GetDeckInfo sends id 0 to the draft deck,
 * the stored dungeon-crawl id or -1 to the deck captured by HandleGameSaveDataHook, and any other
 * id to CollectionManager. New decks are made by serializing a shareable deck to the clipboard and
 * pasting it in the collection manager scene, switching to that scene first if needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using bgs;
using MiniJSON;
using PegasusShared;
using PegasusUtil;
using UnityEngine;

namespace Elrevex
{
    class Decks
    {
        private static Decks s_instance = new Decks();
        /// <summary>
        /// Guards listener registration; reset on failure so Init can be retried.
        /// </summary>
        private bool m_inited = false;
        /// <summary>
        /// Captured by HandleGameSaveDataHook from the hooked object; null until that hook has run.
        /// </summary>
        private CollectionDeck m_dungeonCrawlDeck = null;
        /// <summary>
        /// Id of the precon deck for the dungeon-crawl class; GetDeckInfo maps this id, and also
        /// -1, to m_dungeonCrawlDeck.
        /// </summary>
        private long m_dungeonCrawlDeckID = -1;

        public static Decks Get()
        {
            return s_instance;
        }

        /// <summary>
        /// Registers the scene-loaded listener, the draft-deck-set listener and the two draft
        /// network handlers once. On failure the flag is reset, the message logged and a generic
        /// exception thrown.
        /// </summary>
        public void Init()
        {
            if (false == m_inited)
            {
                m_inited = true;
                try
                {
                    SceneMgr.Get().RegisterSceneLoadedEvent(OnSceneLoadedHandler);
                    DraftManager.Get().RegisterDraftDeckSetListener(OnDraftBegin);
                    Network.Get().RegisterNetHandler(PegasusUtil.DraftChoicesAndContents.PacketID.ID, OnDraftChoicesAndContents, null);
                    Network.Get().RegisterNetHandler(PegasusUtil.DraftChosen.PacketID.ID, OnDraftChosen, null);
                }
                catch (Exception e)
                {
                    m_inited = false;
                    Util.LogErr("Init RecordMgr Err: " + e.Message);
                    throw new Exception("Init RecordMgr Err");
                }
            }
        }

        /// <summary>
        /// On entering tournament mode with no deck selected in the picker, -1 is sent as the
        /// selected deck id. If a deck is selected, or the tray does not exist, nothing is sent.
        /// </summary>
        private void OnSceneLoadedHandler(SceneMgr.Mode mode, PegasusScene scene, object userData)
        {
            try
            {
                if (mode == SceneMgr.Mode.TOURNAMENT)
                {
                    var tray = DeckPickerTrayDisplay.Get();
                    if (tray != null && tray.GetSelectedCollectionDeck() == null)
                    {
                        SendSelectedDeckNotify(-1);
                    }
                }
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnSceneLoadedHandler Err: ${0}", e.Message));
            }
        }

        /// <summary>
        /// Sends an empty DeckInfo (Id 0, empty name, hero 0) at the start of a draft. Id 0 is the
        /// id GetDeckInfo maps to the draft deck.
        /// </summary>
        private void OnDraftBegin(CollectionDeck deck)
        {
            try
            {
                Util.LogInfo("OnDraftBegin");
                DeckInfo info = new DeckInfo()
                {
                    Id = 0,
                    Name = "",
                    HeroId = 0
                };
                SendDraftDeckInfo(info);
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnDraftBegin Exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Builds the draft deck from the latest choices-and-contents packet: Id 0, hero from the
        /// hero name, and one slot per card entry. A null packet sends nothing. A null Hero leaves
        /// HeroId at its default.
        /// </summary>
        private void OnDraftChoicesAndContents()
        {
            try
            {
                Util.LogInfo("OnDraftChoicesAndContents");
                Network.DraftChoicesAndContents notice = Network.GetDraftChoicesAndContents();
                if (notice != null)
                {
                    var info = new DeckInfo();
                    info.Id = 0;
                    info.Name = "";
                    if (notice.Hero != null)
                    {
                        // Stays 0 when the hero name is empty, so the client gets hero 0 instead
                        // of a lookup on an empty name.
                        info.HeroId = 0;
                        if (string.IsNullOrEmpty(notice.Hero.Name) == false)
                        {
                            info.HeroId = (int)ID2Name.GetHeroType(notice.Hero.Name);
                        }
                    }
                    List<SlotInfo> slots = new List<SlotInfo>();
                    foreach (Network.CardUserData card in notice.DeckInfo.Cards)
                    {
                        SlotInfo slot = new SlotInfo();
                        slot.Num = card.Count;
                        // Draft cards are always marked owned here, unlike collection decks, which
                        // copy the slot's own flag.
                        slot.Owned = true;
                        // All-or-nothing per entry: a golden entry with Count 2 gives GoldNum 2,
                        // and a normal entry gives 0.
                        slot.GoldNum = (card.Premium == global::TAG_PREMIUM.GOLDEN) ? card.Count : 0;
                        // The card is rebuilt from its id string. CardIdToCard always uses NORMAL
                        // premium, so golden status is carried only by GoldNum.
                        CollectibleCard extCard = CardIdToCard(GameUtils.TranslateDbIdToCardId(card.DbId, true));
                        CardInfo cardInfo = CopyToCardInfo(extCard);
                        slot.Card = cardInfo;
                        slots.Add(slot);
                    }
                    info.Slots = slots;

                    SendDraftDeckInfo(info);
                }
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnDraftChoicesAndContents Exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Reports the picked card with the draft manager's current slot type, its db id translated
        /// from the card id, and whether it is golden.
        /// </summary>
        private void OnDraftChosen()
        {
            try
            {
                Network.DraftChosen chosen = Network.GetDraftChosen();
                int dbid = GameUtils.TranslateCardIdToDbId(chosen.ChosenCard.Name, true);
                bool isGold = chosen.ChosenCard.Premium == global::TAG_PREMIUM.GOLDEN;
                SendDraftCardChosen(DraftManager.Get().GetSlotType(), dbid, isGold);
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnDraftChosen Exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Static hook on the deck picker. It first reports the clicked deck's id. If that deck is
        /// not valid, the previously selected box (read from a private field) is reset to mouse-off
        /// highlight and re-enabled, unless it is the clicked box itself.
        /// </summary>
        private static void SelectCustomDeckHook(object thiz, CollectionDeckBoxVisual deckbox, bool showTrayForPhone)
        {
            try
            {
                if (deckbox != null)
                {
                    SendSelectedDeckNotify(deckbox.GetDeckID());
                    if (!deckbox.IsValid())
                    {
                        CollectionDeckBoxVisual box = Util.GetPrivateField<CollectionDeckBoxVisual>(thiz as DeckPickerTrayDisplay,  "m_selectedCustomDeckBox");
                        if (box != null && box != deckbox)
                        {
                            box.SetHighlightState(ActorStateType.HIGHLIGHT_MOUSE_OFF);
                            box.SetEnabled(true);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("SelectCustomDeckHook Err: ${0}", e.Message));
            }
        }

        /// <summary>
        /// Passes the callback to CollectionManager's request for decks whose contents are not
        /// loaded yet. Errors are logged only.
        /// </summary>
        public void RefreshDecks(CollectionManager.DelOnAllDeckContents callback = null)
        {
            try
            {
                CollectionManager.Get().RequestDeckContentsForDecksWithoutContentsLoaded(callback);
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("Refresh Deck exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Answers at once with the keys of CollectionManager's deck dictionary and starts a
        /// contents refresh whose callback sends DECKS_INFO_REFRESHED_NOTIFY. The client can
        /// refetch details after that notification. Result is always set true here.
        /// </summary>
        public void OnGetDecksHandler(RequestMsg req, ResponMsg rsp)
        {
            RefreshDecks(DelOnAllDeckContents);
            ListDecksRespon respon = new ListDecksRespon();
            respon.DeckIds = Enumerable.ToList(Enumerable.Select(CollectionManager.Get().GetDecks(), deck => deck.Key));

            rsp.ListDeck = respon;
            rsp.Result = true;
        }

        private void DelOnAllDeckContents()
        {
            try
            {
                NotifyExt.Get().SendNotify(NotifyExt.NotifyId.DECKS_INFO_REFRESHED_NOTIFY, null);
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("DelOnAllDeckContents exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Static hook that reads the deck and class from private fields of the hooked object,
        /// stores the deck, and stores the id of that class's precon deck. If the deck is null, the
        /// log line throws, so the stored id stays as it was and the error is logged.
        /// </summary>
        public static void HandleGameSaveDataHook(object thiz, List<long> deckCardList)
        {
            try
            {
                Get().m_dungeonCrawlDeck = Util.GetPrivateField<CollectionDeck>(thiz, "m_dungeonCrawlDeck");
                Util.LogInfo(string.Format("m_dungeonCrawlDeck: {0}", Get().m_dungeonCrawlDeck.ID));
                var heroClass = Util.GetPrivateField<TAG_CLASS>(thiz, "m_deckClass");
                Get().m_dungeonCrawlDeckID = CollectionManager.Get().GetPreconDeck(heroClass).ID;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("SetUpDeckListHook exception: {0}", e.Message));
            }
        }

        public CollectionDeck GetDungeonCrawlDeck()
        {
            return m_dungeonCrawlDeck;
        }

        /// <summary>
        /// Returns null when no deck is found for the id or when any step throws; the exception is
        /// logged at info level. A null or empty deck name becomes an empty string. Example: id 0
        /// reads the draft deck, and id -1 reads the dungeon-crawl deck even before
        /// HandleGameSaveDataHook has run, giving null then.
        /// </summary>
        public DeckInfo GetDeckInfo(long id)
        {
            try
            {
                CollectionDeck dck;
                if (id == 0)
                {
                    dck = DraftManager.Get().GetDraftDeck();
                }
                else if (id == m_dungeonCrawlDeckID || id == -1)
                {
                    dck = GetDungeonCrawlDeck();
                }
                else
                {
                    dck = CollectionManager.Get().GetDeck(id);
                }
                if (dck != null)
                {
                    var info = new DeckInfo()
                    {
                        Id = dck.ID,
                        Name = string.IsNullOrEmpty(dck.Name) ? "" : dck.Name,
                        HeroId = (int)ID2Name.GetHeroType(dck.HeroCardID),
                        Slots = GetSlotsInfo(dck)
                    };
                    return info;
                }
                return null;
            }
            catch (Exception e)
            {
                Util.LogInfo(string.Format("GetDeckInfo exception: {0}", e.Message));
                return null;
            }
        }

        /// <summary>
        /// Each requested id is looked up in order. Ids with no deck are skipped, so the response
        /// can be shorter than the request. Result is always true.
        /// </summary>
        public void OnGetDeckInfoHandler(RequestMsg req, ResponMsg rsp)
        {
            DeckInfoRespon respon = new DeckInfoRespon();
            respon.DeckInfos = new List<DeckInfo>();
            List<long> reqids = req.DeckInfo.Id;
            Util.LogInfo("[HtTest] for star");
            foreach (long id in reqids)
            {
                Util.LogInfo(string.Format("[HtTest] id = {0}", id));
                var info = GetDeckInfo(id);
                Util.LogInfo(string.Format("[HtTest] get id = {0} over", id));
                if (info != null)
                {
                    respon.DeckInfos.Add(info);
                }
            }
            Util.LogInfo("[HtTest] for over");
            rsp.DeckInfo = respon;
            rsp.Result = true;
        }

        /// <summary>
        /// Combines the card record and entity definition for the id. Premium is always NORMAL, so
        /// ownership and golden data must come from elsewhere.
        /// </summary>
        private CollectibleCard CardIdToCard(string cardId)
        {
            return new CollectibleCard(GameUtils.GetCardRecord(cardId), DefLoader.Get().GetEntityDef(cardId), TAG_PREMIUM.NORMAL);
        }

        /// <summary>
        /// Plain field copy. SellCost and BuyCost come from the crafting costs, and Owned is the
        /// owned count, not a flag.
        /// </summary>
        private CardInfo CopyToCardInfo(CollectibleCard ci)
        {
            return new CardInfo()
            {
                CardId = ci.CardId,
                Name = ci.Name,
                ManaCost = ci.ManaCost,
                Health = ci.Health,
                Attack = ci.Attack,
                SellCost = ci.CraftSellCost,
                BuyCost = ci.CraftBuyCost,
                Owned = ci.OwnedCount,
                Dbid = ci.CardDbId,
            };
        }

        /// <summary>
        /// One SlotInfo per deck slot. GoldNum is the golden copy count within the slot, and Num is
        /// the slot's total count.
        /// </summary>
        private List<SlotInfo> GetSlotsInfo(CollectionDeck deck)
        {
            List<SlotInfo> slots = new List<SlotInfo>();
            CollectionManager cm = CollectionManager.Get();
            foreach (CollectionDeckSlot slot in deck.GetSlots())
            {
                SlotInfo info = new SlotInfo();
                info.Num = slot.Count;
                info.Owned = slot.Owned;
                info.GoldNum = slot.GetCount(TAG_PREMIUM.GOLDEN);
                CollectibleCard card = CardIdToCard(slot.CardID);
                CardInfo cardinfo = CopyToCardInfo(card);
                info.Card = cardinfo;
                slots.Add(info);
            }
            return slots;
        }

        /// <summary>
        /// One-shot listener: when the collection manager loads, the pending clipboard deck is
        /// pasted. Loads in other modes leave the listener registered and waiting.
        /// </summary>
        private void SceneLoadedCallback(SceneMgr.Mode mode, PegasusScene scene, object userData)
        {
            if (mode == SceneMgr.Mode.COLLECTIONMANAGER)
            {
                try
                {
                    Util.LogInfo("scene loaded, deck new create.");
                    PasteDeck();
                    return;
                }
                catch (Exception e)
                {
                    Util.LogInfo(string.Format("scene loaded, deck new create exception: {0}", e.Message));
                    return;
                }
                finally
                {
                    // The finally block runs after either return, so the listener is removed
                    // whether the paste succeeded or threw.
                    var res = SceneMgr.Get().UnregisterSceneLoadedEvent(SceneLoadedCallback);
                    Util.LogInfo(string.Format("unregist scene loaded event: {0}", res));
                }
            }
        }

        private void PasteDeck()
        {
            CollectionManagerDisplay.Get().PasteFromClipboardIfValidOrShowStatusMessage();
        }

        /// <summary>
        /// Builds DeckContents from the request slots with premium 0, resolves the hero card
        /// through ID2Name, serializes a ShareableDeck to the clipboard, and then pastes it in the
        /// collection manager. Result is set true only if every step succeeds; on an exception it
        /// is left unchanged and the error is logged.
        /// </summary>
        public void OnNewDeckHandler(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                NewDeckRequest newDeck = req.NewDeck;
                DeckContents dckcont = new DeckContents();
                foreach (NewDeckCardSlot slot in newDeck.Slots)
                {
                    // A non-empty CardId wins and is translated to a db id; only when CardId is
                    // empty is the slot's Dbid used directly.
                    int dbid = !string.IsNullOrEmpty(slot.CardId) ? GameUtils.TranslateCardIdToDbId(slot.CardId, true) : slot.Dbid;
                    dckcont.Cards.Add(new DeckCardData{Def = new PegasusShared.CardDef{Asset = dbid, Premium = 0}, Qty = slot.Num});
                }
                string heroCardID = ID2Name.GetHeroCardId((ID2Name.HeroType)newDeck.HeroId);
                Util.LogInfo(string.Format("heroCardID: {0}", heroCardID));
                int heroDBID = GameUtils.TranslateCardIdToDbId(heroCardID, true);
                Util.LogInfo(string.Format("heroDBID: {0}", heroDBID));
                FormatType format = (FormatType)newDeck.FormatType;
                Util.LogInfo(string.Format("heroDBID: {0}", format));
                
                var newShareDeck = new ShareableDeck(newDeck.Name, heroDBID, dckcont, format, false);
                ClipboardUtils.CopyToClipboard(newShareDeck.Serialize(true));
                Util.LogInfo("OnNewDeckHandler OK");

                // goto the create page
                if (SceneMgr.Get().GetMode() != SceneMgr.Mode.COLLECTIONMANAGER)
                {
                    // Registered before the mode change, so the paste runs when the collection
                    // manager scene finishes loading.
                    SceneMgr.Get().RegisterSceneLoadedEvent(SceneLoadedCallback);
                    SceneMgr.Get().SetNextMode(SceneMgr.Mode.COLLECTIONMANAGER);
                }
                else
                {
                    // Already in the collection manager, so the paste happens immediately without
                    // waiting for a load event.
                    PasteDeck();
                }
                rsp.Result = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnNewDeckHandler exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// Returns only cards with OwnedCount above zero, converted with CopyToCardInfo. Result is
        /// false if anything throws.
        /// </summary>
        public void OnGetCardsHandler(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                IEnumerable<CollectibleCard> cards;
                cards = Enumerable.Where(CollectionManager.Get().GetAllCards(), (c) => c.OwnedCount > 0);
                GetCardsRespon resp = new GetCardsRespon();
                resp.Cards = new List<CardInfo>();
                foreach (var card in cards)
                {
                    CardInfo extCard = CopyToCardInfo(card);
                    resp.Cards.Add(extCard);
                }
                rsp.GetCards = resp;
                rsp.Result = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnGetCardsHandler exception: {0}", e.Message));
                rsp.Result = false;
            }
        }

        /// <summary>
        /// Deck id -1 means no deck is selected, as sent by OnSceneLoadedHandler.
        /// </summary>
        private static void SendSelectedDeckNotify(long deckid)
        {
            var notify = new SelectedDeckNotify()
            {
                DeckId = deckid,
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.DECKS_SELECTED_DECK, SelectedDeckNotify.SerializeToBytes(notify));
        }

        private static void SendDraftDeckInfo(DeckInfo info)
        {
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.DECKS_DRAFT_INFO, DeckInfo.SerializeToBytes(info));
        }

        /// <summary>
        /// The draft slot type is sent as its numeric value cast to uint.
        /// </summary>
        private static void SendDraftCardChosen(DraftSlotType type, int dbid, bool isGold)
        {
            var chosen = new DraftChosen()
            {
                Type = (uint)type,
                Dbid = dbid,
                IsGold = isGold,
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.DECKS_DRAFT_CHOSEN, DraftChosen.SerializeToBytes(chosen));
        }
    }
}
