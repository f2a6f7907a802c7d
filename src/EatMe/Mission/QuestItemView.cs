/*
 * Shows one quest row in a list, for either a clan quest or a mission, or a locked placeholder. It
 * fills in the name, description, reward art, an optional fish icon, the new badge, and either a
 * progress bar or a claim button. Claiming starts a shrink animation and raises the claim event
 * with TaskId. When the shrink ends, the object deactivates and raises the remove-complete event.
 * New missions grow in through the same MoveItem coroutine. TaskId, the animation checks and the
 * tutorial actions all read the mission field, which only the Mission overload of UpdateQuestItem
 * assigns.
 */
using System;
using EatMe.Clans;
using EatMe.FishBowl;
using EatMe.Util;
using SmartLocalization;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using Calleza.Enums;
using TMPro;
using BranoVex.Util;
using Calleza.Packets;
using EatMe.Tutorial;
using System.Collections;
using System.Linq;
using EatMe.UI.Bubble;

namespace EatMe.Mission
{
	public class QuestItemView : BasicView, IGetLobbyTutorialAction
	{
		public Image background;
		public Image newIcon;
		public Text newText;
		public GameObject fishIconGroup;
		public Image fishIconLight;
		public FishIcon fishIcon;
		public Text taskName;
		public Button awardInfoButton;
		public Image awardIcon;
		public FishBowlImageView awardFishBowl;
		public TextMeshProUGUI awardValueText;
		public Text questDesc;
		public GameObject progressBar;
		public Image progressBarFillAmount;
		public TextMeshProUGUI progressBarValueText;
		public Button claimButton;
		public Text claimText;
		public Transform viewTransform;

		public CanvasGroup lockedView;
		public Text lockedText;

		public BubbleMsgViewData BubbleData;
		public BubbleMsgViewData leftBubbleData;
		public BubbleMsgViewData rightBubbleData;

		/// <summary>
		/// Gives -1 until a Mission has been bound.
		/// </summary>
		public int TaskId { get{return mission != null ? mission.TaskId : -1;} }
		public event Action<LobbyTutorialAction> OnAwardInfoClickedEvent;
		public event Action<int> OnClaimClickedEvent;
		public event Action<QuestItemView> OnRemoveAnimationCompleteEvent;

		/// <summary>
		/// moveTask is non-null while MoveItem runs, and is cleared when the coroutine ends or by
		/// StopMovement.
		/// </summary>
		public bool IsMoving { get{ return moveTask != null;}}
		/// <summary>
		/// Reads mission, so a Mission must already be bound; a claim shrink on a mission still
		/// flagged new also counts.
		/// </summary>
		public bool IsMovingIn { get{ return IsMoving && mission.IsNew;}}
		public bool IsCompleteEvoTutorialQuest
		{
			get { return mission.IsCompleteEvoTutorialQuest; }
		}
		public bool IsProvingGrounds1
		{
			get { return mission.IsProvingGrounds1; }
		}

		public bool IsBuySkinQuest{get{return mission.IsBuySkinQuest;}}

		private Mission mission;
		private FishBowlReward currencyReward;
		private LayoutElement layout;

		/// <summary>
		/// Length in seconds of both the grow and the shrink.
		/// </summary>
		private const float MOVE_ITEM_DURATION = 0.5f;
		/// <summary>
		/// Resting width of the LayoutElement; the animations lerp between 0 and this value.
		/// </summary>
		private const float PREFERED_WIDTH = 285f;
		/// <summary>
		/// Shop item id used to look up the icon for tournament-ticket rewards.
		/// </summary>
		private const int TOURNAMENT_TICKET_ID = 3000;
		private const string CURRENCY_REWAED_FORMAT = "+{0}";
		private const string FORGE_LOCKED_KEY_FORMAT = "ClanItemUnlockRequireLevel";
		private Coroutine moveTask = null;
		/// <summary>
		/// Rebuilt on each UpdateQuestItem and handed unchanged to award-info listeners; it is null
		/// before the first update.
		/// </summary>
		private LobbyTutorialAction tooltipAction = null;

		private void Awake()
		{
			awardInfoButton.onClick.AddListener(() => OnAwardInfoClicked());
			claimButton.onClick.AddListener(() => OnClaimClicked());
			claimText.text = LanguageManager.Instance.GetTextValue("GameOver_Claim").ToUpper();
			newText.text = LanguageManager.Instance.GetTextValue("quest_new").ToUpper();
			layout = GetComponent<LayoutElement>();
		}

