/*
 * Plays a recorded game back to the game client over a loopback TCP connection, by having the
 * client spectate a cloned copy of the local player whose join info points at this process.
 * ReplayerMgr listens on the loopback port, handles start, switch, pause, resume and stop
 * requests, and keeps a status machine that game-state, turn, game-over and scene events move
 * forward. When the client connects, OnAccept wraps the socket in a Replayer, which may jump to a
 * round first. Replayer decodes incoming packets, answers ping and setup requests, and on a
 * game-state request starts a timer that sends each recorded frame once its time offset has
 * passed. While a replay runs, the rank and session-record account fields hold recorded data, and
 * they are put back when the gameplay scene unloads.
 */
using System;
using System.Collections.Generic;
using bgs;

using System.Net;
using System.Net.Sockets;

namespace Elrevex
{
	/// <summary>
	/// Serves one recorded game over one accepted socket: a receive loop decodes client packets,
	/// and a timer pushes recorded frames in order against a tick-based clock.
	/// </summary>
	class Replayer
	{
		/// <summary>
		/// Packet type IDs compared with the decoded Type in ProcessPacket and used as the type of
		/// outgoing replies.
		/// </summary>
		private const int PACKET_GET_GAME_STATE = 1;
		private const int PACKET_GAME_SETUP = 16;
		private const int PACKET_POWER_HISTORY = 19;
		private const int PACKET_GET_GAME_SETUP = 22;
		private const int PACKET_PING = 115;
		private const int PACKET_PONG = 116;

		/// <summary>
		/// Starting size of both buffers, and the step in which the backing buffer grows.
		/// </summary>
		private readonly int m_backingBufferSize = 1024 * 4;
		private Socket m_socket;
		private Record m_record;

		/// <summary>
		/// Index of the next recorded frame to send. GoRound may move it forward before the timer
		/// starts.
		/// </summary>
		private int m_recordIndex = 0;

		private byte[] m_receiveBuffer;
		/// <summary>
		/// Holds bytes of an incomplete packet left over from earlier receives. They are placed in
		/// front of the next receive.
		/// </summary>
		private byte[] m_backingBuffer;
		/// <summary>
		/// Count of valid bytes at the start of m_backingBuffer. Zero means nothing is pending.
		/// </summary>
		private int m_backingBufferBytes;

		private Queue<byte[]> m_readyPackets = new Queue<byte[]>();
		/// <summary>
		/// Kept across receive calls while a packet is not fully loaded, so decoding continues into
		/// it.
		/// </summary>
		private PegasusPacket m_currentPacket;

		private U3DTimer m_timer = null;
		/// <summary>
		/// Set by GoRound and used once by the next game-state request. Null means playback begins
		/// from the current index.
		/// </summary>
		private byte[] m_goRoundCreateGame;
		private RecordFrame m_goRoundFrame;

		/// <summary>
		/// Tick base for playback. A frame is due once DateTime.Now.Ticks is past frame.Time plus
		/// this value, so frame times act as offsets from it.
		/// </summary>
		private long m_beginTime = 0;

		private bool m_pause;
		/// <summary>
		/// Tick at which the pause began. ResumeReplay uses it to shift m_beginTime.
		/// </summary>
		private long m_pauseTime = 0;

		public Replayer(Socket s, Record r)
		{
			m_socket = s;
			m_record = r;

			m_receiveBuffer = new byte[m_backingBufferSize];
			m_backingBuffer = new byte[m_backingBufferSize];
		}

		public void StartReplay()
		{
			// Starts the receive loop. Each completed receive re-arms it in ReceiveCallback.
			m_socket.BeginReceive(m_receiveBuffer, 0, m_receiveBuffer.Length, SocketFlags.None, ReceiveCallback, null);
		}

		public bool IsPause()
		{
			return m_pause;
		}

		public void PauseReplay()
		{
			if (!IsPause())
			{
				m_pause = true;
				m_pauseTime = DateTime.Now.Ticks;
			}
		}

		public void ResumeReplay()
		{
			if (IsPause())
			{
				m_pause = false;
				// Moves the clock base later by the paused span plus one extra second (10,000,000
				// ticks). For example, a 5 s pause moves every later frame 6 s later. The timer
				// keeps firing while paused, but it sends nothing.
				m_beginTime += DateTime.Now.Ticks - m_pauseTime + 10000000L;
			}
		}

		/// <summary>
		/// Can be called twice. The second call finds the timer and socket already null and does
		/// nothing.
		/// </summary>
		public void StopReplay()
		{
			if (m_timer != null)
			{
				m_timer.TimerStop();
				m_timer = null;
			}

			if (m_socket != null)
			{
				var socket = m_socket;
				// The field is cleared before closing, so receive callbacks and sends that run
				// later see null and return.
				m_socket = null;

				try
				{
					socket.Shutdown(SocketShutdown.Both);
				}
				catch (Exception) { }
				socket.Close();
			}
		}

		/// <summary>
		/// Round 1 keeps playback at the start. For other rounds, EntityHelper supplies a
		/// create-game power history and the record index to continue from. The history is encoded
		/// here and sent only when the client asks for game state. If the lookup fails, nothing
		/// changes.
		/// </summary>
		public void GoRound(int round)
		{
			if (round == 1)
			{
				return;
			}

			var helper = new EntityHelper(m_record);

			PegasusGame.PowerHistory createGamePower;
			int targetRecordIndex;
			if (helper.GetCreateGamePowerHistoryForm(round, out createGamePower, out targetRecordIndex))
			{
				var createGamePacket = new PegasusPacket(PACKET_POWER_HISTORY, 0, createGamePower);
				m_goRoundCreateGame = createGamePacket.Encode();

				m_recordIndex = targetRecordIndex;
				m_goRoundFrame = m_record.GetRecordAt(m_recordIndex);

				Util.LogInfo(String.Format("GoRound OK : packetIndex = {0}", m_recordIndex));
			}
			else
			{
				Util.LogInfo("Go Round Fail.");
			}
		}

