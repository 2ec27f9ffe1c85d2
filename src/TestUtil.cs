/*
 * Diagnostic helpers that write game data to the log. Init dumps every card record from the game's
 * card database asset bundle as a quoted id and name pair, then logs the file version of
 * Hearthstone.exe. CanSpectate works through a series of conditions for spectating a player. At
 * the first condition that fails, it logs a distinct message and returns false. It reads a private
 * field and calls a private method of SpectatorManager by name through Util helpers.
 */
using System;
using bgs;
using Hearthstone;
using UnityEngine;
using System.Diagnostics;

namespace Elrevex
{
    class TestUtil
    {
        private static TestUtil s_instance = new TestUtil();

        public static TestUtil Get() => s_instance;

        public void Init()
        {
            // GetCardIdName catches nothing, so an exception there also skips VersionTest.
            GetCardIdName();
            VersionTest();
        }
        
        private void GetCardIdName()
        {
            var bundle = DbfShared.GetAssetBundle();
            if (bundle != null)
            {
                // This is a direct cast, so an asset of another type throws instead of giving
                // null. The null check only covers LoadAsset returning null.
                CardDbfAsset dbfAsset = (CardDbfAsset)bundle.LoadAsset("assets/game/dbf-asset/card.asset");
                if (dbfAsset != null)
                {
                    foreach (var record in dbfAsset.Records)
                    {
                        // Each record becomes one log line: a quoted key, a colon, then the quoted
                        // localized name.
                        Elrevex.Util.LogInfo($"\"{record.NoteMiniGuid}\" : \"{record.Name.GetString(true)}\"");
                    }
                }
            }
            else
            {
                Elrevex.Util.LogInfo("dbf AssetBundle.LoadFromFile fail");
            }
        }

        private void VersionTest()
        {
            try
            {
                // The relative path resolves against the process working directory. A missing file
                // throws, and the catch below logs it.
                FileVersionInfo fi = FileVersionInfo.GetVersionInfo("Hearthstone.exe");
                // For example, parts 25, 0, 3 and 12345 give the string "25.0.3.12345".
                string version = string.Format(
                    "{0}.{1}.{2}.{3}",
                    fi.FileMajorPart, fi.FileMinorPart, fi.FileBuildPart, fi.FilePrivatePart);
                Elrevex.Util.LogInfo($"Version : {version}");
            }
            catch (Exception e)
            {
                Elrevex.Util.LogInfo("Get Version Err : " + e);
            }
        }

        public bool CanSpectate(BnetPlayer player)
        {
            SpectatorManager mgr = SpectatorManager.Get();
            BnetPlayer myPlayer = BnetPresenceMgr.Get().GetMyPlayer();
            // Rejects a player equal to the local player.
            if(myPlayer == player)
            {
                Elrevex.Util.LogErr("GetMyPlayer fail");
                return false;
            }
            // The target must be a friend or in the same fireside gathering; failing both rejects.
            if(!BnetFriendMgr.Get().IsFriend(player) && !FiresideGatheringManager.Get().IsPlayerInMyFSG(player))
            {
                Elrevex.Util.LogErr("IsInSpectableContextWithPlayer fail");
                return false;
            }
            BnetGameAccountId bnetGameAccountId = player.GetHearthstoneGameAccountId();
            if(mgr.IsSpectatingPlayer(bnetGameAccountId))
            {
                Elrevex.Util.LogErr("IsSpectatingPlayer fail");
                return false;
            }
            // Both sides are cast to BnetEntityId, so the comparison uses that type's != operator.
            // A non-null private m_spectateeOpposingSide blocks spectating.
            if((BnetEntityId)Elrevex.Util.GetPrivateField<BnetGameAccountId>(mgr, "m_spectateeOpposingSide") != (BnetEntityId)null)
            {
                Elrevex.Util.LogErr("m_spectateeOpposingSide fail");
                return false;
            }

            // A player who kicked me earlier still passes this check if they have since invited
            // me.
            if(mgr.HasPreviouslyKickedMeFromGame(bnetGameAccountId, SpectatorManager.GetSpectatorGameHandleFromPlayer(player)) && !mgr.HasInvitedMeToSpectate(bnetGameAccountId))
            {
                Elrevex.Util.LogErr("HasPreviouslyKickedMeFromGame & HasInvitedMeToSpectate fail");
                return false;
            }
            if(GameMgr.Get().IsFindingGame())
            {
                Elrevex.Util.LogErr("IsFindingGame fail");
                return false;
            }
            if(GameMgr.Get().IsNextSpectator())
            {
                Elrevex.Util.LogErr("IsNextSpectator fail");
                return false;
            }
            BnetGameAccount bestGameAccount = player.GetBestGameAccount();
            // A full spectator slot blocks only when there is no invitation. A null best game
            // account skips this check entirely.
            if(bestGameAccount != null && !SpectatorManager.IsSpectatorSlotAvailable(bestGameAccount) && !mgr.HasInvitedMeToSpectate(bnetGameAccountId))
            {
                Elrevex.Util.LogErr("bestGameAccount & IsSpectatorSlotAvailable & HasInvitedMeToSpectate fail");
                return false;
            }
            // While already spectating, the private IsPlayerInGame check must pass for the target.
            // When not spectating, being in a game scene blocks.
            if(GameMgr.Get().IsSpectator())
            {
                if(!Elrevex.Util.CallPrivateMethod<bool>(mgr, "IsPlayerInGame", bnetGameAccountId))
                {
                    Elrevex.Util.LogErr("IsSpectator & IsPlayerInGame fail");
                    return false;
                }
            }
            else if(SceneMgr.Get().IsInGame())
            {
                Elrevex.Util.LogErr("IsSpectator & IsInGame fail");
                return false;
            }
            if(!GameUtils.AreAllTutorialsComplete())
            {
                Elrevex.Util.LogErr("IsSpectator & AreAllTutorialsComplete fail");
                return false;
            }
            // In public builds, both players' client version and environment strings must compare
            // equal.
            if(ApplicationMgr.IsPublic())
            {
                BnetGameAccount hearthstoneGameAccount = player.GetHearthstoneGameAccount();
                BnetGameAccount hearthstoneGameAccount2 = myPlayer.GetHearthstoneGameAccount();
                if(string.Compare(hearthstoneGameAccount.GetClientVersion(), hearthstoneGameAccount2.GetClientVersion()) != 0)
                {
                    Elrevex.Util.LogErr("IsPublic & 1 fail");
                    return false;
                }
                if(string.Compare(hearthstoneGameAccount.GetClientEnv(), hearthstoneGameAccount2.GetClientEnv()) != 0)
                {
                    Elrevex.Util.LogErr("IsPublic & 2 fail");
                    return false;
                }
            }
            if(SceneMgr.Get().GetMode() == SceneMgr.Mode.LOGIN)
            {
                Elrevex.Util.LogErr("GetMode = LOGIN fail");
                return false;
            }
            if(ReturningPlayerMgr.Get().IsInReturningPlayerModeAndOnRails)
            {
                Elrevex.Util.LogErr("IsInReturningPlayerModeAndOnRails fail");
                return false;
            }
            if(myPlayer.IsAppearingOffline())
            {
                Elrevex.Util.LogErr("IsAppearingOffline fail");
                return false;
            }

            // Reached only when every check above has passed.
            Elrevex.Util.LogInfo("CanSpectate OK!");
            return true;
        }
    }
}
