/*
 * Runs the lobby's challenge page. It builds a card for each challenge the challenge service holds
 * and switches the view between the card list and one challenge's info panel. Card and panel
 * buttons become join, start-battle and claim requests. Service events flow back in to refresh the
 * matching card and, while it is shown, the info panel. playedChallengeId links a started battle
 * to ShowPage, which reopens that challenge's info panel while the id stays set; hiding the page
 * resets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

using Calleza.Enums;
using Calleza.Packets;

using BranoVex.Util;
using BranoVex.Util.TaskManager;

using EatMe.GameState;
using EatMe.GameData;
using EatMe.Popup;
using EatMe.Lobby.Challenge;
using EatMe.Tutorial;
using EatMe.Scripts.Util;

namespace EatMe.Lobby
{
    public class LobbyChallengePageController : Controller<LobbyChallengePageView>, ILobbyPageController
    {
        /// <summary>
        /// -1 means no challenge battle is recorded; otherwise the field holds the id passed to
        /// OnStartBattleButtonClicked.
        /// </summary>
        private sbyte playedChallengeId = -1;

        /// <summary>
        /// Holds the last flag passed to ShowPage; OnBackButtonClicked ignores presses while it is
        /// false.
        /// </summary>
        private bool isPageShowing;

        private List<ChallengeCardInfoController> cardList;

        public PageType pageType { get { return PageType.CHALLENGE; } }

        public Transform ViewTransform { get { return View.GetTransform(); } }

        #region Methods
        
        public override void Initialize()
        {
            // The card list is created before anything else so every handler wired below can use
            // it.
            cardList = new List<ChallengeCardInfoController>();

            base.Initialize();

            View.BackButtonClickedEvent += OnBackButtonClicked;
            View.InfoButtonClickedEvent += OnInfoButtonClicked;
            View.ClaimButtonClickedEvent += OnClaimButtonClicked;
            // The view's challenge id is cast to sbyte here, the same type as playedChallengeId.
            View.StartBattleButtonClickedEvent += (challengeId, fishId, fishSkinId) => OnStartBattleButtonClicked((sbyte)challengeId, fishId, fishSkinId);

            ChallengeService challengeService = Singleton<ChallengeService>.Instance;
            challengeService.NotEnoughShellsPopupEvent += NotEnoughShellsPopup;
            challengeService.OnClaimRewardCompletedEvent += OnClaimRewardCompleted;
            challengeService.RefreshChallengeInfoViewEvent += OnRefreshChallengeInfoView;
            challengeService.StartedChallengeEvent += OnStartedChallenge;
            challengeService.UpdateChallangesDataEvent += OnUpdateChallangesData;

            // The Android back key shares the view's back handler, which checks the game state and
            // page visibility itself.
            MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnBackButtonClicked;
        }

        private void OnUpdateChallangesData(SM_CHALLENGE_INFO data)
        {
            // Cards are matched by TemplateId; CreateCardChallenge skips duplicates, so there is
            // at most one card per template.
            ChallengeCardInfoController cardController = cardList.FirstOrDefault(card => card.TemplateId == data.TemplateId);

            if(cardController != null)
            {
                cardController.UpdateChallengeData(data);
            }
            else
            {
                // A missing card is only logged; the info panel below is still updated.
                Debug.LogWarningFormat("=== OnUpdateChallangesData Card Controller Not Found. {0}", data.TemplateId);
            }

            if(View.IsShowingChallengeInfo)
            {
                View.UpdateChallengeInfo(data);
            }
        }

        private void OnStartedChallenge(SM_CHALLENGE_INFO data)
        {
            // Updates the card first, then switches the view to the info panel for this challenge.
            OnUpdateChallangesData(data);

            View.UpdateChallengeInfo(data);
            View.ShowChallengeInfoView();
        }

        private void OnRefreshChallengeInfoView()
        {
            View.RefreshChallengeInfoView();
        }

        private void OnClaimRewardCompleted()
        {
            View.ShowChallengeCardsList();
        }

        public void ShowPage(bool flag)
        {
            // Reopening the page while the info panel was left up re-initializes that panel's fish
            // selection; this is checked before isPageShowing takes the new value.
            if (View.IsShowingChallengeInfo && isPageShowing == false)
            {
                View.GetChallengeInfoView().InitializeChallengesFishSelection();
            }

            isPageShowing = flag;

            if (flag)
            {
                // Cards are created in batches of 10 per step for the challenges that have none yet,
                // so a challenge that arrives after the first show gets its card on the next one.
                CreateCardChallenge();
                
                // Looks for the challenge whose battle was last started from this page; if there
                // is none, the card list is shown instead.
                SM_CHALLENGE_INFO ongoingChallenge = Singleton<ChallengeService>.Instance.GetChallengesData().FirstOrDefault(data => data.TemplateId == playedChallengeId); 

                if(ongoingChallenge != null)
                {
                    View.UpdateChallengeInfo(ongoingChallenge);
                    View.ShowChallengeInfoView();
                }
                else
                {
                    View.ShowChallengeCardsList();
                }
            }
            else
            {
                // Hiding forgets the started challenge, so the next show opens on the card list
                // unless another battle is started first.
                playedChallengeId = -1;
            }

            View.ShowPage(flag);
        }

        public void SetParent(Transform parent)
        {
            View.SetParent(parent);
        }

        #endregion

        private void CreateCardChallenge()
        {
            MonoSingleton<UnityTaskManager>.Instance.ExecuteInBatches(
                Singleton<ChallengeService>.Instance.GetChallengesData(), 
                challengeData => CreateCardChallenge(challengeData),
                10, 
                "CreateCardChallenge");
        }

        private void CreateCardChallenge(SM_CHALLENGE_INFO data)
        {
            // Challenges that already have a card are skipped, so repeated shows add cards only
            // for new templates.
            if (cardList.Any(card => card.TemplateId == data.TemplateId))
                return;

            ChallengeCardInfoController cardInfoController = new ChallengeCardInfoController();

            // Initialize runs before the data update and the event hookups below.
            cardInfoController.Initialize();
            
            cardInfoController.UpdateChallengeData(data);

            cardInfoController.OnRequestJoinEvent += OnJoinButtonClicked;
            cardInfoController.OnRequestContinueEvent += OnContinueButtonClicked;
            cardInfoController.OnRequestInfoTooltipEvent += OnInfoButtonClicked;

            // Parenting the card under the view's card grid is what places it in the list.
            cardInfoController.SetParent(View.GetCardGrid());

            cardList.Add(cardInfoController);
        }

        private void OnContinueButtonClicked(SM_CHALLENGE_INFO challengeData)
        {
            Debug.LogFormat("{0} : {1}/{2} | Live : {3}/{4} | Desc:{5}", challengeData.ChallengeName, challengeData.GetCurrentStage(), challengeData.GetTotalStages(), challengeData.CurrentLives, challengeData.TotalLives, challengeData.ChallengeMission);
            
            View.ShowChallengeInfoView();
            View.GetChallengeInfoView().Initialize(challengeData);
        }

        private void OnJoinButtonClicked(SM_CHALLENGE_INFO challengeData)
        {
            // The join request is sent only if the player can pay the join cost in premium
            // currency; otherwise the not-enough-shells popup is shown.
            if (PlayerGameDataService.Instance.EnoughPremiumCurrency(challengeData.ChallengeCostJoin))
            {
                Singleton<ChallengeService>.Instance.JoinChallengeRequest(challengeData);
            }
            else
            {
                NotEnoughShellsPopup();
            }
        }
        private void OnStartBattleButtonClicked(sbyte challengeId, sbyte fishId, sbyte fishSkinId)
        {
            // Recorded before the request is sent, so ShowPage can return to this challenge's info
            // panel.
            playedChallengeId = challengeId;
            Singleton<LobbyService>.Instance.SendJoinChallengeGameRequest(challengeId, fishId, fishSkinId);
        }

        private void OnClaimButtonClicked(short templateId)
        {
            Singleton<ChallengeService>.Instance.ClaimRewardRequest(templateId);
        }

        private void OnInfoButtonClicked(LobbyTutorialAction action)
        {
            Singleton<TooltipService>.Instance.ShowTooltip(action);
        }

        private void NotEnoughShellsPopup()
        {
            // The popup's button runs OpenShellPurchasePopup.
            PopupController<GenericPopupController>.Instance.ShowMessage(
                View.NotEnoughShellsPopupTitle,
                View.NotEnoughShellsPopupMessage,
                View.NotEnoughShellsPopupButton,
                OpenShellPurchasePopup
                );
        }

        private void OpenShellPurchasePopup()
        {
            // On WebGL the button only closes the popup; other platforms open the shell purchase
            // popup and show its purchase content.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                PopupController<GenericPopupController>.Instance.Hide();
            }
            else
            {
                MonoSingleton<PopupManager>.Instance.Open<ShellPurchasePopupController>();
                BranoVex.Util.PopupController<ShellPurchasePopupController>.Instance.ShowShellPurchase();
            }
        }

        private void OnBackButtonClicked()
        {
            // Acts only in the lobby while this page is shown, since the handler is also hooked to
            // the global Android back key.
            if(Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY && isPageShowing)
            {
                if(View.IsShowingChallengeInfo)
                {
                    // A back press from the info panel returns to the card list; a press from the
                    // card list asks the back-button service to exit.
                    View.ShowChallengeCardsList();
                }
                else
                {
                    MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
                }
            }
        }
    }
}
