/*
 * Receives game packets from the server and routes them to UI controllers and subscribers, and
 * sends resume, revive and back-to-lobby requests. Its [PacketListener] methods are registered
 * with the server at initialisation. World-state packets decide which of the waiting, countdown
 * and game screens is shown, deferred until loading ends if a load is running. Join packets are
 * kept per player id for later lookup through GetPlayerData.
 */
using System.Collections.Generic;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;

/// <summary>
/// Game service is to manage events in the game.
/// </summary>
public class GameService : Singleton<GameService>
{
    public event System.Action<SM_PLAYER_JOINED_WORLD> OnPlayerJoinedWorld;
    public event System.Action<SM_WORLD_LEADERBOARD> OnGameLeaderboardUpdated;
    public event System.Action OnGameStarted;

    public GameType GameType;
    /// <summary>
    /// Keeps the latest join packet per player id; a repeated id replaces the earlier packet.
    /// </summary>
    private Dictionary<long, SM_PLAYER_JOINED_WORLD> playersInWorld;

    protected override void OnInitialized()
    {
        playersInWorld = new Dictionary<long, SM_PLAYER_JOINED_WORLD>();
        Server.INSTANCE.RegisterPacketListeners(this);

        // Reads each controller's Instance during initialisation, before any packet handler
        // reaches them.
        var continueController = Singleton<GameContinueController>.Instance;
        var gameOverController = Singleton<EatMe.GameOver.GameOverController>.Instance;
        var gameWaitingController = Singleton<EatMe.UI.Game.GameWaitingController>.Instance;
        var gameController = Singleton<EatMe.UI.Game.GameController>.Instance;
        var gameStartController = Singleton<GameStartController>.Instance;
    }

    [PacketListener]
    private void OnResumeGameWithCoinFailed(SM_RESUME_WITH_COINS_FAILED packet)
    {
        Debug.LogWarning("Resume Game with coin failed!!");
        // A failed coin revive falls back to a plain resume request.
        RequestRespawn();
    }

    [PacketListener]
    private void OnLeaderboardRefresh(SM_WORLD_LEADERBOARD packet)
    {
        if (OnGameLeaderboardUpdated != null)
            OnGameLeaderboardUpdated(packet);

        // The continue screen gets the player's rank and points whether or not anyone subscribed
        // to the event.
        Singleton<GameContinueController>.Instance.UpdateRank(packet.currentPlayerPosition);
        Singleton<GameContinueController>.Instance.UpdateKills(packet.currentPlayerPoints);
    }

    [PacketListener]
    private void OnWorldGameStateReceived(SM_WORLD_GAME_STATE packet)
    {
        GameType = packet.gameType;       

        // The game controller learns the state at once; only the screen switching below waits for
        // loading.
        Singleton<EatMe.UI.Game.GameController>.Instance.OnGameStateChanged(packet.state);
        if (Singleton<LoadingController>.Instance.isLoading)
        {
            // Declared before assignment so the lambda can unsubscribe itself. It runs once, on
            // the first loading-finished event.
            System.Action callback = null;
            callback = () =>
            {
                HandleWorldGameState(packet);
                Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= callback;
            };
            Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += callback;
        }
        else
        {
            HandleWorldGameState(packet);
        }

        Singleton<EatMe.GameOver.ServiceGameOver>.Instance.SetGameType(packet.gameType);
        Singleton<GameContinueController>.Instance.SetGameType(packet.gameType);

        if (packet.state == WorldGameState.COUNTDOWN)
            Singleton<GameStartController>.Instance.SetGameStartData(packet);
    }

    private void HandleWorldGameState(SM_WORLD_GAME_STATE packet)
    {
        Debug.LogWarningFormat("[Game Service] Handle World Game State. (Game - State: {0})", packet.state);
        // At most one of the three screens is on for each state, and none for any other state. The
        // game screen also stays off while the continue screen is showing.
        Singleton<EatMe.UI.Game.GameWaitingController>.Instance.SetActive(packet.state == WorldGameState.WAITING);
        Singleton<GameStartController>.Instance.SetActive(packet.state == WorldGameState.COUNTDOWN);
        Singleton<EatMe.UI.Game.GameController>.Instance.SetActive(packet.state == WorldGameState.STARTED && !Singleton<GameContinueController>.Instance.IsShowing);
    }

    [PacketListener]
    private void OnPlayerJoinWorld(SM_PLAYER_JOINED_WORLD packet)
    {
        if (playersInWorld.ContainsKey(packet.playerId))
            playersInWorld[packet.playerId] = packet;
        else
            playersInWorld.Add(packet.playerId, packet);

        if (OnPlayerJoinedWorld != null)
            OnPlayerJoinedWorld(packet);
    }

    public void RequestRespawn()
    {
        Debug.Log("cm_resume");
        Server.INSTANCE.SendPacket(new CM_RESUME());
    }

    public void RequestQuit()
    {
        Debug.Log("cm_back_to_lobby");
        Server.INSTANCE.SendPacket(new CM_BACK_TO_LOBBY());
    }

    public void RequestRevive()
    {
        Debug.Log("cm_resume_with_coins");
        Server.INSTANCE.SendPacket(new CM_RESUME_WITH_COINS());
    }

    public void OnGameOver()
    {
        Singleton<GameContinueController>.Instance.OnGameOver();
    }

    public SM_PLAYER_JOINED_WORLD GetPlayerData(long playerId)
    {
        SM_PLAYER_JOINED_WORLD player = null;
        // Unknown ids return null.
        if (playersInWorld.TryGetValue(playerId, out player))
            return player;

        return null;
    }
}
