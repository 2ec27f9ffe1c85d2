using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevex.Tests
{
    /// <summary>
    /// Plays the loader, the engine and the companion: one game session for the whole run, the
    /// plug-in started once, requests dispatched from another thread while this one runs frames,
    /// notifications read from UDP 127.0.0.1:1919.
    /// </summary>
    static class Game
    {
        public static readonly BnetPlayer Me = NewPlayer("Tester#1234", 1, 100, 2, 200);
        public static readonly int MainResult;
        private static readonly List<byte[]> s_notices = new List<byte[]>();
        private static bool s_commonInited;

        static Game()
        {
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1919));
            new Thread(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                while (true)
                {
                    var packet = udp.Receive(ref from);
                    lock (s_notices)
                        s_notices.Add(packet);
                }
            }) { IsBackground = true }.Start();

            Screen.width = 1920;
            Screen.height = 1080;
            BnetPresenceMgr.Get().MyPlayer = Me;
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
            Host.RunFrame();
            MainResult = Initialize.Main();
        }

        public static BnetPlayer NewPlayer(string battleTag, ulong accountHi, ulong accountLo, ulong gameHi, ulong gameLo)
            => new BnetPlayer(new BnetAccount(new BnetAccountId(accountHi, accountLo), battleTag),
                              new BnetGameAccount(new BnetGameAccountId(gameHi, gameLo)));

        /// <summary>The companion's common init, once for the run.</summary>
        public static void CommonInit()
        {
            if (!s_commonInited)
                Assert.True(Send(new RequestMsg { Cmd = RequestCmd.CmdInitCommonService, CommonInit = new InitCommonServiceReq() }).Result);
            s_commonInited = true;
        }

        public static ResponMsg Send(RequestCmd cmd) => Send(new RequestMsg { Cmd = cmd });

        public static ResponMsg Send(RequestMsg request) => ResponMsg.Deserialize(SendBytes(RequestMsg.SerializeToBytes(request)));

        public static byte[] SendBytes(byte[] bytes)
        {
            var dispatch = Task.Run(() => RequestDispatcher.Dispatch(bytes));
            while (!dispatch.IsCompleted)
            {
                Host.RunFrame();
                Thread.Sleep(1);
            }
            return dispatch.Result;
        }

        public static void Frames(int count = 1)
        {
            for (int i = 0; i < count; i++)
                Host.RunFrame();
        }

        /// <summary>Drops the notifications received so far.</summary>
        public static void Drain()
        {
            Thread.Sleep(50);
            lock (s_notices)
                s_notices.Clear();
        }

        /// <summary>The payload of the next notification with that id, running frames while it waits.</summary>
        public static byte[] Expect(NotifyExt.NotifyId id, int timeoutMs = 5000)
        {
            var deadline = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < deadline)
            {
                lock (s_notices)
                {
                    var packet = s_notices.Find(p => BitConverter.ToInt32(p, 0) == (int)id);
                    if (packet != null)
                    {
                        s_notices.Remove(packet);
                        return packet.AsSpan(8).ToArray();
                    }
                }
                Host.RunFrame();
                Thread.Sleep(5);
            }
            throw new TimeoutException($"no {id}");
        }

        /// <summary>True when no notification with that id comes within the time.</summary>
        public static bool None(NotifyExt.NotifyId id, int timeoutMs = 300)
        {
            try
            {
                Expect(id, timeoutMs);
                return false;
            }
            catch (TimeoutException)
            {
                return true;
            }
        }

        /// <summary>Calls a hook as the loader does: by name, private ones too.</summary>
        public static object Hook(Type type, string name, params object[] args)
            => type.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
    }
}
