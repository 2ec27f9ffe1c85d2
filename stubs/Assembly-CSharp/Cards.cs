// Plain stand-in of the game client: the card table (filled by the host) and everything that
// reads it, the collection with its decks, deck strings and the clipboard, the arena draft,
// the deck picker and friendly challenges.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class DbfLocValue
{
    private readonly string m_text;

    public DbfLocValue(string text)
    {
        m_text = text;
    }

    public string GetString(bool defaultToLoadOnDemand) => m_text;
}

public class CardDbfRecord
{
    public int ID { get; set; }
    public string NoteMiniGuid { get; set; }
    public DbfLocValue Name { get; set; }
    public int Cost { get; set; }
    public int Attack { get; set; }
    public int Health { get; set; }
    public int CraftBuyCost { get; set; }
    public int CraftSellCost { get; set; }
}

/// <summary>Host's side: the game's one card table.</summary>
public static class CardTable
{
    private static readonly List<CardDbfRecord> s_records = new List<CardDbfRecord>();

    public static void Add(CardDbfRecord record) => s_records.Add(record);

    public static IEnumerable<CardDbfRecord> Records => s_records;

    public static CardDbfRecord ByCardId(string cardId) => s_records.Find(r => r.NoteMiniGuid == cardId);

    public static CardDbfRecord ByDbId(int dbId) => s_records.Find(r => r.ID == dbId);
}

public class CardDbfAsset : ScriptableObject
{
    public List<CardDbfRecord> Records { get; set; } = new List<CardDbfRecord>();
}

public static class DbfShared
{
    public static AssetBundle GetAssetBundle()
    {
        var bundle = new AssetBundle();
        bundle.Add("assets/game/dbf-asset/card.asset", new CardDbfAsset { Records = CardTable.Records.ToList() });
        return bundle;
    }
}

public class EntityDef
{
    public EntityDef(CardDbfRecord record)
    {
        Cost = record.Cost;
        Attack = record.Attack;
        Health = record.Health;
    }

    public int Cost { get; }
    public int Attack { get; }
    public int Health { get; }
}

public class DefLoader
{
    private static readonly DefLoader s_instance = new DefLoader();

    public static DefLoader Get() => s_instance;

    public EntityDef GetEntityDef(string cardId)
    {
        var record = CardTable.ByCardId(cardId);
        return record == null ? null : new EntityDef(record);
    }
}

public static class GameUtils
{
    public enum Field
    {
        EXTERNAL_6_RANK_INFO = 18,
        EXTERNAL_10_SESSION_RECORD = 22,
    }

    /// <summary>Host's side: whether the local player finished the tutorials.</summary>
    public static bool TutorialsComplete { get; set; } = true;

    public static CardDbfRecord GetCardRecord(string cardId) => CardTable.ByCardId(cardId);

    public static int TranslateCardIdToDbId(string cardId, bool showWarning = false) => CardTable.ByCardId(cardId)?.ID ?? 0;

    public static string TranslateDbIdToCardId(int dbId, bool showWarning = false) => CardTable.ByDbId(dbId)?.NoteMiniGuid;

    public static bool AreAllTutorialsComplete() => TutorialsComplete;

    public static bool ShouldShowRankedMedals() => GameMgr.Get().GetGameType() == PegasusShared.GameType.GT_RANKED;
}

public class CollectibleCard
{
    private readonly TAG_PREMIUM m_premium;

    public CollectibleCard(CardDbfRecord record, EntityDef entityDef, TAG_PREMIUM premium)
    {
        CardDbId = record.ID;
        CardId = record.NoteMiniGuid;
        Name = record.Name.GetString(true);
        CraftBuyCost = record.CraftBuyCost;
        CraftSellCost = record.CraftSellCost;
        ManaCost = entityDef.Cost;
        Attack = entityDef.Attack;
        Health = entityDef.Health;
        m_premium = premium;
    }

    public int CardDbId { get; }
    public string CardId { get; }
    public string Name { get; }
    public int ManaCost { get; }
    public int Attack { get; }
    public int Health { get; }
    public int CraftBuyCost { get; }
    public int CraftSellCost { get; }
    public int OwnedCount => CollectionManager.Get().GetOwnedCount(CardId, m_premium);
}