		private void OnAwardInfoClicked()
		{
			if(OnAwardInfoClickedEvent != null)
				OnAwardInfoClickedEvent(tooltipAction);
		}

		private void OnClaimClicked()
		{
			// The shrink starts before listeners hear of the claim, so the row animates out
			// whatever they do.
			OnRemove();
			if(OnClaimClickedEvent != null)
				OnClaimClickedEvent(TaskId);
		}

		protected void UpdateFishIcon(bool isFishSpecific, sbyte fishId)
		{
			this.fishIconGroup.SetActive(isFishSpecific);
			if(isFishSpecific)
				this.fishIcon.SetFish((Character.FishType)fishId, 0, 0);
			else
				this.fishIcon.UnloadFishIcon();
		}

		protected void UpdateProgressBar(int progress, int max, bool completed)
		{
			// A completed quest hides its description and bar and shows the claim button instead.
			questDesc.gameObject.SetActive(!completed);
			progressBar.SetActive(!completed);
			claimButton.gameObject.SetActive(completed);

			// For example, 3 of 5 gives 0.6. A max of 0 gives NaN or infinity under float
			// division.
			float fillAmount = (float)(progress) / (float)max;
			this.progressBarFillAmount.fillAmount = fillAmount;
			this.progressBarValueText.text = string.Format("{0} / {1}", progress, max);
		}

		protected void UpdateReward(FishBowlTemplate reward)
		{
			// Bowl art is used for more than one reward, any item or fish reward, or a tournament
			// ticket; a lone gold reward gets a plain icon.
			bool isFishBowl = reward.rewards.Length > 1 || 
				reward.rewards.Any((r) => Singleton<FishBowlService>.Instance.IsItem(r.type) 
				                    || Singleton<FishBowlService>.Instance.IsFish(r.type)) || 
				reward.IsTournamentTicket;

			// The amount label appears only when there is exactly one reward and it is a currency.
			bool isCurrency = reward.rewards.Length == 1
				&& reward.rewards.Any((r) => Singleton<FishBowlService>.Instance.IsCurrency(r.type));

			this.awardFishBowl.gameObject.SetActive(isFishBowl);
            // The bowl image is updated even when it is hidden; tickets always use the epic
            // rarity.
            this.awardFishBowl.UpdateImage(reward.IsTournamentTicket ? FishBowlRarity.EPIC : reward.rarity);

			this.awardIcon.gameObject.SetActive(!isFishBowl);
			this.awardIcon.sprite = reward.IsTournamentTicket ?
				Singleton<ResourcesService>.Instance.GetShopItemIcon(ProductType.ITEM, TOURNAMENT_TICKET_ID) :
				Singleton<ResourcesService>.Instance.GetFishBowlTemplateIcon(reward);

			this.awardValueText.gameObject.SetActive(isCurrency);
			if(isCurrency)
			{
				// The first gold or premium reward is kept, and its max is shown as "+max", for
				// example "+50".
				this.currencyReward = reward.rewards.FirstOrDefault((r)=>r.type == FishBowlRewardType.GOLD ||
				                                                    r.type == FishBowlRewardType.PREMIUM_CURRENCY);
			
				this.awardValueText.text = string.Format(CURRENCY_REWAED_FORMAT, currencyReward.max);
			}
		}

		public void ShowLockedPage(sbyte unlockLevel)
		{
			SetCanvasGroupActive(lockedView, true);
			// The unlock level fills the {0} slot of the localized format.
			lockedText.text = string.Format(GetLocalization(FORGE_LOCKED_KEY_FORMAT), unlockLevel);
			newIcon.gameObject.SetActive(false);
			newText.gameObject.SetActive(false);
			UpdateFishIcon(false, 0);

			// Restores full scale in case an earlier shrink left the row small.
			transform.localScale = Vector3.one;
		}

		public void UpdateQuestItem(ClanQuest quest)
		{
			this.taskName.text = quest.name;
			this.questDesc.text = quest.Description;
			this.UpdateReward(quest.reward);
			this.UpdateFishIcon(false, 0);
			this.UpdateProgressBar(quest.progress, quest.maxProgress, false);
			newIcon.gameObject.SetActive(quest.IsNew);
			newText.gameObject.SetActive(quest.IsNew);
			SetCanvasGroupActive(lockedView, false);
			transform.localScale = Vector3.one;
			// Clan quests in a slot above 0 get the left bubble; all others get the right bubble.
			tooltipAction = new LobbyTutorialAction(quest.slotId > 0 ? leftBubbleData : rightBubbleData, quest.Description);
		}

