// Plain stand-in of the game client: the game manager, the game state of a match and its
// players, and the network's packet handlers. The host starts the game state and raises its
// events, and delivers packets, in the game's place.
using System;
using System.Collections.Generic;

public class GameMgr
{
    private static readonly GameMgr s_instance = new GameMgr();

    public static GameMgr Get() => s_instance;

    // Host's side: what the game manager knows of the coming or running match.
    public PegasusShared.GameType GameType { get; set; }
    public PegasusShared.FormatType FormatType { get; set; }
    public int MissionId { get; set; }
    public bool Spectator { get; set; }
    public bool Tutorial { get; set; }
    public bool FindingGame { get; set; }
    public bool NextSpectator { get; set; }

    public PegasusShared.GameType GetGameType() => GameType;

    public PegasusShared.FormatType GetFormatType() => FormatType;

    public int GetMissionId() => MissionId;

    public bool IsSpectator() => Spectator;

    public bool IsTutorial() => Tutorial;

    public bool IsFindingGame() => FindingGame;

    public bool IsNextSpectator() => NextSpectator;
}

/// <summary>A player of the running match.</summary>
public class Player
{
    private readonly BnetGameAccountId m_gameAccountId;
    private readonly string m_name;

    public Player(BnetGameAccountId gameAccountId, string name)
    {
        m_gameAccountId = gameAccountId;
        m_name = name;
    }

    /// <summary>Host's side: how often the player's name plate was refreshed.</summary>
    public int DisplayUpdates { get; private set; }

    public BnetGameAccountId GetGameAccountId() => m_gameAccountId;

    public string GetName() => m_name;

    public bool IsDisplayable() => true;

    private void UpdateDisplayInfo() => DisplayUpdates++;
}

public class GameState
{
    public enum CreateGamePhase
    {
        INVALID,
        CREATING,
        CREATED,
    }

    public delegate void GameStateInitializedCallback(GameState instance, object userData);
    public delegate void TurnChangedCallback(int oldTurn, int newTurn, object userData);
    public delegate void CreateGameCallback(CreateGamePhase phase, object userData);
    public delegate void GameOverCallback(TAG_PLAYSTATE playState, object userData);

    private static readonly List<KeyValuePair<GameStateInitializedCallback, object>> s_initializedListeners = new List<KeyValuePair<GameStateInitializedCallback, object>>();
    private static GameState s_instance;

    private readonly List<KeyValuePair<TurnChangedCallback, object>> m_turnListeners = new List<KeyValuePair<TurnChangedCallback, object>>();
    private readonly List<KeyValuePair<CreateGameCallback, object>> m_createGameListeners = new List<KeyValuePair<CreateGameCallback, object>>();
    private readonly List<KeyValuePair<GameOverCallback, object>> m_gameOverListeners = new List<KeyValuePair<GameOverCallback, object>>();
    private readonly int m_friendlyPlayerId;
    private readonly Player m_friendly;
    private readonly Player m_opposing;

    private GameState(int friendlyPlayerId, Player friendly, Player opposing)
    {
        m_friendlyPlayerId = friendlyPlayerId;
        m_friendly = friendly;
        m_opposing = opposing;
    }

    public static GameState Get() => s_instance;

    public static void RegisterGameStateInitializedListener(GameStateInitializedCallback callback, object userData = null)
        => s_initializedListeners.Add(new KeyValuePair<GameStateInitializedCallback, object>(callback, userData));

    public void RegisterTurnChangedListener(TurnChangedCallback callback, object userData = null)
        => m_turnListeners.Add(new KeyValuePair<TurnChangedCallback, object>(callback, userData));

    public void RegisterCreateGameListener(CreateGameCallback callback, object userData = null)
        => m_createGameListeners.Add(new KeyValuePair<CreateGameCallback, object>(callback, userData));

    public void RegisterGameOverListener(GameOverCallback callback, object userData = null)
        => m_gameOverListeners.Add(new KeyValuePair<GameOverCallback, object>(callback, userData));

    public int GetFriendlyPlayerId() => m_friendlyPlayerId;

    public Player GetFriendlySidePlayer() => m_friendly;

    public Player GetOpposingSidePlayer() => m_opposing;

    /// <summary>Host's side: a match starts; the initialized listeners are told.</summary>
    public static GameState Start(int friendlyPlayerId, Player friendly, Player opposing)
    {
        s_instance = new GameState(friendlyPlayerId, friendly, opposing);
        foreach (var listener in s_initializedListeners.ToArray())
            listener.Key(s_instance, listener.Value);
        return s_instance;
    }

    /// <summary>Host's side: the game session is being created.</summary>
    public void RaiseCreateGame(CreateGamePhase phase)
    {
        foreach (var listener in m_createGameListeners.ToArray())
            listener.Key(phase, listener.Value);
    }

    /// <summary>Host's side: the turn changed.</summary>
    public void RaiseTurnChanged(int oldTurn, int newTurn)
    {
        foreach (var listener in m_turnListeners.ToArray())
            listener.Key(oldTurn, newTurn, listener.Value);
    }

    /// <summary>Host's side: the match is over for the friendly player.</summary>
    public void RaiseGameOver(TAG_PLAYSTATE playState)
    {
        foreach (var listener in m_gameOverListeners.ToArray())
            listener.Key(playState, listener.Value);
    }
}

public class Network
{
    public delegate void NetHandler();

    public class CardUserData
    {
        public int DbId { get; set; }
        public int Count { get; set; }
        public TAG_PREMIUM Premium { get; set; }
    }

    public class CardDefinition
    {
        public string Name { get; set; }
        public TAG_PREMIUM Premium { get; set; }
    }

    public class DeckContents
    {
        public List<CardUserData> Cards { get; set; } = new List<CardUserData>();
    }

    public class DraftChoicesAndContents
    {
        public CardDefinition Hero { get; set; }
        public DeckContents DeckInfo { get; set; } = new DeckContents();
    }

    public class DraftChosen
    {
        public CardDefinition ChosenCard { get; set; }
    }

    private static readonly Network s_instance = new Network();
    private static object s_packet;
    private readonly Dictionary<int, List<NetHandler>> m_handlers = new Dictionary<int, List<NetHandler>>();

    public static Network Get() => s_instance;

    public void RegisterNetHandler(object id, NetHandler handler, object userData)
    {
        int key = Convert.ToInt32(id);
        if (!m_handlers.TryGetValue(key, out var handlers))
            m_handlers[key] = handlers = new List<NetHandler>();
        handlers.Add(handler);
    }

    public static DraftChoicesAndContents GetDraftChoicesAndContents() => s_packet as DraftChoicesAndContents;

    public static DraftChosen GetDraftChosen() => s_packet as DraftChosen;

    /// <summary>Host's side: a packet of that id arrives; its handlers are called.</summary>
    public void Deliver(object id, object packet)
    {
        s_packet = packet;
        if (m_handlers.TryGetValue(Convert.ToInt32(id), out var handlers))
            foreach (var handler in handlers.ToArray())
                handler();
    }
}