		/// <summary>
		/// A zero-byte receive means the peer closed. In that case, and on any exception, the loop
		/// is not re-armed.
		/// </summary>
		private void ReceiveCallback(IAsyncResult ar)
		{
			try
			{
				if (m_socket != null && m_socket.Connected)
				{
					int nBytes = m_socket.EndReceive(ar);
					if (nBytes > 0)
					{
						BytesReceived(nBytes);
						m_socket.BeginReceive(m_receiveBuffer, 0, m_receiveBuffer.Length, SocketFlags.None, ReceiveCallback, null);
					}
				}
			}
			catch (Exception e)
			{
				Util.LogInfo("ReplayClient recive exception : " + e.Message);
			}
		}

		/// <summary>
		/// Puts any leftover partial packet in front of the new bytes, then parses from offset 0.
		/// </summary>
		private void BytesReceived(int nBytes)
		{
			if (m_backingBufferBytes > 0)
			{
				int totalBytes = m_backingBufferBytes + nBytes;
				if (totalBytes > m_backingBuffer.Length)
				{
					// Rounds up to a multiple of 4096. For example, 3000 leftover plus 2000 new is
					// 5000 bytes, which gives an 8192-byte buffer.
					byte[] newBuffer = new byte[((totalBytes + m_backingBufferSize - 1) / m_backingBufferSize) * m_backingBufferSize];
					Array.Copy(m_backingBuffer, 0, newBuffer, 0, m_backingBuffer.Length);
					m_backingBuffer = newBuffer;
				}
				Array.Copy(m_receiveBuffer, 0, m_backingBuffer, m_backingBufferBytes, nBytes);
				// Reset before parsing, because the parser sets it again if a tail is still
				// incomplete.
				m_backingBufferBytes = 0;
				BytesReceived(m_backingBuffer, totalBytes, 0);
			}
			else
			{
				BytesReceived(m_receiveBuffer, nBytes, 0);
			}
		}

		/// <summary>
		/// Decodes as many packets as the bytes hold and processes each completed one in order.
		/// </summary>
		private void BytesReceived(byte[] bytes, int nBytes, int offset)
		{
			while (nBytes > 0)
			{
				if (m_currentPacket == null)
				{
					m_currentPacket = new PegasusPacket();
				}
				// Decode returns how many bytes it consumed, which moves the offset and the
				// remaining count forward.
				int nDecodedBytes = m_currentPacket.Decode(bytes, offset, nBytes);
				nBytes -= nDecodedBytes;
				offset += nDecodedBytes;

				if (m_currentPacket.IsLoaded())
				{
					ProcessPacket(m_currentPacket);
					m_currentPacket = null;
				}
				else
				{
					// Keeps the bytes that were not consumed for the next receive. When bytes is
					// already m_backingBuffer, Array.Copy handles the overlap within one array
					// correctly.
					Array.Copy(bytes, offset, m_backingBuffer, 0, nBytes);
					m_backingBufferBytes = nBytes;
					return;
				}
			}

			m_backingBufferBytes = 0;
		}

		/// <summary>
		/// Handles only ping, game-setup and game-state requests. Other types are logged and
		/// dropped.
		/// </summary>
		private void ProcessPacket(PegasusPacket packet)
		{
			Util.LogInfo(String.Format("ReplayClient recv packet, type : {0}", packet.Type));

			if (packet.Type == PACKET_PING)
			{
				SendGamePacket(PACKET_PONG, new PegasusGame.Pong());
				return;
			}

			if (packet.Type == PACKET_GET_GAME_SETUP)
			{
				var setup = new PegasusGame.GameSetup();
				setup.Board = m_record.Board;
				// Fixed board limits and keep-alive settings sent to the client together with the
				// recorded board.
				setup.MaxFriendlyMinionsPerPlayer = 7;
				setup.MaxSecretsPerPlayer = 5;
				setup.KeepAliveFrequencySeconds = 5;
				setup.DisconnectWhenStuckSeconds = 25;

				SendGamePacket(PACKET_GAME_SETUP, setup);
				return;
			}

			if (packet.Type == PACKET_GET_GAME_STATE)
			{
				if (m_goRoundCreateGame != null && m_goRoundFrame != null)
				{
					/// send CREATE_GAME 
					SendBytes(m_goRoundCreateGame);
					// Cleared so a second game-state request will not send the create-game packet
					// again. That later request takes the plain branch, stops the earlier timer and
					// restarts the clock from zero.
					m_goRoundCreateGame = null;
					
					/// duration is 3 secounds, to prepare ui 
					var TICKS_IN_SECONDS = 10000000;
					// Example: the target frame's Time equals 60 s in ticks. The base becomes now
					// minus 60 s plus 3 s, so that frame is due in 3 s, and the frames after it
					// keep their recorded spacing.
					m_beginTime = DateTime.Now.Ticks - m_goRoundFrame.Time + 3L * TICKS_IN_SECONDS;
					
					m_goRoundFrame = null;
				}
				else 
				{
					m_beginTime = DateTime.Now.Ticks;
				}

				// Replaces any timer from an earlier game-state request, so only one timer pushes
				// frames.
				m_timer?.TimerStop();
				m_timer = new U3DTimer("Replay", OnReplayTimer, null, null);
				m_timer.TimerStart();

			}
		}

