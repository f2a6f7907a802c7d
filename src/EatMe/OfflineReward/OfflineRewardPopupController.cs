/*
 * Controls the popup for one offline reward sent by the server. Show queues the popup, builds the
 * title and the welcome-bonus text, and requests leaderboard data for leaderboard and tournament
 * rewards. The answer comes back through ShowLeaderboard, which fills the view's leaderboard or
 * only writes the player's rank into the message, depending on which request was last made.
 * Claiming, from the view or the Android back button, hides the popup and then asks
 * OfflineRewardService to claim.
 */
using System;
using System.Linq;
using EatMe.Leaderboard;
using EatMe.Scripts.GameData;
using EatMe.Trophy;
using BranoVex.Util;
using Calleza.Packets;
using Calleza.Enums;
using SmartLocalization;


namespace EatMe.OfflineReward {
    public class OfflineRewardPopupController : PopupViewController<OfflineRewardPopupController, IOfflineRewardPopupView> {
        long offlineRewardId;

        int leaderboardId;
        int rankingId;
        int groupId;

        /// <summary>
        /// Set by each leaderboard request; decides how the next ShowLeaderboard answer is used.
        /// </summary>
        bool showingLeaderBoard;

        /// <summary>
        /// Title key built from the enum name; GetTitleString falls back to that name when the
        /// lookup returns null.
        /// </summary>
        const string TITLE_FORMAT = "OfflineReward_{0}";
        const string WELCOME_BONUS_FORMAT_KEY = "OfflineReward_WELCOME_BONUS";
		const string WELCOME_BONUS_PAID_FORMAT_KEY = "OfflineReward_WELCOME_BONUS_PAID";

        protected override void Awake () {
            base.Awake ();

            this.View.OnRequestLeaderboardEvent += () => {
                this.GetLeaderBoardData(true);
            };
            this.View.OnClaimClickedEvent += this.ClaimReward;
        }

        private void GetLeaderBoardData(bool showLeaderBoard)
        {
            showingLeaderBoard = showLeaderBoard;
            Singleton<LeaderboardService>.Instance.RequestLeaderboard (leaderboardId, rankingId, groupId);
        }

        void ClaimReward (long id) {
            Hide ();
            Singleton<OfflineRewardService>.Instance.ClaimOfflineReward(id);
        }


        public void ShowLeaderboard(ITrophyLeadboardPlayerData[] leaderboardPlayerDatas) {
			if (showingLeaderBoard) {
				this.View.ShowLeaderboard (leaderboardPlayerDatas);
			} else {
                var playerRankData = leaderboardPlayerDatas.FirstOrDefault(x => x.PlayerId == GameDataContainer.PlayerData.PlayerId);
				if (playerRankData != null) {
                    this.View.UpdateMesaage(playerRankData.Rank.ToString());
				}
			}
        }

        public void Show(SM_OFFLINE_REWARD reward) {
            QueueShow ();
            this.offlineRewardId = reward.id;
            bool showRanking = (reward.rewardType == OfflineRewardType.TROPHIES_LEADERBOARD || reward.rewardType == OfflineRewardType.TOURNAMENT);
			if (showRanking) {
				// args[0] is the ranking id and args[1] the leaderboard id; a value that fails to
				// parse leaves 0. groupId is 0 for trophies and 1 for tournaments.
				Int32.TryParse (reward.args [0], out rankingId);
				Int32.TryParse (reward.args [1], out leaderboardId);
                groupId = reward.rewardType == OfflineRewardType.TROPHIES_LEADERBOARD? 0 : 1;
				GetLeaderBoardData (false);
			}

			string wellcomeBonusFormat = LanguageManager.Instance.GetTextValue (WELCOME_BONUS_FORMAT_KEY);
			string wellcomeBonusPaidFormat = LanguageManager.Instance.GetTextValue (WELCOME_BONUS_PAID_FORMAT_KEY);


			// WELCOME_BONUS uses the text as it is; WELCOME_BONUS_PAID fills in args[0] and
			// args[1] and then picks the plural form from args[1], which Int32.Parse throws on if
			// it is not numeric; other types get an empty message.
			string wellcomeBonusMessage = 
				reward.rewardType == OfflineRewardType.WELCOME_BONUS ?
					wellcomeBonusFormat :
				reward.rewardType == OfflineRewardType.WELCOME_BONUS_PAID ? 
					StringUtil.GetPluralString(string.Format (wellcomeBonusPaidFormat, reward.args[0], reward.args[1]), Int32.Parse(reward.args[1]))
				: string.Empty;			
			
            this.View.ShowReward(reward.id, GetTitleString(reward.rewardType), wellcomeBonusMessage, reward.reward, showRanking);
        }

        /// <summary>
        /// True only while the popup is visible and showing this reward id.
        /// </summary>
        public bool IsShowingReward(long id) {
            return isVisible && this.offlineRewardId == id;
        }

        string GetTitleString(OfflineRewardType type) {
            string result = LanguageManager.Instance.GetTextValue (string.Format (TITLE_FORMAT, type));
            return result == null ? type.ToString () : result;
        }

        public override void OnAndroidBackButtonClicked ()
        {
            this.ClaimReward (offlineRewardId);
        }
    }
}
