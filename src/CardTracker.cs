/*
 * Singleton that turns game lifecycle events (game start, turn changes, turn-timer ticks, raw game
 * packets and game end) into serialized notifications sent through NotifyExt. Init must run first:
 * it registers the game-state and scene-unload listeners, and each initialized GameState then gets
 * the turn listener. The static hooks FindGameHook and StartFriendlyChallengeGameIfReadyHook
 * record the deck id and set m_sendNotify, which gates turn, timer, package and game-start
 * notifications. Leaving the gameplay scene clears that flag and sends game end. OnPowerHistory
 * sends game start and a save-last-deck notification when a create-game entry arrives.
 */
using System;
using System.Collections.Generic;
using PegasusGame;

namespace Elrevex
{
    class CardTracker
    {
        /// <summary>
        /// Built eagerly and returned by Get, so the instance methods and the static hooks all
        /// change this same object.
        /// </summary>
        private static CardTracker s_instance = new CardTracker();
        /// <summary>
        /// Guards listener registration, so repeated Init calls only update the stored deck id.
        /// </summary>
        private bool m_inited = false;
        private enum SIDE
        {
            Unkonw = 0,
            FriendlySide = 1,
            OpposingSide = 2
        }

        /// <summary>
        /// Deck id of the current or last game, -1 until Init or a hook sets it; it goes into the
        /// game-start and save-last-deck notifications.
        /// </summary>
        private long m_deckId = -1;
        /// <summary>
        /// Set true by the find-game and friendly-challenge hooks and set false when the gameplay
        /// scene is left; while false, turn, timer, package and game-start notifications are
        /// dropped.
        /// </summary>
        private bool m_sendNotify = false;

        public static CardTracker Get()
        {
            return s_instance;
        }

        public long GetLastDeckId()
        {
            return m_deckId;
        }

        /// <summary>
        /// Listeners are registered only on the first successful call. If registration throws, the
        /// flag is reset so a later call can retry, the original message is logged, and a new
        /// generic exception is thrown in its place.
        /// </summary>
        public void Init(long lastDeckid)
        {
            if (false == m_inited)
            {
                m_inited = true;
                try
                {
                    GameState.RegisterGameStateInitializedListener(OnInitGameState, null);
                    SceneMgr.Get().RegisterSceneUnloadedEvent(OnSceneUnloadedEvent);
                }
                catch (Exception e)
                {
                    // Reset so that the next Init attempts registration again instead of treating
                    // the failed attempt as done.
                    m_inited = false;
                    Util.LogErr("Init CardTracker Err: " + e.Message);
                    throw new Exception("Init CardTracker Err");
                }
            }
            // Outside the guard, so every call replaces the stored deck id even when the instance
            // is already initialized.
            m_deckId = lastDeckid;
        }

        /// <summary>
        /// The turn listener is registered on the instance passed in, so each initialized GameState
        /// gets its own registration. Failures are only logged.
        /// </summary>
        private void OnInitGameState(GameState instance, object userData)
        {
            try
            {
                instance.RegisterTurnChangedListener(OnTurnChanged);
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("CardTracker OnInitGameState Exception: {0}", e.Message));
            }
        }

        /// <summary>
        /// For a change from turn 3 to turn 4 this sends OldRound 3 and NewRound 4.
        /// </summary>
        private void OnTurnChanged(int oldTurn, int newTurn, object userData)
        {
            if (m_sendNotify == false)
            {
                return;
            }
            var notify = new CardTrackerRoundNotify()
            {
                OldRound = oldTurn,
                NewRound = newTurn
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.CARD_TRACKER_ROUND, CardTrackerRoundNotify.SerializeToBytes(notify));
        }

        /// <summary>
        /// The packet id and byte array are wrapped as they are, without inspection, and only while
        /// tracking is on.
        /// </summary>
        public void OnGamePackage(int id, byte[] data)
        {
            if (m_sendNotify == false)
            {
                return;
            }
            var notify = new CardTrackerPackageNotify()
            {
                PackageId = id,
                Data = data
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.CARD_TRACKER_PACKAGE, CardTrackerPackageNotify.SerializeToBytes(notify));
        }

