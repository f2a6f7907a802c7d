/*
 * Runs the loading bar and the rotating hints for the loading screen. StartLoading moves the bar
 * from 0 to 50 and shows a random hint. LoadCompleted moves it from the current value to 100, and
 * when that one-second move ends, the screen is hidden and OnLoadingFinishedEvent fires. StartLoad
 * cancels any running move before starting a new one. CancelLoading stops both tasks and hides the
 * screen at once.
 */
using EatMe.Scripts.Util;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : Singleton<LoadingController>
{		
	public event Action OnLoadingFinishedEvent;
	#region REFERENCE
	protected LoadingView loadingView;
    #endregion
    protected RepeatableTask updateTimerTask = null;
	protected float timer = 0f;
	protected bool isLoadingCompleted = false;

	protected float fromValue;
	protected float toValue;
	protected float currentValue;

	public bool isLoading {get {return isLoadingOnProgress;}}
	protected bool isLoadingOnProgress = false;

	protected override void OnInitialized()
	{
		loadingView = UnityEngine.Object.FindObjectOfType<LoadingView> ();
		loadingView.OnHintTextUpdateRequestEvent += UpdateHint;

        // Loading counts as in progress from initialization, before StartLoading is called.
        isLoadingOnProgress = true;
	}

	public void StartLoading()
	{
        isLoadingOnProgress = true;
		isLoadingCompleted = false; 
		loadingView.ShowLoading (true);
		StartLoad (0f, 50f);
		this.UpdateHint ();
	}

	protected void StartLoad(float fromPercent, float toPercent)
	{
		if (this.updateTimerTask != null) {
			this.updateTimerTask.Cancel ();
		}

		currentValue = fromPercent;
		fromValue = fromPercent;
		toValue = toPercent;
		timer = 0f;
		// UpdateTimer runs every frame through the task manager until it returns false.
		this.updateTimerTask = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask (this.UpdateTimer, 0, true);

		// With no network, the bar is set straight to 50. The repeating task still starts and
		// redraws the bar on later frames.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			UpdateTime ();
		}
	}

	public void CancelLoading()
	{
		
		isLoadingOnProgress = false;
		isLoadingCompleted = true;
		loadingView.ShowLoading (false);

		if(this.hintTask != null)
		{
			this.hintTask.Cancel ();
			this.hintTask = null;
		}

		if (this.updateTimerTask != null) {
			this.updateTimerTask.Cancel ();
			this.updateTimerTask = null;
		}
	}

	public void LoadCompleted()
	{
		isLoadingCompleted = true;
		StartLoad (currentValue, 100f);

		if(this.hintTask != null)
		{
			this.hintTask.Cancel ();
			this.hintTask = null;
		}
	}

	protected bool UpdateTimer()
	{
		timer += Time.deltaTime;
		// The timer doubles as the Lerp factor, so each move takes one second. For example, going
		// from 0 to 50, after 0.5 s the value is 25.
		currentValue = Mathf.Lerp (fromValue, toValue, timer);
		loadingView.UpdatePercentageBar (currentValue);
		// Finishing needs both the one-second move to be over and LoadCompleted to have been
		// called. The move begun by StartLoading therefore stops at 50 without finishing.
		if (timer >= 1f && isLoadingCompleted) {
			isLoadingOnProgress = false;
			updateTimerTask = null;
			
			loadingView.ShowLoading (false);

			if(OnLoadingFinishedEvent != null)
			{
				OnLoadingFinishedEvent();
			}
		}
		return timer < 1f;
	}

	private SingleTask hintTask = null;
	private void UpdateHint()
	{
		loadingView.UpdateHintText (MonoSingleton<TagLineService>.Instance.GetRandomHintLine ());
		if (this.hintTask != null) {
			this.hintTask.Cancel ();
		}
		// The hint reschedules itself with a 5000 delay. A manual tap also runs this method, which
		// cancels the pending task first so only one stays queued.
		this.hintTask = MonoSingleton<UnityTaskManager> .Instance.AddTask (this.UpdateHint, 5000);
	}

	private void UpdateTime()
	{
		loadingView.UpdatePercentageBar (50f);
	}
}
