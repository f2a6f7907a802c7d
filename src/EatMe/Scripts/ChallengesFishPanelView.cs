/*
 * Maps fish-bowl reward types to rarity tiers and drives a centered scrolling grid used to pick
 * the fish for a challenge battle. Initialize either shows every fish set or just the one set
 * matching a given id, and GridView builds the items. RegisterEvents wires each item's click and
 * centering handlers, and OnUpdateGridCompleted picks a default item at the end of the frame. The
 * selection state then sets the play button's text and whether it is interactable. The button
 * raises OnRequestBattleEvent with fishId and the active skin.
 */
using System;
using EatMe.Scripts.GameData;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Tournament;
using EatMe.FishCollection;
using BranoVex.Util;
using SmartLocalization;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using EatMe.Scripts;
using Calleza.Enums;

public static class FishCardTypeExtensionMethod {
	/// <summary>
	/// Fish, feeding, resource and clan-resource rewards of one tier share that tier's rarity.
	/// Every other type maps to RESERVED_5.
	/// </summary>
	public static Rarity GetRarity(this FishBowlRewardType type) {
		switch (type) {
			case FishBowlRewardType.COMMON_FISH:
			case FishBowlRewardType.COMMON_FISH_FEEDING:
			case FishBowlRewardType.COMMON_RESOURCE:
			case FishBowlRewardType.COMMON_CLAN_RESOURCE:
				return Rarity.COMMON;
			case FishBowlRewardType.UNCOMMON_FISH:
			case FishBowlRewardType.UNCOMMON_FISH_FEEDING:
			case FishBowlRewardType.UNCOMMON_RESOURCE:
			case FishBowlRewardType.UNCOMMON_CLAN_RESOURCE:
				return Rarity.UNCOMMON;
			case FishBowlRewardType.RARE_FISH:
			case FishBowlRewardType.RARE_FISH_FEEDING:
			case FishBowlRewardType.RARE_RESOURCE:
			case FishBowlRewardType.RARE_CLAN_RESOURCE:
				return Rarity.RARE;
			case FishBowlRewardType.EPIC_FISH:
			case FishBowlRewardType.EPIC_FISH_FEEDING:
			case FishBowlRewardType.EPIC_RESOURCE:
			case FishBowlRewardType.EPIC_CLAN_RESOURCE:
				return Rarity.EPIC;
			case FishBowlRewardType.LEGENDARY_FISH:
			case FishBowlRewardType.LEGENDARY_FISH_FEEDING:
			case FishBowlRewardType.LEGENDARY_RESOURCE:
			case FishBowlRewardType.LEGENDARY_CLAN_RESOURCE:
				return Rarity.LEGENDARY;
			default:

				return Rarity.RESERVED_5;
		}
	}
    /// <summary>
    /// Everything except premium currency and tournament tickets counts here. IsCardReward
    /// applies the same test.
    /// </summary>
    public static bool IsCardFanReward(this FishBowlRewardType type) {
        return !(type == FishBowlRewardType.PREMIUM_CURRENCY || 
            type == FishBowlRewardType.TOURNAMENT_TICKET);
    }

    public static bool IsCardReward(this FishBowlRewardType type) {
        return !(type == FishBowlRewardType.PREMIUM_CURRENCY || 
            type == FishBowlRewardType.TOURNAMENT_TICKET);
    }
}

namespace EatMe.Scripts {
	public class ChallengesFishPanelView : GridView<TournamentFishItemView , FishSet> {
		public event Action<SByte, SByte> OnRequestBattleEvent;

		[Header("UI References")]
		[SerializeField]
		private Button startPlayButton;
		[SerializeField]
		private Text startPlayButtonText;
		[SerializeField]
		private CenterScrollview centerScrollView;

		/// <summary>
		/// When every fish is shown, this holds the list index of the centered item, set in
		/// OnSelectedItem. When one fish is shown, it holds the id given to Initialize.
		/// </summary>
		private Int32 fishId;
		/// <summary>
		/// True for any id of 0 or above, meaning a single fixed fish set is shown; -1 shows all
		/// sets.
		/// </summary>
		private Boolean randomFish;

		private string playText;
		private string lockedText;

		private TournamentFishItemView selectedItem;
		/// <summary>
		/// One-element array reused as the grid source in single-fish mode.
		/// </summary>
		private readonly FishSet[] randomFishSet = new FishSet[1];