		public void UpdateQuestItem(Mission quest)
		{
			if(lockedView != null)
				SetCanvasGroupActive(lockedView, false);
			// Must be set before TaskId, the tooltip below or the tutorial actions read it.
			mission = quest;
			taskName.text = quest.TaskName;
			questDesc.text = quest.TaskDescription;
			UpdateReward(quest.Reward);
			UpdateFishIcon(quest.IsFishSpecific, quest.FishId);
			UpdateProgressBar(quest.Progress, quest.MaxProgress, quest.Completed);
			newIcon.gameObject.SetActive(quest.IsNew);
			newText.gameObject.SetActive(quest.IsNew);
			transform.localScale = Vector3.one;
			if(layout != null)
				layout.preferredWidth = PREFERED_WIDTH;
			tooltipAction = new LobbyTutorialAction(rightBubbleData, mission.ToolTipText);
		}

		public void StartNewAnimation()
		{
			// Only new missions grow in, and never while another animation is running.
			if(mission.IsNew && !IsMoving)
			{
				OnNewAdd();
			}
		}

		public void StopMovement()
		{
			// Stops every coroutine on this component and snaps to the resting size, so an
			// interrupted shrink neither deactivates the row nor raises remove-complete.
			StopAllCoroutines();
			moveTask = null;
			transform.localScale = Vector3.one;
			layout.preferredWidth = PREFERED_WIDTH;
		}

		private void OnRemove()
		{
			Debug.Log("OnRemove");
			moveTask = StartCoroutine(MoveItem(false));
		}

		private void OnNewAdd()
		{
			Debug.Log("OnNewAdd");
			moveTask = StartCoroutine(MoveItem(true));
		}

		private IEnumerator MoveItem(bool isNewItem)
		{
			float timer = 0;
			float ratio = 0;
			// Growing goes from width 0 and scale 0 to 285 and 1; shrinking goes the other way.
			float widthFrom = isNewItem ? 0 : PREFERED_WIDTH;
			float widthTo = isNewItem ? PREFERED_WIDTH : 0;
			float scaleFrom = isNewItem ? 0 : 1;
			float scaleTo = isNewItem ? 1 : 0;
			float scale = scaleFrom;

			transform.localScale = Vector3.one * scale;

			while(timer < MOVE_ITEM_DURATION)
			{
				timer += Time.deltaTime;
				// The last frame can push ratio past 1, for example timer 0.52 gives 1.04;
				// Mathf.Lerp clamps it.
				ratio = timer / MOVE_ITEM_DURATION;

				layout.preferredWidth = Mathf.Lerp(widthFrom, widthTo, ratio);
				scale = iTween.easeOutBack(scaleFrom, scaleTo, ratio);
				transform.localScale = Vector3.one * scale;

				yield return null;
			}

			// Writes the exact end values, since the final frame may have gone past them.
			layout.preferredWidth = widthTo;
			transform.localScale = Vector3.one * scaleTo;
			// A removed row ends inactive, while a grown row stays active.
			gameObject.SetActive(isNewItem);
			moveTask = null;
			if(!isNewItem && OnRemoveAnimationCompleteEvent != null)
				OnRemoveAnimationCompleteEvent(this);
		}

		public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
		{
			// Maps a tutorial step to an action anchored on this row. INTRO_QUEST and
			// INTRO_QUEST_1 read mission; unlisted states give null.
			switch(state)
			{
			case LobbyTutorialState.INTRO_QUEST:
				return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, BubbleData, state, null, viewTransform, mission.MaxProgress);
			case LobbyTutorialState.INTRO_QUEST_1:
				return new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, leftBubbleData, state, null, null, mission.TaskDescription);
			case LobbyTutorialState.TAP_QUEST_CLIAM_REWARD:
				return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, BubbleData, state, claimButton);		
			case LobbyTutorialState.INTRO_BUY_SKIN_QUEST:
				return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, BubbleData, state, null, viewTransform);
			default:
				return null;
			}
		}

		public void UnloadAssets()
		{
			fishIcon.UnloadFishIcon();
		}

		/// <summary>
		/// Only toggles the GameObject.
		/// </summary>
		public override void SetActive(bool flag)
		{
			gameObject.SetActive(flag);
		}
	}
}