		private void SendGamePacket(int packetId, IProtoBuf body)
		{
			SendPacket(new PegasusPacket(packetId, 0, body));
		}

		/// <summary>
		/// Drops empty encodings and sends nothing while the socket is gone or disconnected.
		/// </summary>
		private void SendPacket(PegasusPacket packet)
		{
			byte[] bytes = packet.Encode();
			if (bytes.Length > 0 && m_socket != null && m_socket.Connected)
			{
				SendBytes(bytes);
			}
		}

		/// <summary>
		/// Sends synchronously. A send error stops the whole replay, which closes the socket and
		/// ends the timer.
		/// </summary>
		private void SendBytes(byte[] bytes)
		{
			try
			{
				if (bytes.Length == 0)
				{
					return;
				}

				if (m_socket == null || !m_socket.Connected)
				{
					return;
				}

				m_socket.Send(bytes, 0, bytes.Length, SocketFlags.None);
			}
			catch (Exception e)
			{
				Util.LogInfo("ReplayClient send exception : " + e.Message);
				StopReplay();
			}
		}

		/// <summary>
		/// Sends at most one frame per tick, so frames that are due together go out on following
		/// ticks. Once all frames are sent, the replay stops and the socket closes.
		/// </summary>
		private void OnReplayTimer()
		{
			if (!m_pause)
			{
				if (m_recordIndex < m_record.GetRecordCount())
				{
					var recordFrame = m_record.GetRecordAt(m_recordIndex);
					long sendPointTime = recordFrame.Time + m_beginTime;

					if (DateTime.Now.Ticks > sendPointTime)
					{
						Util.LogInfo(String.Format("send record : {0}", m_recordIndex));

						SendBytes(recordFrame.RawData);
						m_recordIndex++;
					}
				}
				else
				{
					Util.LogInfo("replay all packet, over");
					StopReplay();
				}
			}
		}
	}

	/// <summary>
	/// Single-instance controller that joins request handlers, game events and the Replayer into
	/// one replay session at a time.
	/// </summary>
	class ReplayerMgr
	{
		/// <summary>
		/// Loopback port that the listener binds to and that the join info advertises to the
		/// client.
		/// </summary>
		private readonly int PORT = 1919;
		/// <summary>
		/// IDs of the game fields on the account that hold ranked medal data, join info and the
		/// session record.
		/// </summary>
		private const uint RANKED_MEDAL_FIELD_ID = 18u;
		private const uint JOIN_INFO_FIELD_ID = 21u;
		private const uint SESSION_RECORD_FIELD_ID = 22u;
		private static ReplayerMgr s_instance = new ReplayerMgr();

		public static ReplayerMgr Get()
		{
			return s_instance;
		}

		public ulong GetAccountIDLowBackup()
		{
			return m_accountIdLowBackup;
		}

		/// <summary>
		/// Usual path: IDLE, then REPLAY_PREPARING once spectating is requested, then REPLAYING on
		/// the first turn change, then REPLAY_ENDING on stop or game over, or SWITCH_PREPARING on a
		/// switch. Returning to the hub sets IDLE again, or REPLAY_PREPARING when a switch is in
		/// progress.
		/// </summary>
		enum Status
		{
			IDLE,
			REPLAY_PREPARING,
			SWITCH_PREPARING,
			REPLAYING,
			REPLAY_ENDING,
		}

		/// <summary>
		/// Picks the notification CheckReplayStarted sends: start for Normal, switch for ReStart.
		/// </summary>
		enum StartType
		{
			Normal,
			ReStart,
		}

		private void ChangeStatus(Status status)
		{
			Util.LogInfo(String.Format("ChangeStatus: from [{0}] to [{1}]", m_status, status));
			m_status = status;
		}

		public bool IsReplayRunning()
		{
			return m_status != Status.IDLE;
		}

		private bool CanStartNewReplay()
		{
			// A new replay may begin only from the hub scene with no session active.
			return m_status == Status.IDLE && SceneMgr.Get().GetMode() == SceneMgr.Mode.HUB;
		}

		private bool CanStopReplay()
		{
			return m_status == Status.REPLAYING;
		}

		private bool CanSwitchRound()
		{
			return m_status == Status.REPLAYING;
		}

		/// <summary>
		/// The init for replayer.
		/// </summary>
		public void Init()
		{
			// Runs once. On a failure it clears m_inited so Init can run again, and it throws a
			// generic exception. A listen failure is reported inside ListenReplayService and does
			// not throw here.
			if (!m_inited)
			{
				m_inited = true;

				try
				{
					ListenReplayService();
					GameState.RegisterGameStateInitializedListener(OnInitGameState, null);
					SceneMgr.Get().RegisterSceneLoadedEvent(OnSceneLoadedEvent);
					SceneMgr.Get().RegisterScenePreUnloadEvent(OnSceneUnloadedEvent);
				}
				catch (Exception e)
				{
					m_inited = false;
					Util.LogErr("Init ReplayerMgr Err: " + e.Message);
					throw new Exception("Init ReplayerMgr Err");
				}
			}
		}

