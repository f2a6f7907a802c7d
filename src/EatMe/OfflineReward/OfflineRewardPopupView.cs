using System;
using System.Linq;
using EatMe.Trophy;
using EatMe.Util;
using UnityEngine.UI;

namespace EatMe.OfflineReward
{
	/// <summary>
	/// Offline reward popup: title, message, the rewards of the template, and the ranking when the
	/// reward came from a leaderboard. Claim passes back the id given to ShowReward.
	/// </summary>
	public class OfflineRewardPopupView : BasicView, IOfflineRewardPopupView
	{
		public Text titleText;
		public Text messageText;
		public Text rewardText;
		public Text leaderboardText;
		public Button claimButton;
		public Button leaderboardButton;

		public event Action<long> OnClaimClickedEvent;
		public event Action OnRequestLeaderboardEvent;

		private const string REWARD_FORMAT = "{0} x{1}";

		private long rewardId;

		private void Awake()
		{
			claimButton.onClick.AddListener(OnClaimClicked);
			leaderboardButton.onClick.AddListener(OnLeaderboardClicked);
		}

		public void ShowReward(long id, string title, string message, Calleza.Packets.FishBowlTemplate reward, bool hasLeaderboard)
		{
			rewardId = id;
			titleText.text = title;
			messageText.text = message;
			// One line per reward; a range shows as its max, as the other reward views do.
			rewardText.text = string.Join("\n", reward.rewards.Select(r => string.Format(REWARD_FORMAT, GetLocalization(r.type.ToString()), r.max)).ToArray());
			leaderboardText.text = string.Empty;
			leaderboardButton.gameObject.SetActive(hasLeaderboard);
		}

		public void UpdateMesaage(string msg)
		{
			messageText.text = msg;
		}

		public void ShowLeaderboard(ITrophyLeadboardPlayerData[] rankItems)
		{
			leaderboardText.text = string.Join("\n", rankItems.Select(item => string.Format("{0}. {1} {2}", item.Rank, item.PlayerName, item.Trophy)).ToArray());
		}

		private void OnClaimClicked()
		{
			if (OnClaimClickedEvent != null)
				OnClaimClickedEvent(rewardId);
		}

		private void OnLeaderboardClicked()
		{
			if (OnRequestLeaderboardEvent != null)
				OnRequestLeaderboardEvent();
		}
	}
}
