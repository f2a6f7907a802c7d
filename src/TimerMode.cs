/*
 * Drives the in-game timer display from server world-state packets. A non-countdown state records
 * the game type and end frame and starts a repeating task with an interval of 1000. That task
 * recomputes the time from render frames and pushes it to GameController. A death-match end packet
 * cancels the task.
 */
using EatMe.Scripts.Util;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util.TaskManager;
using UnityEngine;
using Calleza.Packets;
using Calleza.Enums;
using EatMe.Config;
using EatMe.Scripts.GameData;
using EatMe.UI.Game;
using BranoVex.Util;
using Logger = BranoVex.Util.Debug;

public class TimerMode : MonoSingleton<TimerMode>
{
    public int RemainingSec = 0;
    private int endFrameId;

    private Task timerTask;
    private GameType gameType;

    private void Start()
    {
        // Registers this object's [PacketListener] methods with the server so the packet handlers
        // below are called.
        Server.INSTANCE.RegisterPacketListeners(this);
    }

    /// <summary>
    /// Seconds are frames times FrameDuration / 1000, floored: with 50 ms frames, 130 frames give
    /// 6.5, shown as 6. Practice counts up from the configured start frame, while timed matches
    /// count down to endFrameId. The result is true for practice and otherwise only while time
    /// remains.
    /// </summary>
    private bool CalculateTime()
    { 
		float deltaTimeSec = 0f;
		switch(gameType){
			case GameType.PRACTICE:
				int startFrame = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SURVIVAL_START_FRAME);
				int currentFrame = MonoSingleton<WorldService>.Instance.CurrentRenderFrame;
				deltaTimeSec = currentFrame - startFrame;
				deltaTimeSec *= (GameDataContainer.WorldData.FrameDuration / 1000f);
				RemainingSec = Mathf.FloorToInt(deltaTimeSec);
				break;
			case GameType.DEATH_MATCH:
			case GameType.TOURNAMENT:
				deltaTimeSec = endFrameId - MonoSingleton<WorldService>.Instance.CurrentRenderFrame;
				deltaTimeSec *= (GameDataContainer.WorldData.FrameDuration / 1000f);
				RemainingSec = Mathf.FloorToInt(deltaTimeSec);	
				break;
		}
        Singleton<GameController>.Instance.UpdateTimer(RemainingSec);

        return gameType == GameType.PRACTICE || RemainingSec > 0;
    }

    [PacketListener]
    private void OnReceiveWorldGameState(SM_WORLD_GAME_STATE worldGameState)
    {
        Logger.LogWarning("================SM_WORLD_GAME_STATE : " + worldGameState.endFrame);
        // Any state other than the start countdown (whose end frame is the countdown's, shown by
        // GameStartController) restarts the timer. The old task is cancelled first so that
        // only one repeating task updates the display.
        if(worldGameState.state != WorldGameState.COUNTDOWN){
            gameType = worldGameState.gameType;
            endFrameId = worldGameState.endFrame;
            CancelPendingTimerTask();
            timerTask = UnityTaskManager.Instance.AddRepetableTask(CalculateTime ,1000, true);
        }
    }

    [PacketListener]
    void OnReceiveMatchEnd(SM_DEATH_MATCH_END deathMatchEnd)
    {
        CancelPendingTimerTask();
    }

    private void CancelPendingTimerTask()
    {
        if (timerTask != null && !timerTask.IsCancelled)
        {
            timerTask.Cancel();
        }
    }
}