public class CollectionDeckSlot
{
    private readonly Dictionary<TAG_PREMIUM, int> m_counts = new Dictionary<TAG_PREMIUM, int>();

    public CollectionDeckSlot(string cardId)
    {
        CardID = cardId;
    }

    public string CardID { get; }

    public int Count => m_counts.Values.Sum();

    /// <summary>Owned when the collection holds enough copies of each premium.</summary>
    public bool Owned => m_counts.All(c => CollectionManager.Get().GetOwnedCount(CardID, c.Key) >= c.Value);

    public int GetCount(TAG_PREMIUM premium) => m_counts.TryGetValue(premium, out var count) ? count : 0;

    public void AddCard(TAG_PREMIUM premium, int count) => m_counts[premium] = GetCount(premium) + count;
}

public class CollectionDeck
{
    private readonly List<CollectionDeckSlot> m_slots = new List<CollectionDeckSlot>();

    public long ID { get; set; }
    public string Name { get; set; }
    public string HeroCardID { get; set; }
    public PegasusShared.FormatType FormatType { get; set; }
    public bool ContentsLoaded { get; set; } = true;

    public List<CollectionDeckSlot> GetSlots() => m_slots;

    /// <summary>Host's side: copies of a card put in the deck.</summary>
    public void AddCard(string cardId, TAG_PREMIUM premium, int count = 1)
    {
        var slot = m_slots.Find(s => s.CardID == cardId);
        if (slot == null)
            m_slots.Add(slot = new CollectionDeckSlot(cardId));
        slot.AddCard(premium, count);
    }
}

public class DeckCardData
{
    public PegasusShared.CardDef Def { get; set; }
    public int Qty { get; set; }
}

public class DeckContents
{
    public List<DeckCardData> Cards { get; set; } = new List<DeckCardData>();
}

public class CollectionManager
{
    public delegate void DelOnAllDeckContents();

    private static readonly CollectionManager s_instance = new CollectionManager();
    private readonly SortedDictionary<long, CollectionDeck> m_decks = new SortedDictionary<long, CollectionDeck>();
    private readonly Dictionary<TAG_CLASS, CollectionDeck> m_preconDecks = new Dictionary<TAG_CLASS, CollectionDeck>();
    private readonly Dictionary<KeyValuePair<string, TAG_PREMIUM>, int> m_owned = new Dictionary<KeyValuePair<string, TAG_PREMIUM>, int>();
    private readonly List<DelOnAllDeckContents> m_pendingContentCallbacks = new List<DelOnAllDeckContents>();

    public static CollectionManager Get() => s_instance;

    /// <summary>Host's side: the collection's decks, precon decks and owned copies.</summary>
    public void AddDeck(CollectionDeck deck) => m_decks[deck.ID] = deck;

    public void SetPreconDeck(TAG_CLASS heroClass, CollectionDeck deck) => m_preconDecks[heroClass] = deck;

    public void SetOwnedCount(string cardId, TAG_PREMIUM premium, int count) => m_owned[new KeyValuePair<string, TAG_PREMIUM>(cardId, premium)] = count;

    /// <summary>Host's side: the server sent every missing deck's contents.</summary>
    public void LoadMissingDeckContents()
    {
        foreach (var deck in m_decks.Values)
            deck.ContentsLoaded = true;
        var callbacks = m_pendingContentCallbacks.ToArray();
        m_pendingContentCallbacks.Clear();
        foreach (var callback in callbacks)
            callback?.Invoke();
    }

    public int GetOwnedCount(string cardId, TAG_PREMIUM premium)
        => m_owned.TryGetValue(new KeyValuePair<string, TAG_PREMIUM>(cardId, premium), out var count) ? count : 0;

    public SortedDictionary<long, CollectionDeck> GetDecks() => m_decks;

    public CollectionDeck GetDeck(long id) => m_decks.TryGetValue(id, out var deck) ? deck : null;

    public CollectionDeck GetPreconDeck(TAG_CLASS heroClass) => m_preconDecks.TryGetValue(heroClass, out var deck) ? deck : null;

