/*
 * Renders one friend row in the friend list and turns its button clicks into events that carry the
 * friend's PlayerId. SetDataOnStrip fills the labels and buttons from a FriendData. It then
 * schedules itself to run again on the stored data through the UnityTaskManager, so the row keeps
 * re-rendering until OnDestroy cancels the pending task. Awake caches the localized status strings
 * and wires the buttons, so it must run before the first SetDataOnStrip.
 */
using System;
using Assets.EatMe.Scripts.FriendList;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.UI.Bubble;
using Facebook.Unity;
using Calleza.Enums;
using EatMe.FriendList;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Debug = BranoVex.Util.Debug;

namespace Assets.EatMe.Scripts.FriendList
{
	public class FriendDataView : MonoBehaviour
	{
		public event Action<long> OnNotifyEvent;
		public event Action<long> OnJoinEvent;
		public event Action<long> OnRequestProfileEvent;
		/// <summary>
		/// Raised only when the friend's IsSendGiftAvailable is true; otherwise a click shows a
		/// tooltip instead.
		/// </summary>
		public event Action<long> OnReuqestSendGiftEvent;
		public event Action<long> OnRequestRemoveFriendEvent;

		public Text name;
		public Text status;
		public Text actionTaken;
		public Button joinButton;
		public Button viewButton;
		public Button giftButton;
		public Button removeButton;
		public Image backGround;

		public Color oddColor;
		public Color evenColor;
		
		public BubbleMsgViewData bubbleData;
		
		private FriendData friendData;

		private int count;
		private string onlineString;
		private string inGameString;
		private string offlineString;
		private string joinActionString;
		private string waitingForPlayersString;

		/// <summary>
		/// Holds the pending self-refresh task; at most one is kept per row, because each
		/// SetDataOnStrip cancels the previous one before scheduling the next.
		/// </summary>
		private SingleTask reflashTask;

		const string ENDS_IN_FORMAT = "Ends in {0}s";
		const string FRIEND_GIFT_TOOLTIP_KEY = "FriendGiftTooltip";
		/// <summary>
		/// Looks up the localized status texts once here, so SetDataOnStrip only assigns cached
		/// strings on every refresh.
		/// </summary>
		void Awake()
		{
			inGameString = LanguageManager.Instance.GetTextValue("Friends_ingame");
			onlineString = LanguageManager.Instance.GetTextValue("Friends_online");
			offlineString = LanguageManager.Instance.GetTextValue("Friends_offline");
			waitingForPlayersString = LanguageManager.Instance.GetTextValue("Friends_waiting");

			joinButton.onClick.AddListener(OnJoinClicked);
			viewButton.onClick.AddListener(OnProfileRequestClicked);
			giftButton.onClick.AddListener(OnRequestSendGift);
			removeButton.onClick.AddListener(OnRequestRemoveFriend);
		}

		/// <summary>
		/// Re-applies the whole row from data each time, so it is safe to call repeatedly; each
		/// call also restarts the 1000-delay refresh cycle.
		/// </summary>
		public void SetDataOnStrip(FriendData data)
		{
			// Alternates row colours by position among siblings: index 0 gets evenColor, index 1
			// oddColor, index 2 evenColor again.
			backGround.color = transform.GetSiblingIndex()%2 == 0 ? evenColor : oddColor;

			friendData = data;

			name.text = data.Name;

			// A friend counts as a waiting host only when online, not in a game and in the HOST
			// state; only then is the Join button shown.
			bool isHostWaitingForPlayers = (data.pwfState == PWF_STATE.HOST && !data.InGame && data.IsOnline);
			
			if (isHostWaitingForPlayers)
			{
				status.text = waitingForPlayersString;
				status.color = UnityEngine.Color.yellow;
			}
			else
			{
				// In-game outranks online: a friend flagged InGame shows the in-game text in
				// yellow even if IsOnline is false.
				status.text = data.InGame ? inGameString : (data.IsOnline ? onlineString : offlineString);
				status.color = data.InGame ? Color.yellow : (data.IsOnline ? Color.green : Color.red);
			}

			// Friends of type FaceBook cannot be removed from here, so their remove button is
			// hidden.
			removeButton.gameObject.SetActive(data.Type != FriendData.FriendType.FaceBook);
			joinButton.gameObject.SetActive(isHostWaitingForPlayers);
			joinButton.interactable = isHostWaitingForPlayers;

			// The gift button is only greyed out, not disabled, so a click still reaches
			// OnRequestSendGift, which shows the tooltip.
			giftButton.targetGraphic.color = data.IsSendGiftAvailable ? Color.white : Color.gray;

			if (data.IsOnline && data.InGame)
			{
				actionTaken.gameObject.SetActive(true);
				// For example, a timeRemainInSec of 42 gives "Ends in 42s".
				actionTaken.text = String.Format(ENDS_IN_FORMAT, data.timeRemainInSec);
			}
			else if (!data.IsOnline || !data.InGame)
			{
				actionTaken.gameObject.SetActive(false);
			}

			if (reflashTask != null)
			{
				reflashTask.Cancel();
				reflashTask = null;
			}

			if (reflashTask == null)
			{
				// The task calls SetDataOnStrip again, and that call schedules the next one, which
				// forms a repeating refresh rather than a single delayed update.
				reflashTask = global::EatMe.Scripts.Util.MonoSingleton<UnityTaskManager>.Instance.AddTask(() => { 
					SetDataOnStrip(friendData);
				}, (long)1000);
			}
		}

		/// <summary>
		/// Cancels the pending refresh so the task manager does not call back into a destroyed row.
		/// </summary>
		void OnDestroy()
		{
			if (reflashTask != null)
			{
				reflashTask.Cancel();
				reflashTask = null;
			}
		}

		private void OnJoinClicked()
		{
			Debug.Log("Invite to : " + friendData.PlayerId);
			if (OnJoinEvent != null)
			{
				OnJoinEvent(friendData.PlayerId);
			}
		}

		private void OnRequestRemoveFriend()
		{
			if (OnRequestRemoveFriendEvent != null)
			{
				OnRequestRemoveFriendEvent(friendData.PlayerId);
			}
		}
		
		private void OnRequestSendGift()
		{
			if (friendData.IsSendGiftAvailable)
			{
				if (OnReuqestSendGiftEvent != null)
				{
					OnReuqestSendGiftEvent(friendData.PlayerId);
				}
				return;
			}
			Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(bubbleData, LanguageManager.Instance.GetTextValue(FRIEND_GIFT_TOOLTIP_KEY)), null);
		}

		public void OnProfileRequestClicked()
		{
			Debug.Log("Profile requested for : " + friendData.PlayerId);
			if (OnRequestProfileEvent != null)
			{
				OnRequestProfileEvent(friendData.PlayerId);
			}
		}
	}
}