		public void Initialize(Int32 id) {
			// Subscribed on every Initialize and removed in OnDisable, so each Initialize must be
			// matched by a disable to avoid duplicate handlers.
			centerScrollView.OnCenterItemUpdatedEvent += OnSelectedItem;

			fishId = id;
			randomFish = id >= 0;
			// Falls back to a direct lookup when Initialize runs before Awake has cached playText.
			startPlayButtonText.text = playText != null ? playText : LanguageManager.Instance.GetTextValue("Play_Text");

			if (id == -1) {
				UpdateFishPanelView(FishCollectionService.Instance.SelectedFishSet.FishId, FishCollectionService.Instance.GetAllFishSets());
			} else {
				// If no set matches id, randomFishSet[0] keeps its earlier value, or null on first
				// use.
				foreach (var item in FishCollectionService.Instance.GetAllFishSets()) {
					if (item.FishId == id) {
						randomFishSet[0] = item;
						break;
					}
				}
				UpdateFishPanelView(id, randomFishSet);
			}
		}

		public void OnDisable() {
			centerScrollView.OnCenterItemUpdatedEvent -= OnSelectedItem;

			// Undoes RegisterEvents for every item, then destroys the item objects and empties
			// list so the next Initialize rebuilds the grid.
			foreach (var item in list) {
				item.OnItemClickedEvent -= OnRequestSelectItem;
				centerScrollView.OnCenterItemUpdatedEvent -= item.OnCentered;
			}
			foreach (Transform item in grid.transform) {
				Destroy(item.gameObject);
			}

			list.Clear();
		}

		protected override void Awake() {
			base.Awake();
			
			playText = LanguageManager.Instance.GetTextValue("Play_Text");
			lockedText = LanguageManager.Instance.GetTextValue("Locked_Text");
			startPlayButton.onClick.AddListener(StartBattleButtonClicked);
		}

		protected override void RegisterEvents(TournamentFishItemView item) {
			item.OnItemClickedEvent += OnRequestSelectItem;
			centerScrollView.OnCenterItemUpdatedEvent += item.OnCentered;
		}

		protected override void OnUpdateGridCompleted() {
			centerScrollView.UpdateGrid();
			// Runs after this frame's grid update, once the items exist.
			MonoSingleton<UnityTaskManager>.Instance.StartWaitForEndOfFrame(() => SelectDefaultItem(fishId));
		}

		protected override void UpdateItem(TournamentFishItemView item, FishSet data) {
			item.SetFishData(data, GameDataContainer.PlayerData.TournamentTier);
			// In single-fish mode each updated item selects index 0 and hides its lock, so the
			// fish is playable whether or not it is owned.
			if (randomFish) {
				OnSelectedItem(0);
				item.lockImage.SetActive(false);
			}
		}

		public void SelectDefaultItem(Int32 selectedFishId) {
			if (list.Count == 0) return;

			if (randomFish) {
				OnRequestSelectItem(0);
			} else {
				// selectedFishId must match an item, because FindIndex's -1 would index list out
				// of range in OnSelectedItem.
				OnRequestSelectItem(list.FindIndex(view=> view.fishId == selectedFishId));
			}
		}

		public void ShowLobby(Boolean flag) {
			list.ForEach(item => item.ShowLobby(flag));
		}

		public void UpdateFishPanelView(Int32 selectedFishId, FishSet[] fishSets) {
			fishId = selectedFishId;
			UpdateGrid(fishSets);
		}

		public void StartBattleButtonClicked() {

            
			if(selectedItem != null) {
				// With every fish shown and the third item centered, fishId is 2, so the skin
				// comes from list[2] and the event receives (2, skin). fishId must fit in SByte.
				var skinId = randomFish ? list[0].fishIcon.GetUiCharacterController().ActiveSkinId : list[fishId].fishIcon.GetUiCharacterController().ActiveSkinId;
				if(OnRequestBattleEvent != null) {
					OnRequestBattleEvent((SByte)fishId, skinId);
				}
			} else {
				UnityEngine.Debug.LogWarning("OnRequestBattle Failed. selectedItem is null");
			}
		}

		private void OnSelectedItem(int index) {
			if (!randomFish) {
				fishId = index;
				startPlayButtonText.text = list[index].isOwned ? playText : lockedText;
			}
			selectedItem = list[index];
			selectedItem.OnSelected();
			// Always enabled in single-fish mode; otherwise enabled only when the centered fish is
			// owned.
			startPlayButton.interactable = randomFish || selectedItem.isOwned;
		}

		public void OnRequestSelectItem(Int32 index) {
			OnSelectedItem(index);
			// Moves the scroll view's focus to match the selection made by OnSelectedItem.
			centerScrollView.SelectItem(index);
		}
	}
}