		/// <summary>
		/// Raises the replay start handler event.
		/// </summary>
		/// <param name="req">Request message.</param>
		/// <param name="rsp">Respond message.</param>
		public void OnReplayStartHandler(RequestMsg req, ResponMsg rsp)
		{
			if (CanStartNewReplay())
			{
				var recordFilePath = req.ReplayStart.Path;
				var round = req.ReplayStart.Round;
				var userdata = req.ReplayStart.UserData;

				Util.LogInfo(String.Format("record path: {0}", recordFilePath));

				var record = new Record();
				// The record must parse before any state changes. A bad file leaves the manager
				// idle.
				if (record.ParseFromFile(recordFilePath))
				{
					Util.LogInfo(String.Format("record file, frame num: {0}", record.GetRecordCount()));

					m_record = record;
					m_startRound = round;
					m_userdata = userdata;
					m_startType = StartType.Normal;

					// Cleared so the return-to-hub handler ends spectator mode, unless OnGameOver
					// has done it first.
					m_endSpectorModCalled = false;
					rsp.Result = PreparReplay(m_record, m_startRound);
				}
				else
				{
					Util.LogInfo("start fail: parse record file!");
					rsp.Result = false;
				}
			}
			else
			{
				Util.LogInfo(String.Format("start fail: current status {0}", m_status));
				rsp.Result = false;
			}
		}

		/// <param name="req">Request message.</param>
		/// <param name="rsp">Respond message.</param>
		public void OnReplaySwitchRoundHandler(RequestMsg req, ResponMsg rsp)
		{
			if (CanSwitchRound())
			{
				// Only records the target round here. The real restart happens when leaving
				// spectator mode brings the client back to the hub and OnSceneLoadedEvent prepares
				// the replay again.
				m_startRound = req.ReplaySwitch.Round;
				m_isSwitch = true;
				m_startType = StartType.ReStart;

				Util.LogInfo(String.Format("switch: round[{0}]", m_startRound));

				SpectatorManager.Get().LeaveSpectatorMode();
				ChangeStatus(Status.SWITCH_PREPARING);
				rsp.Result = true;
			}
			else
			{
				Util.LogErr(String.Format("switch fail: current status {0}", m_status));
				rsp.Result = false;
			}
		}

		public void OnReplayPauseHandler(RequestMsg req, ResponMsg rsp)
		{
			// Pause and resume apply only in REPLAYING, and they act on the Replayer of the
			// current connection.
			if (m_status == Status.REPLAYING)
			{
				Util.LogInfo("pause: accepted");
				m_replayer.PauseReplay();
				rsp.Result = true;
			}
			else
			{
				Util.LogErr(String.Format("pause fail: current status {0}", m_status));
				rsp.Result = false;
			}
		}

		public void OnReplayResumeHandler(RequestMsg req, ResponMsg rsp)
		{
			if (m_status == Status.REPLAYING)
			{
				Util.LogInfo("resume: accepted");
				m_replayer.ResumeReplay();
				rsp.Result = true;
			}
			else
			{
				Util.LogInfo(String.Format("pause fail: current status {0}", m_status));
				rsp.Result = false;
			}
		}

		public void OnReplayStopHandler(RequestMsg req, ResponMsg rsp)
		{
			if (CanStopReplay())
			{
				Util.LogInfo("stop: leave spectator mode");
				
				// Clearing the switch flag makes the return-to-hub handler end the session instead
				// of restarting it.
				m_isSwitch = false;
				m_startRound = 0;

				SpectatorManager.Get().LeaveSpectatorMode();
				ChangeStatus(Status.REPLAY_ENDING);
				rsp.Result = true;
			}
			else
			{
				Util.LogErr(String.Format("stop fail: current status {0}", m_status));
				rsp.Result = false;
			}
		}

		/// <summary>
		/// Builds the spectate target from the record, registers it as a pending patron, and asks
		/// to spectate it. The local game account's low ID is saved and set to 0 first. The
		/// appearing-offline flag is forced to false around the request and then restored. If
		/// spectating cannot start, or an exception occurs, a nonzero saved low ID is written back.
		/// </summary>
		private bool PreparReplay(Record record, int round)
		{
			try
			{
				var target = PrepareTargetPlayer(record);

				AddPlayerToFSGPendingPatrons(target);

				// current use lo 0, so set it.
				m_accountIdLowBackup = BnetPresenceMgr.Get().GetMyGameAccountId().GetLo();
				BnetPresenceMgr.Get().GetMyGameAccountId().SetLo(0);

				var myAccount = BnetPresenceMgr.Get().GetMyPlayer().GetAccount();
				// Null when there is no account, so the restore below is skipped for that case.
				bool? isAppearingOffline = myAccount?.IsAppearingOffline();
				myAccount?.SetAppearingOffline(false);

				var ret = false;
				if (SpectatorManager.Get().CanSpectate(target))
				{
					SpectatorManager.Get().SpectatePlayer(target);
					Util.LogInfo("Request Spectaed!");
					
					ChangeStatus(Status.REPLAY_PREPARING);
					ret = true;
				}
				else
				{
					Util.LogInfo("Spectaed can not start!");

					if (m_accountIdLowBackup != 0)
					{
						BnetPresenceMgr.Get()?.GetMyGameAccountId()?.SetLo(m_accountIdLowBackup);
					}

					ret = false;
				}

				if (isAppearingOffline.HasValue)
				{
					myAccount.SetAppearingOffline(isAppearingOffline.Value);
				}
				
				return ret;
			}
			catch (Exception e)
			{
				Util.LogErr("RequestReplay Exception : " + e.ToString());
				ChangeStatus(Status.IDLE);
				SendErrMsgNotify("prepar replay exception");
				if (m_accountIdLowBackup != 0)
				{
					BnetPresenceMgr.Get()?.GetMyGameAccountId()?.SetLo(m_accountIdLowBackup);
				}
				return false;
			}
		}

