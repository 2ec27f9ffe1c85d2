/*
 * Shows an image read from a named shared-memory block as an overlay inside the Unity game. Init
 * maps the block read-only and creates a persistent UIDrawer object under PegUI. UIDraw copies the
 * block's bytes into a texture, and the drawer's OnGUI paints that texture on each repaint at the
 * requested position. Requests report success through rsp.Result. UIDraw refuses to run until Init
 * has succeeded, while UIDrawClear works at any time.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;


namespace Elrevex
{
    public class UIMapping
    {
        /// <summary>
        /// Returns the instance created by the static field initializer; nothing is created lazily
        /// or locked here.
        /// </summary>
        public static UIMapping Get()
        {
            return s_instance;
        }

        public void Init(RequestMsg req, ResponMsg rsp)
        {
			try
			{
                Util.LogInfo("UIMapping_Init");

				// A repeated Init is reported as success without creating a second drawer.
				if (m_isInited)
				{
                    Util.LogInfo("UIMapping is already inited.");
					rsp.Result = true;
					return;
				}

				// Mapping comes first, so a mapping failure leaves no GameObject behind; handles
				// obtained before a failure stay in fields and are reused by the next Init.
				if (!InitShareMem())
				{
					rsp.Result = false;
					return;
				}

                // The drawer lives on its own GameObject so Unity calls its OnGUI, and
                // DontDestroyOnLoad keeps it across scene loads.
                GameObject uiDrawer = new GameObject("Elrevex_UIDrawer");
				m_drawer = uiDrawer.AddComponent<UIDrawer>();
				GameObject.DontDestroyOnLoad(uiDrawer);

                // 挂为PegUI的子节点
                try
                {
                    // If PegUI is unavailable, the drawer object is destroyed and m_isInited
                    // stays false, so a retry creates the drawer again.
                    uiDrawer.transform.parent = PegUI.Get().gameObject.transform;
                    m_go = uiDrawer;
                }
                catch (Exception e)
                {
                    Util.LogErr(string.Format("set drawer transform parent err: {0}", e.Message));
                    GameObject.DestroyImmediate(uiDrawer);
					rsp.Result = false;
					return;
                }

				// Set only after every step has succeeded; UIDraw checks this flag.
				m_isInited = true;
				rsp.Result = true;
			}
			catch (Exception e)
			{
				Util.LogErr(string.Format("UIMapping Init err: {0}", e.Message));
				rsp.Result = false;
			}
        }

        bool InitShareMem()
        {
            // new IntPtr(-1) is INVALID_HANDLE_VALUE, so the mapping is backed by the paging file
            // rather than a disk file. Because it is named, CreateFileMapping returns the existing
            // object when one with that name already exists, and another process can share the
            // same block.
            if (m_fileMapHandle == IntPtr.Zero)
            {
                IntPtr hFileMap = CreateFileMapping(new IntPtr(-1), System.IntPtr.Zero, FileProtection.ReadWrite,
                                                    0, (uint)SHARE_MEM_SIZE, "ELREVEX_UI_DRAWSM");
                if (hFileMap == IntPtr.Zero)
                {
                    Util.LogErr("Get File Mapping Handle Err.");
                    return false;
                }
                m_fileMapHandle = hFileMap;
            }

            if (m_memPtr == IntPtr.Zero)
            {
                // FileRights.Read is FILE_MAP_READ, so the view is read-only, and a byte count of
                // 0 maps the whole mapping of SHARE_MEM_SIZE bytes.
                IntPtr pMem = MapViewOfFile(m_fileMapHandle, FileRights.Read, 0, 0, 0);
                if (pMem == IntPtr.Zero)
                {
                    Util.LogErr("Get File Mapping Ptr Err.");
                    return false;
                }
                m_memPtr = pMem;
            }

			return true;
        }

        public void UIDraw(RequestMsg req, ResponMsg rsp)
        {
			try
			{
			    Util.LogInfo("CmdHandler_UIDraw.");

				if (!m_isInited)
				{
					Util.LogErr("Call UIDraw, but system is't init.");
					rsp.Result = false;
					return;
				}
				
                // When the request carries no Draw payload, rsp.Result is left as the caller set
                // it.
                if (req.Draw != null)
				{
					DrawReq drawReq = req.Draw;
					Util.LogInfo(string.Format("x: {0}, y: {1}, width: {2}, height: {3}, size: {4}",
                                               drawReq.X, drawReq.Y, drawReq.Width, drawReq.Height, drawReq.Size));

					// 打印
					rsp.Result = Draw(drawReq.X, drawReq.Y, drawReq.Width, drawReq.Height, drawReq.Size);
				}
			}
            catch (Exception e)
			{
				Util.LogErr(string.Format("CmdHandler_UIDraw err: {0}", e.Message));	
				rsp.Result = false;
			}
        }

        public void UIDrawClear(RequestMsg req, ResponMsg rsp)
        {
			try
			{
				// Does not require Init, because Clear tolerates a null drawer.
				Clear();
				rsp.Result = true;
			}
			catch (Exception e)
			{
				Util.LogInfo(string.Format("UIMapping Clear Exception: {0}", e.Message));
				rsp.Result = false;
			}
        }

        /// <summary>
        /// Only destroys the texture; the shared memory stays mapped.
        /// </summary>
        public void Clear()
        {
			Util.LogInfo("UIMapping Clear");
			m_drawer?.CloseUI();
        }

        /// <summary>
        /// Caps size at the mapping size so the texture load stays inside the mapped view: a size
        /// of 33554432 passes, and 33554433 returns false. The buffer handed on is always the start
        /// of the view.
        /// </summary>
        bool Draw(int x, int y, int width, int height, int size)
        {
            // 校验Size
            if (size > SHARE_MEM_SIZE)
            {
                return false;
            }

			if (m_drawer == null)
			{
				return false;
			}

			// 刷新UI
			return m_drawer.UpdateUI(x, y, width, height, m_memPtr, size);
        }

        [DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, FileProtection flProtect,
			                                   UInt32 dwMaximumSizeHigh, UInt32 dwMaximumSizeLow,
			                                   string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, FileRights dwDesiredAccess, UInt32 dwFileOffsetHigh,
			                               UInt32 dwFileOffsetLow, UInt32 dwNumberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
		static extern IntPtr CreateMutex(IntPtr lpMutexAttributes, int bInitialOwner, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
		static extern int WaitForSingleObject(IntPtr hHandle, int dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
		static extern int ReleaseMutex(IntPtr hMutex);

		/// <summary>
		/// Values match the Win32 FILE_MAP_READ and FILE_MAP_WRITE access flags used by
		/// MapViewOfFile.
		/// </summary>
		enum FileRights : uint
		{
			Read = 0x4,
			Write = 0x2,
			ReadWrite = 0x6
		}

		/// <summary>
		/// Values match the Win32 PAGE_READONLY and PAGE_READWRITE protections used by
		/// CreateFileMapping.
		/// </summary>
		enum FileProtection : uint
		{
			ReadOnly = 0x02,
			ReadWrite = 0x04
		}

        IntPtr m_fileMapHandle = IntPtr.Zero;
		IntPtr m_memPtr = IntPtr.Zero;

		bool m_isInited = false;

        GameObject m_go;
        UIDrawer m_drawer;

	    const int SHARE_MEM_SIZE = 33554432;

        private static UIMapping s_instance = new UIMapping();
    }

    /// <summary>
    /// Holds the last image copied from shared memory and paints it in OnGUI; UIMapping drives it
    /// through UpdateUI and CloseUI.
    /// </summary>
    class UIDrawer : MonoBehaviour
    {
        /// <summary>
        /// The texture is created on first use and resized when the requested dimensions change, so
        /// one texture is reused across draws. LoadRawTextureData reads size bytes from buff as
        /// ARGB32, which uses 4 bytes per pixel, so a 100x50 image takes 20000 bytes; Apply then
        /// uploads the data to the GPU. Any exception is logged and returned as false.
        /// </summary>
        public bool UpdateUI(int x, int y, int width, int height, IntPtr buff, int size)
        {
            try
			{
			    m_x = x;
			    m_y = y;

				if (m_image == null)
				{
					m_image = new Texture2D(width, height, TextureFormat.ARGB32, false, false);
				}

				if (width != m_image.width || height != m_image.height)
				{
					m_image.Resize(width, height);
				}

				m_image.LoadRawTextureData(buff, size);
				m_image.Apply();
				return true;
			}
			catch (Exception e)
			{
				Util.LogErr(string.Format("UpdateUI exception : {0}", e.Message));
				return false;
			}

		}

        /// <summary>
        /// After this, OnGUI draws nothing, and the next UpdateUI builds a new texture.
        /// </summary>
        public void CloseUI()
        {
			if (m_image != null)
			{
				DestroyImmediate(m_image);
			}
			m_image = null;
        }

        private void OnGUI()
        {
            if (m_image != null)
            {
                // OnGUI also runs for layout and input events; drawing only on Repaint paints the
                // texture once per frame. It is drawn at its own size, with its top-left corner at
                // the stored x and y in GUI coordinates.
                if (Event.current.type.Equals(EventType.Repaint))
                {
                    try
                    {
                        Graphics.DrawTexture(new Rect(m_x, m_y, m_image.width, m_image.height), m_image);
                    }
                    catch (Exception e)
                    {
                        Util.LogErr(string.Format("UIMapping OnGUI err: {0}", e.Message));
                    }
                }
            }
        }

        private int m_x;
        private int m_y;
        private Texture2D m_image;

        public object m_lock = new object();
    }
}
