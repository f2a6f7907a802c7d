/*
 * Shows one challenge in the lobby and turns its buttons into events carrying the challenge's
 * template id. Initialize stores the challenge data and fills texts, reward amounts, fish-card
 * rewards, lives and victories bars and the required-fish panel, then picks which buttons show.
 * RefreshChallengeInfoView updates the same views after progress. For stages past the first, it
 * animates each reward from the number currently shown toward its new value. It reads those shown
 * numbers back out of the reward texts, so the text formats written here and the parsing helpers
 * at the end must stay in step. Every member except Awake reads challengeData, so Initialize must
 * run first.
 */
using System;
using System.Collections.Generic;
using Assets.EatMe.Scripts;
using EatMe.FishBowl;
using EatMe.Scripts;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EatMe.Lobby.Challenge
{
	public class ChallengeInfoView : BasicView
	{
		public event Action BackButtonClicked;
		/// <summary>
		/// Carries the challenge's TemplateId.
		/// </summary>
		public event Action<short> ClaimButtonClicked;
		/// <summary>
		/// Carries the challenge's TemplateId, then the fish id and skin id chosen in the fish
		/// panel.
		/// </summary>
		public event Action<int, sbyte, sbyte> StartBattleButtonClicked;
		public event Action<LobbyTutorialAction> InfoButtonClicked; 
		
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
		/// <summary>
		/// Localized format string; {0} is replaced by the total stage count when the info button
		/// is pressed.
		/// </summary>
		private string challengeInfoText;

		private const string CARDS_FORMAT_TEXT = "{0}x";
		private const string MISSION_NAME_FORMAT_TEXT = "\"{0}\"";

		private SM_CHALLENGE_INFO challengeData;

		/// <summary>
		/// Fish-card rewards of the next stage; needs challengeData set by Initialize.
		/// </summary>
		public IEnumerable<FishBowlRewardType> GetNextFishCardReward
		{
			get { return challengeData.GetFishCardsReward(challengeData.GetNextStage());}
		}
		
		/// <summary>
		/// Listeners are added once here, while Initialize can run many times, so re-initializing
		/// does not stack handlers.
		/// </summary>
		private void Awake()
		{
			challengeInfoText = LanguageManager.Instance.GetTextValue("Challenge_Info");
			
			backButton.onClick.AddListener(OnBackButtonClicked);
			infoButton.onClick.AddListener(OnInfoButtonClicked);
			claimButton.onClick.AddListener(OnClaimButtonClicked);
			challengesFishPanelView.OnRequestBattleEvent += OnStartBattleButtonClicked;
		}

		public void Initialize(SM_CHALLENGE_INFO data)
		{
			// Stored first because every step below reads challengeData.
			challengeData = data;
			Debug.LogFormat("Initialize : {0}", challengeData.ChallengeName);
			
			InitializeUi();
			InitializeViews();
			ActiveOrDeactiveChallengeButtons();
		}
		
		/// <summary>
		/// Rebuilds the whole view from the new data without the reward animations that
		/// RefreshChallengeInfoView plays.
		/// </summary>
		public void UpdateChallengeData(SM_CHALLENGE_INFO data)
		{
			Initialize(data);
		}

		/// <summary>
		/// Handles three cases. At stage 0, reward texts are written directly, as in InitializeUi.
		/// Before the last stage, the next fish cards may be added and all four amounts animate. At
		/// the last stage, the earned fish cards are shown and only the current amounts animate.
		/// Lives, victories, bowl level and buttons are updated in every case.
		/// </summary>
		public void RefreshChallengeInfoView()
		{
			var next = challengeData.GetNextStage();
			var current = challengeData.GetCurrentStage();
			var allBattlesCount = challengeData.GetTotalStages();
			
			if (challengeData.GetCurrentStage() == 0)
			{
				var currentCard = challengeData.GetCardsReward(current);
				var currentCoin = challengeData.GetCoinsReward(current);
				var nextCard = challengeData.GetCardsReward(next) - currentCard;
				var nextCoin = challengeData.GetCoinsReward(next) - currentCoin;

				rewardsView.CurrentCardsText =  currentCard + "x";
				rewardsView.CurrentGoldsText = currentCoin.ToString();
				if (nextCard > 0)
				{
					rewardsView.NextCardsText =  "+ " + nextCard + "x";
				}
				if (nextCoin > 0)
				{
					ActiveCoinsRewardGameObject();
					rewardsView.NextGoldsText =   "+ " + nextCoin;
				}
				else
				{
					rewardsView.CoinsRewardGameObject.gameObject.SetActive(false);
				}
			}
			else if (current < allBattlesCount)
			{
				ActiveCoinsRewardGameObject();
				
				// Compares the new next-stage increase with the increase now on screen. For
				// example, if "+ 50" is shown and the new coin difference is 80, the next stage's
				// fish cards are added.
				if (challengeData.GetCoinsReward(next) - challengeData.GetCoinsReward(current) > GetNextGoldsAmount()  ||
				    challengeData.GetCardsReward(next) - challengeData.GetCardsReward(current) > GetNextCardsAmount())
				{
					AddNextFishCardReward();
				}
				
				IncreaseCurrentGoldAnimation();
				IncreaseNextGoldAnimation();
				IncreaseCurrentCardsAnimation();
				IncreaseNextCardsAnimation();
			}
			else if(current == allBattlesCount)
			{
				ShowCurrentFishCardReward();
				IncreaseCurrentGoldAnimation();
				IncreaseCurrentCardsAnimation();
			}

			ActiveOrDeactiveChallengeButtons();
			// Lives and victories bars were sized in InitializeViews; only their current values
			// change here.
			livesBarView.UpdateLivesBarView(challengeData.CurrentLives);
			victoriesBarView.UpdateBattlesBarView(current);
			challengeBowlImageView.SetChallengeLevel(current);
		}

		public void InitializeChallengesFishSelection()
		{
			challengesFishPanelView.Initialize(challengeData.RequiredFishId);
		}

		private void InitializeUi()
		{
			challengeImage.sprite = challengeData.ChallengeEmblemSprite;
			challengeNameText.text = challengeData.ChallengeName;
			challengeLevelText.text = challengeData.ChallengeLevel.ToString();
			challengeBgLevelText.text = challengeData.ChallengeLevel.ToString();
			challengeMissionText.text = string.Format(MISSION_NAME_FORMAT_TEXT, challengeData.ChallengeMission);

			// Reward texts follow fixed formats that the Get...Amount helpers parse back: current
			// cards "3x", current gold "120", next cards "+ 2x", next gold "+ 40".
			int next = challengeData.GetNextStage();
			int current = challengeData.GetCurrentStage();
			
			int currentCard = challengeData.GetCardsReward(current);
			int currentCoin = challengeData.GetCoinsReward(current);
			rewardsView.CurrentCardsText =  currentCard + "x";
			rewardsView.CurrentGoldsText = currentCoin.ToString();
			
			// Fish cards already earned exist only once at least one stage is done.
			if (current > 0)
			{
				ShowCurrentFishCardReward();
			}
			
			// Next amounts are the difference between next and current stage rewards. For example,
			// 3 cards now and 5 next gives "+ 2x". With no gold increase, the coins object is
			// hidden.
			if (current < challengeData.GetTotalStages())
			{
				ShowNextFishCardReward();
				
				int nextCard = challengeData.GetCardsReward(next) - currentCard;
				int nextCoin = challengeData.GetCoinsReward(next) - currentCoin;
				
				if (nextCard > 0)
				{
					rewardsView.NextCardsText =  "+ " + nextCard + "x";
				}
				if (nextCoin > 0)
				{
					ActiveCoinsRewardGameObject();
					rewardsView.NextGoldsText =   "+ " + nextCoin;
				}
				else
				{
					rewardsView.CoinsRewardGameObject.gameObject.SetActive(false);
				}
			}

			// Random challenges get no icon; ActiveOrDeactiveChallengeButtons shows a check mark
			// in its place.
			if (!challengeData.IsRandomChallenge())
			{
				fishChallengeImage.sprite = challengeData.ChallengeIconSprite;
			}

		}

		private void InitializeViews()
		{
			Debug.LogFormat("InitializeViews : {0}", challengeData.ChallengeName);
			// Each bar is sized from its total before its current value is applied.
			livesBarView.Initialize(challengeData.TotalLives);
			livesBarView.UpdateLivesBarView(challengeData.CurrentLives);
			
			victoriesBarView.Initialize(challengeData.GetTotalStages());
			victoriesBarView.UpdateBattlesBarView(challengeData.GetCurrentStage());
			
			challengeBowlImageView.UpdateChallengeBowl();
			challengeBowlImageView.SetChallengeLevel(challengeData.GetCurrentStage());

			fishCardsView.Initialize(this);
			
			InitializeChallengesFishSelection();
		}

		/// <summary>
		/// Stage -1 with full lives shows the claim button and leaves the next-rewards panel as it
		/// is. Reaching the last stage, or having full lives, shows claim and hides next rewards.
		/// For example, stage 2 of 5 with 3 of 3 lives still shows claim. Any other case shows the
		/// play button and next rewards.
		/// </summary>
		private void ActiveOrDeactiveChallengeButtons()
		{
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
			
			if ((-1 == challengeData.GetCurrentStage()) && (challengeData.CurrentLives == challengeData.TotalLives))
			{
				playButtonGameObject.gameObject.SetActive(false);
				claimButtonBackgroundGameObject.gameObject.SetActive(true);
				fishCardsView.HideNextCardsReward();
			}
			else if ((challengeData.GetCurrentStage() == challengeData.GetTotalStages()) ||
			         (challengeData.CurrentLives == challengeData.TotalLives))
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

		/// <summary>
		/// Activates the coins reward object only if it is inactive.
		/// </summary>
		private void ActiveCoinsRewardGameObject()
		{
			if (!rewardsView.CoinsRewardGameObject.activeSelf)
			{
				rewardsView.CoinsRewardGameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Unlike ShowNextFishCardReward, this adds the cards through AddFishCardReward; it is used
		/// when a refresh finds a larger next reward.
		/// </summary>
		private void AddNextFishCardReward()
		{
			foreach (var reward in challengeData.GetFishCardsReward(challengeData.GetNextStage()))
			{
				fishCardsView.AddFishCardReward(reward);
			}
		}

		private void ShowCurrentFishCardReward()
		{
			foreach (var reward in 	challengeData.GetFishCardsReward(challengeData.GetCurrentStage()))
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

		/// <summary>
		/// Each of the four animations starts from the amount parsed from the text on screen. The
		/// current ones target the stage's reward; the next ones target the next-minus-current
		/// difference.
		/// </summary>
		private void IncreaseCurrentGoldAnimation()
		{
			rewardsView.IncreaseCurrentGoldsAnimation(GetCurrentGoldsAmount(), challengeData.GetCoinsReward(challengeData.GetCurrentStage()));
		}
		
		private void IncreaseNextGoldAnimation()
		{
			rewardsView.IncreaseNextGoldsAnimation(GetNextGoldsAmount(), challengeData.GetCoinsReward(challengeData.GetNextStage())
			                                                       - challengeData.GetCoinsReward(challengeData.GetCurrentStage()));
		}
		
		private void IncreaseCurrentCardsAnimation()
		{
			rewardsView.IncreaseCurrentCardsAnimation(GetCurrentCardsAmount(),  challengeData.GetCardsReward(challengeData.GetCurrentStage()));
		}
		
		private void IncreaseNextCardsAnimation()
		{
			rewardsView.IncreaseNextCardsAnimation(GetNextCardsAmount(),  challengeData.GetCardsReward(challengeData.GetNextStage())
			                                                        - challengeData.GetCardsReward(challengeData.GetCurrentStage()));
		}

		private void OnInfoButtonClicked()
		{
			if(InfoButtonClicked != null)
				InfoButtonClicked(new LobbyTutorialAction(buttonInfoBubbleMsgView, string.Format(challengeInfoText, challengeData.GetTotalStages())));
		}
		
		private void OnClaimButtonClicked()
		{
			if(ClaimButtonClicked != null)
				ClaimButtonClicked(challengeData.TemplateId);
		}

		private void OnStartBattleButtonClicked(sbyte fishId, sbyte fishSkinId)
		{
			if(StartBattleButtonClicked != null)
				StartBattleButtonClicked(challengeData.TemplateId, fishId, fishSkinId);
		}
		
		private void OnBackButtonClicked()
		{
			if(BackButtonClicked != null)
				BackButtonClicked();
		}
		
		private int GetCurrentGoldsAmount()
		{
			// The current gold text is a plain number, so it converts directly; other text makes
			// Convert.ToInt32 throw.
			return Convert.ToInt32(rewardsView.CurrentGoldsText);
		}
		
		private int GetNextGoldsAmount()
		{
			var temp = rewardsView.NextGoldsText;
			// Drops the "+ " prefix: "+ 40" becomes "40".
			temp = temp.Remove(0, 2);
			return Convert.ToInt32(temp);
		}
		
		private int GetCurrentCardsAmount()
		{
			var temp = rewardsView.CurrentCardsText;
			// Drops the trailing "x": "3x" becomes "3".
			temp = temp.Substring(0, rewardsView.CurrentCardsText.Length - 1);
			return Convert.ToInt32(temp);
		}
		
		private int GetNextCardsAmount()
		{
			var temp = rewardsView.NextCardsText;
			// Drops the trailing "x", then the "+ " prefix: "+ 2x" becomes "2".
			temp = temp.Substring(0, rewardsView.NextCardsText.Length - 1);
			temp = temp.Remove(0, 2);
			return Convert.ToInt32(temp);
		}
		
		/// <summary>
		/// These three getters expose child views to outside code.
		/// </summary>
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
