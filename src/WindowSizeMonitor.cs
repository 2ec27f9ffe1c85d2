/*
 * Tracks the game window's width, height and full-screen flag. Init starts a timer whose callback
 * compares Unity's Screen values with cached copies. On any change, the callback updates the cache
 * and sends a 12-byte window-changed notification. OnGetWindowSize answers from the cache, so it
 * reports zeros until the callback first runs. UnInit stops the timer and clears the cache, so a
 * later Init reports the current size afresh.
 */
using System;
using UnityEngine;

namespace Elrevex
{
    class WindowSizeMonitor
    {
        static WindowSizeMonitor s_instance = new WindowSizeMonitor();

        public static WindowSizeMonitor Get()
        {
            return s_instance;
        }

		public int GetWidth()
		{
			return m_width;
		}

        public int GetHeight()
        {
            return m_height;
        }

        public bool GetFullScreen()
        {
            return m_fullScreen;
        }

        public void Init()
        {
            // m_inited is set before the attempt so that repeat calls are ignored. On failure it
            // is cleared and a new generic exception is thrown, with the original message kept
            // only in the log.
            if (!m_inited)
            {
                m_inited = true;

                try
                {
                	m_timer = new U3DTimer("WindowMonitor", WindowMonitorTimer, null, null);
					m_timer.TimerStart();
                    Util.LogInfo("WindowMonitor Inited.");
                }
                catch (Exception e)
                {
                    m_inited = false;
                    Util.LogErr(string.Format("WindowMonitor Init err: {0}", e.Message));
                    throw new Exception("Init WindowMonitor Err");
                }
            }
        }

        // 外部接口-窗口大小和全屏状态
        public void OnGetWindowSize(RequestMsg req, ResponMsg rsp)
        {
            // Returns the cached values, not a fresh read of Screen.
            try
            {
                GetWindowSizeRsp sizeRsp = new GetWindowSizeRsp
                {
                    Width = m_width,
                    Height = m_height,
                    FullScreen = m_fullScreen
                };

                rsp.GetWindowSize = sizeRsp;
				rsp.Result = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("OnGetWindowSize Excepiton: ${0}", e.Message));
            }
        }

        // 定时器处理，发送UI更新Notify
        void WindowMonitorTimer()
        {
            // The cache starts at zero, so the first run with a non-zero screen size always sends.
            // The payload is three 4-byte ints in BitConverter's machine byte order: width at
            // offset 0, height at 4, and 1 or 0 for full screen at 8. For example, 1920x1080 full
            // screen gives 1920, 1080, 1.
            try
            {
                if (m_width != Screen.width || m_height != Screen.height || m_fullScreen != Screen.fullScreen)
                {
                    m_width = Screen.width;
                    m_height = Screen.height;
                    m_fullScreen = Screen.fullScreen;

                    // 编码数据
                    Byte[] data = new Byte[4 * 3];
                    Array.Copy(BitConverter.GetBytes(m_width), 0, data, 0, 4);
                    Array.Copy(BitConverter.GetBytes(m_height), 0, data, 4, 4);
                    Array.Copy(BitConverter.GetBytes(m_fullScreen ? 1 : 0), 0, data, 8, 4);
                    
                    // 发送消息
                    NotifyExt.Get().SendNotify(NotifyExt.NotifyId.WINDOW_CHANGED_NOTIFY, data);
                }
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("WindowMonitorTimer err: {0}", e.Message));
            }                    
        }

        public void UnInit()
        {
            // If the timer was never created, TimerStop throws before the fields are reset. The
            // exception is logged and the state stays as it was.
            try
            {
                m_timer.TimerStop();
                m_timer = null;

                // Zeroing the cache makes the next Init's first timer callback send a notification
                // even if the size has not changed.
                m_width = 0;
                m_height = 0;
                m_fullScreen = false;
                m_inited = false;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("WindowSizeMonitor UnInit err: {0}", e.Message));
            }
        }

		private bool m_inited;
		private U3DTimer m_timer;

		private int m_width;
        private int m_height;
        private bool m_fullScreen;
    } 
}