        /// <summary>
        /// Static hook that receives the hooked Network object first. It stores the requested deck
        /// id and turns notifications on before the game begins, so the later create-game entry in
        /// OnPowerHistory reports this deck. Exceptions are logged and not rethrown.
        /// </summary>
        public static void FindGameHook(Network thiz, PegasusShared.GameType gameType, PegasusShared.FormatType formatType, int scenarioId, long deckId, long aiDeckId
            , int heroCardDbId, int? seasonid)
        {
            try
            {
                Util.LogInfo(string.Format("FindGame  type: {0}, format: {1}, scenarioId: {2}, deckid: {3}, aiDeckId: {4}, heroCardDbId: {5}, seasonid: {6}"
                    , gameType, formatType, scenarioId, deckId, aiDeckId, heroCardDbId, seasonid));
                Get().m_deckId = deckId;
                Get().m_sendNotify = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("FindGameHook err: {0}", e.Message));
            }
        }

        /// <summary>
        /// The deck is picked by role: when this client sent the challenge, the challenger deck
        /// field is read, otherwise the challengee field. Both are read by private field name
        /// through Util.GetPrivateField.
        /// </summary>
        public static void StartFriendlyChallengeGameIfReadyHook(object thiz)
        {
            try
            {
                Util.LogInfo("StartFriendlyChallengeGameIfReadyHook");
                if (FriendChallengeMgr.Get().DidSendChallenge())
                {
                    Get().m_deckId = Util.GetPrivateField<long>(FriendChallengeMgr.Get(), "m_challengerDeckId");
                }
                else
                {
                    Get().m_deckId = Util.GetPrivateField<long>(FriendChallengeMgr.Get(), "m_challengeeDeckId");
                }
                Get().m_sendNotify = true;
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("EnterFriendlyChallengeGameHook err: {0}", e.Message));
            }
        }

        /// <summary>
        /// Spectator and tutorial games are ignored. For every create-game entry in the batch, game
        /// start is sent (gated inside SendGameStart) and then the save-last-deck notification.
        /// </summary>
        public void OnPowerHistory(PowerHistory powerList)
        {
            try
            {
                if (GameMgr.Get().IsSpectator() || GameMgr.Get().IsTutorial())
                {
                    return;
                }
                foreach (var power in powerList.List)
                {
                    if (power.HasCreateGame)
                    {
                        var mgr = GameMgr.Get();
                        SendGameStart(mgr.GetGameType(), mgr.GetFormatType(), m_deckId);
                        // Unlike SendGameStart, this send does not check m_sendNotify.
                        SendGameSaveLastDeckid(m_deckId);
                    }
                }
            }
            catch (Exception err)
            {
                Util.LogErr(string.Format("OnPowerHistory err: {0}", err.Message));
            }
        }

        /// <summary>
        /// Forwards the timer seconds and turn number unchanged, only while tracking is on.
        /// </summary>
        public void OnTurnTimer(int sec, int turn)
        {
            if (m_sendNotify == false)
            {
                return;
            }
            var notify = new CardTrackerTimerTurnNotify()
            {
                Seconds = sec,
                Turn = turn
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.CARD_TRACKER_TIMER_TURN, CardTrackerTimerTurnNotify.SerializeToBytes(notify));
        }

        /// <summary>
        /// Only a transition out of gameplay ends tracking. The flag is cleared before SendGameEnd,
        /// so no turn, timer or package notifications follow. Game end is sent even if the flag was
        /// already false.
        /// </summary>
        private void OnSceneUnloadedEvent(SceneMgr.Mode prevMode, PegasusScene prevScene, object userData)
        {
            try
            {
                if (GameMgr.Get().IsSpectator() || GameMgr.Get().IsTutorial())
                {
                    return;
                }
                // For example, GAMEPLAY to a menu mode fires this; a reload where the current mode
                // is still GAMEPLAY does not.
                if (prevMode == SceneMgr.Mode.GAMEPLAY && SceneMgr.Get().GetMode() != SceneMgr.Mode.GAMEPLAY)
                {
                    m_sendNotify = false;
                    SendGameEnd();
                }
            }
            catch (Exception e)
            {
                Util.LogErr(string.Format("CardTracker OnSceneUnloadedEvent Exception: {0}", e.Message));
            }
        }

        private void SendGameStart(PegasusShared.GameType gameType, PegasusShared.FormatType format, long deckid)
        {
            if (m_sendNotify == false)
            {
                return;
            }
            // The account id is split into its Lo and Hi halves for the BNetId message.
            var bnetgameAccountId = BnetPresenceMgr.Get().GetMyGameAccountId();
            var notify = new CardTrackerGameStartNotify()
            {
                GameType = (int)gameType,
                DeckId = deckid,
                BnetId = new BNetId()
                {
                    Lo = bnetgameAccountId.GetLo(),
                    Hi = bnetgameAccountId.GetHi()
                },
                Format = (int)format
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.CARD_TRACKER_GAME_START, CardTrackerGameStartNotify.SerializeToBytes(notify));
        }

        private void SendGameEnd()
        {
            // Game end carries no body, so null is passed as the payload.
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.CARD_TRACKER_GAME_END, null);
        }

        private void SendGameSaveLastDeckid(long deckid)
        {
            var notify = new GameSaveLastDeckidNotify()
            {
                DeckId = deckid
            };
            NotifyExt.Get().SendNotify(NotifyExt.NotifyId.GAME_SAVE_LAST_DECKID, GameSaveLastDeckidNotify.SerializeToBytes(notify));
        }
    }
}
