/*
 * Holds the continue screen's UI. On Awake it fills labels with localized text and turns its four
 * button clicks into events for the controller. It formats rank, kills, survival time, respawn
 * cost and countdowns for display. Reform switches between the deathmatch and survival layouts.
 * Show opens or closes the whole screen and its statistics section, and UpdateTimer later swaps
 * that section for an animated end-of-game timer.
 */
using EatMe.Character;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.GameOver;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using BranoVex.Audio;
using BranoVex.Util;
using Calleza.Enums;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameContinueView : MonoBehaviour, IView
{
	/// <summary>
	/// Two-digit minutes and seconds.
	/// </summary>
	private const string TIMER_FORMAT = "{0:00}:{1:00}";

	public CanvasGroup DeathmatchCanvasGroup;
	public CanvasGroup SurvivalCanvasGroup;

	public Text SubjectLabel;
	public Text rankText;
	public TextMeshProUGUI rankNumText;
	public Text killsText;
	public TextMeshProUGUI killsNumText;
	public Text SurvivalTimeLabel;
	public TextMeshProUGUI SurvivalTimeValue;
	
	public Text RespawnNowText;
	public TextMeshProUGUI RespawnNowCost;

	public Text RespawnText;
	public TextMeshProUGUI RespawnTimeText;

	public Text GameEndsInText;
	public TextMeshProUGUI TimerText;

	public Button RespawnButton;
	public GameObject StatisticsView;
	public GameObject timerView;

	public Button ShareButton;
	public Text ShareButtonLabel;

	public Button PlayAgainButton;
	public Text PlayAgainButtonLabel;

	public Button BackButton;
	public Text BackButtonLabel;

	public event System.Action OnRespawnNowClickedEvent;
	public event System.Action ShareButtonClicked;
	public event System.Action PlayAgainButtonClicked;
	public event System.Action BackButtonClicked;

	/// <summary>
	/// Set only by Show; the controller combines it with its own loading-wait flag.
	/// </summary>
	public bool IsShowing { get; private set; }

	void Awake()
	{
		Localization();
		RespawnButton.onClick.AddListener (OnRespawnNowClicked);
		ShareButton.onClick.AddListener (OnShareButtonClicked);
		PlayAgainButton.onClick.AddListener (OnPlayAgainButtonClicked);
		BackButton.onClick.AddListener (OnBackButtonClicked);
	}

	void Localization ()
	{
		RespawnNowText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_RespawnNow");
		killsText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_Kills");
		RespawnText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_RespawnIn");
		rankText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Rank");
		GameEndsInText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_GamesEndIn");
		SubjectLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_FinalResult");
		SurvivalTimeLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_SurvivalTime");
		ShareButtonLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_Share");
		PlayAgainButtonLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_PlayAgain");
		BackButtonLabel.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameContinue_Back");
	}

	/// <summary>
	/// Context menu entries let each layout be previewed from the Inspector.
	/// </summary>
	[ContextMenu("Reform Deathmatch")]
	void Reform_Deathmatch()
	{
		Reform(GameType.DEATH_MATCH);
	}

	[ContextMenu("Reform Survival")]
	void Reform_Survival()
	{
		Reform(GameType.PRACTICE);
	}

	void SetActive(CanvasGroup canvas, bool flag)
	{
		canvas.alpha = flag ? 1 : 0;
		canvas.interactable = flag;
		canvas.blocksRaycasts = flag;
	}

	public void Reform(GameType type)
	{
		// Every type except PRACTICE, tournament included, uses the deathmatch layout.
		SetActive(DeathmatchCanvasGroup, type != GameType.PRACTICE);
		SetActive(SurvivalCanvasGroup, type == GameType.PRACTICE);
	}

	public void Show(bool flag, bool ableRespawn = false)
	{
		IsShowing = flag;
		gameObject.SetActive(flag);

		// The statistics section needs both flags, and the timer panel is hidden on every call so
		// it only appears through UpdateTimer.
		bool showRespawnView = flag && ableRespawn;
		StatisticsView.SetActive(showRespawnView);
		timerView.SetActive(false);

		if (showRespawnView) {
			ShowRespawnView ();
		}
	}

	protected void ShowRespawnView()
	{
		FishSet selectedFish = Singleton<FishCollectionService>.Instance.GetSelectedFish();
		BranoVex.Util.Debug.LogFormat("Show GameContinue : {0} with skin {1}", (FishType)selectedFish.FishId, selectedFish.ActiveSkinId);

		// Opening the respawn section logs the selected fish and skin, then turns off the
		// time-skill effect with a value of 0.
		Singleton<GameController>.Instance.SetEffectTimeSkillStatus(false, 0);
	}

	public void SetRespawnNowCost(int cost, bool hasEnoughCoin)
	{
		// Without enough coins the button is disabled and a red out-of-coins text appears; with a
		// cost of 50 it shows "50 <sprite=0>" in white, the tag being a TextMeshPro inline sprite.
		RespawnButton.interactable = hasEnoughCoin;
		RespawnNowCost.text = hasEnoughCoin ? string.Format("{0} <sprite=0>", cost) : SmartLocalization.LanguageManager.Instance.GetTextValue ("GameContinue_OutOfCoins");
		RespawnNowCost.color = hasEnoughCoin ? Color.white : Color.red;
	}

	void OnRespawnNowClicked()
	{
		// The null check skips the call when nothing is subscribed.
		if (OnRespawnNowClickedEvent != null) {
			OnRespawnNowClickedEvent();
		}
	}

	void OnShareButtonClicked()
	{
		if (ShareButtonClicked != null) {
			ShareButtonClicked();
		}
	}

	void OnPlayAgainButtonClicked()
	{
		if (PlayAgainButtonClicked != null) {
			PlayAgainButtonClicked();
		}
	}

	void OnBackButtonClicked()
	{
		if (BackButtonClicked != null) {
			BackButtonClicked();
		}
	}

	public void SetRespawnTime(float timeInSec)
	{
		// Rounds to whole seconds, so 4.6 shows "5" and anything below 0.5 shows "0".
		RespawnTimeText.text = string.Format("{0:0}", timeInSec);
	}

	public void SetSurvivalTime(int time)
	{
		// 125 seconds shows "02:05".
		SurvivalTimeValue.text = string.Format(TIMER_FORMAT, time / 60, time % 60);
	}
	public void SetRank(short rank)
	{
		// 3 shows "03"; numbers over 99 keep every digit.
		rankNumText.text = string.Format("{0:00}", rank);
	}
	public void SetKills(short kills)
	{
		killsNumText.text = string.Format("{0:00}", kills);
	}

	public void UpdateTimer(int time)
	{
		// The end-of-game timer takes the statistics section's place.
		if (StatisticsView.activeSelf)
			StatisticsView.SetActive(false);
		TimerText.text = time.ToString();
		if (isActiveAndEnabled)
		{
			if (!timerView.gameObject.activeSelf)
				timerView.SetActive(true);
			// Each tick starts the number at three times its size and shrinks it back over 0.25 s;
			// stopping the earlier tween first keeps overlapping pulses from fighting.
			TimerText.transform.localScale = Vector3.one * 3;
			iTween.Stop(TimerText.gameObject);
			iTween.ScaleTo(TimerText.gameObject, Vector3.one, 0.25f);
		}
	}
}