    public List<CollectibleCard> GetAllCards()
    {
        var cards = new List<CollectibleCard>();
        foreach (var record in CardTable.Records)
            foreach (TAG_PREMIUM premium in Enum.GetValues(typeof(TAG_PREMIUM)))
                cards.Add(new CollectibleCard(record, new EntityDef(record), premium));
        return cards;
    }

    /// <summary>Calls back at once when every deck has its contents, else once they are loaded.</summary>
    public void RequestDeckContentsForDecksWithoutContentsLoaded(DelOnAllDeckContents callback = null)
    {
        if (m_decks.Values.All(d => d.ContentsLoaded))
            callback?.Invoke();
        else
            m_pendingContentCallbacks.Add(callback);
    }
}

/// <summary>A deck as a string: the deck code that players share.</summary>
public class ShareableDeck
{
    public ShareableDeck(string name, int heroDbId, DeckContents contents, PegasusShared.FormatType format, bool isArenaDeck)
    {
        Name = name;
        HeroDbId = heroDbId;
        Contents = contents;
        FormatType = format;
    }

    public string Name { get; }
    public int HeroDbId { get; }
    public DeckContents Contents { get; }
    public PegasusShared.FormatType FormatType { get; }

    /// <summary>The deck code, after a comment line with the name when comments are asked for.</summary>
    public string Serialize(bool includeComments)
    {
        using (var ms = new MemoryStream())
        using (var bw = new BinaryWriter(ms))
        {
            bw.Write((int)FormatType);
            bw.Write(HeroDbId);
            bw.Write(Contents.Cards.Count);
            foreach (var card in Contents.Cards)
            {
                bw.Write(card.Def.Asset);
                bw.Write(card.Def.Premium);
                bw.Write(card.Qty);
            }
            bw.Write(Name ?? "");
            // The game's own deck codes are base64 of varint fields that begin with a zero byte.
            // This stub instead writes little-endian 32-bit ints and a length-prefixed name, so
            // only its own Deserialize reads these codes back, and a code copied from the game is
            // not read as the same deck.
            string code = Convert.ToBase64String(ms.ToArray());
            return includeComments ? $"### {Name}\n{code}" : code;
        }
    }

