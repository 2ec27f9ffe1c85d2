// Plain stand-in of the game client: spectating. SpectatePlayer sends the client to the game
// that the target's join info (game field 21) names; the host reads it back from SpectateTarget.
using System.Collections.Generic;

public class SpectatorManager
{
    private const uint JOIN_INFO_FIELD_ID = 21u;
    private static readonly SpectatorManager s_instance = new SpectatorManager();

#pragma warning disable CS0169 // read by reflection
    private BnetGameAccountId m_spectateeOpposingSide;
#pragma warning restore CS0169
    private readonly List<bgs.BnetEntityId> m_kickedMe = new List<bgs.BnetEntityId>();
    private readonly List<bgs.BnetEntityId> m_invitedMe = new List<bgs.BnetEntityId>();

    public static SpectatorManager Get() => s_instance;

    /// <summary>Host's side: the player last asked to be spectated.</summary>
    public BnetPlayer SpectateTarget { get; private set; }

    /// <summary>Host's side: how often the exit from a spectated game was sent.</summary>
    public int ExitsSent { get; private set; }

    /// <summary>Host's side: who kicked the local player from a game, who invited it.</summary>
    public void AddKickedMe(bgs.BnetEntityId id) => m_kickedMe.Add(id);

    public void AddInvitedMe(bgs.BnetEntityId id) => m_invitedMe.Add(id);

    public bool CanSpectate(BnetPlayer player)
    {
        if (player == null || player == BnetPresenceMgr.Get().GetMyPlayer())
            return false;
        return BnetFriendMgr.Get().IsFriend(player) || FiresideGatheringManager.Get().IsPlayerInMyFSG(player);
    }

    public void SpectatePlayer(BnetPlayer player)
    {
        SpectateTarget = player;
        GameMgr.Get().Spectator = true;
        SceneMgr.Get().SetNextMode(SceneMgr.Mode.GAMEPLAY);
    }

    public void LeaveSpectatorMode()
    {
        SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
    }

    private void EndSpectatorMode(bool wasKnownSpectating)
    {
        ExitsSent++;
        GameMgr.Get().Spectator = false;
    }

    public bool IsSpectatingPlayer(bgs.BnetGameAccountId id)
        => GameMgr.Get().IsSpectator() && SpectateTarget != null && SpectateTarget.GetHearthstoneGameAccountId().Matches(id);

    private bool IsPlayerInGame(bgs.BnetGameAccountId id) => IsSpectatingPlayer(id);

    public bool HasPreviouslyKickedMeFromGame(bgs.BnetGameAccountId id, SpectatorProto.JoinInfo gameHandle)
        => m_kickedMe.Exists(k => k.Matches(id));

    public bool HasInvitedMeToSpectate(bgs.BnetGameAccountId id) => m_invitedMe.Exists(k => k.Matches(id));

    public static SpectatorProto.JoinInfo GetSpectatorGameHandleFromPlayer(BnetPlayer player)
        => GetJoinInfo(player.GetBestGameAccount());

    /// <summary>A slot is free when the account's join info has room for one more spectator.</summary>
    public static bool IsSpectatorSlotAvailable(BnetGameAccount account)
    {
        var info = GetJoinInfo(account);
        return info != null && info.IsJoinable && info.CurrentNumSpectators < info.MaxNumSpectators;
    }

    private static SpectatorProto.JoinInfo GetJoinInfo(BnetGameAccount account)
    {
        return account?.GetGameField(JOIN_INFO_FIELD_ID) is byte[] raw ? SpectatorProto.JoinInfo.Deserialize(raw) : null;
    }
}

public class FiresideGatheringManager
{
    private static readonly FiresideGatheringManager s_instance = new FiresideGatheringManager();

    private readonly List<BnetPlayer> m_pendingPatrons = new List<BnetPlayer>();

    public static FiresideGatheringManager Get() => s_instance;

    /// <summary>Host's side: a patron of the local player's gathering.</summary>
    public void AddPendingPatron(BnetPlayer player) => m_pendingPatrons.Add(player);

    public bool IsPlayerInMyFSG(BnetPlayer player)
        => m_pendingPatrons.Exists(p => p.GetAccountId().Matches(player.GetAccountId()) && p.GetBestGameAccountId().Matches(player.GetBestGameAccountId()));
}

public static class ApplicationMgr
{
    /// <summary>Host's side: whether this is a public build.</summary>
    public static bool Public { get; set; }

    public static bool IsPublic() => Public;
}

public class ReturningPlayerMgr
{
    private static readonly ReturningPlayerMgr s_instance = new ReturningPlayerMgr();

    public static ReturningPlayerMgr Get() => s_instance;

    /// <summary>Host's side.</summary>
    public bool IsInReturningPlayerModeAndOnRails { get; set; }
}
