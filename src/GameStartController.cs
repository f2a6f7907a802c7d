/*
 * Bridges world game-state packets to the countdown view: it stores the start frame, starts the
 * countdown animation once loading is over, re-raises the view's countdown events, and hides the
 * view when the game state returns to LOBBY.
 */
using EatMe.GameState;
using EatMe.Scripts.Util;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using System;

public class GameStartController : SingletonController<GameStartController, GameStartView>
{
	public event Action OnCountdownEnd;

	public event Action OnGameStartCountdownEvent;

	private bool isShowing;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		View.OnCountdownEnd += OnCountdownCompleted;
		Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateChange;
	}

	public void SetGameStartData(SM_WORLD_GAME_STATE packet)
	{
		View.SetGameStartFrame(packet.endFrame);
		// While loading, the animation waits for the loading-finished event;
		// PlayGameStartAnimation unsubscribes itself so it runs once.
		if (Singleton<LoadingController>.Instance.isLoading)
		{
			Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += PlayGameStartAnimation;
		}
		else
		{
			PlayGameStartAnimation();
		}
	}

	private void PlayGameStartAnimation()
	{
		Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= PlayGameStartAnimation;
		View.CalculateAndShowTime();
		// OnGameStartCountdownEvent fires only when time remains before the start frame.
		if (View.IsCountdownEnabled)
		{
			OnGameStartCountdown();
		}
	}

	private void OnGameStartCountdown()
	{
		if (OnGameStartCountdownEvent != null)
		{
			OnGameStartCountdownEvent();
		}
	}
	private void OnCountdownCompleted()
	{
		if (OnCountdownEnd != null)
		{
			OnCountdownEnd();
		}
	}


	private void OnGameStateChange(GameState state)
	{
		if (state == GameState.LOBBY && isShowing)
		{
			SetActive(false);
		}
	}

	public void SetActive(bool flag)
	{
		isShowing = flag;
		View.SetActive(flag);
	}
}
