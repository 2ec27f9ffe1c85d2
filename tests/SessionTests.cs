/*
 * Checks the session queries and notifies. Window size and scene changes must each be pushed as a
 * notify and then be returned by the matching request. The version, player name, account id and UI
 * element rectangles must come back as the test host sets them up. Each test runs after
 * Game.CommonInit, and tests that change the shared Screen or SceneMgr state put it back in a
 * finally block.
 */
using System;
using UnityEngine;
using Xunit;

namespace Elrevex.Tests
{
    public class SessionTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so CommonInit runs before every test in this
        /// class.
        /// </summary>
        public SessionTests() => Game.CommonInit();

        [Fact]
        public void WindowChangesAreSentAndCached()
        {
            // Called before the change so that Expect is not met by a notify left over from
            // earlier.
            Game.Drain();
            Screen.width = 1600;
            Screen.height = 900;
            Screen.fullScreen = true;
            try
            {
                var data = Game.Expect(NotifyExt.NotifyId.WINDOW_CHANGED_NOTIFY);
                // The window notify payload holds three Int32 values at offsets 0, 4 and 8: width,
                // height, and full screen as 1.
                Assert.Equal(new[] { 1600, 900, 1 }, new[] { BitConverter.ToInt32(data, 0), BitConverter.ToInt32(data, 4), BitConverter.ToInt32(data, 8) });
                var size = Game.Send(RequestCmd.CmdGetWindowSize).GetWindowSize;
                Assert.Equal((1600, 900, true), (size.Width, size.Height, size.FullScreen));
            }
            finally
            {
                // Restores 1920x1080 windowed, the width StartTests expects in its window notify
                // and the height the UI rect test measures from.
                Screen.width = 1920;
                Screen.height = 1080;
                Screen.fullScreen = false;
                Game.Frames();
            }
        }

        [Fact]
        public void SceneChangesAreSentAndAnswered()
        {
            Game.Drain();
            SceneMgr.Get().SetNextMode(SceneMgr.Mode.COLLECTIONMANAGER);
            try
            {
                Assert.Equal((int)SceneMgr.Mode.COLLECTIONMANAGER, SceneChanggedNotify.Deserialize(Game.Expect(NotifyExt.NotifyId.SCENE_CHANGGED_NOTIFY)).Scene);
                Assert.Equal((int)SceneMgr.Mode.COLLECTIONMANAGER, Game.Send(RequestCmd.CmdGetScene).GetScene.Scene);
            }
            finally
            {
                SceneMgr.Get().SetNextMode(SceneMgr.Mode.HUB);
                Game.Frames();
            }
        }

        [Fact]
        public void VersionNameAndAccountAreAnswered()
        {
            Assert.Equal("1.0.0.0", Game.Send(RequestCmd.CmdGetVersion).GetVersion.Version);
            Assert.Equal("Tester#1234", Game.Send(RequestCmd.CmdGetPlayerFullName).GetName.Name);
            var id = Game.Send(RequestCmd.CmdGetAccountId).GetAcid.Id;
            // The account id comes back as two 64-bit halves, Hi 2 and Lo 200.
            Assert.Equal((2UL, 200UL), (id.Hi, id.Lo));
        }

        [Fact]
        public void UiInfoIsTheColliderRectFromTheTop()
        {
            BnetBar.Get().m_menuButton.AddComponent<BoxCollider>().bounds = new Bounds(new Vector3(100, 1000, 0), new Vector3(40, 20, 0));
            BnetBar.Get().m_friendButton.AddComponent<BoxCollider>().bounds = new Bounds(new Vector3(500, 30, 0), new Vector3(60, 40, 0));

            var menu = Game.Send(new RequestMsg { Cmd = RequestCmd.CmdGetUIInfo, GetUiInfo = new GetUIInfoReq { Uiname = "MenuButton" } });
            var friend = Game.Send(new RequestMsg { Cmd = RequestCmd.CmdGetUIInfo, GetUiInfo = new GetUIInfoReq { Uiname = "FriendButton" } });
            // Lookup is case-sensitive: the lower-case name finds nothing, so Result is false and
            // GetUiInfo stays null.
            var other = Game.Send(new RequestMsg { Cmd = RequestCmd.CmdGetUIInfo, GetUiInfo = new GetUIInfoReq { Uiname = "menubutton" } });

            Assert.True(menu.Result);
            // Y is measured from the top of the 1080-high screen: MenuButton, centered at
            // (100,1000) with size (40,20), gives X 100-20=80 and Y 1080-(1000+10)=70, and
            // FriendButton, centered at (500,30) with size (60,40), gives 470 and
            // 1080-(30+20)=1030.
            Assert.Equal((80f, 70f, 40f, 20f), (menu.GetUiInfo.X, menu.GetUiInfo.Y, menu.GetUiInfo.Width, menu.GetUiInfo.Height));
            Assert.Equal((470f, 1030f, 60f, 40f), (friend.GetUiInfo.X, friend.GetUiInfo.Y, friend.GetUiInfo.Width, friend.GetUiInfo.Height));
            Assert.False(other.Result);
            Assert.Null(other.GetUiInfo);
        }
    }
}
