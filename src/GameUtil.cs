/*
 * Two request handlers that fill the response with the player's BattleTag and game account id from
 * the presence manager. On an exception the error is logged and Result is left unset.
 */
using System;

namespace Elrevex
{
    class GameUtil
    {
        public static void OnGetPlayerFullName(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                GetPlayerFullNameRsp nameRsp = new GetPlayerFullNameRsp();
                // The BattleTag is turned into a string with ToString before it is placed in the
                // response.
                nameRsp.Name = BnetPresenceMgr.Get().GetMyPlayer().GetAccount().GetBattleTag().ToString();
                rsp.GetName = nameRsp;
                rsp.Result = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnGetPlayerFullName Excepiton: ${0}", e.Message));
            }
        }

        public static void OnGetAccoutId(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                // The account id is split into its Hi and Lo halves for the BNetId in the
                // response.
                bgs.BnetGameAccountId bnetGameAccountId = BnetPresenceMgr.Get().GetMyGameAccountId();
                ulong lo = bnetGameAccountId.GetLo();
                // A Lo of zero is replaced by the backup value held by ReplayerMgr. Hi is always
                // taken from the presence manager.
                lo = lo != 0 ? lo : ReplayerMgr.Get().GetAccountIDLowBackup();
                GetAccountIdRsp nameRsp = new GetAccountIdRsp()
                {
                    Id = new BNetId(){Hi = bnetGameAccountId.GetHi(), Lo = lo}
                };
                rsp.GetAcid = nameRsp;
                rsp.Result = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnGetAccoutId Excepiton: ${0}", e.Message));
            }
        }
    }
}
