// The start: does the loader's part for one session. It sets the game stand-in's state, starts
// the plug-in, listens as the companion on UDP 127.0.0.1:1919, sends requests from a second
// thread while the main thread runs engine frames, then quits the engine.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Elrevex;
using UnityEngine;

Screen.width = 1280;
Screen.height = 720;
BnetPresenceMgr.Get().MyPlayer = new BnetPlayer(new BnetAccount(new BnetAccountId(1, 100), "Player#1234"),
                                                new BnetGameAccount(new BnetGameAccountId(2, 200)));
SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
Host.RunFrame();

// The socket is bound before Initialize.Main runs, so datagrams sent to port 1919 while the
// plug-in starts are queued for the reader thread.
var companion = new UdpClient(new IPEndPoint(IPAddress.Loopback, 1919));
new Thread(() =>
{
    var from = new IPEndPoint(IPAddress.Any, 0);
    while (true)
    {
        byte[] packet = companion.Receive(ref from);
        // The first four bytes are the notify id, read in the machine's byte order. Bytes 4 to 7
        // are not printed, and everything from byte 8 on is shown as hex.
        var id = (NotifyExt.NotifyId)BitConverter.ToInt32(packet, 0);
        Console.WriteLine($"notify {id}: {(packet.Length > 8 ? BitConverter.ToString(packet, 8) : "(no payload)")}");
    }
}) { IsBackground = true }.Start();

Console.WriteLine($"Initialize.Main() = 0x{Initialize.Main():X}");

var requests = Task.Run(() =>
{
    foreach (var cmd in new[] { RequestCmd.CmdInitCommonService, RequestCmd.CmdGetVersion, RequestCmd.CmdGetScene,
                                RequestCmd.CmdGetWindowSize, RequestCmd.CmdGetPlayerFullName, RequestCmd.CmdGetAccountId })
    {
        var request = new RequestMsg { Cmd = cmd };
        // Only the init command carries a body; the other five send just Cmd.
        if (cmd == RequestCmd.CmdInitCommonService)
            request.CommonInit = new InitCommonServiceReq();
        var rsp = ResponMsg.Deserialize(RequestDispatcher.Dispatch(RequestMsg.SerializeToBytes(request)));
        Console.WriteLine($"{cmd}: Result {rsp.Result}"
            + (rsp.GetVersion != null ? $", version {rsp.GetVersion.Version}" : "")
            + (rsp.GetScene != null ? $", scene {(SceneMgr.Mode)rsp.GetScene.Scene}" : "")
            + (rsp.GetWindowSize != null ? $", {rsp.GetWindowSize.Width}x{rsp.GetWindowSize.Height} full screen {rsp.GetWindowSize.FullScreen}" : "")
            + (rsp.GetName != null ? $", name {rsp.GetName.Name}" : "")
            + (rsp.GetAcid != null ? $", account {rsp.GetAcid.Id.Hi}/{rsp.GetAcid.Id.Lo}" : ""));
    }
});
// The main thread runs a frame about every 10 ms while the task is waiting on its replies.
while (!requests.IsCompleted)
{
    Host.RunFrame();
    Thread.Sleep(10);
}
// Wait rethrows any exception the task ended with.
requests.Wait();

Console.WriteLine("engine quits");
Host.Quit();
// The pause lets the background reader print notifications that arrive after Quit, before the
// process exits.
Thread.Sleep(300);