		/// <summary>
		/// Static presence callback in which thiz is a Player. While a session is active, a change
		/// for that player's account applies the recorded rank and session record to it again.
		/// </summary>
		public static void OnBnetPlayersChanged(object thiz, BnetPlayerChangelist changelist, object userData)
		{
			Util.LogInfo("=== OnBnetPlayersChanged ===");
			try
			{
				var replayerMgr = ReplayerMgr.Get();
				if (ReplayerMgr.Get().m_status != Status.IDLE)
				{
					var player = thiz as Player;
					var gameAccountId = player.GetGameAccountId();
					if (changelist.FindChange(gameAccountId) != null)
					{
						replayerMgr.SetAccountRankInfo(player);
						replayerMgr.SetAccountSessionRecord(player);
					}
				}
			}
			catch (Exception e)
			{
				Util.LogErr(String.Format("OnBnetPlayersChanged Exception: {0}", e));
			}
		}

		/// <summary>
		/// Writes a raw game field on the presence player's game account. It logs and does nothing
		/// when the player or account is missing.
		/// </summary>
		private static void SetAccoutField(BnetGameAccountId id, uint field, byte[] raw)
		{
			var player = BnetPresenceMgr.Get().GetPlayer(id);
			if (player != null)
			{
				var hsGameAccount = player.GetHearthstoneGameAccount();
				if (hsGameAccount != null)
				{
					Util.LogInfo(String.Format("SetAccoutField  id : {0}, field : {1}", id, field));
					hsGameAccount.SetGameField(field, raw);
				}
				else
				{
					Util.LogInfo(String.Format("SetAccoutField no account in BnetPlayer, id : {0}", id));
				}
			}
			else 
			{
				Util.LogInfo(String.Format("SetAccoutField no player in BnetPresenceMgr, id : {0}", id));
			}
		}

		/// <summary>
		/// Returns null when the player or account is missing, or when the field is not a byte
		/// array.
		/// </summary>
		private static byte[] GetAccoutField(BnetGameAccountId id, uint field)
		{
			var player = BnetPresenceMgr.Get().GetPlayer(id);
			if (player != null)
			{
				var hsGameAccount = player.GetHearthstoneGameAccount();
				if (hsGameAccount != null)
				{
					Util.LogInfo(String.Format("GetAccoutField  id : {0}, field : {1}", id, field));
					return hsGameAccount.GetGameField(field) as byte[];
				}
				else
				{
					Util.LogInfo(String.Format("GetAccoutField no account in BnetPlayer, id : {0}", id));
				}
			}
			else 
			{
				Util.LogInfo(String.Format("GetAccoutField no player in BnetPresenceMgr, id : {0}", id));
			}
			return null;
		}

		/// <summary>
		/// Runs only when ranked medals are shown. The original field is backed up only the first
		/// time for each Player, so applying the recorded rank again keeps the true original.
		/// </summary>
		private void SetAccountRankInfo(Player player)
		{
			if (GameUtils.ShouldShowRankedMedals())
			{
				var record = ReplayerMgr.Get().m_record;
				var gameAccountId = player.GetGameAccountId();
				// The recorded rank info is looked up by the hi and lo parts of the player's game
				// account ID.
				var raw = record.GetAccountRankInfo(new HsAccountId(gameAccountId.GetHi(), gameAccountId.GetLo()));
				if (raw != null)
				{
					byte[] backup;
					if (!m_rankBackup.TryGetValue(player, out backup))
					{
						backup = GetAccoutField(gameAccountId, RANKED_MEDAL_FIELD_ID);
						if (backup != null)
						{
							Util.LogInfo(String.Format("backup rank info, id : {0}", gameAccountId));
						}
						// An empty field is kept as null, so recovery empties it again.
						m_rankBackup[player] = backup;
					}
					SetAccoutField(gameAccountId, RANKED_MEDAL_FIELD_ID, raw);

					if (player.IsDisplayable())
					{
						Util.CallPrivateVoidReturnMethod(player, "UpdateDisplayInfo");
						Util.LogInfo(" ======= rank info UpdateDisplayInfo ok. ======= ");
					}
					else
					{
						Util.LogInfo(" ======= rank info IsDisplayable -> false  ======= ");
					}
				}
				else
				{
					Util.LogInfo(" ======= no rank info ======= ");
				}
			}
		}

		private void SetAccountSessionRecord(Player player)
		{
			PegasusShared.GameType gameType = GameMgr.Get().GetGameType();
			// Session records are applied only in arena and tavern brawl games. The backup is
			// taken once and only if the field had a value.
			if (gameType == PegasusShared.GameType.GT_ARENA || gameType == PegasusShared.GameType.GT_TAVERNBRAWL)
			{
				var record = ReplayerMgr.Get().m_record;
				var gameAccountId = player.GetGameAccountId();
				var raw = record.SessionRecord;
				if (raw != null)
				{
					if (m_sessionRecordBackup == null)
					{
						var backup = GetAccoutField(gameAccountId, SESSION_RECORD_FIELD_ID);
						if (backup != null)
						{
							Util.LogInfo(String.Format("backup session record, id : {0}", gameAccountId));
							m_sessionRecordBackup = backup;
						}
					}
					SetAccoutField(gameAccountId, SESSION_RECORD_FIELD_ID, raw);

					if (player.IsDisplayable())
					{
						Util.CallPrivateVoidReturnMethod(player, "UpdateDisplayInfo");
						Util.LogInfo(" ======= session record UpdateDisplayInfo ok. ======= ");
					}
					else
					{
						Util.LogInfo(" ======= session record IsDisplayable -> false  ======= ");
					}
				}
				else
				{
					Util.LogInfo(" ======= no session record ======= ");
				}
			}
		}