    /// <summary>Null when the text holds no deck code.</summary>
    public static ShareableDeck Deserialize(string text)
    {
        try
        {
            string code = text.Split('\n').Last(line => !line.StartsWith("#")).Trim();
            using (var br = new BinaryReader(new MemoryStream(Convert.FromBase64String(code))))
            {
                var format = (PegasusShared.FormatType)br.ReadInt32();
                int hero = br.ReadInt32();
                var contents = new DeckContents();
                for (int i = br.ReadInt32(); i > 0; i--)
                    contents.Cards.Add(new DeckCardData { Def = new PegasusShared.CardDef { Asset = br.ReadInt32(), Premium = br.ReadInt32() }, Qty = br.ReadInt32() });
                return new ShareableDeck(br.ReadString(), hero, contents, format, false);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}

public static class ClipboardUtils
{
    /// <summary>Host's side: what the clipboard holds.</summary>
    public static string Text { get; set; }

    /// <summary>
    /// In this stub the text only goes to the Text property for the host to read; the game's
    /// version puts it on the system clipboard.
    /// </summary>
    public static void CopyToClipboard(string text) => Text = text;
}

public class CollectionManagerDisplay
{
    private static readonly CollectionManagerDisplay s_instance = new CollectionManagerDisplay();

    public static CollectionManagerDisplay Get() => s_instance;

    /// <summary>Host's side: the status message shown when the clipboard holds no deck.</summary>
    public string StatusMessage { get; private set; }

    /// <summary>Adds the clipboard's deck to the collection as a new deck.</summary>
    public void PasteFromClipboardIfValidOrShowStatusMessage()
    {
        var shared = ClipboardUtils.Text == null ? null : ShareableDeck.Deserialize(ClipboardUtils.Text);
        if (shared == null)
        {
            StatusMessage = "no valid deck on the clipboard";
            return;
        }
        var manager = CollectionManager.Get();
        var deck = new CollectionDeck
        {
            ID = manager.GetDecks().Count == 0 ? 1 : manager.GetDecks().Keys.Max() + 1,
            Name = shared.Name,
            HeroCardID = GameUtils.TranslateDbIdToCardId(shared.HeroDbId),
            FormatType = shared.FormatType,
        };
        foreach (var card in shared.Contents.Cards)
            deck.AddCard(GameUtils.TranslateDbIdToCardId(card.Def.Asset), (TAG_PREMIUM)card.Def.Premium, card.Qty);
        manager.AddDeck(deck);
    }
}

public class DraftManager
{
    public delegate void DraftDeckSet(CollectionDeck deck);

    private static readonly DraftManager s_instance = new DraftManager();
    private readonly List<DraftDeckSet> m_deckSetListeners = new List<DraftDeckSet>();
    private CollectionDeck m_draftDeck;

    public static DraftManager Get() => s_instance;

    /// <summary>Host's side: what the next pick is for.</summary>
    public DraftSlotType SlotType { get; set; }

    public void RegisterDraftDeckSetListener(DraftDeckSet listener) => m_deckSetListeners.Add(listener);

    public CollectionDeck GetDraftDeck() => m_draftDeck;

    public DraftSlotType GetSlotType() => SlotType;

    /// <summary>Host's side: the server set the draft deck.</summary>
    public void SetDraftDeck(CollectionDeck deck)
    {
        m_draftDeck = deck;
        foreach (var listener in m_deckSetListeners.ToArray())
            listener(deck);
    }
}

public class CollectionDeckBoxVisual
{
    private readonly long m_deckId;
    private readonly bool m_valid;

    public CollectionDeckBoxVisual(long deckId, bool valid)
    {
        m_deckId = deckId;
        m_valid = valid;
    }

    /// <summary>Host's side: how the box is shown.</summary>
    public ActorStateType HighlightState { get; private set; } = ActorStateType.HIGHLIGHT_SELECTED;
    public bool Enabled { get; private set; }

    public long GetDeckID() => m_deckId;

    public bool IsValid() => m_valid;

    public void SetHighlightState(ActorStateType state) => HighlightState = state;

    public void SetEnabled(bool enabled) => Enabled = enabled;
}

public class DeckPickerTrayDisplay
{
    private static DeckPickerTrayDisplay s_instance;
    private CollectionDeckBoxVisual m_selectedCustomDeckBox;

    /// <summary>Host's side: the deck picker is shown (null: it is not).</summary>
    public static DeckPickerTrayDisplay Instance { set => s_instance = value; }

    public static DeckPickerTrayDisplay Get() => s_instance;

    /// <summary>Host's side: the player selected a deck box.</summary>
    public void Select(CollectionDeckBoxVisual box) => m_selectedCustomDeckBox = box;

    public CollectionDeck GetSelectedCollectionDeck()
        => m_selectedCustomDeckBox == null ? null : CollectionManager.Get().GetDeck(m_selectedCustomDeckBox.GetDeckID());
}

public class FriendChallengeMgr
{
    private static readonly FriendChallengeMgr s_instance = new FriendChallengeMgr();
    private bool m_didSendChallenge;
    private long m_challengerDeckId;
    private long m_challengeeDeckId;

    public static FriendChallengeMgr Get() => s_instance;

    /// <summary>Host's side: a challenge whose decks both sides chose.</summary>
    public void SetChallenge(bool didSend, long challengerDeckId, long challengeeDeckId)
    {
        m_didSendChallenge = didSend;
        m_challengerDeckId = challengerDeckId;
        m_challengeeDeckId = challengeeDeckId;
    }

    public bool DidSendChallenge() => m_didSendChallenge;
}

/// <summary>The dungeon run's deck display, which holds the run's deck and class.</summary>
public class DungeonCrawlDeckDisplay
{
    private readonly CollectionDeck m_dungeonCrawlDeck;
    private readonly TAG_CLASS m_deckClass;

    public DungeonCrawlDeckDisplay(CollectionDeck deck, TAG_CLASS deckClass)
    {
        m_dungeonCrawlDeck = deck;
        m_deckClass = deckClass;
    }
}
