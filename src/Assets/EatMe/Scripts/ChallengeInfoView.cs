/*
 * Shows the detail screen of one challenge: stage rewards, the lives and victories bars, the
 * challenge bowl, fish card rewards and the fish picker that starts battles. Initialize stores the
 * ChallengeData and builds everything from it. Later, UpdateChallengeData copies lives and stage
 * progress into that stored object, and RefreshChallengeInfoView redraws from it, animating
 * rewards from the amounts currently on screen. Those amounts are read back by parsing the reward
 * texts, so the formats written here ("Nx", "N", "+ N", "+ Nx") and the parsers near the end must
 * stay in step. Back, claim, info and battle requests leave only through events.
 */
namespace Assets.EatMe.Scripts
{
  using System;
  using System.Collections.Generic;
  using global::EatMe.FishBowl;
  using global::EatMe.Scripts;
  using global::EatMe.UI.Bubble;
  using Calleza.Enums;
  using SmartLocalization;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  public class ChallengeInfoView : MonoBehaviour
  {
    [Header("UI References")]
    [SerializeField] private Button backButton;
    [SerializeField] private Button infoButton;
    [SerializeField] private Button claimButton;
    [SerializeField] private Text challengeLevelText;
    [SerializeField] private TextMeshProUGUI challengeBgLevelText;
    [SerializeField] private Text challengeNameText;
    [SerializeField] private Text challengeMissionText;
    [SerializeField] private Image challengeImage;
    [SerializeField] private Image fishChallengeImage;
    [SerializeField] private Image checkMarkChallengeImage;
    [SerializeField] private GameObject playButtonGameObject;
    [SerializeField] private GameObject nextRewardsGameObject;
    [SerializeField] private GameObject claimButtonBackgroundGameObject;
    [SerializeField] private RewardsView rewardsView;
    [SerializeField] private LivesBarView livesBarView;
    [SerializeField] private VictoriesBarView victoriesBarView;
    [SerializeField] private FishCardsView fishCardsView;
    [SerializeField] private FishBowlImageView challengeBowlImageView;
    [SerializeField] private ChallengesFishPanelView challengesFishPanelView;
    [SerializeField] private BubbleMsgViewData buttonInfoBubbleMsgView;

    private string challengeInfoText;

    private const string CARDS_FORMAT_TEXT = "{0}x";
    private const string MISSION_NAME_FORMAT_TEXT = "\"{0}\"";

    private ChallengeData challengeData;

    /// <summary>
    /// Fish card rewards for the next stage, recomputed from the stored data on each read.
    /// </summary>
    public IEnumerable<FishBowlRewardType> GetNextFishCardReward
    {
      get { return challengeData.GetFishCardsReward(challengeData.GetNextStage()); }
    }

    public event Action BackButtonClicked;
    public event Action<short> ClaimButtonClicked;
    public event Action<int, sbyte, sbyte> StartBattleButtonClicked;
    public event Action<BubbleMsgViewData, string> InfoButtonClicked;

    /// <summary>
    /// Button listeners and the fish panel's battle event are hooked once here, so repeated
    /// Initialize calls add no duplicate listeners.
    /// </summary>
    private void Awake()
    {
      challengeInfoText = LanguageManager.Instance.GetTextValue("Challenge_Info");

      backButton.onClick.AddListener(OnBackButtonClicked);
      infoButton.onClick.AddListener(OnInfoButtonClicked);
      claimButton.onClick.AddListener(OnClaimButtonClicked);
      challengesFishPanelView.OnRequestBattleEvent += OnStartBattleButtonClicked;
    }

    /// <summary>
    /// The data must be set before the UI and views read it, and the buttons are toggled last so
    /// that HideNextCardsReward can override the next-reward preview shown by InitializeUi.
    /// </summary>
    public void Initialize(ChallengeData data)
    {
      challengeData = data;
      InitializeUi();
      InitializeViews();
      ActiveOrDeactiveChallengeButtons();
    }

    public void UpdateChallengeData(ChallengeData data)
    {
      // Data for a different template is ignored, and Initialize must have stored data first; only
      // lives and the stage count are copied, and everything else keeps the values Initialize set.
      if (data.TemplateId == challengeData.TemplateId)
      {
        challengeData.CurrentLives = data.CurrentLives;
        challengeData.FinishedBattles = data.GetCurrentStage();
      }
    }

    /// <summary>
    /// Redraws from the progress that UpdateChallengeData stored, choosing one branch by stage and
    /// then updating the buttons, bars and bowl.
    /// </summary>
    public void RefreshChallengeInfoView()
    {
      int nextStage = challengeData.GetNextStage();
      int currentStage = challengeData.GetCurrentStage();
      int totalStages = challengeData.GetTotalStages();

      // Stage 0 writes the texts directly without animation; e.g. 0 cards now and 3 at the next
      // stage show "0x" and "+ 3x".
      if (challengeData.GetCurrentStage() == 0)
      {
        int currentCardsAmount = challengeData.GetCardsReward(currentStage);
        int currentGoldsAmount = challengeData.GetCoinsReward(currentStage);
        int cardsRewardDif = challengeData.GetCardsReward(nextStage) - currentCardsAmount;
        int goldsRewardDif = challengeData.GetCoinsReward(nextStage) - currentGoldsAmount;

        rewardsView.CurrentCardsText = currentCardsAmount + "x";
        rewardsView.CurrentGoldsText = currentGoldsAmount.ToString();

        // A non-positive difference leaves the previous next-cards text unchanged.
        if (cardsRewardDif > 0)
        {
          rewardsView.NextCardsText = "+ " + cardsRewardDif + "x";
        }

        if (goldsRewardDif > 0)
        {
          ActiveCoinsRewardGameObject();
          rewardsView.NextGoldsText = "+ " + goldsRewardDif;
        }
        else
        {
          // No extra gold at the next stage hides the coin row entirely.
          rewardsView.CoinsRewardGameObject.gameObject.SetActive(false);
        }
      }
      else if (currentStage < totalStages)
      {
        ActiveCoinsRewardGameObject();

        // The step's reward differences are compared with the "+ N" amounts still on screen; if
        // either grew, e.g. "+ 50" shown while the step now adds 80 coins, the next stage's fish
        // cards are added. This comparison runs before the animations are started.
        if (challengeData.GetCoinsReward(nextStage) - challengeData.GetCoinsReward(currentStage) > GetNextGoldsAmount() ||
            challengeData.GetCardsReward(nextStage) - challengeData.GetCardsReward(currentStage) > GetNextCardsAmount())
        {
          AddNextFishCardReward();
        }

        // Each animation starts from the value parsed off the screen; the next-stage targets are
        // the gap between the next and current stage rewards.
        IncreaseCurrentGoldAnimation();
        IncreaseNextGoldAnimation();
        IncreaseCurrentCardsAnimation();
        IncreaseNextCardsAnimation();
      }
      else if (currentStage == totalStages)
      {
        // At the final stage there is no next stage, so only the current totals and the current
        // fish cards are updated.
        ShowCurrentFishCardReward();
        IncreaseCurrentGoldAnimation();
        IncreaseCurrentCardsAnimation();
      }

      // Buttons, bars and bowl are updated on every path, including a stage that matches none of
      // the branches above.
      ActiveOrDeactiveChallengeButtons();
      livesBarView.UpdateLivesBarView(challengeData.CurrentLives);
      victoriesBarView.UpdateBattlesBarView(currentStage);
      challengeBowlImageView.SetChallengeLevel(currentStage);
    }

    public void InitializeChallengesFishSelection()
    {
      // Passes the fish the challenge requires; the panel's battle requests come back through
      // OnStartBattleButtonClicked.
      challengesFishPanelView.Initialize(challengeData.RequiredFishId);
    }

    private void InitializeUi()
    {
      challengeImage.sprite = challengeData.ChallengeEmblemSprite;
      challengeNameText.text = challengeData.ChallengeName;
      challengeLevelText.text = challengeData.ChallengeLevel.ToString();
      challengeBgLevelText.text = challengeData.ChallengeLevel.ToString();
      // MISSION_NAME_FORMAT_TEXT wraps the mission name in double quotes.
      challengeMissionText.text = string.Format(MISSION_NAME_FORMAT_TEXT, challengeData.ChallengeMission);

      int nextStage = challengeData.GetNextStage();
      int currentStage = challengeData.GetCurrentStage();
      int currentCardsAmount = challengeData.GetCardsReward(currentStage);
      int currentGoldsAmount = challengeData.GetCoinsReward(currentStage);

      rewardsView.CurrentCardsText = currentCardsAmount + "x";
      rewardsView.CurrentGoldsText = currentGoldsAmount.ToString();

      // Current fish card rewards are shown only past stage 0.
      if (currentStage > 0)
      {
        ShowCurrentFishCardReward();
      }

      // At or past the last stage the next-stage preview and texts are not written.
      if (currentStage < challengeData.GetTotalStages())
      {
        ShowNextFishCardReward();

        // Example: 2 cards and 100 coins now against 5 cards and 100 coins next gives "+ 3x" and
        // hides the coin row, since the gold difference is 0.
        int cardsRewardDif = challengeData.GetCardsReward(nextStage) - currentCardsAmount;
        int goldsRewardDif = challengeData.GetCoinsReward(nextStage) - currentGoldsAmount;

        if (cardsRewardDif > 0)
        {
          rewardsView.NextCardsText = "+ " + cardsRewardDif + "x";
        }

        if (goldsRewardDif > 0)
        {
          ActiveCoinsRewardGameObject();
          rewardsView.NextGoldsText = "+ " + goldsRewardDif;
        }
        else
        {
          rewardsView.CoinsRewardGameObject.gameObject.SetActive(false);
        }
      }

      if (!challengeData.IsRandomChallenge())
      {
        fishChallengeImage.sprite = challengeData.ChallengeIconSprite;
      }
    }

    private void InitializeViews()
    {
      // Each bar is sized with its total before being filled with the current value.
      livesBarView.Initialize(challengeData.TotalLives);
      livesBarView.UpdateLivesBarView(challengeData.CurrentLives);

      victoriesBarView.Initialize(challengeData.GetTotalStages());
      victoriesBarView.UpdateBattlesBarView(challengeData.GetCurrentStage());

      challengeBowlImageView.UpdateChallengeBowl();
      challengeBowlImageView.SetChallengeLevel(challengeData.GetCurrentStage());
      // fishCardsView receives this view itself, whose public members expose the data and
      // subviews.
      fishCardsView.Initialize(this);

      InitializeChallengesFishSelection();
    }

    private void ActiveOrDeactiveChallengeButtons()
    {
      // Exactly one of the fish image and the check mark is visible, chosen by whether the
      // challenge is random.
      if (challengeData.IsRandomChallenge())
      {
        fishChallengeImage.gameObject.SetActive(false);
        checkMarkChallengeImage.gameObject.SetActive(true);
      }
      else
      {
        fishChallengeImage.gameObject.SetActive(true);
        checkMarkChallengeImage.gameObject.SetActive(false);
      }

      // Three outcomes are possible. Stage -1 with lives equal to TotalLives hides play and shows
      // claim. Finishing every stage, or lives equal to TotalLives, also hides the next-rewards
      // block. Otherwise play and next rewards show and claim is hidden.
      if (challengeData.GetCurrentStage() == -1 && challengeData.CurrentLives == challengeData.TotalLives)
      {
        playButtonGameObject.gameObject.SetActive(false);
        claimButtonBackgroundGameObject.gameObject.SetActive(true);
        fishCardsView.HideNextCardsReward();
      }
      else if (challengeData.GetCurrentStage() == challengeData.GetTotalStages() || challengeData.CurrentLives == challengeData.TotalLives)
      {
        playButtonGameObject.gameObject.SetActive(false);
        nextRewardsGameObject.gameObject.SetActive(false);
        claimButtonBackgroundGameObject.gameObject.SetActive(true);
        fishCardsView.HideNextCardsReward();
      }
      else
      {
        playButtonGameObject.gameObject.SetActive(true);
        nextRewardsGameObject.gameObject.SetActive(true);
        claimButtonBackgroundGameObject.gameObject.SetActive(false);
      }
    }

    private void ActiveCoinsRewardGameObject()
    {
      // Only switches the coins object on when it is currently off.
      if (!rewardsView.CoinsRewardGameObject.activeSelf)
      {
        rewardsView.CoinsRewardGameObject.SetActive(true);
      }
    }

    private void AddNextFishCardReward()
    {
      foreach (var reward in challengeData.GetFishCardsReward(challengeData.GetNextStage()))
      {
        fishCardsView.AddFishCardReward(reward);
      }
    }

    private void ShowCurrentFishCardReward()
    {
      foreach (var reward in challengeData.GetFishCardsReward(challengeData.GetCurrentStage()))
      {
        fishCardsView.ShowFishCardReward(reward);
      }
    }

    private void ShowNextFishCardReward()
    {
      foreach (var reward in challengeData.GetFishCardsReward(challengeData.GetNextStage()))
      {
        fishCardsView.ShowNextFishReward(reward);
      }
    }

    private void IncreaseCurrentGoldAnimation()
    {
      rewardsView.IncreaseCurrentGoldsAnimation(
          this.GetCurrentGoldsAmount(), challengeData.GetCoinsReward(challengeData.GetCurrentStage()));
    }

    private void IncreaseNextGoldAnimation()
    {
      rewardsView.IncreaseNextGoldsAnimation(GetNextGoldsAmount(), challengeData.GetCoinsReward(challengeData.GetNextStage()) - challengeData.GetCoinsReward(challengeData.GetCurrentStage()));
    }

    private void IncreaseCurrentCardsAnimation()
    {
      rewardsView.IncreaseCurrentCardsAnimation(GetCurrentCardsAmount(), challengeData.GetCardsReward(challengeData.GetCurrentStage()));
    }

    private void IncreaseNextCardsAnimation()
    {
      rewardsView.IncreaseNextCardsAnimation(GetNextCardsAmount(), challengeData.GetCardsReward(challengeData.GetNextStage()) - challengeData.GetCardsReward(challengeData.GetCurrentStage()));
    }

    private void OnInfoButtonClicked()
    {
      if (InfoButtonClicked != null)
        InfoButtonClicked.Invoke(buttonInfoBubbleMsgView, string.Format(challengeInfoText, challengeData.GetTotalStages()));
    }

    private void OnClaimButtonClicked()
    {
      if (ClaimButtonClicked != null)
        ClaimButtonClicked.Invoke(challengeData.TemplateId);
    }

    private void OnStartBattleButtonClicked(sbyte fishId, sbyte fishSkinId)
    {
      // Battle requests from the fish panel are forwarded with the TemplateId widened to int, plus
      // the chosen fish and skin ids.
      if (StartBattleButtonClicked != null)
        StartBattleButtonClicked.Invoke((int)challengeData.TemplateId, fishId, fishSkinId);
    }

    private void OnBackButtonClicked()
    {
      if (BackButtonClicked != null)
        BackButtonClicked();
    }

    private int GetCurrentGoldsAmount()
    {
      // Parses the plain number in CurrentGoldsText, e.g. "120" gives 120; Convert.ToInt32 throws
      // on text that is not a number.
      return Convert.ToInt32(rewardsView.CurrentGoldsText);
    }

    private int GetNextGoldsAmount()
    {
      // Strips the two-character "+ " prefix, e.g. "+ 30" gives 30.
      string copy = rewardsView.NextGoldsText;
      copy = copy.Remove(0, 2);
      return Convert.ToInt32(copy);
    }

    private int GetCurrentCardsAmount()
    {
      // Drops the trailing "x", e.g. "12x" gives 12.
      string copy = rewardsView.CurrentCardsText;
      copy = copy.Substring(0, rewardsView.CurrentCardsText.Length - 1);
      return Convert.ToInt32(copy);
    }

    private int GetNextCardsAmount()
    {
      // Drops the trailing "x" and then the "+ " prefix, e.g. "+ 3x" becomes "+ 3" and then 3.
      string copy = rewardsView.NextCardsText;
      copy = copy.Substring(0, rewardsView.NextCardsText.Length - 1);
      copy = copy.Remove(0, 2);
      return Convert.ToInt32(copy);
    }

    public RewardsView GetRewardsView()
    {
      return rewardsView;
    }

    public FishCardsView GetFishCardsView()
    {
      return fishCardsView;
    }

    public ChallengesFishPanelView GetChallengesFishPanelView()
    {
      return challengesFishPanelView;
    }
  }
}
