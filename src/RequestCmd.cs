/*
 * Numbers the commands a request can carry. Explicit values at 0, 6, 10, 15, 20 and 25 pin
 * checkpoints, and members between them count up by one, so CmdGetDecks is 9.
 */
using System.Security.Cryptography;


namespace Elrevex
{
    public enum RequestCmd
    {
		CmdUnknow = 0,
        CmdInstallWinMsgHook,
        CmdLoadHSServerDLL,
        CmdUIMappingInit,
        CmdDraw,
		CmdSetupMsgHookCfg,
        /// <summary>
        /// Inserting a member just before a checkpoint would give two members the same value.
        /// </summary>
        CmdCreateButton = 6,
        CmdCloseButton,
        CmdGetUIInfo,
        CmdGetDecks,
		CmdGetDeckInfos = 10,
        CmdReplayStart,
        CmdReplaySwitchRound,
        CmdReplayStop,
        CmdReplayPause,
		CmdReplayResume = 15,
        CmdNewDeck,
        CmdGetCards,
        CmdChangeButton,
        CmdInitCommonService,
		CmdGetPlayerFullName = 20,
        CmdGetAccountId,
        CmdGetWindowSize,
        CmdGetScene,
        CmdClearDraw,
		CmdGetVersion = 25
    }
}
