/*
 * Sends one-way UDP notifications from inside the game to a listener on the same machine. A single
 * shared instance owns one datagram socket, which Init creates. SendNotify frames each event as an
 * 8-byte header followed by an optional payload, and sends it to the loopback address on port
 * 1919. The first four header bytes carry the NotifyId value. Init must run before SendNotify;
 * otherwise sends are skipped without error. Send failures are logged and never reach the caller.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Hearthstone;

namespace Elrevex
{
    class NotifyExt
    {
        /// <summary>
        /// Each value is cast to int and written into the packet header, so changing a value
        /// changes what goes on the wire.
        /// </summary>
        public enum NotifyId
        {
            WINMSG_UI_NOTIFY = 1,
            BUTTON_CLICK_NOTIFY = 2,
            WINDOW_CHANGED_NOTIFY = 3,
            RECORD_START_NOTIFY = 5,
            RECORD_RESULT_NOTIFY = 6,
            REPLAY_ERR_NOTIFY = 7,
            REPLAY_START_NOTIFY = 8,
            REPLAY_SWITCH_NOTIFY = 9,
            REPLAY_END_NOTIFY = 10,
            REPLAY_ROUND_NOTIFY = 11,
            SCENE_CHANGGED_NOTIFY = 12,
            DECKS_INFO_REFRESHED_NOTIFY = 13,
            CARD_TRACKER_GAME_START = 14,
            CARD_TRACKER_GAME_END = 16,
            CARD_TRACKER_TIMER_TURN = 17,
            CARD_TRACKER_ROUND = 19,
            GAME_QUIT_NOTIFY = 20,
            CARD_TRACKER_PACKAGE = 21,
            GAME_UI_SHOW_OR_HIDE = 22,
            DECKS_SELECTED_DECK = 23,
            DECKS_DRAFT_INFO = 24,
            DECKS_DRAFT_CHOSEN = 25,
            GAME_SAVE_LAST_DECKID = 26,
        }

        private static NotifyExt s_instance = new NotifyExt();

        /// <summary>
        /// Makes Init create the socket only once. It is reset to false when creation fails, so a
        /// later Init can retry.
        /// </summary>
        private bool m_inited;

        private Socket m_socket;

        private object m_sendLock = new object();

        private EndPoint m_remoteAddr = new IPEndPoint(IPAddress.Any, 0);

        private const int PACKET_MAXSIZE = 1024;

        /// <summary>
        /// Header length in bytes. Only the first four bytes are filled, with the NotifyId; the
        /// other four stay zero.
        /// </summary>
        private const int HEARD_SIZE = 8;

        /// <summary>
        /// Destination UDP port on the loopback address for every notification.
        /// </summary>
        private const int PROT = 1919;

        public static NotifyExt Get() => s_instance;

        public void Init()
        {
            if (!m_inited)
            {
                m_inited = true;
                try
                {
                    Elrevex.Util.LogInfo("Init NotifyExt");
                    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                }
                catch (Exception e)
                {
                    m_inited = false;
                    Elrevex.Util.LogInfo("Init NotifyExt err : " + e.Message);
                    throw new Exception("Init NotifyExt Err");
                }
            }
        }

        public void SendNotify(NotifyId notify, byte[] data = null)
        {
            try
            {
                // If Init was never called or it failed, nothing is sent and no error is raised.
                if (m_socket != null)
                {
                    // Serializes sends from different threads on the one shared socket.
                    lock (m_sendLock)
                    {
                        byte[] bytes = null;
                        if (data != null)
                        {
                            bytes = new byte[HEARD_SIZE + data.Length];
                            // BitConverter uses the machine's byte order. On little-endian
                            // hardware, BUTTON_CLICK_NOTIFY (2) with a 5-byte payload becomes a
                            // 13-byte datagram starting 02 00 00 00 00 00 00 00.
                            Array.Copy(BitConverter.GetBytes((int)notify), 0, bytes, 0, sizeof(int));
                            Array.Copy(data, 0, bytes, HEARD_SIZE, data.Length);
                        }
                        else
                        {
                            bytes = new byte[HEARD_SIZE];
                            Array.Copy(BitConverter.GetBytes((int)notify), 0, bytes, 0, sizeof(int));
                        }
                        EndPoint remoteAddr = new IPEndPoint(IPAddress.Loopback, PROT);
                        m_socket.SendTo(bytes, remoteAddr);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions stop here, so callers such as OnGUI or destroy callbacks are not
                // interrupted by a failed send.
                Elrevex.Util.LogErr($"SendPacket exception : {e.ToString()}");
            }
        }
    }
}
