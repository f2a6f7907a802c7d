/*
 * Shows the pre-game countdown: the start frame set by its controller is turned into whole seconds
 * against the world's render frame, a once-per-second coroutine plays a tick sound and shows that
 * number with a scale tween, and at zero the text flies out and a ready-go animation triggers.
 * CalculateAndShowTime is the entry point and restarts the coroutine; OnCountdownEnd reports the
 * end.
 */
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using BranoVex.Audio;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameStartView : MonoBehaviour, IView
{
	public event Action OnCountdownEnd;

	private static readonly Vector3 TWEEN_TIMER_SCALE_FROM = new Vector3(3, 3, 1);
	private static readonly Vector3 TWEEN_TIMER_SCALE_TO = new Vector3(1.4f, 1.4f, 1);
	public Animator ReadyGoAnimator;
	public TMPro.TextMeshProUGUI TimerText;
	public Text GameStartsInText;
	public Transform GameStartInTextAnimStartPos;
	public Transform GameStartInTextAnimEndPos;
	public CanvasGroup canvasGroup;

	private int GameStartFrame;
	private const float TextFlyDuration = 0.25f;
	private const float TWEEN_TIMER_SCALE_TIME = .15f;
	private float timeBonus;
	private Coroutine coroutine;
	private Vector3 startPosGameStartsinText;
	/// <summary>
	/// One iTween options table is reused for both moves; only its position entry is rewritten
	/// before each move.
	/// </summary>
	private Hashtable textFlyInOptions;

	public bool IsCountdownEnabled
	{
		get {
			return TimeRemainingInSec > 0;
		}
	}

	private int TimeRemainingInSec
	{
		get
		{
			// Frames left times frame duration, divided by 1000, then rounded: 100 frames at 33
			// give 3300, then 3.3, shown as 3. The value goes negative once the start frame has
			// passed.
			return Mathf.RoundToInt((GameStartFrame - MonoSingleton<WorldService>.Instance.CurrentRenderFrame) * 1f * GameDataContainer.WorldData.FrameDuration / 1000f);
		}
	}

	void Awake()
	{
		SetActive(false);

		textFlyInOptions = new Hashtable();
		textFlyInOptions.Add("isLocal", true);
		textFlyInOptions.Add("time", TextFlyDuration);
		textFlyInOptions.Add("position", GameStartsInText.transform.localPosition);
		textFlyInOptions.Add("easetype", iTween.EaseType.easeInOutBack);

		startPosGameStartsinText = GameStartsInText.transform.localPosition;
		startPosGameStartsinText.z = 0;
	}

	private void ShowAnimationTimeLeftComingIn(bool _status)
	{
		SetActive(_status);
		GameStartsInText.gameObject.SetActive(_status);
		// With no time left the fly-in is skipped and the countdown end is reported at once.
		if (_status)
		{
			GameStartsInText.transform.localPosition = GameStartInTextAnimStartPos.localPosition;
			textFlyInOptions["position"] = startPosGameStartsinText;
			iTween.MoveTo(GameStartsInText.gameObject, textFlyInOptions);
		}
		else
		{
			OnCountDownFinished();
		}
	}

	private void ShowAnimationTimeLeftGoingOut()
	{
		GameStartsInText.transform.localPosition = startPosGameStartsinText;
		textFlyInOptions["position"] = GameStartInTextAnimEndPos.localPosition;
		iTween.MoveTo(GameStartsInText.gameObject, textFlyInOptions);
	}

	private void ShowTimer(int time)
	{
		if (time >= 1)
		{
			StatusTimerText(true);
			TimerText.text = time.ToString();
			TweenTimerText();
		}
		// Below 1 the text flies out, and the ready-go animation with the timer hide runs after
		// the 500 delay passed to the task manager.
		if (time < 1)
		{
			ShowAnimationTimeLeftGoingOut();
			MonoSingleton<UnityTaskManager>.Instance.AddTask(
				() =>
				{
					ShowReadyGoAnimation();
					StatusTimerText(false);
				}
				, 500);
		}
	}

	private void ShowReadyGoAnimation()
	{
		ReadyGoAnimator.speed = 1.5f;
		ReadyGoAnimator.SetTrigger("go");
	}

	public void CalculateAndShowTime()
	{
		// Stopping the previous loop keeps two countdown coroutines from ticking at once.
		if (coroutine != null)
			StopCoroutine(coroutine);

		ShowAnimationTimeLeftComingIn(TimeRemainingInSec > 0);

		// StartCoroutine needs an active, enabled component, so an inactive view shows no ticking
		// count.
		if (isActiveAndEnabled)
			coroutine = StartCoroutine(CalculateRemainingTime());
	}

	public void SetActive(bool flag)
	{
		canvasGroup.alpha = flag ? 1 : 0;
		canvasGroup.interactable = flag;
		canvasGroup.blocksRaycasts = flag;
	}

	public void SetGameStartFrame(int startFrame)
	{
		GameStartFrame = startFrame;
	}

	private void TweenTimerText()
	{
		TimerText.transform.localScale = TWEEN_TIMER_SCALE_FROM;
		iTween.ScaleTo(TimerText.gameObject, TWEEN_TIMER_SCALE_TO, TWEEN_TIMER_SCALE_TIME);
	}

	private void StatusTimerText(bool _enabled)
	{
		TimerText.transform.parent.gameObject.SetActive(_enabled);
		TimerText.gameObject.SetActive(_enabled);
		GameStartsInText.gameObject.SetActive(_enabled);
	}

	private IEnumerator CalculateRemainingTime()
	{
		// Ticks while the rounded time is 0 or more; at 0 it shows the fly-out and reports the
		// end, and the loop stops once the time turns negative.
		while (TimeRemainingInSec >= 0)
		{
			if (TimeRemainingInSec >= 0)
			{
				MonoSingleton<AudioService>.Instance.PlaySound(Sound.CountDown);
				ShowTimer(TimeRemainingInSec);
			}
			else
			{
				SetActive(false);
			}

			if (TimeRemainingInSec <= 0)
			{
				OnCountDownFinished();
			}

			yield return new WaitForSeconds(1f);
		}
	}

	private void OnCountDownFinished()
	{
		if (OnCountdownEnd != null)
		{
			OnCountdownEnd();
		}
	}
}
