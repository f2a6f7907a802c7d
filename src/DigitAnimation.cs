/*
 * Animates a float from its current value to a target over a set time and reports every step
 * through OnUpdateEvent. ValueTo starts a tween and registers ValueUpdate with the task manager
 * only once. ValueUpdate lerps by elapsed fraction. When time runs out, it calls SetValue, which
 * snaps to the target, clears the running flag and emits the final value.
 */
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using System;
using UnityEngine;

public class DigitAnimation : MonoBehaviour
{
	public float timeInSec;
	public float startValue;
	public float currentValue;
	public float targetValue;

	private float timer;

	public event Action<float> OnUpdateEvent;

	private bool isProcessing;

	private const float DEFAULT_DURATION_IN_SEC = 0.25f;

	public void SetValue(float value)
	{
		startValue = value;
		currentValue = value;
		targetValue = value;
		timeInSec = 0;
		timer = 0;
		isProcessing = false;
		OnRequestUpdate();
	}

	public void ValueFromTo(float from, float value, float durationInSec = DEFAULT_DURATION_IN_SEC)
	{
		currentValue = from;
		ValueTo(value, durationInSec);
	}

	public void ValueTo(float value, float durationInSec = DEFAULT_DURATION_IN_SEC)
	{
		startValue = currentValue;
		targetValue = value;
		timeInSec = durationInSec;
		timer = 0;

		// A call during a running tween only retargets it from the current value, and this guard
		// stops a second task being added.
		if (!isProcessing)
		{
			isProcessing = true;
			MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(ValueUpdate, 0L, false);
		}
	}

	bool ValueUpdate()
	{
		// Example: start 0, target 10, duration 0.25 and timer 0.125 give 5.
		currentValue = Mathf.Lerp(startValue, targetValue, timer / timeInSec);
		OnRequestUpdate();

		timer += Time.deltaTime;

		// The flag check also ends the loop when SetValue cleared it during a tween.
		if (timer >= timeInSec || !isProcessing)
		{
			SetValue(targetValue);
			return false;
		}

		return true;
	}

	void OnRequestUpdate()
	{
		if (OnUpdateEvent != null)
		{
			OnUpdateEvent(currentValue);
		}
	}
}
