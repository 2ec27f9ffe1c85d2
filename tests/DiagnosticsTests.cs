/*
 * Checks the spectating rule after test init. Two players carry the same joinable join info in
 * game field 21. Only the pending patron may be spectated, and not when that patron is the local
 * player.
 */
using System.IO;
using Xunit;

namespace Elrevex.Tests
{
    public class DiagnosticsTests
    {
        [Fact]
        public void DiagnosticsRunOverTheCardsAndJudgeWhoMayBeSpectated()
        {
            CardTable.Add(new CardDbfRecord { ID = 90001, NoteMiniGuid = "DIAG_001", Name = new DbfLocValue("Diagnostics") });
            TestUtil.Get().Init();

            var stranger = Game.NewPlayer("Stranger#1", 1, 700, 2, 700);
            var patron = Game.NewPlayer("Patron#1", 1, 800, 2, 800);
            var joinInfo = new MemoryStream();
            new SpectatorProto.JoinInfo { IsJoinable = true, MaxNumSpectators = 5 }.Serialize(joinInfo);
            foreach (var player in new[] { stranger, patron })
                player.GetHearthstoneGameAccount().SetGameField(21, joinInfo.ToArray());
            FiresideGatheringManager.Get().AddPendingPatron(patron);

            Assert.False(TestUtil.Get().CanSpectate(stranger));
            Assert.True(TestUtil.Get().CanSpectate(patron));
            // MyPlayer is restored in finally so later tests see the usual local player.
            BnetPresenceMgr.Get().MyPlayer = patron;
            try
            {
                Assert.False(TestUtil.Get().CanSpectate(patron));
            }
            finally
            {
                BnetPresenceMgr.Get().MyPlayer = Game.Me;
            }
        }
    }
}
