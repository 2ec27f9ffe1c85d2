/*
 * Converts a request message to and from the protocol-buffer wire format, using the SilentOrbit
 * ProtocolParser helpers for varints, keys and skipping. A request carries one numeric command
 * code (field 1) and any number of optional sub-request messages (fields 2 through 25), each
 * written as a length-delimited nested message. Three deserializers share one loop: plain
 * Deserialize reads until the stream ends, DeserializeLengthDelimited first reads a varint byte
 * count, and DeserializeLength takes the count from the caller. The byte-array and stream
 * overloads all funnel into these loops. Serialize writes the command and then each non-null
 * sub-request, using one pooled scratch stream to measure every nested payload before its length
 * prefix is written.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::SilentOrbit.ProtocolBuffers;
using System.Collections.Generic;

namespace Elrevex {
  /// <summary>
  /// One request: a command code plus optional sub-request objects. Neither serializing nor parsing
  /// checks that the filled-in sub-request matches Cmd; any number of sub-requests can be set, and
  /// each non-null one is written out. Sub-requests are held by reference, and parsing into an
  /// existing instance merges into the objects already there.
  /// </summary>
  [global::System.Serializable]
  public class RequestMsg {

    public RequestMsg() {
      // CmdUnknow is also what every deserializer resets Cmd to before reading, so a message that
      // lacks field 1 parses to the same command value a fresh object has.
      Cmd = RequestCmd.CmdUnknow;
    }

    /// <summary>
    ///for all command
    /// </summary>
    public RequestCmd Cmd { get; set; }

    /// <summary>
    ///for cmd CmdInstallWinMsgHook
    /// </summary>
    public InstallWinMsgHookReq WinHook { get; set; }

    /// <summary>
    ///for cmd CmdLoadHSServerDLL
    /// </summary>
    public LoadHSServerDLLReq LoadDll { get; set; }

    /// <summary>
    ///for cmd CmdDraw
    /// </summary>
    public DrawReq Draw { get; set; }

    /// <summary>
    ///for cmd CmdCreateButton
    /// </summary>
    public CreateButtonReq CreateButton { get; set; }

    /// <summary>
    ///for cmd CmdGetUIInfo
    /// </summary>
    public GetUIInfoReq GetUiInfo { get; set; }

    /// <summary>
    ///for cmd CmdListDecks
    /// </summary>
    public ListDecksRequest ListDeck { get; set; }

    /// <summary>
    ///for cmd CmdDeckInfo
    /// </summary>
    public DeckInfoRequest DeckInfo { get; set; }

    /// <summary>
    ///for cmd CmdReplay
    /// </summary>
    public ReplayRequest ReplayStart { get; set; }

    /// <summary>
    ///for cmd CmdReplaySwitch
    /// </summary>
    public ReplaySwitchRoundRequst ReplaySwitch { get; set; }

    /// <summary>
    ///for cmd CmdReplayStop
    /// </summary>
    public ReplayStopRequest ReplayStop { get; set; }

    /// <summary>
    ///for cmd CmdReplayPause
    /// </summary>
    public ReplayPauseRequest ReplayPause { get; set; }

    /// <summary>
    ///for cmd CmdReplayResume
    /// </summary>
    public ReplayResumeRequest ReplayResume { get; set; }

    /// <summary>
    ///for cmd CmdNewDeck
    /// </summary>
    public NewDeckRequest NewDeck { get; set; }

    /// <summary>
    ///for cmd CmdGetCards
    /// </summary>
    public GetCardsRequest GetCards { get; set; }

    /// <summary>
    ///for cmd CmdSetupWinHookCfg
    /// </summary>
    public WinMsgHookCfgSetupReq WinHookCfg { get; set; }

    /// <summary>
    ///for cmd CmdCloseButton
    /// </summary>
    public CloseButtonReq CloseButton { get; set; }

    /// <summary>
    ///for cmd CmdChangeButton
    /// </summary>
    public ChangeButtonReq ChangeButton { get; set; }

    /// <summary>
    ///for cmd CmdInitCommonService
    /// </summary>
    public InitCommonServiceReq CommonInit { get; set; }

    /// <summary>
    ///for cmd CmdGetPlauerFullName
    /// </summary>
    public GetPlayerFullNameReq GetName { get; set; }

    /// <summary>
    ///for: CmdGetAccountId
    /// </summary>
    public GetAccountIdReq GetAcid { get; set; }

    /// <summary>
    ///for cmd: CmdGetMainWindowSize
    /// </summary>
    public GetWindowSizeReq GetWindowSize { get; set; }

    /// <summary>
    ///for cmd: CmdGetCrntScene
    /// </summary>
    public GetGameSceneReq GetScene { get; set; }

    /// <summary>
    ///for CmdClearDraw
    /// </summary>
    public ClearDrawReq ClearDraw { get; set; }

    /// <summary>
    ///for cmd CmdGetVersion
    /// </summary>
    public GetVersionReq GetVersion { get; set; }

    /// <summary>
    /// Reads keys until the stream reports end of data, so the stream must hold exactly this one
    /// message and nothing after it. For a message embedded among other data, use the
    /// length-delimited or explicit-length overloads.
    /// </summary>
    public static RequestMsg Deserialize(global::System.IO.Stream stream)
    {
      var instance = new RequestMsg();
      Deserialize(stream, instance);
      return instance;
    }

    /// <summary>
    /// Expects a varint byte count in front of the message, the form SerializeLengthDelimited
    /// writes, and stops exactly at the end of that count.
    /// </summary>
    public static RequestMsg DeserializeLengthDelimited(global::System.IO.Stream stream)
    {
      var instance = new RequestMsg();
      DeserializeLengthDelimited(stream, instance);
      return instance;
    }

    /// <summary>
    /// The caller supplies the byte count of the message body, and no length prefix is read from
    /// the stream.
    /// </summary>
    public static RequestMsg DeserializeLength(global::System.IO.Stream stream, int length)
    {
      var instance = new RequestMsg();
      DeserializeLength(stream, length, instance);
      return instance;
    }

    /// <summary>
    /// Treats the whole array as one message. The memory stream is disposed when parsing ends, but
    /// the returned object keeps no reference to it.
    /// </summary>
    public static RequestMsg Deserialize(byte[] buffer)
    {
      var instance = new RequestMsg();
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// Parses into a caller-supplied object. Cmd is reset first, but sub-requests not present in
    /// the buffer keep whatever the instance already held, and ones that are present are merged
    /// into the existing objects rather than replaced.
    /// </summary>
    public static RequestMsg Deserialize(byte[] buffer, RequestMsg instance)
    {
      using (var ms = new global::System.IO.MemoryStream(buffer))
        Deserialize(ms, instance);
      return instance;
    }

    /// <summary>
    /// The loop has two stages. Single-byte keys for fields 1 to 15 are matched directly on the raw
    /// byte. Any other byte is handed to ReadKey as the first byte of a multi-byte varint key and
    /// dispatched on the decoded field number. Each case ends with continue, so falling out of the
    /// first switch means the byte was not one of the fast-path keys.
    /// </summary>
    public static RequestMsg Deserialize(global::System.IO.Stream stream, RequestMsg instance)
    {
      // Only Cmd is reset. Sub-request properties are left as they were, which is what allows a
      // merge into a reused instance.
      instance.Cmd = RequestCmd.CmdUnknow;

      while (true)
      {
        // A result of -1 means the stream is exhausted. That is the normal way this overload ends,
        // so an empty stream yields an instance with Cmd CmdUnknow and all sub-requests unchanged.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          break;

        // A single-byte key is (field number << 3) | wire type. For example, 8 = (1 << 3) | 0 is
        // field 1 as a varint, and 18 = (2 << 3) | 2 is field 2 as a length-delimited block. A key
        // is one byte only while the field number is 15 or less: (15 << 3) | 2 = 122.
        switch (keyByte)
        {
          case 8: {
              // The varint is cast straight to the enum. A number that matches no named RequestCmd
              // value is stored as-is rather than rejected.
              instance.Cmd = (RequestCmd) pb::ProtocolParser.ReadUInt64(stream);continue;
            }
          // When the field appears again in the same stream, the second block is merged into the
          // first object instead of replacing it; otherwise a fresh object is created from the
          // nested length-prefixed bytes.
          case 18:
            if (instance.WinHook == null)
              instance.WinHook = InstallWinMsgHookReq.DeserializeLengthDelimited(stream);
            else
              InstallWinMsgHookReq.DeserializeLengthDelimited(stream, instance.WinHook);
            continue;
          // Field 3: 26 = (3 << 3) | 2.
          case 26:
            if (instance.LoadDll == null)
              instance.LoadDll = LoadHSServerDLLReq.DeserializeLengthDelimited(stream);
            else
              LoadHSServerDLLReq.DeserializeLengthDelimited(stream, instance.LoadDll);
            continue;
          // Field 4: 34 = (4 << 3) | 2.
          case 34:
            if (instance.Draw == null)
              instance.Draw = DrawReq.DeserializeLengthDelimited(stream);
            else
              DrawReq.DeserializeLengthDelimited(stream, instance.Draw);
            continue;
          // Field 5: 42 = (5 << 3) | 2.
          case 42:
            if (instance.CreateButton == null)
              instance.CreateButton = CreateButtonReq.DeserializeLengthDelimited(stream);
            else
              CreateButtonReq.DeserializeLengthDelimited(stream, instance.CreateButton);
            continue;
          case 50:
            if (instance.GetUiInfo == null)
              instance.GetUiInfo = GetUIInfoReq.DeserializeLengthDelimited(stream);
            else
              GetUIInfoReq.DeserializeLengthDelimited(stream, instance.GetUiInfo);
            continue;
          // Field 7: 58 = (7 << 3) | 2.
          case 58:
            if (instance.ListDeck == null)
              instance.ListDeck = ListDecksRequest.DeserializeLengthDelimited(stream);
            else
              ListDecksRequest.DeserializeLengthDelimited(stream, instance.ListDeck);
            continue;
          case 66:
            if (instance.DeckInfo == null)
              instance.DeckInfo = DeckInfoRequest.DeserializeLengthDelimited(stream);
            else
              DeckInfoRequest.DeserializeLengthDelimited(stream, instance.DeckInfo);
            continue;
          // Field 9: 74 = (9 << 3) | 2.
          case 74:
            if (instance.ReplayStart == null)
              instance.ReplayStart = ReplayRequest.DeserializeLengthDelimited(stream);
            else
              ReplayRequest.DeserializeLengthDelimited(stream, instance.ReplayStart);
            continue;
          case 82:
            if (instance.ReplaySwitch == null)
              instance.ReplaySwitch = ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream);
            else
              ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream, instance.ReplaySwitch);
            continue;
          // Field 11: 90 = (11 << 3) | 2.
          case 90:
            if (instance.ReplayStop == null)
              instance.ReplayStop = ReplayStopRequest.DeserializeLengthDelimited(stream);
            else
              ReplayStopRequest.DeserializeLengthDelimited(stream, instance.ReplayStop);
            continue;
          case 98:
            if (instance.ReplayPause == null)
              instance.ReplayPause = ReplayPauseRequest.DeserializeLengthDelimited(stream);
            else
              ReplayPauseRequest.DeserializeLengthDelimited(stream, instance.ReplayPause);
            continue;
          case 106:
            if (instance.ReplayResume == null)
              instance.ReplayResume = ReplayResumeRequest.DeserializeLengthDelimited(stream);
            else
              ReplayResumeRequest.DeserializeLengthDelimited(stream, instance.ReplayResume);
            continue;
          case 114:
            if (instance.NewDeck == null)
              instance.NewDeck = NewDeckRequest.DeserializeLengthDelimited(stream);
            else
              NewDeckRequest.DeserializeLengthDelimited(stream, instance.NewDeck);
            continue;
          // Field 15, the last one with a one-byte key: 122 = (15 << 3) | 2.
          case 122:
            if (instance.GetCards == null)
              instance.GetCards = GetCardsRequest.DeserializeLengthDelimited(stream);
            else
              GetCardsRequest.DeserializeLengthDelimited(stream, instance.GetCards);
            continue;
        }
        // The byte already read is passed in as the first byte of the key varint, and ReadKey
        // reads the rest. For example, the bytes 130, 1 decode to (130 & 0x7F) + (1 << 7) = 130,
        // which is field 130 >> 3 = 16 with wire type 130 & 7 = 2.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch (key.Field)
        {
          default:
            // Fields this class does not know are skipped according to their wire type, so input
            // with extra field numbers still parses.
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
          case 0:
            // Field number 0 never appears in valid protocol-buffer data, so seeing it means the
            // reader has lost its place in the stream.
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          case 16:
            // Field 16, whose two-byte key is 130, 1. The nested message is read only when the key
            // says length-delimited, and the same null-or-merge rule as the one-byte fields
            // applies.
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.WinHookCfg == null)
              instance.WinHookCfg = WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream);
            else
              WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream, instance.WinHookCfg);
            continue;
          // Field 17, with key bytes 138, 1, since (17 << 3) | 2 = 138.
          case 17:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CloseButton == null)
              instance.CloseButton = CloseButtonReq.DeserializeLengthDelimited(stream);
            else
              CloseButtonReq.DeserializeLengthDelimited(stream, instance.CloseButton);
            continue;
          case 18:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ChangeButton == null)
              instance.ChangeButton = ChangeButtonReq.DeserializeLengthDelimited(stream);
            else
              ChangeButtonReq.DeserializeLengthDelimited(stream, instance.ChangeButton);
            continue;
          // Field 19, with key bytes 154, 1.
          case 19:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CommonInit == null)
              instance.CommonInit = InitCommonServiceReq.DeserializeLengthDelimited(stream);
            else
              InitCommonServiceReq.DeserializeLengthDelimited(stream, instance.CommonInit);
            continue;
          case 20:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetName == null)
              instance.GetName = GetPlayerFullNameReq.DeserializeLengthDelimited(stream);
            else
              GetPlayerFullNameReq.DeserializeLengthDelimited(stream, instance.GetName);
            continue;
          // Field 21, with key bytes 170, 1.
          case 21:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetAcid == null)
              instance.GetAcid = GetAccountIdReq.DeserializeLengthDelimited(stream);
            else
              GetAccountIdReq.DeserializeLengthDelimited(stream, instance.GetAcid);
            continue;
          case 22:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetWindowSize == null)
              instance.GetWindowSize = GetWindowSizeReq.DeserializeLengthDelimited(stream);
            else
              GetWindowSizeReq.DeserializeLengthDelimited(stream, instance.GetWindowSize);
            continue;
          // Field 23, with key bytes 186, 1.
          case 23:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetScene == null)
              instance.GetScene = GetGameSceneReq.DeserializeLengthDelimited(stream);
            else
              GetGameSceneReq.DeserializeLengthDelimited(stream, instance.GetScene);
            continue;
          case 24:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ClearDraw == null)
              instance.ClearDraw = ClearDrawReq.DeserializeLengthDelimited(stream);
            else
              ClearDrawReq.DeserializeLengthDelimited(stream, instance.ClearDraw);
            continue;
          // Field 25, with key bytes 202, 1, the highest field this class reads.
          case 25:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetVersion == null)
              instance.GetVersion = GetVersionReq.DeserializeLengthDelimited(stream);
            else
              GetVersionReq.DeserializeLengthDelimited(stream, instance.GetVersion);
            continue;
        }
      }



      return instance;
    }
    /// <summary>
    /// Same dispatch as Deserialize, but bounded by a varint byte count read from the stream first.
    /// This lets the message be followed by other data, which is how nested messages are read.
    /// </summary>
    public static RequestMsg DeserializeLengthDelimited(global::System.IO.Stream stream, RequestMsg instance)
    {
      instance.Cmd = RequestCmd.CmdUnknow;

      // The prefix holds the body size, and adding the position after the prefix gives the
      // absolute end. For example, a prefix byte 5 read at position 0 leaves Position at 1, so
      // limit becomes 6. This needs a stream whose Position can be read.
      long limit = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadUInt32(stream);
      limit += stream.Position;
      while (true)
      {
        // The bound is checked before each key. Landing exactly on the limit is the clean end,
        // while being beyond it means a field's data ran past the declared size, which is reported
        // as an error.
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }

        int keyByte = stream.ReadByte();
        // Running out of data before the limit is an error here, unlike plain Deserialize, where
        // end of stream is the normal exit.
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch (keyByte)
        {
          // Field 1 is the command code as a varint. The field cases below match the ones in
          // Deserialize, key for key.
          case 8: {
              instance.Cmd = (RequestCmd) pb::ProtocolParser.ReadUInt64(stream);continue;
            }
          case 18:
            if (instance.WinHook == null)
              instance.WinHook = InstallWinMsgHookReq.DeserializeLengthDelimited(stream);
            else
              InstallWinMsgHookReq.DeserializeLengthDelimited(stream, instance.WinHook);
            continue;
          case 26:
            if (instance.LoadDll == null)
              instance.LoadDll = LoadHSServerDLLReq.DeserializeLengthDelimited(stream);
            else
              LoadHSServerDLLReq.DeserializeLengthDelimited(stream, instance.LoadDll);
            continue;
          case 34:
            if (instance.Draw == null)
              instance.Draw = DrawReq.DeserializeLengthDelimited(stream);
            else
              DrawReq.DeserializeLengthDelimited(stream, instance.Draw);
            continue;
          case 42:
            if (instance.CreateButton == null)
              instance.CreateButton = CreateButtonReq.DeserializeLengthDelimited(stream);
            else
              CreateButtonReq.DeserializeLengthDelimited(stream, instance.CreateButton);
            continue;
          case 50:
            if (instance.GetUiInfo == null)
              instance.GetUiInfo = GetUIInfoReq.DeserializeLengthDelimited(stream);
            else
              GetUIInfoReq.DeserializeLengthDelimited(stream, instance.GetUiInfo);
            continue;
          case 58:
            if (instance.ListDeck == null)
              instance.ListDeck = ListDecksRequest.DeserializeLengthDelimited(stream);
            else
              ListDecksRequest.DeserializeLengthDelimited(stream, instance.ListDeck);
            continue;
          case 66:
            if (instance.DeckInfo == null)
              instance.DeckInfo = DeckInfoRequest.DeserializeLengthDelimited(stream);
            else
              DeckInfoRequest.DeserializeLengthDelimited(stream, instance.DeckInfo);
            continue;
          case 74:
            if (instance.ReplayStart == null)
              instance.ReplayStart = ReplayRequest.DeserializeLengthDelimited(stream);
            else
              ReplayRequest.DeserializeLengthDelimited(stream, instance.ReplayStart);
            continue;
          case 82:
            if (instance.ReplaySwitch == null)
              instance.ReplaySwitch = ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream);
            else
              ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream, instance.ReplaySwitch);
            continue;
          case 90:
            if (instance.ReplayStop == null)
              instance.ReplayStop = ReplayStopRequest.DeserializeLengthDelimited(stream);
            else
              ReplayStopRequest.DeserializeLengthDelimited(stream, instance.ReplayStop);
            continue;
          case 98:
            if (instance.ReplayPause == null)
              instance.ReplayPause = ReplayPauseRequest.DeserializeLengthDelimited(stream);
            else
              ReplayPauseRequest.DeserializeLengthDelimited(stream, instance.ReplayPause);
            continue;
          case 106:
            if (instance.ReplayResume == null)
              instance.ReplayResume = ReplayResumeRequest.DeserializeLengthDelimited(stream);
            else
              ReplayResumeRequest.DeserializeLengthDelimited(stream, instance.ReplayResume);
            continue;
          case 114:
            if (instance.NewDeck == null)
              instance.NewDeck = NewDeckRequest.DeserializeLengthDelimited(stream);
            else
              NewDeckRequest.DeserializeLengthDelimited(stream, instance.NewDeck);
            continue;
          case 122:
            if (instance.GetCards == null)
              instance.GetCards = GetCardsRequest.DeserializeLengthDelimited(stream);
            else
              GetCardsRequest.DeserializeLengthDelimited(stream, instance.GetCards);
            continue;
        }
        // Keys of two or more bytes, for fields 16 to 25 or unknown fields, are decoded from here
        // as in Deserialize.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch (key.Field)
        {
          default:
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
          // A zero field number is rejected here too, even inside a correctly sized block.
          case 0:
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          // Field 16 here is the same as in Deserialize: read only when the key says
          // length-delimited.
          case 16:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.WinHookCfg == null)
              instance.WinHookCfg = WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream);
            else
              WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream, instance.WinHookCfg);
            continue;
          case 17:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CloseButton == null)
              instance.CloseButton = CloseButtonReq.DeserializeLengthDelimited(stream);
            else
              CloseButtonReq.DeserializeLengthDelimited(stream, instance.CloseButton);
            continue;
          case 18:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ChangeButton == null)
              instance.ChangeButton = ChangeButtonReq.DeserializeLengthDelimited(stream);
            else
              ChangeButtonReq.DeserializeLengthDelimited(stream, instance.ChangeButton);
            continue;
          case 19:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CommonInit == null)
              instance.CommonInit = InitCommonServiceReq.DeserializeLengthDelimited(stream);
            else
              InitCommonServiceReq.DeserializeLengthDelimited(stream, instance.CommonInit);
            continue;
          case 20:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetName == null)
              instance.GetName = GetPlayerFullNameReq.DeserializeLengthDelimited(stream);
            else
              GetPlayerFullNameReq.DeserializeLengthDelimited(stream, instance.GetName);
            continue;
          case 21:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetAcid == null)
              instance.GetAcid = GetAccountIdReq.DeserializeLengthDelimited(stream);
            else
              GetAccountIdReq.DeserializeLengthDelimited(stream, instance.GetAcid);
            continue;
          case 22:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetWindowSize == null)
              instance.GetWindowSize = GetWindowSizeReq.DeserializeLengthDelimited(stream);
            else
              GetWindowSizeReq.DeserializeLengthDelimited(stream, instance.GetWindowSize);
            continue;
          case 23:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetScene == null)
              instance.GetScene = GetGameSceneReq.DeserializeLengthDelimited(stream);
            else
              GetGameSceneReq.DeserializeLengthDelimited(stream, instance.GetScene);
            continue;
          case 24:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ClearDraw == null)
              instance.ClearDraw = ClearDrawReq.DeserializeLengthDelimited(stream);
            else
              ClearDrawReq.DeserializeLengthDelimited(stream, instance.ClearDraw);
            continue;
          case 25:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetVersion == null)
              instance.GetVersion = GetVersionReq.DeserializeLengthDelimited(stream);
            else
              GetVersionReq.DeserializeLengthDelimited(stream, instance.GetVersion);
            continue;
        }
      }



      return instance;
    }
    /// <summary>
    /// Same loop as DeserializeLengthDelimited, except the body size comes from the caller instead
    /// of a prefix in the stream.
    /// </summary>
    public static RequestMsg DeserializeLength(global::System.IO.Stream stream, int length, RequestMsg instance)
    {
      instance.Cmd = RequestCmd.CmdUnknow;

      // The end is measured from the current position. For example, Position 10 with length 20
      // gives limit 30, and the loop must stop exactly at byte 30.
      long limit = stream.Position + length;
      while (true)
      {
        if (stream.Position >= limit)
        {
          if (stream.Position == limit)
            break;
          else
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Read past max limit");
        }

        // A stream that ends before the given length is reached throws instead of returning a
        // partial message.
        int keyByte = stream.ReadByte();
        if (keyByte == -1)
          throw new global::System.IO.EndOfStreamException();

        switch (keyByte)
        {
          case 8: {
              instance.Cmd = (RequestCmd) pb::ProtocolParser.ReadUInt64(stream);continue;
            }
          case 18:
            if (instance.WinHook == null)
              instance.WinHook = InstallWinMsgHookReq.DeserializeLengthDelimited(stream);
            else
              InstallWinMsgHookReq.DeserializeLengthDelimited(stream, instance.WinHook);
            continue;
          case 26:
            if (instance.LoadDll == null)
              instance.LoadDll = LoadHSServerDLLReq.DeserializeLengthDelimited(stream);
            else
              LoadHSServerDLLReq.DeserializeLengthDelimited(stream, instance.LoadDll);
            continue;
          case 34:
            if (instance.Draw == null)
              instance.Draw = DrawReq.DeserializeLengthDelimited(stream);
            else
              DrawReq.DeserializeLengthDelimited(stream, instance.Draw);
            continue;
          case 42:
            if (instance.CreateButton == null)
              instance.CreateButton = CreateButtonReq.DeserializeLengthDelimited(stream);
            else
              CreateButtonReq.DeserializeLengthDelimited(stream, instance.CreateButton);
            continue;
          case 50:
            if (instance.GetUiInfo == null)
              instance.GetUiInfo = GetUIInfoReq.DeserializeLengthDelimited(stream);
            else
              GetUIInfoReq.DeserializeLengthDelimited(stream, instance.GetUiInfo);
            continue;
          case 58:
            if (instance.ListDeck == null)
              instance.ListDeck = ListDecksRequest.DeserializeLengthDelimited(stream);
            else
              ListDecksRequest.DeserializeLengthDelimited(stream, instance.ListDeck);
            continue;
          case 66:
            if (instance.DeckInfo == null)
              instance.DeckInfo = DeckInfoRequest.DeserializeLengthDelimited(stream);
            else
              DeckInfoRequest.DeserializeLengthDelimited(stream, instance.DeckInfo);
            continue;
          case 74:
            if (instance.ReplayStart == null)
              instance.ReplayStart = ReplayRequest.DeserializeLengthDelimited(stream);
            else
              ReplayRequest.DeserializeLengthDelimited(stream, instance.ReplayStart);
            continue;
          case 82:
            if (instance.ReplaySwitch == null)
              instance.ReplaySwitch = ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream);
            else
              ReplaySwitchRoundRequst.DeserializeLengthDelimited(stream, instance.ReplaySwitch);
            continue;
          case 90:
            if (instance.ReplayStop == null)
              instance.ReplayStop = ReplayStopRequest.DeserializeLengthDelimited(stream);
            else
              ReplayStopRequest.DeserializeLengthDelimited(stream, instance.ReplayStop);
            continue;
          case 98:
            if (instance.ReplayPause == null)
              instance.ReplayPause = ReplayPauseRequest.DeserializeLengthDelimited(stream);
            else
              ReplayPauseRequest.DeserializeLengthDelimited(stream, instance.ReplayPause);
            continue;
          case 106:
            if (instance.ReplayResume == null)
              instance.ReplayResume = ReplayResumeRequest.DeserializeLengthDelimited(stream);
            else
              ReplayResumeRequest.DeserializeLengthDelimited(stream, instance.ReplayResume);
            continue;
          case 114:
            if (instance.NewDeck == null)
              instance.NewDeck = NewDeckRequest.DeserializeLengthDelimited(stream);
            else
              NewDeckRequest.DeserializeLengthDelimited(stream, instance.NewDeck);
            continue;
          case 122:
            if (instance.GetCards == null)
              instance.GetCards = GetCardsRequest.DeserializeLengthDelimited(stream);
            else
              GetCardsRequest.DeserializeLengthDelimited(stream, instance.GetCards);
            continue;
        }
        // Fields numbered above 15 and unknown fields take this multi-byte key path, as in the
        // other two readers.
        var key = global::SilentOrbit.ProtocolBuffers.ProtocolParser.ReadKey((byte)keyByte, stream);
        switch (key.Field)
        {
          default:
            global::SilentOrbit.ProtocolBuffers.ProtocolParser.SkipKey(stream, key);
            continue;
          case 0:
            throw new global::SilentOrbit.ProtocolBuffers.ProtocolBufferException("Invalid field id: 0, something went wrong in the stream");
          case 16:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.WinHookCfg == null)
              instance.WinHookCfg = WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream);
            else
              WinMsgHookCfgSetupReq.DeserializeLengthDelimited(stream, instance.WinHookCfg);
            continue;
          case 17:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CloseButton == null)
              instance.CloseButton = CloseButtonReq.DeserializeLengthDelimited(stream);
            else
              CloseButtonReq.DeserializeLengthDelimited(stream, instance.CloseButton);
            continue;
          case 18:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ChangeButton == null)
              instance.ChangeButton = ChangeButtonReq.DeserializeLengthDelimited(stream);
            else
              ChangeButtonReq.DeserializeLengthDelimited(stream, instance.ChangeButton);
            continue;
          case 19:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.CommonInit == null)
              instance.CommonInit = InitCommonServiceReq.DeserializeLengthDelimited(stream);
            else
              InitCommonServiceReq.DeserializeLengthDelimited(stream, instance.CommonInit);
            continue;
          case 20:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetName == null)
              instance.GetName = GetPlayerFullNameReq.DeserializeLengthDelimited(stream);
            else
              GetPlayerFullNameReq.DeserializeLengthDelimited(stream, instance.GetName);
            continue;
          case 21:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetAcid == null)
              instance.GetAcid = GetAccountIdReq.DeserializeLengthDelimited(stream);
            else
              GetAccountIdReq.DeserializeLengthDelimited(stream, instance.GetAcid);
            continue;
          case 22:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetWindowSize == null)
              instance.GetWindowSize = GetWindowSizeReq.DeserializeLengthDelimited(stream);
            else
              GetWindowSizeReq.DeserializeLengthDelimited(stream, instance.GetWindowSize);
            continue;
          case 23:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetScene == null)
              instance.GetScene = GetGameSceneReq.DeserializeLengthDelimited(stream);
            else
              GetGameSceneReq.DeserializeLengthDelimited(stream, instance.GetScene);
            continue;
          case 24:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.ClearDraw == null)
              instance.ClearDraw = ClearDrawReq.DeserializeLengthDelimited(stream);
            else
              ClearDrawReq.DeserializeLengthDelimited(stream, instance.ClearDraw);
            continue;
          case 25:
            if(key.WireType == global::SilentOrbit.ProtocolBuffers.Wire.LengthDelimited)
              if (instance.GetVersion == null)
              instance.GetVersion = GetVersionReq.DeserializeLengthDelimited(stream);
            else
              GetVersionReq.DeserializeLengthDelimited(stream, instance.GetVersion);
            continue;
        }
      }



      return instance;
    }
    
    /// <summary>
    /// Writes fields in ascending field-number order: Cmd first, then each non-null sub-request
    /// from field 2 to 25. Every nested message is first serialized into one shared scratch stream,
    /// so its byte length is known and can be written as a varint before the payload itself.
    /// </summary>
    public static void Serialize(global::System.IO.Stream stream, RequestMsg instance)
    {
      // A reusable memory stream is borrowed from the parser's shared pool. It serves every nested
      // field in turn and is returned at the end of the method.
      var msField14Stream = global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Pop();

      // Cmd is written every time, even when it is CmdUnknow, using key 8, which is field 1 as a
      // varint.
      stream.WriteByte(8);
      // The enum's numeric value goes out as a varint, the counterpart of the ReadUInt64 cast in
      // the readers.
      pb::ProtocolParser.WriteUInt64(stream, (ulong) instance.Cmd);
      // A null sub-request writes nothing at all. A non-null but empty one still writes its key
      // and a zero length.
      if (instance.WinHook != null)
      {
        stream.WriteByte(18);
        // Clearing the scratch stream before each nested message keeps the previous field's bytes
        // from being counted and copied again.
        msField14Stream.SetLength(0);
        InstallWinMsgHookReq.Serialize(msField14Stream, instance.WinHook);
        // The length is taken after the child has been serialized, so the prefix written next
        // exactly matches the payload that follows it.
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        // GetBuffer returns the stream's whole internal array, which can be longer than the data.
        // Only the first msField14Length bytes are copied out.
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.LoadDll != null)
      {
        // Field 3, key 26. The same measure-then-write sequence repeats for each sub-request
        // below.
        stream.WriteByte(26);
        msField14Stream.SetLength(0);
        LoadHSServerDLLReq.Serialize(msField14Stream, instance.LoadDll);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.Draw != null)
      {
        stream.WriteByte(34);
        msField14Stream.SetLength(0);
        DrawReq.Serialize(msField14Stream, instance.Draw);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.CreateButton != null)
      {
        // Field 5, key 42.
        stream.WriteByte(42);
        msField14Stream.SetLength(0);
        CreateButtonReq.Serialize(msField14Stream, instance.CreateButton);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.GetUiInfo != null)
      {
        stream.WriteByte(50);
        msField14Stream.SetLength(0);
        GetUIInfoReq.Serialize(msField14Stream, instance.GetUiInfo);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ListDeck != null)
      {
        // Field 7, key 58.
        stream.WriteByte(58);
        msField14Stream.SetLength(0);
        ListDecksRequest.Serialize(msField14Stream, instance.ListDeck);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.DeckInfo != null)
      {
        stream.WriteByte(66);
        msField14Stream.SetLength(0);
        DeckInfoRequest.Serialize(msField14Stream, instance.DeckInfo);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ReplayStart != null)
      {
        // Field 9, key 74.
        stream.WriteByte(74);
        msField14Stream.SetLength(0);
        ReplayRequest.Serialize(msField14Stream, instance.ReplayStart);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ReplaySwitch != null)
      {
        stream.WriteByte(82);
        msField14Stream.SetLength(0);
        ReplaySwitchRoundRequst.Serialize(msField14Stream, instance.ReplaySwitch);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ReplayStop != null)
      {
        // Field 11, key 90.
        stream.WriteByte(90);
        msField14Stream.SetLength(0);
        ReplayStopRequest.Serialize(msField14Stream, instance.ReplayStop);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ReplayPause != null)
      {
        stream.WriteByte(98);
        msField14Stream.SetLength(0);
        ReplayPauseRequest.Serialize(msField14Stream, instance.ReplayPause);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.ReplayResume != null)
      {
        // Field 13, key 106.
        stream.WriteByte(106);
        msField14Stream.SetLength(0);
        ReplayResumeRequest.Serialize(msField14Stream, instance.ReplayResume);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.NewDeck != null)
      {
        stream.WriteByte(114);
        msField14Stream.SetLength(0);
        NewDeckRequest.Serialize(msField14Stream, instance.NewDeck);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.GetCards != null)
      {
        // Field 15, key 122, the last single-byte key.
        stream.WriteByte(122);
        msField14Stream.SetLength(0);
        GetCardsRequest.Serialize(msField14Stream, instance.GetCards);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.WinHookCfg != null)
      {
        // From field 16 on, the key no longer fits in seven bits and takes two varint bytes. (16
        // << 3) | 2 = 130, and its low seven bits, 2, plus the continuation bit give the first
        // byte, 130.
        stream.WriteByte(130);
        // The second key byte holds the remaining high bits: 130 >> 7 = 1.
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        WinMsgHookCfgSetupReq.Serialize(msField14Stream, instance.WinHookCfg);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if (instance.CloseButton != null)
      {
        // Field 17: (17 << 3) | 2 = 138, written as 138 then 1.
        stream.WriteByte(138);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        CloseButtonReq.Serialize(msField14Stream, instance.CloseButton);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.ChangeButton != null)
      {
        // Field 18: (18 << 3) | 2 = 146, written as 146 then 1.
        stream.WriteByte(146);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        ChangeButtonReq.Serialize(msField14Stream, instance.ChangeButton);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.CommonInit != null)
      {
        // Field 19: 154, 1.
        stream.WriteByte(154);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        InitCommonServiceReq.Serialize(msField14Stream, instance.CommonInit);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.GetName != null)
      {
        // Field 20: 162, 1.
        stream.WriteByte(162);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        GetPlayerFullNameReq.Serialize(msField14Stream, instance.GetName);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.GetAcid != null)
      {
        // Field 21: 170, 1.
        stream.WriteByte(170);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        GetAccountIdReq.Serialize(msField14Stream, instance.GetAcid);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.GetWindowSize != null)
      {
        // Field 22: 178, 1.
        stream.WriteByte(178);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        GetWindowSizeReq.Serialize(msField14Stream, instance.GetWindowSize);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.GetScene != null)
      {
        // Field 23: 186, 1.
        stream.WriteByte(186);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        GetGameSceneReq.Serialize(msField14Stream, instance.GetScene);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.ClearDraw != null)
      {
        // Field 24: 194, 1.
        stream.WriteByte(194);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        ClearDrawReq.Serialize(msField14Stream, instance.ClearDraw);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      if(instance.GetVersion != null)
      {
        // Field 25: (25 << 3) | 2 = 202, written as 202 then 1.
        stream.WriteByte(202);
        stream.WriteByte(1);
        msField14Stream.SetLength(0);
        GetVersionReq.Serialize(msField14Stream, instance.GetVersion);
        uint msField14Length = (uint)msField14Stream.Length;
        global::SilentOrbit.ProtocolBuffers.ProtocolParser.WriteUInt32(stream, msField14Length);
        stream.Write(msField14Stream.GetBuffer(), 0, (int)msField14Length);
      }
      // The scratch stream goes back to the shared pool so later Serialize calls can reuse its
      // buffer instead of allocating a new one.
      global::SilentOrbit.ProtocolBuffers.ProtocolParser.Stack.Push(msField14Stream);
    }
    
    /// <summary>
    /// Produces the bare message with no length prefix, the form the byte-array Deserialize
    /// overloads read.
    /// </summary>
    public static byte[] SerializeToBytes(RequestMsg instance)
    {
      using (var ms = new global::System.IO.MemoryStream())
      {
        Serialize(ms, instance);
        // ToArray copies only the bytes actually written, unlike GetBuffer, so the array length
        // equals the message size.
        return ms.ToArray();
      }
    }
    public static void SerializeLengthDelimited(global::System.IO.Stream stream, RequestMsg instance)
    {
      // The message is built in full first because its byte count has to be known before the
      // prefix can be written.
      byte[] buffer = SerializeToBytes(instance);
      // The varint byte count written here is the prefix DeserializeLengthDelimited reads to set
      // its limit.
      pb::ProtocolParser.WriteUInt32(stream, (uint)buffer.Length);
      stream.Write(buffer, 0, buffer.Length);
    }
  
  }
  
}

#endregion

#pragma warning restore 1591, 0612, 3021