		/// <summary>
		/// Acts in the CREATING phase while a session is active. The friendly side gets rank and
		/// session record, and the opponent gets only rank.
		/// </summary>
		private void CreateGameCallback(GameState.CreateGamePhase phase, object userData)
		{
			Util.LogInfo("=== CreateGameCallback ===");
			if (phase == GameState.CreateGamePhase.CREATING)
			{
				if (m_status != Status.IDLE)
				{
					var friendlyPlayer = GameState.Get().GetFriendlySidePlayer();
					var friendlyGameAccountId = friendlyPlayer.GetGameAccountId();
					if (BnetPresenceMgr.Get().GetPlayer(friendlyGameAccountId) != null)
					{
						// first must SetAccountRankInfo, then SetAccountSessionRecord
						SetAccountRankInfo(friendlyPlayer);
						SetAccountSessionRecord(friendlyPlayer);
					}

					var opponentPlayer = GameState.Get().GetOpposingSidePlayer();
					var opponentGameAccountId = opponentPlayer.GetGameAccountId();
					if (BnetPresenceMgr.Get().GetPlayer(opponentGameAccountId) != null)
					{
						SetAccountRankInfo(opponentPlayer);
					}
				}
			}
		}

		private void OnInitGameState(GameState instance, object userData)
		{
			Util.LogInfo(String.Format("ReplayMgr:  game start, status {0}", m_status));
			// Listeners are added only to game states created during a session, so ordinary games
			// get none of them.
			if (m_status != Status.IDLE)
			{
				instance.RegisterCreateGameListener(CreateGameCallback);
				instance.RegisterGameOverListener(OnGameOver, null);
				instance.RegisterTurnChangedListener(OnTurnChanged);
			}
		}

		private void OnGameOver(TAG_PLAYSTATE playState, object userData)
		{
			Util.LogInfo(String.Format("ReplayMgr: OnGameOver, status {0}", m_status));
			if (m_status != Status.IDLE)
			{
				Util.LogInfo("ready EndSpectatorMode");

				// use reflection call the last function, that will send exit game packet.
				Util.CallPrivateVoidReturnMethod(SpectatorManager.Get(), "EndSpectatorMode", true);

				Util.LogInfo("EndSpectatorMode end");
				// Stops the return-to-hub handler from ending spectator mode a second time.
				m_endSpectorModCalled = true;

				ChangeStatus(Status.REPLAY_ENDING);
			}
		}

		private void CheckReplayStarted()
		{
			// The first turn change after preparation marks playback as started. Later turn
			// changes do nothing here, nor do those that come while a stop or switch is under way.
			if (m_status == Status.REPLAY_PREPARING)
			{
				ChangeStatus(Status.REPLAYING);
				if (m_startType == StartType.Normal)
				{
					var notify = new ReplayStartedNotify
					{
						UserData = m_userdata,
						Round = m_startRound,
					};
					NotifyExt.Get().SendNotify(NotifyExt.NotifyId.REPLAY_START_NOTIFY, ReplayStartedNotify.SerializeToBytes(notify));
				}
				else if (m_startType == StartType.ReStart)
				{
					var notify = new ReplaySwitchNotify
					{
						UserData = m_userdata,
						Round = m_startRound,
					};
					NotifyExt.Get().SendNotify(NotifyExt.NotifyId.REPLAY_SWITCH_NOTIFY, ReplaySwitchNotify.SerializeToBytes(notify));
				}
			}
		}

		/// <summary>
		/// Every turn change is also sent on as a round notification while a session is active.
		/// </summary>
		private void OnTurnChanged(int oldTurn, int newTurn, object userData)
		{
			// hack: call here is a trick, do not find a better wat to get OnReady message.
			CheckReplayStarted();

			Util.LogInfo("=== OnTurnChanged ===");
			if (m_status != Status.IDLE)
			{
				var notify = new ReplayRoundNotify
				{
					UserData = m_userdata,
					OldRound = oldTurn,
					NewRound = newTurn,
				};
				NotifyExt.Get().SendNotify(NotifyExt.NotifyId.REPLAY_ROUND_NOTIFY, ReplayRoundNotify.SerializeToBytes(notify));
			}
		}

		/// <summary>
		/// Builds serialized spectator join info that points at the loopback listener. The game
		/// handle, secret key and spectator limit are fixed, and the format, game type and mission
		/// come from the record.
		/// </summary>
		private byte[] MakeJoinInfoRaw(Record record)
		{
			SpectatorProto.JoinInfo info = new SpectatorProto.JoinInfo();

			info.CurrentNumSpectators = 0;
			info.FormatType = (PegasusShared.FormatType)record.FormatType;
			info.GameHandle = -2;
			info.GameType = (PegasusShared.GameType)record.GameType;
			info.IsJoinable = true;
			info.MaxNumSpectators = 5;
			info.MissionId = record.MissionId;
			info.PartyId = null;
			info.SecretKey = "rEcOrd";
			info.ServerIpAddress = IPAddress.Loopback.ToString();
			info.ServerPort = (uint)PORT;

			// Serializes into a buffer of exactly the reported size.
			var rawSize = (int)info.GetSerializedSize();
			byte[] rawBytes = new byte[rawSize];
			info.Serialize(new System.IO.MemoryStream(rawBytes, 0, rawSize));
			return rawBytes;
		}

		private void SetAccountJoinInfo(BnetGameAccount account, byte[] info)
		{
			Map<uint, object> gameFields = account.GetGameFields();
			// Remove before Add, so any existing join info is replaced.
			gameFields.Remove(JOIN_INFO_FIELD_ID);
			gameFields.Add(JOIN_INFO_FIELD_ID, info);
		}

