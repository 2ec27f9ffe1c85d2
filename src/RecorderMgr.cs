/*
 * Controls when a game recording starts, what packets it captures and when it is saved. Network
 * hooks feed OnGamePacketReceived for incoming packets and SendGamePacket for the player's
 * outgoing choices. The game-setup packet stores the board. The GameState-initialized callback
 * starts a Record and registers the game-over and game-created callbacks. Game over, leaving the
 * gameplay scene or app quit call EndRecord, which writes the file under ./Replay and raises
 * notifications, and then Reset clears the shared state. The static entity-choices map pairs each
 * server choice prompt with the player's answer so the answer can be recorded with its choice
 * type.
 */
using PegasusGame;
using PegasusShared;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Elrevex
{
    /// <summary>
    /// 录像时序管理器，用于管理录像的启动，结束，保存。
    /// </summary>
    class RecorderMgr
    {
        /// <summary>
        /// Receives the full path of the replay file and whether writing it succeeded.
        /// </summary>
        public delegate void RecordResultHandler(string path, bool result);

        /// <summary>
        /// Relative to the process's current directory. EndRecord creates it when it does not
        /// exist.
        /// </summary>
        private static readonly string s_replayDir = "./Replay";
        /// <summary>
        /// Single instance shared by the static packet hooks and the event callbacks registered in
        /// Init.
        /// </summary>
        private static RecorderMgr s_instance = new RecorderMgr();

        /// <summary>
        /// Maps a choice prompt id to its choice type. Filled from incoming packet 17 and emptied
        /// when the answer is seen in either direction, and also at start and reset.
        /// </summary>
        private static Dictionary<int, int> s_entityChoicesMap = new Dictionary<int, int>();
        private static Elrevex.Networking.PacketDecoderManager s_decodeMgr = new Elrevex.Networking.PacketDecoderManager(false);

        /// <summary>
        /// 录像文件保存完成后通知
        /// </summary>
        public event RecordResultHandler RecordResultEvent;

        /// <summary>
        /// Gates all packet capture: packets are appended only while this is true, between
        /// StartRecord and Reset.
        /// </summary>
        private bool m_isRecording = false;
        private Record m_record;
        /// <summary>
        /// Board taken from the last game-setup packet and copied into the next Record by
        /// StartRecord. Reset sets it back to 0.
        /// </summary>
        private int m_board = 0;
        private bool m_inited = false;


        public static RecorderMgr Get()
        {
            return s_instance;
        }

        /// <summary>
        /// 尽量早的初始化RecordMgr
        /// HearthstoneApplication.LateAwake
        /// </summary>
        public void Init()
        {
            // Guards against registering the listeners twice. A failure clears the flag so a later
            // call can retry, and the failure is rethrown as a generic exception.
            if (m_inited == false)
            {
                m_inited = true;
                try
                {
                    Util.LogInfo("Init RecorderMgr");
                    GameState.RegisterGameStateInitializedListener(new GameState.GameStateInitializedCallback(OnInitGameState), null);
                    SceneMgr.Get().RegisterSceneUnloadedEvent(new SceneMgr.SceneUnloadedCallback(OnSceneUnloadedEvent));
                }
                catch (System.Exception ex)
                {
                    m_inited = false;
                    Util.LogErr("Init RecordMgr Err: " + ex.Message);
                    throw new Exception("Init RecordMgr Err");
                }
            }
        }

        /// <summary>
        /// 游戏主线程退出时调用
        /// </summary>
        public void OnAppQuitSave()
        {
            // EndRecord does nothing when no recording is active, so calling this outside a game
            // only resets state.
            EndRecord(GameResult.UNKNOW);
            Reset();
        }

        /// <summary>
        /// 输入协议钩子，玩家操作时产生的协议
        /// </summary>
        /// <param name="packetId"></param>
        /// <param name="thiz"></param>
        public static void SendGamePacket(object thiz, int packetId, object proto)
        {
            try
            {
                // Outgoing packets are recorded only during a recording, and only ids 3 and 15 are
                // handled. Id 115 is excluded explicitly.
                if (packetId != 115 && s_instance.m_isRecording)
                {
                    var record = s_instance.m_record;
                    if (packetId == 3)//ChooseEntities
                    {
                        var entityChoices = proto as ChooseEntities;

                        int choiceType = 0;
                        // Choice type falls back to 0 when the matching prompt was never seen. The
                        // entry is removed so the map only holds unanswered prompts.
                        if (s_entityChoicesMap.TryGetValue(entityChoices.Id, out choiceType))
                        {
                            s_entityChoicesMap.Remove(entityChoices.Id);
                        }
                        //构造新的协议
                        EntitiesChosen entitiesChosen = new EntitiesChosen();
                        entitiesChosen.ChooseEntities = entityChoices;
                        entitiesChosen.ChoiceType = choiceType;
                        entitiesChosen.PlayerId = GameState.Get().GetFriendlyPlayerId();

                        // The player's own choice is stored as an EntitiesChosen packet with type
                        // 13, tagged with the friendly player id, so the recording holds the same
                        // packet shape the server uses for chosen entities.
                        var packet = new PegasusPacket(13, 0, entitiesChosen);//EntitiesChosen
                        record.RecordServerPacket(packet.Encode());
                    }
                    else if (packetId == 15)
                    {
                        var userUI = proto as UserUI;
                        int playerId = userUI.PlayerId;
                        // The friendly player id is swapped in only for encoding, then the
                        // original value is put back, because this proto object is the one being
                        // sent and must leave unchanged.
                        userUI.PlayerId = GameState.Get().GetFriendlyPlayerId();
                        var packet = new PegasusPacket(15, 0, userUI);
                        record.RecordServerPacket(packet.Encode());
                        userUI.PlayerId = playerId;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Util.LogErr(string.Format("SendGamePacket exception: {0}", ex));
            }
        }

        /// <summary>
        /// 输出协议钩子，整个游戏对局的协议接收接口
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="packetId"></param>
        /// <param name="thiz"></param>
        public static void OnGamePacketReceived(object thiz, PegasusPacket packet, int packetId)
        {
            try
            {
                // Packet id 116 is ignored entirely. Other packets with a protobuf body go on to
                // recording and to the card tracker.
                if (packetId != 116)
                {
                    if (packet != null)

                        if (packet.GetBody() is IProtoBuf)
                        {
                            //开始录制对局
                            if (packet.Type == 16)//PacketID.ID_GAME_SETUP
                            {
                                // A new game setup while a recording is still active ends the old
                                // one as LOST and saves it before the new board is stored.
                                if (s_instance.m_isRecording)
                                {
                                    s_instance.EndRecord(GameResult.LOST);
                                    s_instance.Reset();
                                }
                                var setup = packet.GetBody() as GameSetup;
                                s_instance.m_board = (int)setup.Board;
                                // Returns early, so the setup packet is neither recorded nor
                                // passed to the card tracker.
                                return;
                            }
                            else if (s_instance.m_isRecording)
                            {
                                var record = s_instance.m_record;

                                if (packet.Type == 17)
                                {
                                    //ChooseEntities ChoiceType值保存
                                    var entityChoices = packet.GetBody() as EntityChoices;
                                    // Stores the choice type of a server prompt by its id, ready
                                    // for SendGamePacket to attach to the player's answer.
                                    s_entityChoicesMap[entityChoices.Id] = entityChoices.ChoiceType;
                                }
                                else if (packet.Type == 13)
                                {
                                    var entitiesChosen = packet.GetBody() as EntitiesChosen;
                                    if (s_entityChoicesMap.ContainsKey(entitiesChosen.ChooseEntities.Id))
                                    {
                                        s_entityChoicesMap.Remove(entitiesChosen.ChooseEntities.Id);
                                    }
                                }
                                // Every incoming packet handled during a recording is re-encoded
                                // and appended as a frame, including types 17 and 13.
                                record.RecordServerPacket(packet.Encode());
                            }

                            // The card tracker is fed whether or not recording is active.
                            if (packet.Type == 19)
                            {
                                CardTracker.Get().OnPowerHistory(packet.GetBody() as PowerHistory);
                            }

                            if (packet.Type == 9)
                            {
                                TurnTimer tt = packet.GetBody() as TurnTimer;
                                CardTracker.Get().OnTurnTimer(tt.Seconds, tt.Turn);
                            }

                            IProtoBuf proto = packet.GetBody() as IProtoBuf;
                            // Re-serializes the body into an exact-size buffer so the card tracker
                            // receives each packet's body bytes with its type.
                            byte[] buffer = new byte[proto.GetSerializedSize()];
                            proto.Serialize(new MemoryStream(buffer));
                            CardTracker.Get().OnGamePackage(packet.Type, buffer);
                        }
                }
            }
            catch (Exception ex)
            {
                Util.LogErr(string.Format("OnGamePacketReceived exception: {0}", ex));
            }
        }

        #region Event Handle
        /// <summary>
        ///  gamestate创建开始回调
        ///   GameState.Init
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="userData"></param>
        private void OnInitGameState(GameState instance, object userData)
        {
            Util.LogInfo("Game Start!");

            // Recording is skipped while a replay is playing back or during the tutorial.
            // Otherwise the game-over and game-created listeners are registered on this GameState.
            if (!ReplayerMgr.Get().IsReplayRunning() && !GameMgr.Get().IsTutorial())
            {
                this.StartRecord();
                instance.RegisterGameOverListener(new GameState.GameOverCallback(OnGameOver));
                instance.RegisterCreateGameListener(new GameState.CreateGameCallback(OnGameCreate));
            }
            else
            {
                Util.LogInfo("spectator Mode, dont record.");
            }
        }

        /// <summary>
        ///  在游戏session初始化完成时
        /// </summary>
        /// <param name="phase"></param>
        /// <param name="userData"></param>
        private void OnGameCreate(GameState.CreateGamePhase phase, object userData)
        {
            // Fills both players' ids, names and rank blobs once the game is created. The session
            // blob is taken only for the friendly side.
            if (m_isRecording)
            {
                var r = m_record;
                if (r != null)
                {
                    r.Result = GameResult.UNKNOW;
                    Player player1 = GameState.Get().GetFriendlySidePlayer();
                    BnetGameAccountId id1 = player1.GetGameAccountId();
                    // Converts the platform account id into the recorder's hi/lo id so it can be
                    // matched against game-creation packets later.
                    r.FriendSideGameAccountId = new HsAccountId(id1.GetHi(), id1.GetLo());
                    r.FriendSideName = player1.GetName();
                    r.FriendSideRankInfo = GetRankInfo(player1);
                    r.SessionRecord = GetSessionRecord(player1);

                    Player player2 = GameState.Get().GetOpposingSidePlayer();
                    BnetGameAccountId id2 = player2.GetGameAccountId();
                    r.OpponentSideGameAccountId = new HsAccountId(id2.GetHi(), id2.GetLo());
                    r.OpponentSideName = player2.GetName();
                    r.OpponentSideRankInfo = GetRankInfo(player2);
                }
            }
        }

        /// <summary>
        ///   Game Over
        /// </summary>
        /// <param name="playState"></param>
        /// <param name="userData"></param>
        private void OnGameOver(TAG_PLAYSTATE playState, object userData)
        {
            Util.LogInfo("GameOver, result : " + playState.ToString());
            // WON, LOST and TIED map directly, and any other play state is saved as UNKNOW.
            GameResult result = GameResult.UNKNOW;
            if (playState == TAG_PLAYSTATE.WON)
            {
                result = GameResult.WON;
            }
            else if (playState == TAG_PLAYSTATE.LOST)
            {
                result = GameResult.LOST;
            }
            else if (playState == TAG_PLAYSTATE.TIED)
            {
                result = GameResult.TIED;
            }
            EndRecord(result);
            Reset();
        }

        /// <summary>
        /// 场景切换回调
        /// SceneMgr.UnloadScene之后会通知
        /// </summary>
        /// <param name="prevMode"></param>
        /// <param name="prevScene"></param>
        /// <param name="userData"></param>
        private void OnSceneUnloadedEvent(SceneMgr.Mode prevMode, PegasusScene prevScene, object userData)
        {
            try
            {
                // Fires only when leaving the gameplay scene for a different mode. EndRecord still
                // writes the file, with result UNKNOW, before state is cleared.
                if (prevMode == SceneMgr.Mode.GAMEPLAY && SceneMgr.Get().GetMode() != SceneMgr.Mode.GAMEPLAY)
                {
                    Util.LogInfo("Game Scene Quit.");
                    //当游戏场景不正常退出
                    if (m_isRecording)
                    {
                        Util.LogInfo("Record is runing, force end and reset, dont save to file.");
                        EndRecord(GameResult.UNKNOW);
                        Reset();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Util.LogErr(string.Format("RecorderMgr OnSceneUnloadedEvent Exception: {0}", ex.Message));
            }
        }
        #endregion

        #region  private
        /// <summary>
        /// 游戏开始记录对局信息
        /// </summary>
        private void StartRecord()
        {
            Util.LogInfo("Start Recording!");
            // Clears choices left from any earlier game so stale prompt ids cannot attach their
            // choice types to this game's answers.
            s_entityChoicesMap.Clear();
            Record record = new Record();
            // Board comes from the setup packet handled before this call. Without one, it is 0.
            record.Board = m_board;
            record.GameType = (int)GameMgr.Get().GetGameType();
            record.FormatType = (int)GameMgr.Get().GetFormatType();
            record.MissionId = GameMgr.Get().GetMissionId();
            record.IsSpectator = GameMgr.Get().IsSpectator();

            m_record = record;
            // From this point both packet hooks start appending frames to the new Record.
            m_isRecording = true;

            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.RECORD_START_NOTIFY);
        }
        /// <summary>
        /// 对局结束记录保存回放
        /// </summary>
        /// <param name="result">对局结果</param>
        private void EndRecord(GameResult result)
        {
            if (m_isRecording)
            {
                var record = m_record;
                if (record != null)
                {
                    record.Result = result;
                    // EndTime is set here, while BeginTime was set by the first recorded packet.
                    record.EndTime = DateTime.Now;

                    Util.LogInfo("Start Saving Record to File.");
                    if (!System.IO.Directory.Exists(s_replayDir))
                    {
                        System.IO.Directory.CreateDirectory(s_replayDir);
                    }
                    // The file name is the local time as yyyyMMddHHmmss followed by .rp, resolved
                    // to a full path.
                    string filePath = Path.GetFullPath(Path.Combine(s_replayDir, DateTime.Now.ToString("yyyyMMddHHmmss.rp")));
                    if (record.WriteRecordToFile(filePath))
                    {
                        Util.LogInfo("Save game record successful.");
                        RecordResultNotify notify = new RecordResultNotify();
                        notify.Result = true;
                        notify.Path = filePath;
                        // The success notification carries the path. The failure notification
                        // below sets only Result, while the event still gets the attempted path.
                        NotifyExt.Get().SendNotify(NotifyExt.NotifyId.RECORD_RESULT_NOTIFY, RecordResultNotify.SerializeToBytes(notify));
                        OnRecordResultEvent(filePath, true);
                    }
                    else
                    {
                        Util.LogInfo("Save game record fail.");
                        RecordResultNotify notify = new RecordResultNotify();
                        notify.Result = false;
                        NotifyExt.Get().SendNotify(NotifyExt.NotifyId.RECORD_RESULT_NOTIFY, RecordResultNotify.SerializeToBytes(notify));
                        OnRecordResultEvent(filePath, false);
                    }
                }
            }
        }

        /// <summary>
        /// 获取内部玩家Field数据
        /// </summary>
        /// <param name="player"></param>
        /// <param name="id"></param>
        /// <returns>如果获取失败，或者数据为空返回null</returns>
        private byte[] GetPlayerField(Player player, UInt32 id)
        {
            // Goes from the game player to the presence record to its game account and then to the
            // requested field. Each missing step logs an error and returns null.
            var bnetPlayer = BnetPresenceMgr.Get().GetPlayer(player.GetGameAccountId());
            if (bnetPlayer != null)
            {
                BnetGameAccount hsAccount = bnetPlayer.GetHearthstoneGameAccount();
                if (hsAccount != null)
                {
                    byte[] data;
                    if (hsAccount.TryGetGameFieldBytes(id, out data))
                    {
                        return data;
                    }
                    else
                    {
                        Util.LogErr(string.Format("GetPlayerField [{0}] TryGetGameFieldBytes is null.", id));
                    }
                }
                else
                {
                    Util.LogErr(string.Format("GetPlayerField [{0}], hearthstoneGameAccount is null.", id));
                }
            }
            else
            {
                Util.LogErr(string.Format("GetPlayerField [{0}], bplayer is null.", id));
            }
            return null;
        }
        /// <summary>
        /// 获取玩家段位信息
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        private byte[] GetRankInfo(Player player)
        {
            // These field ids select which account field blob is returned. The blobs are stored as
            // they are, without decoding.
            return GetPlayerField(player, (uint)GameUtils.Field.EXTERNAL_6_RANK_INFO);
        }
        /// <summary>
        /// 获取玩家对局数据
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        private byte[] GetSessionRecord(Player player)
        {
            return GetPlayerField(player, (uint)GameUtils.Field.EXTERNAL_10_SESSION_RECORD);
        }

        private void Reset()
        {
            // Clears all recording state so the next game begins fresh. It does not clear m_inited
            // or the registered listeners.
            m_isRecording = false;
            m_record = null;
            m_board = 0;
            s_entityChoicesMap.Clear();
        }

        /// <summary>
        /// 录像文件保存成功通知
        /// </summary>
        private void OnRecordResultEvent(string path, bool result)
        {
            // Raised only from EndRecord, after a write attempt, with its path and outcome.
            RecordResultEvent?.Invoke(path, result);
        }
        #endregion
    }


}
