/*
 * Drives one challenge card in a list. Initialize takes a ChallengeData and fills the texts,
 * images and progress bar from it. It toggles the lock, joined and random-challenge elements and
 * lists the fish card rewards for the final stage. The same data object is kept and handed back
 * through the join and continue events. RefreshChallengeCost recolors the cost without a full
 * rebuild, and the level label animates only when Initialize is called again with a higher level
 * than the one already shown.
 */
namespace Assets.EatMe.Scripts
{
  using System;
  using global::EatMe.UI.Bubble;
  using global::EatMe.Scripts.GameData;
  using Calleza.Enums;
  using SmartLocalization;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  public class CardChallengeInfoView : MonoBehaviour
  {
    /// <summary>
    /// Null until the first Initialize; RefreshChallengeCost dereferences it, so it needs
    /// Initialize to have run first.
    /// </summary>
    private ChallengeData cardChallengeData;

    [Header("UI References")]
    [SerializeField] private Button infoButton;
    [SerializeField] private Button joinButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private Text playGamesText;
    [SerializeField] private Text challengeNameText;
    [SerializeField] private TextMeshProUGUI challengeLevelText;
    [SerializeField] private TextMeshProUGUI challengeCoinsText;
    [SerializeField] private TextMeshProUGUI challengeCardsText;
    [SerializeField] private TextMeshProUGUI challengeCostText;
    [SerializeField] private TextMeshProUGUI challengeProgressBarText;
    [SerializeField] private Image challengeImage;
    [SerializeField] private Image fishChallengeImage;
    [SerializeField] private Image challengeProgressBarImage;
    [SerializeField] private GameObject lockImageGameObject;
    [SerializeField] private GameObject fishImageGameObject;
    [SerializeField] private GameObject questionMarkGameObject;
    [SerializeField] private GameObject challengesTopPrizeGameObject;
    [SerializeField] private GameObject challengesProgressGameObject;
    [SerializeField] private GameObject challengePriceBackgroundGameObject;
    [SerializeField] private FishCardsView fishCardsView;
    [SerializeField] private BubbleMsgViewData buttonInfoBubbleMsgView;

    /// <summary>
    /// Localized format loaded once in Awake; InitializeUi fills its first slot with the games
    /// still needed and its second with a plural suffix.
    /// </summary>
    private string challengeUnlockText;

    public event Action<ChallengeData> JoinButtonClicked;
    public event Action<ChallengeData> ContinueButtonClicked;

    public event Action<BubbleMsgViewData, string> InfoButtonClicked;

    private void Awake()
    {
      challengeUnlockText = LanguageManager.Instance.GetTextValue("Challenge_Unlock_Text");
      infoButton.onClick.AddListener(OnInfoButtonClicked);
      joinButton.onClick.AddListener(OnJoinButtonClicked);
      continueButton.onClick.AddListener(OnContinueButtonClicked);
    }

    public void Initialize(ChallengeData data)
    {
      // Must run before the field is overwritten, because it compares the incoming level with the
      // one from the previous call; on the first call the field is still null, so nothing plays.
      PlayLevelUpAnimation(data);
      cardChallengeData = data;
      InitializeUi();
      ActiveOrDeactiveUi();
      ShowFishCardsReward();
    }

    public void RefreshChallengeCost()
    {
      challengeCostText.color = cardChallengeData.HasEnoughShells ? Color.white : Color.red;
    }

    private void InitializeUi()
    {
      int stages = cardChallengeData.GetTotalStages();
      // The prizes shown are the ones for completing every stage, and they are stored on the data
      // before being displayed.
      cardChallengeData.ChallengeCoinsPrize =cardChallengeData.GetCoinsReward(stages);
      cardChallengeData.ChallengeCardsPrize = cardChallengeData.GetCardsReward(stages);
      challengeImage.sprite = cardChallengeData.ChallengeEmblemSprite;
      challengeNameText.text = cardChallengeData.ChallengeName;
      challengeLevelText.text = cardChallengeData.ChallengeLevel.ToString();
      challengeCoinsText.text = cardChallengeData.ChallengeCoinsPrize.ToString();
      challengeCardsText.text = cardChallengeData.ChallengeCardsPrize + "x";
      // A join cost of 0 shows the literal "Free" instead of a number.
      challengeCostText.text = cardChallengeData.ChallengeCostJoin == 0 ? "Free" : cardChallengeData.ChallengeCostJoin.ToString();
      challengeCostText.color = cardChallengeData.HasEnoughShells ? Color.white : Color.red;
      challengeProgressBarText.text = GetProgressBarText();
      // Maps the current stage from 0..stages onto 0..0.97 of the bar, so a finished challenge
      // stops just short of full; e.g. stage 2 of 4 gives 0.485.
      challengeProgressBarImage.fillAmount = Map(cardChallengeData.GetCurrentStage(), 0f, stages, 0f, 0.97f);
      int gamesPlayed = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;

      // The unlock hint is written only while the player has fewer games than PlayGames; e.g.
      // PlayGames 5 with 3 played gives 2 and the suffix "s", while 4 played gives 1 and an empty
      // suffix.
      if (gamesPlayed < cardChallengeData.PlayGames)
      {
        bool isOne = (cardChallengeData.PlayGames - gamesPlayed) == 1;
        playGamesText.text = string.Format(challengeUnlockText, cardChallengeData.PlayGames - gamesPlayed, isOne ? string.Empty : "s");
      }

      if (!cardChallengeData.IsRandomChallenge())
      {
        // Random challenges skip this sprite; ActiveOrDeactiveUi hides this object for them
        // instead.
        fishImageGameObject.GetComponent<Image>().sprite = cardChallengeData.ChallengeIconSprite;
      }
    }

    private void ActiveOrDeactiveUi()
    {
      // Only the random case is toggled here; otherwise the fish image and question mark keep
      // whatever state they already have.
      if (cardChallengeData.IsRandomChallenge())
      {
        fishImageGameObject.SetActive(false);
        questionMarkGameObject.SetActive(true);
      }

      bool joinedChallenge = cardChallengeData.Joined;
      // Joined challenges show progress and others show the top prize, never both.
      challengesProgressGameObject.SetActive(joinedChallenge);
      challengesTopPrizeGameObject.SetActive(!joinedChallenge);

      int gamesPlayed = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;
      int challengeGamesPlayed = cardChallengeData.PlayGames;
      // The lock and the price background are complementary: the lock shows below the PlayGames
      // threshold, the price at or above it.
      lockImageGameObject.SetActive(gamesPlayed < challengeGamesPlayed);
      challengePriceBackgroundGameObject.SetActive(gamesPlayed >= challengeGamesPlayed);
    }

    private void ShowFishCardsReward()
    {
      // Rewards are looked up for the total stage count, matching the final prizes set in
      // InitializeUi.
      foreach (var reward in cardChallengeData.GetFishCardsReward(cardChallengeData.GetTotalStages()))
      {
        fishCardsView.ShowFishCardReward(reward);
      }
    }

    private void PlayLevelUpAnimation(ChallengeData data)
    {
      if (cardChallengeData != null && data.ChallengeLevel > cardChallengeData.ChallengeLevel)
      {
        challengeLevelText.GetComponent<Animation>().Play();
      }
    }

    private void OnInfoButtonClicked()
    {
      if (InfoButtonClicked != null)
      {
        InfoButtonClicked.Invoke(buttonInfoBubbleMsgView, cardChallengeData.CardChallengeButtonInfoText);
      }
    }
	
    private void OnJoinButtonClicked()
    {
      if (JoinButtonClicked != null)
      {
        JoinButtonClicked.Invoke(cardChallengeData);
      }
    }
	
    private void OnContinueButtonClicked()
    {
      if (ContinueButtonClicked != null)
      {
        ContinueButtonClicked.Invoke(cardChallengeData);
      }
    }

    public ChallengeData GetChallengeData()
    {
      return cardChallengeData;
    }
    
    /// <summary>
    /// Produces "current / total", e.g. "2 / 4".
    /// </summary>
    private string GetProgressBarText()
    {
      return string.Format("{0} / {1}", cardChallengeData.GetCurrentStage(), cardChallengeData.GetTotalStages());
    }

    /// <summary>
    /// Linear remap of value from [inMin, inMax] to [outMin, outMax]; e.g. Map(1, 0, 4, 0, 0.97) =
    /// 0.2425.
    /// </summary>
    private static float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
      return ((value - inMin) * (outMax - outMin) / (inMax - inMin)) + outMin;
    }
  }
}