		private void SetAccountGameID(BnetGameAccount account, HsAccountId id)
		{
			// Writes the recorded game account ID into the hi and lo parts of the entity ID object
			// that GetId returns.
			var entityId = (BnetEntityId)account.GetId();
			entityId.SetHi(id.Hi);
			entityId.SetLo(id.Lo);
		}

		/// <summary>
		/// Uses reflection to reach the fireside gathering manager's pending patron list. It throws
		/// if the type, the instance or the list is missing. A player whose account ID and best
		/// game account ID have matching low parts is not added again.
		/// </summary>
		private void AddPlayerToFSGPendingPatrons(BnetPlayer player)
		{
			var fsgManager = typeof(FileUtils).Assembly.GetType("FiresideGatheringManager");
			if (fsgManager == null)
			{
				Util.LogInfo("get FiresideGatheringManager type is null");
				throw new Exception("FiresideGatheringManager type not defined");
			}

			var fsg = Util.CallStaticMethod(fsgManager, "Get");
			if (fsg == null)
			{
				Util.LogInfo("FiresideGatheringManager Get() return null");
				throw new Exception("FiresideGatheringManager object is null");
			}

			var pendingPatrons = Util.GetPrivateField<List<BnetPlayer>>(fsg, "m_pendingPatrons");
			if (pendingPatrons == null)
			{
				Util.LogInfo("m_pendingPatrons is null");
				throw new Exception("m_pendingPatrons is null");
			}

			var playerId = player.GetAccountId();
			var playerBestGameId = player.GetBestGameAccountId();

			foreach (var id in pendingPatrons)
			{
				var otherId = id.GetAccountId();
				var otherBestGameId = id.GetBestGameAccountId();

				if (playerId?.GetLo() == otherId?.GetLo() && playerBestGameId?.GetLo() == otherBestGameId?.GetLo())
				{
					Util.LogInfo("player in m_pendingPatrons");
					return;
				}
			}

			pendingPatrons.Add(player);

			Util.LogInfo("add m_pendingPatrons ok");

		}

		/// <summary>
		/// Clones the local player and gives both its best and Hearthstone game accounts the
		/// loopback join info and the recorded friendly-side ID. It throws if either account is
		/// missing.
		/// </summary>
		private BnetPlayer PrepareTargetPlayer(Record record)
		{
			var target = BnetPresenceMgr.Get().GetMyPlayer().Clone();

			var bestGameAccount = target.GetBestGameAccount();
			var hearthstoneGameAccount = target.GetHearthstoneGameAccount();
			var rawBytes = MakeJoinInfoRaw(record);

			if (bestGameAccount != null)
			{
				SetAccountJoinInfo(bestGameAccount, rawBytes);
				SetAccountGameID(bestGameAccount, record.FriendSideGameAccountId);
			}
			else
			{
				throw new Exception("PrepareJoinInfo => GetBestGameAccount null.");
			}

			if (hearthstoneGameAccount != null)
			{
				SetAccountJoinInfo(hearthstoneGameAccount, rawBytes);
				SetAccountGameID(hearthstoneGameAccount, record.FriendSideGameAccountId);
				return target;
			}
			else
			{
				throw new Exception("PrepareJoinInfo => GetHearthstoneGameAccount null.");
			}
		}

		/// <summary>
		/// Listens on loopback with a backlog of 1. On failure it clears m_listen, sends an error
		/// notification and returns false.
		/// </summary>
		private bool ListenReplayService()
		{
			try
			{
				var listen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				listen.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				listen.Bind(new IPEndPoint(IPAddress.Loopback, PORT));
				listen.Listen(1);
				
				m_listen = listen;
				m_listen.BeginAccept(OnAccept, null);
				return true;
			}
			catch (Exception e)
			{
				m_listen = null;
				Util.LogErr("Listen Replayer Service Port Err : " + e.Message);
				SendErrMsgNotify("create replay listen exception");
				return false;
			}
		}

		/// <summary>
		/// Each accepted client gets a fresh Replayer over the current record, and the accept loop
		/// is re-armed. A connection while no record is loaded is closed at once.
		/// </summary>
		private void OnAccept(IAsyncResult ar)
		{
			try
			{
				Util.LogInfo("replay connected.");
				var clientId = m_listen.EndAccept(ar);

				if (m_record == null)
				{
					Util.LogErr("get a replay connected, but record is null");
					clientId.Close();
					m_listen.BeginAccept(OnAccept, null);
					return;
				}

				m_replayer = new Replayer(clientId, m_record);

				// m_startRound is 0 after a stop. Otherwise it holds the round from the start or
				// switch request.
				if (m_startRound != 0)
				{
					Util.LogInfo(String.Format("go to round: {0}", m_startRound));
					m_replayer.GoRound(m_startRound);
				}

				m_isSwitch = false;

				m_replayer.StartReplay();

				m_listen.BeginAccept(OnAccept, null);
			}
			catch (Exception e)
			{
				Util.LogErr("Accept Client Connect Err : " + e.Message);
				// On an accept error the session returns to IDLE and an error notification goes
				// out.
				ChangeStatus(Status.IDLE);
				SendErrMsgNotify("accept new replay connection exception");
			}
		}

