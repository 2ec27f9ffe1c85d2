/*
 * These tests cover the game host's UI side: overlays drawn from shared memory, clickable buttons,
 * show/hide notices from game UI hooks, moving its own objects on a mode switch, and teardown when
 * the connection breaks. Each test drives the game through Game.Send requests or Game.Hook calls.
 * It then checks Host's recorded draws, clicks and live objects, or the notifications pulled with
 * Game.Expect and Game.None. xUnit builds a new instance for every test, so the constructor reruns
 * Game.CommonInit each time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Elrevex.Tests
{
    public class UiTests
    {
        public UiTests() => Game.CommonInit();

        /// <summary>
        /// Holds the distinct, non-zero values 1 to 16, so a zeroed or shifted read fails the byte
        /// comparison.
        /// </summary>
        private static readonly byte[] s_image = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();

        /// <summary>
        /// Every draw goes to (10, 20), the only spot Overlay looks at.
        /// </summary>
        private static ResponMsg Draw(int size) => Game.Send(new RequestMsg
        {
            Cmd = RequestCmd.CmdDraw,
            Draw = new DrawReq { X = 10, Y = 20, Width = 2, Height = 2, Size = size },
        });

        private static Texture2D Overlay()
        {
            // Runs frames first so the latest draw state is recorded. Overlay yields null when
            // nothing was drawn at (10, 20) or the texture is not a Texture2D.
            Game.Frames();
            return Host.LastDrawn.Where(d => d.rect.x == 10 && d.rect.y == 20).Select(d => d.texture).FirstOrDefault() as Texture2D;
        }

        /// <summary>The overlay mapped and drawn from what the companion wrote in the shared memory.</summary>
        private static void DrawOverlay()
        {
            Assert.True(Game.Send(RequestCmd.CmdUIMappingInit).Result);
            // FileMode.Open needs the file that the mapping-init step made, so the write must come
            // after init. FileShare.ReadWrite lets the game keep its own handle open. The draw
            // then reads Size bytes from the file.
            using (var shm = new FileStream("/dev/shm/ELREVEX_UI_DRAWSM", FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                shm.Write(s_image);
            Assert.True(Draw(s_image.Length).Result);
        }

        private static ResponMsg CreateButton(string name, int x) => Game.Send(new RequestMsg
        {
            Cmd = RequestCmd.CmdCreateButton,
            CreateButton = new CreateButtonReq { X = x, Y = 100, Width = 50, Height = 20, Path = Png(), Name = name },
        });

        private static string Png()
        {
            var png = new byte[33];
            // Copies a 24-byte header into a 33-byte buffer and leaves the last 9 bytes zero.
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 50, 0, 0, 0, 20 }.CopyTo(png, 0);
            // The file name is fixed, so each call overwrites the same file, and every create or
            // change request points at it.
            var path = Path.Combine(Path.GetTempPath(), "elrevex-button.png");
            File.WriteAllBytes(path, png);
            return path;
        }


        [Fact]
        public void OverlayDrawsTheSharedMemoryUntilCleared()
        {
            DrawOverlay();
            Assert.Equal(s_image, Overlay().GetRawTextureData().Take(16));

            // Sends a draw whose Size is 33554433 and expects it to be refused.
            Assert.False(Draw(33554433).Result);
            Assert.True(Game.Send(RequestCmd.CmdClearDraw).Result);
            Assert.Null(Overlay());

            var rsp = new ResponMsg();
            // A new UIMapping that never got CmdUIMappingInit must fail even a 16-byte draw.
            new UIMapping().UIDraw(new RequestMsg { Draw = new DrawReq { Size = 16 } }, rsp);
            Assert.False(rsp.Result);
        }

        [Fact]
        public void ButtonClicksAreSentUntilClosed()
        {
            Assert.True(CreateButton("play", 100).Result);
            // Clears pending notifications so that Expect sees only the click below.
            Game.Drain();
            // The button spans x 100 to 150 and y 100 to 120, so (110, 105) is inside it and (10,
            // 10) is outside.
            Host.Click(110, 105);
            Assert.Equal("play", BtnClickNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY)).Name);
            Host.Click(10, 10);
            Assert.True(Game.None(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY));

            var change = new ChangeButtonReq { X = 300, Y = 100, Width = 50, Height = 20, Path = Png(), Name = "play" };
            Assert.True(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdChangeButton, ChangeButton = change }).Result);
            // Once the button moves to x = 300, its old spot yields nothing and (310, 105) hits
            // it.
            Host.Click(110, 105);
            Assert.True(Game.None(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY));
            Host.Click(310, 105);
            Assert.Equal("play", BtnClickNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY)).Name);
            change.Name = "unknown";
            Assert.False(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdChangeButton, ChangeButton = change }).Result);

            // Creating "play" while it exists succeeds, yet the first close removes it and the
            // second close reports false.
            Assert.True(CreateButton("play", 500).Result);
            var close = new RequestMsg { Cmd = RequestCmd.CmdCloseButton, CloseButton = new CloseButtonReq { Name = "play" } };
            Assert.True(Game.Send(close).Result);
            Assert.False(Game.Send(close).Result);
            Host.Click(310, 105);
            Assert.True(Game.None(NotifyExt.NotifyId.BUTTON_CLICK_NOTIFY));
            Assert.DoesNotContain(Host.LiveGameObjects, go => go.name == "Elrevex_UIButton_play");
        }

        [Fact]
        public void GameUiHooksSendShowAndHide()
        {
            Game.Drain();
            // With the menu hidden, the hook call with true must report ("OptionsMenu", true).
            OptionsMenu.Get().Shown = false;
            Game.Hook(typeof(GameUI), "OptionsMenu_ShowOrHideHook", null, true);
            var shown = GameUIShowOrHideNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE));
            Assert.Equal(("OptionsMenu", true), (shown.Name, shown.ShowOrHide));

            // A hide while already hidden sends nothing. Only after Shown is set does a hide send
            // false.
            Game.Hook(typeof(GameUI), "OptionsMenu_ShowOrHideHook", null, false);
            Assert.True(Game.None(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE));
            OptionsMenu.Get().Shown = true;
            Game.Hook(typeof(GameUI), "OptionsMenu_ShowOrHideHook", null, false);
            Assert.False(GameUIShowOrHideNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE)).ShowOrHide);
            OptionsMenu.Get().Shown = false;

            // QuestLogHideHook reports QuestLog as hidden even though true is passed.
            Game.Hook(typeof(GameUI), "QuestLogHideHook", null, true);
            var questLog = GameUIShowOrHideNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE));
            Assert.Equal(("QuestLog", false), (questLog.Name, questLog.ShowOrHide));

            GeneralStore.Get().Shown = true;
            // Init reports every panel that is already shown, here GeneralStore. Shown is reset
            // afterward so later tests start hidden.
            GameUI.Get().Init();
            Assert.Equal("GeneralStore", GameUIShowOrHideNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.GAME_UI_SHOW_OR_HIDE)).Name);
            GeneralStore.Get().Shown = false;
        }

        [Fact]
        public void OwnObjectsMoveUnderPegUiOnModeSwitch()
        {
            var own = new GameObject("Elrevex_Timer_Test");
            var game = new GameObject("GameObject");

            // Only the object named with the Elrevex_ prefix ends up under PegUI, and the other
            // object keeps no parent.
            Game.Hook(typeof(SelfGameObjectProtect), "ShouldDestroyOnModeSwitchHook", null, own);
            Game.Hook(typeof(SelfGameObjectProtect), "ShouldDestroyOnModeSwitchHook", null, game);

            Assert.Same(PegUI.Get().transform, own.transform.parent);
            Assert.Null(game.transform.parent);
            // Destroyed at once so the objects do not carry over into other tests.
            UnityEngine.Object.DestroyImmediate(own);
            UnityEngine.Object.DestroyImmediate(game);
        }

        [Fact]
        public void ConnectionBreakClearsAndStopsUntilNextInit()
        {
            DrawOverlay();
            Assert.True(CreateButton("break", 600).Result);

            // The break removes the overlay and the button, and mutes window and scene notices
            // even when width and mode change.
            RequestDispatcher.OnConnectBreak();
            Game.Drain();
            Assert.Null(Overlay());
            Assert.DoesNotContain(Host.LiveGameObjects, go => go.name == "Elrevex_UIButton_break");
            Screen.width = 1000;
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.COLLECTIONMANAGER);
            Assert.True(Game.None(NotifyExt.NotifyId.WINDOW_CHANGED_NOTIFY));
            Assert.True(Game.None(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY));

            // Width and mode change again before the reinit, so the notices that follow come only
            // from CmdInitCommonService.
            Screen.width = 1920;
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
            Game.Frames();
            Assert.True(Game.Send(new RequestMsg { Cmd = RequestCmd.CmdInitCommonService, CommonInit = new InitCommonServiceReq() }).Result);
            Game.Expect(NotifyExt.NotifyId.WINDOW_CHANGED_NOTIFY);
            Game.Expect(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY);
        }
    }
}
