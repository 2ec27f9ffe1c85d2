#define COMMON

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Hearthstone;
using Hearthstone.StoreManagement;
using UnityEngine;

namespace Elrevex
{
    /// <summary>
    /// request dispatcher
    /// </summary>
    public class RequestDispatcher
    {
        public static RequestDispatcher s_instance = new RequestDispatcher();

        // u3d main loop timer
        private U3DTimer m_dispatchTimer;

        // dispatch module inited
        private bool m_inited = false;

        // request msg queue
        private object m_lock = new object();
        private Queue<RequestInternal> m_requestQueue = new Queue<RequestInternal>();

        private class RequestInternal
        {
            private object m_lock = new object();
            public RequestMsg request;
            public ResponMsg respon;
            // main loop request handle finish ctrl, one per request
            public ManualResetEvent finish = new ManualResetEvent(false);

            private bool m_isValid = true;

            public void Invalid()
            {
                lock (m_lock)
                {
                    m_isValid = false;
                }
            }

            public bool IsValid()
            {
                lock (m_lock)
                {
                    return m_isValid;
                }
            }
        }

        // request handler definition
        public delegate void RequestHandler(RequestMsg req, ResponMsg rsp);

        // each CmdId has a processor
        private Dictionary<RequestCmd, RequestHandler> m_handlers;

        /// <summary>
        /// create request dispatcher
        /// </summary>
        public RequestDispatcher()
        {
            Dictionary<RequestCmd, RequestHandler> maps = new Dictionary<RequestCmd, RequestHandler>();
#if COMMON
            // initialize the common service
            maps.Add(RequestCmd.CmdInitCommonService, Initialize.OnCommonServiceInitReq);
#endif
            // ui sundries
            maps.Add(RequestCmd.CmdUIMappingInit, UIMapping.Get().Init);
            maps.Add(RequestCmd.CmdDraw, UIMapping.Get().UIDraw);
            maps.Add(RequestCmd.CmdCreateButton, UIButton.CreateButton);
            maps.Add(RequestCmd.CmdCloseButton, UIButton.CloseButton);
            maps.Add(RequestCmd.CmdChangeButton, UIButton.ChangeButton);
            maps.Add(RequestCmd.CmdGetUIInfo, HtUIService.Get().GetUIInfo);

            // deck manager
            maps.Add(RequestCmd.CmdGetDecks, Decks.Get().OnGetDecksHandler);
            maps.Add(RequestCmd.CmdGetDeckInfos, Decks.Get().OnGetDeckInfoHandler);

            maps.Add(RequestCmd.CmdNewDeck, Decks.Get().OnNewDeckHandler);

            // replayer manager
            maps.Add(RequestCmd.CmdReplayStart, ReplayerMgr.Get().OnReplayStartHandler);
            maps.Add(RequestCmd.CmdReplayStop, ReplayerMgr.Get().OnReplayStopHandler);
            maps.Add(RequestCmd.CmdReplaySwitchRound, ReplayerMgr.Get().OnReplaySwitchRoundHandler);
            maps.Add(RequestCmd.CmdReplayPause, ReplayerMgr.Get().OnReplayPauseHandler);
            maps.Add(RequestCmd.CmdReplayResume, ReplayerMgr.Get().OnReplayResumeHandler);
            // card handler
            maps.Add(RequestCmd.CmdGetCards, Decks.Get().OnGetCardsHandler);

            // game util
            maps.Add(RequestCmd.CmdGetPlayerFullName, GameUtil.OnGetPlayerFullName);
            maps.Add(RequestCmd.CmdGetAccountId, GameUtil.OnGetAccoutId);

            maps.Add(RequestCmd.CmdGetWindowSize, WindowSizeMonitor.Get().OnGetWindowSize);

            maps.Add(RequestCmd.CmdGetScene, Scene.Get().OnGetScene);

            maps.Add(RequestCmd.CmdClearDraw, UIMapping.Get().UIDrawClear);

            maps.Add(RequestCmd.CmdGetVersion, Version.Get().OnGetVersion);

            m_handlers = maps;
        }

        /// <summary>
        /// get instance
        /// </summary>
        /// <returns></returns>
        public static RequestDispatcher Get()
        {
            return s_instance;
        }

