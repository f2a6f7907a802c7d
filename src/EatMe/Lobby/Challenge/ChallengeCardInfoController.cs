/*
 * Connects a challenge card view to the lobby. It keeps the current challenge packet and re-raises
 * the view's join, continue and info clicks as its own events, carrying either that packet or the
 * tooltip action. It also redraws the view whenever the player data service reports a premium
 * currency or player info change. UpdateChallengeData has to run before clicks or redraws matter,
 * since both reuse the stored packet.
 */
using UnityEngine;
using EatMe.GameData;
using Calleza.Packets;
using EatMe.Util;
using BranoVex.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using Calleza.Enums;

namespace EatMe.Lobby.Challenge
{
    public class ChallengeCardInfoController : BasicController<ChallengeCardInfoView>
    {        private SM_CHALLENGE_INFO challengeData;
        public short TemplateId { get { return challengeData.TemplateId; } }

        #region Overrided Members

        public override void Initialize()
        {
            base.Initialize();

            View.ContinueButtonClicked += OnRequestContinue;
            View.InfoButtonClicked += OnRequestInfoTooltip;
            View.JoinButtonClicked += OnRequestJoin;

            Singleton<PlayerGameDataService>.Instance.OnPlayerPremiumCurrencyUpdated += OnPlayerPremiumCurrencyUpdated;
            Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += OnPlayerPremiumCurrencyUpdated;
        }

        #endregion
        #region Events

        public event System.Action<SM_CHALLENGE_INFO> OnRequestContinueEvent;

        public event System.Action<SM_CHALLENGE_INFO> OnRequestJoinEvent;

        public event System.Action<LobbyTutorialAction> OnRequestInfoTooltipEvent;

        #endregion
        #region Private Members

        private void OnRequestContinue()
        {
            if (OnRequestContinueEvent != null)
                OnRequestContinueEvent(challengeData);
        }

        private void OnRequestInfoTooltip(LobbyTutorialAction action)
        {
            if (OnRequestInfoTooltipEvent != null)
            {
                OnRequestInfoTooltipEvent(action);
            }
        }

        private void OnRequestJoin()
        {
            if (OnRequestJoinEvent != null)
                OnRequestJoinEvent(challengeData);
        }

        /// <summary>
        /// Handles both service events. Passing the same packet again redraws costs and colours
        /// against the new balances, and because the level compares equal, the view's level-up
        /// animation does not play.
        /// </summary>
        private void OnPlayerPremiumCurrencyUpdated()
        {
            UpdateChallengeData(challengeData);
        }

        #endregion
        #region Public Members

        public void UpdateChallengeData(SM_CHALLENGE_INFO data)
        {
            challengeData = data;
            View.Initialize(data);
        }

        #endregion
    }
}