		/// <summary>
		/// Puts the local account low ID back if it is still 0. Each rank or session field is
		/// restored from its backup only if it still holds the recorded array itself, since == on
		/// byte arrays compares references. The backups are then cleared.
		/// </summary>
		private void RecoverAccountInfo()
		{
			var id = BnetPresenceMgr.Get().GetMyGameAccountId();
			if (id.GetLo() == 0)
			{
				id.SetLo(m_accountIdLowBackup);
			}

			var friendlyPlayer = GameState.Get().GetFriendlySidePlayer();
			byte[] f_backup;
			if (m_rankBackup.TryGetValue(friendlyPlayer, out f_backup))
			{
				if (GetAccoutField(friendlyPlayer.GetGameAccountId(), RANKED_MEDAL_FIELD_ID) == m_record.FriendSideRankInfo)
				{
					SetAccoutField(friendlyPlayer.GetGameAccountId(), RANKED_MEDAL_FIELD_ID, f_backup);
				}
			}


			var opponentPlayer = GameState.Get().GetOpposingSidePlayer();
			byte[] o_backup;
			if (m_rankBackup.TryGetValue(opponentPlayer, out o_backup))
			{
				if (GetAccoutField(opponentPlayer.GetGameAccountId(), RANKED_MEDAL_FIELD_ID) == m_record.OpponentSideRankInfo)
				{
					SetAccoutField(opponentPlayer.GetGameAccountId(), RANKED_MEDAL_FIELD_ID, o_backup);
				}
			}

			m_rankBackup.Clear();

			if (m_sessionRecordBackup != null)
			{
				if (GetAccoutField(friendlyPlayer.GetGameAccountId(), SESSION_RECORD_FIELD_ID) == m_record.SessionRecord)
				{
					SetAccoutField(friendlyPlayer.GetGameAccountId(), SESSION_RECORD_FIELD_ID, m_sessionRecordBackup);
				}
			}

			m_sessionRecordBackup = null;
		}

		private void OnSceneUnloadedEvent(SceneMgr.Mode prevMode, PegasusScene prevScene, object userData)
		{
			// Runs when leaving the gameplay scene during an active session, before the hub load
			// handler.
			if (prevMode == SceneMgr.Mode.GAMEPLAY && SceneMgr.Get().GetMode() != SceneMgr.Mode.GAMEPLAY)
			{
				if (m_status != Status.IDLE)
				{
					Util.LogInfo("Last Replay Record End.");
					RecoverAccountInfo();
				}
			}
		}

		/// <summary>
		/// On reaching the hub from gameplay during a session, it stops the Replayer and ends
		/// spectator mode if OnGameOver has not. It then either prepares the switched round or goes
		/// idle and sends the end notification.
		/// </summary>
		private void OnSceneLoadedEvent(SceneMgr.Mode mode, PegasusScene scene, object userData)
		{
			Util.LogInfo(String.Format("OnSceneLoadedEvent : mode = {0}, scene = {1}, prev mode = {2}", mode, scene, SceneMgr.Get().GetPrevMode()));
			// if last scene is game, and go to hub scene
			// but also can be reconnect mode
			if (mode == SceneMgr.Mode.HUB && SceneMgr.Get().GetPrevMode() == SceneMgr.Mode.GAMEPLAY)
			{
				if (m_status != Status.IDLE)
				{
					try
					{
						m_replayer.StopReplay();
						m_replayer = null;

						if (!m_endSpectorModCalled)
						{
							Util.LogInfo("ready EndSpectatorMode");

							// use reflection call the last function, that will send exit game packet.
							Util.CallPrivateVoidReturnMethod(SpectatorManager.Get(), "EndSpectatorMode", true);

							Util.LogInfo("EndSpectatorMode end");
						}

						// The switch path leaves the status as the new preparation sets it. The
						// end notification goes out only when the replay really stops, or when
						// that preparation fails.
						if (m_isSwitch)
						{
							Util.LogInfo(String.Format("switch round: {0}", m_startRound));
							// The flag takes the preparation result, so a failed switch falls
							// through to the end path below.
							m_isSwitch = PreparReplay(m_record, m_startRound);
						}
						if (!m_isSwitch)
						{
							m_isSwitch = false;
							m_startRound = 0;

							ChangeStatus(Status.IDLE);

							var notify = new ReplayEndedNotify
							{
								UserData = m_userdata,
							};
							NotifyExt.Get().SendNotify(NotifyExt.NotifyId.REPLAY_END_NOTIFY, ReplayEndedNotify.SerializeToBytes(notify));
						}
					}
					catch (Exception e)
					{
						Util.LogErr(String.Format("quit replay scene exception: {0}", e));
						ChangeStatus(Status.IDLE);
						// Any error while leaving forces the session idle and reports it.
						SendErrMsgNotify("quit replay scene exception");
					}
				}
			}
		}

		/// <summary>
		/// Sends an error notification that carries the session's user data.
		/// </summary>
		private void SendErrMsgNotify(string errmsg)
		{
			var notify = new ReplayErrNotify
			{
				UserData = m_userdata,
				ErrMsg = errmsg,
			};
			NotifyExt.Get().SendNotify(NotifyExt.NotifyId.REPLAY_ERR_NOTIFY, ReplayErrNotify.SerializeToBytes(notify));
		}

		private bool m_inited;
		private int m_startRound;
		private bool m_isSwitch;
		private StartType m_startType;
		private Status m_status;
		/// <summary>
		/// Starts true, and each new start clears it.
		/// </summary>
		private bool m_endSpectorModCalled = true;
		
		private Socket m_listen = null;

		private Replayer m_replayer = null;

		/// <summary>
		/// Original rank field values, keyed by Player object. A null value means the field was
		/// empty.
		/// </summary>
		private Dictionary<Player, byte[]> m_rankBackup = new Dictionary<Player, byte[]>();
		// must backup to restore the framework error
		// current other player will get a information version error.
		private ulong m_accountIdLowBackup;

		private byte[] m_sessionRecordBackup;
		
		/// <summary>
		/// Opaque value from the start request, echoed back in every notification.
		/// </summary>
		private uint m_userdata;
		
		// record context
		private Record m_record;
	}
}
