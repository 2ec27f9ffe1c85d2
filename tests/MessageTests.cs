/*
 * Checks the generated request and response message classes. Each test either builds a RequestMsg
 * or ResponMsg, writes it with SerializeToBytes and reads it back with Deserialize, or hands
 * Deserialize made-up bytes to see how unknown fields and broken input are handled.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Elrevex.Tests
{
    public class MessageTests
    {
        [Fact]
        public void RequestSurvivesRoundTripWithOneAndTwoByteKeys()
        {
            var bytes = RequestMsg.SerializeToBytes(new RequestMsg
            {
                Cmd = RequestCmd.CmdGetVersion,
                GetUiInfo = new GetUIInfoReq { Uiname = "MenuButton" },
                CommonInit = new InitCommonServiceReq { LastDeckid = 123456789012 },
                GetVersion = new GetVersionReq(),
            });

            var req = RequestMsg.Deserialize(bytes);

            Assert.Equal(RequestCmd.CmdGetVersion, req.Cmd);
            Assert.Equal("MenuButton", req.GetUiInfo.Uiname);
            Assert.Equal(123456789012, req.CommonInit.LastDeckid);
            // GetVersion is an empty nested message that was set, and it comes back non-null.
            // GetScene was never set and stays null, so whether a sub-message is present survives
            // the round trip even when it has no fields.
            Assert.NotNull(req.GetVersion);
            Assert.Null(req.GetScene);
        }

        [Fact]
        public void UnknownFieldsAreSkippedAndBadStreamsRaise()
        {
            // unknown fields 30 (varint) and 26 (length-delimited, 2 bytes), both with two-byte keys, then Cmd
            var bytes = new byte[] { 0xF0, 0x01, 0x05, 0xD2, 0x01, 0x02, 0x01, 0x02, 0x08, 25 };
            // Each unknown field is skipped by its wire type, and the Cmd that follows is still
            // read.
            Assert.Equal(RequestCmd.CmdGetVersion, RequestMsg.Deserialize(bytes).Cmd);

            // A lone zero byte is not a valid field key, so Deserialize raises a protocol error.
            Assert.ThrowsAny<SilentOrbit.ProtocolBuffers.ProtocolBufferException>(() => RequestMsg.Deserialize(new byte[] { 0x00 }));
            // Input that ends before a value is complete raises EndOfStreamException rather than a
            // protocol error.
            Assert.Throws<EndOfStreamException>(() => RequestMsg.Deserialize(new byte[] { 0x9A, 0x01, 0x05, 0x08 }));
        }

        [Fact]
        public void ResponseSurvivesRoundTripWithPayloads()
        {
            var bytes = ResponMsg.SerializeToBytes(new ResponMsg
            {
                Result = true,
                GetUiInfo = new GetUIInfoRsp { X = 1.5f, Y = 2, Width = 3, Height = 4.25f },
                ListDeck = new ListDecksRespon { DeckIds = new System.Collections.Generic.List<long> { 7, 1L << 40 } },
                GetAcid = new GetAccountIdRsp { Id = new BNetId { Hi = 2, Lo = 200 } },
            });

            var rsp = ResponMsg.Deserialize(bytes);

            Assert.True(rsp.Result);
            Assert.Equal(new[] { 1.5f, 2, 3, 4.25f }, new[] { rsp.GetUiInfo.X, rsp.GetUiInfo.Y, rsp.GetUiInfo.Width, rsp.GetUiInfo.Height });
            // 1L << 40 is 1099511627776, which needs a varint of several bytes, so the list round
            // trip covers values beyond 32 bits.
            Assert.Equal(new long[] { 7, 1L << 40 }, rsp.ListDeck.DeckIds.ToArray());
            Assert.Equal(200UL, rsp.GetAcid.Id.Lo);
        }
    }
}
