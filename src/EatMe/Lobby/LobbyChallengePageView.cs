/*
 * Wraps the challenge lobby page, which switches between a list of challenge cards and a detail
 * panel for one challenge. Button clicks from the detail panel are relayed upward through this
 * view's own events, so a controller subscribes here rather than to the nested views.
 * IsShowingChallengeInfo records which of the two panels is up. ShowChallengeCardsList uses it to
 * tear down the detail panel's card fan and reward animations only when it is actually leaving
 * that panel.
 */
using EatMe.Config;
using EatMe.Lobby.Challenge;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI;
using BranoVex.Util;
using Calleza.Enums;
using SmartLocalization;
using System;
using UnityEngine;

namespace EatMe.Lobby
{
    public class LobbyChallengePageView : LobbyPage, IView
    {
        /// <summary>
        /// Filled in Awake from localized templates, so it holds nothing useful before Awake runs,
        /// and any value set in the Inspector would be overwritten there.
        /// </summary>
        [UnityEngine.HideInInspector]
        public string NotEnoughShellsPopupTitle;
        [UnityEngine.HideInInspector]
        public string NotEnoughShellsPopupMessage;
        [UnityEngine.HideInInspector]
        public string NotEnoughShellsPopupButton;

        [SerializeField] private ChallengeCardsView cardChallengesCardsView;
        [SerializeField] private ChallengeInfoView challengeInfoView;
        /// <summary>
        /// True from ShowChallengeInfoView until the next ShowChallengeCardsList. ShowPage also
        /// reads it to decide whether the fish panel needs its OnDisable call.
        /// </summary>
        public bool IsShowingChallengeInfo { get; private set; }

        public event Action BackButtonClickedEvent;
        public event Action<Int16> ClaimButtonClickedEvent;
        public event Action<int, sbyte, sbyte> StartBattleButtonClickedEvent;
        public event Action<LobbyTutorialAction> InfoButtonClickedEvent;

        protected override void Awake()
        {
            base.Awake();
            // Each detail-panel click goes to a private handler that raises the matching public
            // event only when something has subscribed, so a click with no listener is dropped
            // without error.
            GetChallengeInfoView().BackButtonClicked += OnBackButtonClicked;
            GetChallengeInfoView().InfoButtonClicked += OnInfoButtonClicked;
            GetChallengeInfoView().ClaimButtonClicked += OnClaimButtonClicked;
            GetChallengeInfoView().StartBattleButtonClicked += (id, fishId, fishSkinId) => OnStartBattleButtonClicked((sbyte) id, fishId, fishSkinId);
            // Both texts fill the template's placeholder with the localized name of the diamond
            // currency.
            NotEnoughShellsPopupTitle = string.Format(LanguageManager.Instance.GetTextValue("NotEnoughTitle"), LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
            NotEnoughShellsPopupMessage = string.Format(LanguageManager.Instance.GetTextValue("NotEnoughMsg"), LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
            // On WebGL the popup button gets the plain OK text; other platforms label it with the
            // shop text.
            NotEnoughShellsPopupButton = Application.platform == RuntimePlatform.WebGLPlayer ? LanguageManager.Instance.GetTextValue("Button_Ok") : LanguageManager.Instance.GetTextValue("Shop");
        }

        public override void ShowPage(bool active)
        {
            base.ShowPage(active);
            // The fish panel's OnDisable is called directly only when the page is hidden while the
            // detail panel is up. With the cards list showing there is nothing to tear down.
            if (!active && IsShowingChallengeInfo)
            {
                challengeInfoView.GetChallengesFishPanelView().OnDisable();
            }
        }

        public void UpdateChallengeInfo(Calleza.Packets.SM_CHALLENGE_INFO data)
        {
            GetChallengeInfoView().UpdateChallengeData(data);
        }
        
        public void RefreshChallengeInfoView()
        {
            GetChallengeInfoView().RefreshChallengeInfoView();
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        /// <summary>
        /// The info and cards panels are kept mutually exclusive: one is activated and the other
        /// deactivated in the same call.
        /// </summary>
        public void ShowChallengeInfoView()
        {
            IsShowingChallengeInfo = true;
            challengeInfoView.SetActive(true);
            cardChallengesCardsView.SetActive(false);
        }

        public void ShowChallengeCardsList()
        {
            // Guarded so that calling this while the list is already showing skips the fan removal
            // and the animation stop.
            if (IsShowingChallengeInfo)
            {
                IsShowingChallengeInfo = false;
                GetFishCardsView().RemoveCardsFan();
                GetChallengeInfoView().GetRewardsView().StopAllAnimations();
            }
            cardChallengesCardsView.SetActive(true);
            challengeInfoView.SetActive(false);
        }

        private void OnBackButtonClicked()
        {
            if (BackButtonClickedEvent != null)
            {
                BackButtonClickedEvent();
            }
        }

        private void OnStartBattleButtonClicked(sbyte challengeId, sbyte fishId, sbyte fishSkinId)
        {
            if (StartBattleButtonClickedEvent != null)
            {
                StartBattleButtonClickedEvent(challengeId, fishId, fishSkinId);
            }
        }

        private void OnClaimButtonClicked(Int16 templateId)
        {
            if (ClaimButtonClickedEvent != null)
            {
                ClaimButtonClickedEvent(templateId);
            }
        }

        private void OnInfoButtonClicked(LobbyTutorialAction action)
        {
            if (InfoButtonClickedEvent != null)
            {
                InfoButtonClickedEvent(action);
            }
        }

        public Transform GetTransform()
        {
            return transform;
        }

        public FishCardsView GetFishCardsView()
        {
            return GetChallengeInfoView().GetFishCardsView();
        }

        public ChallengeInfoView GetChallengeInfoView()
        {
            return challengeInfoView;
        }

        public Transform GetCardGrid()
        {
            return cardChallengesCardsView.GetGridTransform();
        }
    }
}
