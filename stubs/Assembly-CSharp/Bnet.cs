// Plain stand-in of the game client: battle.net accounts, players and presence. The host (a test
// or the example) makes the players and adds them to the presence manager.
using System.Collections.Generic;

namespace bgs
{
    public class Map<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }

    public class BnetEntityId
    {
        private ulong m_hi;
        private ulong m_lo;

        public BnetEntityId(ulong hi, ulong lo)
        {
            m_hi = hi;
            m_lo = lo;
        }

        public ulong GetHi() => m_hi;

        public ulong GetLo() => m_lo;

        public void SetHi(ulong hi) => m_hi = hi;

        public void SetLo(ulong lo) => m_lo = lo;

        public bool Matches(BnetEntityId other) => other != null && other.m_hi == m_hi && other.m_lo == m_lo;

        public override string ToString() => $"[{m_hi}, {m_lo}]";
    }

    public class BnetGameAccountId : BnetEntityId
    {
        public BnetGameAccountId(ulong hi, ulong lo) : base(hi, lo)
        {
        }
    }
}

public class BnetGameAccountId : bgs.BnetGameAccountId
{
    public BnetGameAccountId(ulong hi, ulong lo) : base(hi, lo)
    {
    }
}

public class BnetAccountId : bgs.BnetEntityId
{
    public BnetAccountId(ulong hi, ulong lo) : base(hi, lo)
    {
    }
}

public class BnetAccount
{
    private readonly BnetAccountId m_id;
    private readonly string m_battleTag;
    private bool m_appearingOffline;

    public BnetAccount(BnetAccountId id, string battleTag)
    {
        m_id = id;
        m_battleTag = battleTag;
    }

    public BnetAccountId GetId() => m_id;

    public string GetBattleTag() => m_battleTag;

    public bool IsAppearingOffline() => m_appearingOffline;

    public void SetAppearingOffline(bool appearingOffline) => m_appearingOffline = appearingOffline;

    public BnetAccount Clone()
    {
        var clone = new BnetAccount(new BnetAccountId(m_id.GetHi(), m_id.GetLo()), m_battleTag);
        clone.m_appearingOffline = m_appearingOffline;
        return clone;
    }
}

public class BnetGameAccount
{
    private readonly BnetGameAccountId m_id;
    private readonly bgs.Map<uint, object> m_gameFields = new bgs.Map<uint, object>();

    public BnetGameAccount(BnetGameAccountId id)
    {
        m_id = id;
    }

    /// <summary>Host's side: the client version and environment the account reports.</summary>
    public string ClientVersion { get; set; } = "";
    public string ClientEnv { get; set; } = "";

    public BnetGameAccountId GetId() => m_id;

    public bgs.Map<uint, object> GetGameFields() => m_gameFields;

    public object GetGameField(uint id) => m_gameFields.TryGetValue(id, out var value) ? value : null;

    public void SetGameField(uint id, object value) => m_gameFields[id] = value;

    public bool TryGetGameFieldBytes(uint id, out byte[] value)
    {
        value = GetGameField(id) as byte[];
        return value != null;
    }

    public string GetClientVersion() => ClientVersion;

    public string GetClientEnv() => ClientEnv;

    public BnetGameAccount Clone()
    {
        var clone = new BnetGameAccount(new BnetGameAccountId(m_id.GetHi(), m_id.GetLo()))
        {
            ClientVersion = ClientVersion,
            ClientEnv = ClientEnv,
        };
        foreach (var field in m_gameFields)
            clone.m_gameFields[field.Key] = field.Value;
        return clone;
    }
}

public class BnetPlayer
{
    private readonly BnetAccount m_account;
    private readonly BnetGameAccount m_hearthstoneGameAccount;

    public BnetPlayer(BnetAccount account, BnetGameAccount hearthstoneGameAccount)
    {
        m_account = account;
        m_hearthstoneGameAccount = hearthstoneGameAccount;
    }

    public BnetAccount GetAccount() => m_account;

    public BnetAccountId GetAccountId() => m_account?.GetId();

    public BnetGameAccount GetHearthstoneGameAccount() => m_hearthstoneGameAccount;

    public BnetGameAccountId GetHearthstoneGameAccountId() => m_hearthstoneGameAccount?.GetId();

    public BnetGameAccount GetBestGameAccount() => m_hearthstoneGameAccount;

    public BnetGameAccountId GetBestGameAccountId() => GetBestGameAccount()?.GetId();

    public bool IsAppearingOffline() => m_account != null && m_account.IsAppearingOffline();

    public BnetPlayer Clone() => new BnetPlayer(m_account?.Clone(), m_hearthstoneGameAccount?.Clone());
}

public class BnetPresenceMgr
{
    private static readonly BnetPresenceMgr s_instance = new BnetPresenceMgr();
    private readonly List<BnetPlayer> m_players = new List<BnetPlayer>();

    public static BnetPresenceMgr Get() => s_instance;

    /// <summary>Host's side: the local player, logged in.</summary>
    public BnetPlayer MyPlayer { get; set; }

    /// <summary>Host's side: another player whose presence the client knows.</summary>
    public void AddPlayer(BnetPlayer player) => m_players.Add(player);

    public BnetPlayer GetMyPlayer() => MyPlayer;

    public BnetGameAccountId GetMyGameAccountId() => MyPlayer?.GetHearthstoneGameAccountId();

    public BnetPlayer GetPlayer(bgs.BnetGameAccountId id)
    {
        if (MyPlayer != null && MyPlayer.GetHearthstoneGameAccountId().Matches(id))
            return MyPlayer;
        return m_players.Find(p => p.GetHearthstoneGameAccountId().Matches(id));
    }
}

public class BnetPlayerChangelist
{
    private readonly List<BnetPlayer> m_changed = new List<BnetPlayer>();

    /// <summary>Host's side: a player whose presence changed.</summary>
    public void AddChange(BnetPlayer player) => m_changed.Add(player);

    public BnetPlayer FindChange(bgs.BnetGameAccountId id) => m_changed.Find(p => p.GetHearthstoneGameAccountId().Matches(id));
}

public class BnetFriendMgr
{
    private static readonly BnetFriendMgr s_instance = new BnetFriendMgr();
    private readonly List<BnetPlayer> m_friends = new List<BnetPlayer>();

    public static BnetFriendMgr Get() => s_instance;

    /// <summary>Host's side: a friend of the local player.</summary>
    public void AddFriend(BnetPlayer player) => m_friends.Add(player);

    public bool IsFriend(BnetPlayer player) => m_friends.Exists(f => f.GetAccountId().Matches(player.GetAccountId()));
}
