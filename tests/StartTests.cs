/*
 * Startup and request dispatch tests. They check Main's result, that known commands succeed and
 * unknown or unsupported ones fail, that requests dispatched at the same time each get a
 * successful answer, and that a common init request starts every module.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Elrevex.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainStartsAndDispatchAnswers()
        {
            // 0xC001 is also what Main returns when QuitTests runs it again.
            Assert.Equal(0xC001, Game.MainResult);
            Assert.True(Game.Send(RequestCmd.CmdGetScene).Result);
            Assert.False(Game.Send(RequestCmd.CmdUnknow).Result);
            Assert.False(Game.Send(RequestCmd.CmdInstallWinMsgHook).Result);
            Assert.False(ResponMsg.Deserialize(Game.SendBytes(new byte[] { 0x0A })).Result);
        }

        [Fact]
        public void RequestsDispatchedTogetherEachGetTheirOwnAnswer()
        {
            // Each dispatch runs on its own long-running task, while this thread runs frames every
            // 50 ms until both tasks finish. Each answer must report success on its own.
            var requests = new[] { RequestCmd.CmdGetVersion, RequestCmd.CmdGetScene }
                .Select(cmd => Task.Factory.StartNew(() => ResponMsg.Deserialize(RequestDispatcher.Dispatch(RequestMsg.SerializeToBytes(new RequestMsg { Cmd = cmd }))),
                                                     TaskCreationOptions.LongRunning))
                .ToArray();
            Thread.Sleep(200);
            while (!requests.All(request => request.IsCompleted))
            {
                Game.Frames();
                Thread.Sleep(50);
            }
            Assert.All(requests, request => Assert.True(request.Result.Result));
        }

        [Fact]
        public void CommonInitStartsEveryModule()
        {
            // The connection break comes first, so the init request below runs the common init
            // again.
            RequestDispatcher.OnConnectBreak();
            Game.Drain();
            var rsp = Game.Send(new RequestMsg { Cmd = RequestCmd.CmdInitCommonService, CommonInit = new InitCommonServiceReq { LastDeckid = 42 } });

            Assert.True(rsp.Result);
            // The window notification's first four bytes read as 1920. The scene notification
            // reports HUB, a TCP listener is open on loopback port 1919, and the request's
            // LastDeckid 42 becomes the card tracker's last deck.
            Assert.Equal(1920, System.BitConverter.ToInt32(Game.Expect(NotifyExt.NotifyId.WINDOW_CHANGED_NOTIFY), 0));
            Assert.Equal((int)SceneMgr.Mode.HUB, SceneChanggedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY)).Scene);
            Assert.Contains(new IPEndPoint(IPAddress.Loopback, 1919), IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners());
            Assert.Equal(42, CardTracker.Get().GetLastDeckId());
        }
    }
}
