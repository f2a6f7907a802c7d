/*
 * Singleton lobby controller that creates the lobby view and forwards page changes and currency or
 * trophy updates to it. It also gates joining a game behind tutorial popups. RequestPlayGame first
 * stores the join parameters with the lobby service. It then either joins at once or shows a
 * single tutorial popup chosen by PromptTutorialBeforeJoinGame; when a popup is shown, the join is
 * not requested here. The current page is read back from the view rather than stored.
 */
using System;
using EatMe.Clans;
using EatMe.Config;
using EatMe.GameData;
using EatMe.GameState;
using EatMe.Popup;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Lobby_2_0;
using EatMe.Util;
using BranoVex.Util;
using Calleza.Enums;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Calleza.Packets;
using Object = UnityEngine.Object;

namespace EatMe.UI.Lobby_2_0
{
    public class LobbyController : SingletonController<LobbyController, LobbyView>
    {
        public PageType currentPage
        {
            get
            {
                return View.GetCurrentPage();
            }
        }
        public bool IsLobbyShowing { get; private set; }

        protected override void OnInitialized()
        {
            // The view is built under the default parent and moved to sibling index 0, so Unity UI
            // draws it first, behind its siblings.
            View = GameObjectUtil.CreateComponentPanelInChildren<LobbyView>(LoadViewHelper.GetDefaultParentViewGameObject());
            View.transform.SetSiblingIndex(0);
        }

        /// <summary>
        /// Checks the popups in a fixed order and shows only the first whose condition holds,
        /// returning true if one was shown. The rules and evolution thresholds grow as powers of
        /// two of how often that popup was already shown.
        /// </summary>
        protected bool PromptTutorialBeforeJoinGame()
        {
            int showPopupCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT);
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                showPopupCount += 1;
            }
            // Example: a shown count of 2 needs 2^2 = 4 recorded losses, while on WebGL the count
            // becomes 3 and needs 8. A count of 0 or less gives threshold 0, so the rules popup
            // appears whenever the lose count is not negative.
            int checkIngameLoseCount = showPopupCount > 0 ? Mathf.FloorToInt(Mathf.Pow(2f, showPopupCount)) : 0;
            int ingameLoseCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.PLAYER_LOSE_COUNT);
            if (ingameLoseCount >= checkIngameLoseCount)
            {
                PopupController<FundamentalRulesPopupController>.Instance.ShowPopup();
                return true;
            }

            int showEvoPopupCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SHOW_EVO_TUTORIAL_COUNT);
            // The evolution popup is considered only after it has been shown at least once, so the
            // inner ternary always takes its power-of-two branch. For example, a count of 3 needs
            // 8 games without evolving.
            if (showEvoPopupCount > 0)
            {
                int checkEvoIngameLoseCount = showEvoPopupCount > 0 ? Mathf.FloorToInt(Mathf.Pow(2f, showEvoPopupCount)) : 0;
                int evoIngameLoseCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.HAVENT_EVO_IN_GAME_COUNT);

                if (evoIngameLoseCount >= checkEvoIngameLoseCount)
                {
                    PopupController<EvolutionTutorialPopupController>.Instance.ShowPopup(true);
                    return true;
                }
            }

            int showSplitPopupCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT);
            // The split and skill popups fire when they have never been shown, or after 3 or more
            // games without using the move, with no doubling.
            if (showSplitPopupCount == 0 ||
                MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT) >= 3)
            {
                PopupController<SplitTutorialPopupController>.Instance.ShowPopup();
                return true;
            }
            int showSkillPopupCount = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.SHOW_SKILL_TUTORIAL_COUNT);
            if (showSkillPopupCount == 0 ||
                MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT) >= 3)
            {
                PopupController<SkillTutorialPopupController>.Instance.ShowPopup();
                return true;
            }
            // Chest-and-coin help appears after 20 or more games without eating any chest or coin,
            // and is opened with Show rather than ShowPopup.
            if (MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT) >= 20)
            {
                PopupController<ChestAndCoinTutorialPopupController>.Instance.Show();
                return true;
            }
            return false;
        }
        
        public void ChangePageToLobbyActivePage()
        {
            // Re-applies the view's current page through the same path as a change requested from
            // outside.
            ChangePageFromOutside(View.GetCurrentPage());
        }

        public void ChangePageFromOutside(PageType page)
        {
            View.ChangePageFromOutside(page);
        }

        public void RequestPlayGame(bool freshWorld, bool skipTutorial = false, sbyte region=-1, string tableFwUUID=null, long friendId = -1)
        {
            // The parameters are stored even when a tutorial popup suppresses the join below.
            Singleton<LobbyService>.Instance.SetPacketParams(freshWorld, region, tableFwUUID, friendId);
            
            if (skipTutorial || !PromptTutorialBeforeJoinGame())
            {
                Singleton<LobbyService>.Instance.OnRequestJoinGame();
            }

            // Reset whether the join was requested or a popup was shown instead.
            MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.SURVIVAL_START_FRAME, -1);
        }

        public void ShowLobby(bool show)
        {
            Debug.LogFormat("ShowLobby | {0}", show);

            // Records the last value passed here.
            IsLobbyShowing = show;

            View.ShowLobby(show);
        }

        public void UpdatePlayerCoin(long coin)
        {
            View.UpdatePlayerCoin(coin);
        }

        public void SetDoubleCoinDayState(bool isOn)
        {
            View.SetDoubleCoinDayState(isOn);
        }

        public void UpdatePremiumCurrency(long premiumCurrency)
        {
            View.UpdatePremiumCurrency(premiumCurrency);
        }

        public void UpdateTrophies(int trophies)
        {
            View.UpdateTrophies(trophies);
        }
    }
}