        /// <summary>
        /// dispatcher init
        /// </summary>
        public void Init()
        {
            if (!m_inited)
            {
                m_inited = true;
                try
                {
                    // init timer
                    m_dispatchTimer = new U3DTimer("RequestDispatcher", OnTimer, OnTimerDestroy, OnQuitApp);
                    // start timer
                    m_dispatchTimer.TimerStart();
                }
                catch (Exception e)
                {
                    m_inited = false;
                    Util.LogInfo($"RequestDispatcher Init Exception: {e}");
                    throw new Exception("Init RequestDispatcher Err");
                }
            }
        }

        /// <summary>
        /// get request msg from request queue
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private bool GetReqeust(out RequestInternal msg)
        {
            lock (m_lock)
            {
                msg = m_requestQueue.Count > 0 ? m_requestQueue.Dequeue() : null;
                return msg != null;
            }
        }
        
        /// <summary>
        /// u3d update function, called per frame
        /// </summary>
        private void OnTimer()
        {
            if (GetReqeust(out var req))
            {
                var request = req.request;
                var respon = req.respon;
                try
                {
                    Util.LogInfo($"Dispatch request cmd [{request.Cmd}]...");
                    // get handler
                    RequestHandler handler;
                    if (m_handlers.TryGetValue(request.Cmd, out handler))
                    {
                        // dispatch request, save the result in [out] param ret
                        handler(request, respon);
                    }
                    else
                    {
                        Util.LogErr($"no request [{request.Cmd}] handler");
                        respon.Result = false;
                    }
                }
                catch (Exception e)
                {
                    Util.LogErr($"RequestDispatcher OnTimer Exception: {e}");
                    respon.Result = false;
                }
                finally
                {
                    if (req.IsValid())
                    {
                        // notify main thread
                        req.finish.Set();
                    }
                }
            }
        }

        private void OnTimerDestroy()
        {
            Util.LogInfo("game quit");
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.GAME_QUIT_NOTIFY, null);
            Exit();
        }

        private void OnQuitApp()
        {
            RecorderMgr.Get().OnAppQuitSave();
        }

        /// <summary>
        /// wait for handler finish
        /// </summary>
        /// <param name="msg"></param>
        private void WaitHandler(RequestInternal msg)
        {
            Util.LogInfo("wait for handler process request");
            if (!msg.finish.WaitOne(20000))
            {
                msg.Invalid();
                throw new Exception("wait handler time out!");
            }
        }

        /// <summary>
        /// dll base function export
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Dispatch(byte[] data)
        {
            Util.LogInfo($"native Dispatch call");
            var respon = new ResponMsg();
            try
            {
                // deserialize RequestMsg
                var req = RequestMsg.Deserialize(data);
                Util.LogInfo($"native Dispatch call: {req.Cmd}");
                // push to request queue
                var internalreq = new RequestInternal()
                {
                    request = req,
                    respon = respon,
                };
                Get().PushRequest(internalreq);
                // wait for request from queue(OnTimer)
                Get().WaitHandler(internalreq);
                Util.LogInfo($"native Dispatch call quit");
                return ResponMsg.SerializeToBytes(respon);
            }
            catch (ArgumentNullException e)
            {
                Util.LogErr($"native handle request ArgumentNullException: {e.ParamName}");
                return ResponMsg.SerializeToBytes(new ResponMsg()
                {
                    Result = false,
                });
            }
            catch (Exception e)
            {
                Util.LogErr($"native handle request exception: {e}");
                return ResponMsg.SerializeToBytes(new ResponMsg()
                {
                    Result = false,
                });
            }
        }

        /// <summary>
        /// called when connect break
        /// </summary>
        public static void OnConnectBreak()
        {
#if COMMON
            // clear all common data
            Util.LogInfo("OnConnectBreak");
            UIMapping.Get().Clear();
            UIButton.Clear();
            WindowSizeMonitor.Get().UnInit();
            Scene.Get().UnInit();
#endif
        }

        /// <summary>
        /// push request to queue
        /// </summary>
        /// <param name="req"></param>
        private void PushRequest(RequestInternal req)
        {
            lock (m_lock)
            {
                // push the request to queue
                m_requestQueue.Enqueue(req);
            }
        }

        [DllImport("kjloader.dll", EntryPoint = "_Exit@0", CallingConvention = CallingConvention.StdCall)]
        private static extern void Exit();
    }
}
