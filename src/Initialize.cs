/*
 * Main sets up notification and request dispatch, and the handler below, on the common-service
 * init request, initializes the game-side modules in a fixed order and reports success or failure
 * in the response.
 */
using System;

namespace Elrevex
{
    public class Initialize
    {
        public static int Main()
        {
            Util.LogInfo("Initialize Main called");
            NotifyExt.Get().Init();
            RequestDispatcher.Get().Init();
            return 0xC001;
        }
        public static void OnCommonServiceInitReq(RequestMsg req, ResponMsg rsp)
        {
            try
            {
                // -1 matches the default InitCommonServiceReq uses when no deck id is sent.
                long lastDeckId = -1;

                Util.LogInfo("OnCommonServiceInitReq");
                
                if (req.CommonInit != null)
                {
                    lastDeckId = req.CommonInit.LastDeckid;
                }

                // now we init the registered module
                WindowSizeMonitor.Get().Init();
                Scene.Get().Init();
                RecorderMgr.Get().Init();
                ReplayerMgr.Get().Init();
                CardTracker.Get().Init(lastDeckId);
                GameUI.Get().Init();
                Decks.Get().Init();

                // response common init ok
                rsp.Result = true;
            }
            catch (Exception e)
            {
                // An exception stops the remaining Init calls; modules already initialized stay
                // that way.
                Util.LogErr("OnCommonServiceInitReq Err: " + e.Message);
                rsp.Result = false;
            }
        }
    }
}
