/*
 * Draws one challenge card from a challenge packet: emblem, name, level, prizes, join cost, stage
 * progress, lock state and fish card rewards. It also turns its button clicks into events for its
 * controller. Initialize runs each time data arrives: it compares the new level against the
 * previous packet before replacing it, then fills texts and images, then toggles the canvas groups
 * and the card's own visibility. The localized unlock text is read once in Awake and reused on
 * every refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Calleza.Packets;
using SmartLocalization;
using System;
using Calleza.Enums;
using System.Collections.Generic;
using EatMe.Scripts.GameData;
using EatMe.UI;
using EatMe.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using TMPro;

namespace EatMe.Lobby.Challenge
{
    public class ChallengeCardInfoView : BasicView
    {
        [Header("UI References")]
        [SerializeField]
        private Button infoButton;
        [SerializeField]
        private Button joinButton;
        [SerializeField]
        private Button continueButton;
        [SerializeField]
        private Text playGamesText;
        [SerializeField]
        private Text challengeNameText;
        [SerializeField]
        private TextMeshProUGUI challengeLevelText;
        [SerializeField]
        private TextMeshProUGUI challengeCoinsText;
        [SerializeField]
        private TextMeshProUGUI challengeCardsText;
        [SerializeField]
        private TextMeshProUGUI challengeCostText;
        [SerializeField]
        private TextMeshProUGUI challengeProgressBarText;
        [SerializeField]
        private Image challengeImage;
        [SerializeField]
        private Image fishChallengeImage;
        [SerializeField]
        private Image challengeProgressBarImage;
        [SerializeField]
        private CanvasGroup lockImageCanvas;
        [SerializeField]
        private Image fishImage;
        [SerializeField]
        private Image questionMark;
        [SerializeField]
        private CanvasGroup challengesTopPrizeCanvas;
        [SerializeField]
        private CanvasGroup challengesProgressCanvas;
        [SerializeField]
        private CanvasGroup challengePriceBackgroundCanvas;
        [SerializeField]
        private FishCardsView fishCardsView;
        [SerializeField]
        private BubbleMsgViewData buttonInfoBubbleMsgView;
        [SerializeField]
        private Animation challengeLevelTextAnimation;

        /// <summary>
        /// Localized format string read in Awake; InitializeUi fills it with the number of games
        /// still to play and a plural suffix.
        /// </summary>
        private string challengeUnlockText;
        
        private const string PROGRESS_BAR_FORMAT = "{0} / {1}";
        private const string CARD_TEXT_FORMAT = "{0}x";
        private const string FREE_KEY = "Button_Free";
        private const string PLURAL = "s";

        /// <summary>
        /// Packet shown by the card; it stays null until the first Initialize, which lets
        /// PlayLevelUpAnimation skip the animation on first display.
        /// </summary>
        private SM_CHALLENGE_INFO cardChallengeData;

        public event System.Action JoinButtonClicked;
        public event System.Action ContinueButtonClicked;
        public event System.Action<LobbyTutorialAction> InfoButtonClicked;

        private void Awake()
        {            
            challengeUnlockText = LanguageManager.Instance.GetTextValue("Challenge_Unlock_Text");
            infoButton.onClick.AddListener(OnInfoButtonClicked);
            joinButton.onClick.AddListener(OnJoinButtonClicked);
            continueButton.onClick.AddListener(OnContinueButtonClicked);
        }

        public void Initialize(SM_CHALLENGE_INFO data)
        {
            // Must run before cardChallengeData is replaced, because it compares the incoming
            // level with the one previously shown.
            PlayLevelUpAnimation(data);
            cardChallengeData = data;
            InitializeUi();
            ActiveOrDeactiveUi();
            ShowFishCardsReward();
            // The info bubble is mirrored horizontally on the last challenge card.
            buttonInfoBubbleMsgView.FlipX = data.IsLastChallenge;
        }

        /// <summary>
        /// Recolours only the cost text, using the packet already held.
        /// </summary>
        public void RefreshChallengeCost()
        {
            challengeCostText.color = cardChallengeData.HasEnoughShells ? Color.white : Color.red;
        }

        private void InitializeUi()
        {
            int totalStages = cardChallengeData.GetTotalStages();

            challengeImage.sprite = cardChallengeData.ChallengeEmblemSprite;

            challengeNameText.text = cardChallengeData.ChallengeName;

            challengeLevelText.text = cardChallengeData.ChallengeLevel.ToString();
            challengeCoinsText.text = cardChallengeData.ChallengeCoinsPrize.ToString();
            challengeCardsText.text = string.Format(CARD_TEXT_FORMAT, cardChallengeData.ChallengeCardsPrize);
            // A join cost of 0 shows the localized free label instead of the number.
            challengeCostText.text = cardChallengeData.ChallengeCostJoin == 0 ? GetLocalization(FREE_KEY) : cardChallengeData.ChallengeCostJoin.ToString();
            challengeCostText.color = cardChallengeData.HasEnoughShells ? Color.white : Color.red;

            challengeProgressBarText.text = GetProgressBarText();
            // Maps the current stage onto a fill between 0 and 0.97 of the bar, so even the last
            // stage never fills it completely; for example, stage 3 of 4 gives 3 × 0.97 / 4 =
            // 0.7275.
            challengeProgressBarImage.fillAmount = Map(cardChallengeData.GetCurrentStage(), 0, totalStages, 0, 0.97f);

            int gamesPlayed = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;
            // The unlock message is written only while the player has played fewer games than the
            // challenge requires.
            if (gamesPlayed < cardChallengeData.PlayGames)
            {

                // True when exactly one game remains, which drops the plural suffix: with 5
                // required and 4 played it shows 1 with no "s", and with 3 played it shows 2 with
                // "s".
                bool pluralFlag = cardChallengeData.PlayGames - gamesPlayed == 1 ? true : false;
               playGamesText.text = string.Format(challengeUnlockText, cardChallengeData.PlayGames - gamesPlayed, pluralFlag ? string.Empty : PLURAL);
            }

            // Random challenges keep their previous fish sprite; ActiveOrDeactiveUi hides it and
            // shows the question mark instead.
            if (!cardChallengeData.IsRandomChallenge())
            {
                fishImage.sprite = cardChallengeData.ChallengeIconSprite;
            }
        }

        private void ActiveOrDeactiveUi()
        {
            fishImage.enabled = !cardChallengeData.IsRandomChallenge();
            questionMark.enabled = cardChallengeData.IsRandomChallenge();

            bool challengeJoined = cardChallengeData.Joined;

            // Joined challenges show progress and unjoined ones show the top prize, so exactly one
            // of the two groups is active.
            SetCanvasGroupActive(challengesProgressCanvas, challengeJoined);
            SetCanvasGroupActive(challengesTopPrizeCanvas, !challengeJoined);

            int gamesPlayed = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;
            int cardChallengePlayGames = cardChallengeData.PlayGames;
            // The lock and the price background are opposite outcomes of the same games-played
            // test.
            SetCanvasGroupActive(lockImageCanvas, gamesPlayed < cardChallengePlayGames);
        SetCanvasGroupActive(challengePriceBackgroundCanvas, gamesPlayed >= cardChallengePlayGames);

            // An unavailable challenge hides the whole card object.
            SetActive(cardChallengeData.Available);
        }

        private void ShowFishCardsReward()
        {
            // Asks the packet for the rewards spanning all stages and passes each one to the fish
            // cards view.
            var fishCards = cardChallengeData.GetFishCardsReward(cardChallengeData.GetTotalStages());
            foreach (var fishCard in fishCards)
            {
                fishCardsView.ShowFishCardReward(fishCard);
            }
        }

        private void PlayLevelUpAnimation(SM_CHALLENGE_INFO data)
        {
            if (cardChallengeData != null && data.ChallengeLevel > cardChallengeData.ChallengeLevel)
            {
                challengeLevelTextAnimation.Play();
            }
        }

        private void OnInfoButtonClicked()
        {
            if (InfoButtonClicked != null)
            {
                // Sends the card's bubble settings together with this challenge's info text, so
                // the listener can show the tooltip at that bubble.
                InfoButtonClicked(new LobbyTutorialAction(buttonInfoBubbleMsgView, cardChallengeData.CardChallengeButtonInfoText));
            }
        }

        private void OnJoinButtonClicked()
        {
            if (JoinButtonClicked != null)
            {
                JoinButtonClicked();
            }
        }

        private void OnContinueButtonClicked()
        {
            if (ContinueButtonClicked != null)
            {
                ContinueButtonClicked();
            }
        }

        private string GetProgressBarText()
        {
            return string.Format(PROGRESS_BAR_FORMAT, cardChallengeData.GetCurrentStage(), cardChallengeData.GetTotalStages());
        }

        /// <summary>
        /// Linear remap from one range to another: value 2 in 0..4 onto 0..0.97 gives 0.485.
        /// </summary>
        private static float Map(float value, float inMin, float inMax, float outMin, float outMax)
        {
            return (value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
        }

        /// <summary>
        /// Overrides the base behaviour to toggle this game object directly.
        /// </summary>
        public override void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }
    }
}
