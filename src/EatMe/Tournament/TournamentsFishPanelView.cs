/*
 * Shows the tournament fish as a grid of item views tied to a CenterScrollview. The item that is
 * centered or clicked becomes selectedItem, and OnSelectedItem refreshes the battle buttons, the
 * tier icon and title, and the stars from it. UpdateFishPanelView stores the tier, stars and
 * preselected fish id, fills the available-fish text, rebuilds the grid and may show one-time
 * tooltips. When the grid is done, the scroll view is refreshed and the stored fish is selected at
 * end of frame. The battle buttons only raise events carrying the selected fish id.
 */
using System;
using System.Linq;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EatMe.Config;
using Debug = UnityEngine.Debug;

namespace EatMe.Tournament
{
    public class TournamentsFishPanelView : GridView<TournamentFishItemView, FishSet>
    {
        public CenterScrollview centerScrollview;

        public Button battleBtn;
        public Button battleNowBtn;
        public Text battleText;
        public Text battleNowText;
        public TextMeshProUGUI battleNowCostText;

        public Image buttonNowBlockMask;
        
        public Text tierTitle;
        public Image tierIcon;
        
        public TournamentStarsView starView;
        public CanvasGroup canvasGroup;
        
        public Text AvailableFishText;

        public BubbleMsgViewData bubbleData;
        public BubbleMsgViewData bubbleDataForTicket;
        public BubbleMsgViewData bubbleDataForEarnStar;                    

        // Event Callbacks
        public event Action<sbyte> OnRequestBattleEvent;
        public event Action<sbyte> OnRequestBattleNowEvent;

        public event Action OnRequestNextTicketTooltip;
        
        // Constants
        private const string TIER_TITLE_KEY_FORMAT = "tournament_tier_{0}";
        private const string AVAILABLE_FISH_FORMAT_KEY = "tournament_available_fish";
        private const string SELECT_DIFFERENT_FISH_KEY = "tournament_select_different_fish";
        private const string TICKET_TOOLTIP_KEY = "tournament_ticket_tooltip";
        private const string EARN_STAR_TOOLTIP_KEY = "tournament_earn_star_tooltip";
        // ~Constants

        // Private vars
        private TournamentFishItemView selectedItem;

        private TournamentTier tierType;

        private int stars;
        private string battleString;
        private string lockedString;
        private sbyte selectedFishId;
        // ~Private Vars

        protected override void Awake()
        {
            base.Awake();
            battleBtn.onClick.AddListener(OnRequestBattle);
            battleNowBtn.onClick.AddListener(OnRequestBattleNow);

            // Scrolling a new item to the center selects it, with no click needed.
            centerScrollview.OnCenterItemUpdatedEvent += OnSelectedItem;
            battleString = SmartLocalization.LanguageManager.Instance.GetTextValue("tournament_battle");
            lockedString = "Locked";
            battleNowText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("tournament_battle_now");
        }

        private void OnRequestBattle()
        {
            // Before any item is selected, for example before the grid is built, this only logs.
            if (selectedItem != null)
            {
                if (OnRequestBattleEvent != null)
                {
                    OnRequestBattleEvent(selectedItem.fishId);
                }
            }
            else
            {
                Debug.LogWarning("OnRequestBattle Failed. selectedItem is null");
            }
        }

        private void OnRequestBattleNow()
        {
            if (selectedItem != null)
            {
                if (OnRequestBattleNowEvent != null)
                {
                    OnRequestBattleNowEvent(selectedItem.fishId);
                }
            }
            else
            {
                Debug.LogWarning("OnRequestBattleNow Failed. selectedItem is null");
            }
        }



        private void OnCooldownCompleted(int index)
        {
            // Refreshes the buttons only when the item whose cooldown ended is the centered one.
            if (centerScrollview.CenterItemIndex == index)
                OnSelectedItem(index);
        }

        private void OnRequestSelectItem(int index)
        {
            // Centers the clicked item and selects it at once, without waiting for the centering
            // callback. The index must be a valid position in list.
            centerScrollview.SelectItem(index);
            selectedItem = list[index];
            OnSelectedItem(index);
        }

        private void OnSelectedItem(int index)
        {
            selectedItem = list[index];

            bool showBattle = !selectedItem.isCoolingDown;
            bool showBattleNow = selectedItem.isCoolingDown && selectedItem.hasEnoughTicketToSkipCooldown;

            // There are three states. Not cooling down: Battle is shown, enabled only if the fish
            // is owned. Cooling down with enough tickets: Battle Now is enabled. Cooling down
            // without enough tickets: Battle Now is shown but disabled, under the block mask.
            battleBtn.gameObject.SetActive(!selectedItem.isCoolingDown);
            battleBtn.interactable = selectedItem.isOwned;
            battleText.text = selectedItem.isOwned ? battleString : lockedString;


            buttonNowBlockMask.gameObject.SetActive(selectedItem.isCoolingDown && !selectedItem.hasEnoughTicketToSkipCooldown);

            battleNowBtn.gameObject.SetActive(selectedItem.isCoolingDown);
            battleNowBtn.interactable = showBattleNow;
            battleNowCostText.text = selectedItem.skipCooldownCost.ToString();

            tierIcon.sprite = GetTierSprite(tierType);
            // string.Format writes the enum's name, so a tier named X looks up the key
            // tournament_tier_X.
            tierTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(TIER_TITLE_KEY_FORMAT, tierType));

            starView.SetStars(stars);
        }

        private Sprite GetTierSprite(TournamentTier tierType)
        {
            return Singleton<ResourcesService>.Instance.GetTierIcon(tierType);
        }

        protected override void RegisterEvents(TournamentFishItemView item)
        {
            // Every item also listens for the centered index, so each can react to being centered
            // or not.
            item.OnItemClickedEvent += OnRequestSelectItem;
            item.OnCooldownCompletedEvent += OnCooldownCompleted;
            centerScrollview.OnCenterItemUpdatedEvent += item.OnCentered;
        }

        protected override void UpdateItem(TournamentFishItemView item, FishSet data)
        {
            // Items take the tier from player data, not from the tier passed to
            // UpdateFishPanelView.
            item.SetFishData(data, GameDataContainer.PlayerData.TournamentTier);
        }

        public void UpdateFishPanelView(TournamentTier tierType, int star, sbyte selectedFishId, FishSet[] fishSets)
        {
            this.tierType = tierType;
            stars = star;
            this.selectedFishId = selectedFishId;
            // A fish is available when owned and with no cooldown left. With 3 owned and 1 cooling
            // down, the text gets 2 and 3 and is shown; with one or none available it is hidden.
            var availableCount = fishSets.Count(fish => fish.OwnsFish && fish.CoolDownRemainTimeInSec <= 0);
            var ownedFishCount = fishSets.Count(fish => fish.OwnsFish);
            AvailableFishText.enabled = availableCount > 1;
            AvailableFishText.text = string.Format(
                SmartLocalization.LanguageManager.Instance.GetTextValue(AVAILABLE_FISH_FORMAT_KEY),
                availableCount, ownedFishCount);

            UpdateGrid(fishSets);

            // Shown once: the flag is saved before showing, and only with no tickets and more than
            // one owned fish.
            if (!MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TOURNAMENT_SELECT_FISH_TOOLTIP)
                && GameDataContainer.PlayerData.TicketCount == 0
                && ownedFishCount > 1
            )
            {
                MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TOURNAMENT_SELECT_FISH_TOOLTIP, true);
                Singleton<TooltipService>.Instance.ShowTooltip(
                    new LobbyTutorialAction(bubbleData,
                                            SmartLocalization.LanguageManager.Instance.GetTextValue(
                                                SELECT_DIFFERENT_FISH_KEY))
                );
            }

            // The earn-star tooltip is likewise shown once, the first time stars is above zero.
            if (!MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TOURNAMENT_EARN_START_TOOLTIP)
                && stars > 0
            )
            {
                MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TOURNAMENT_EARN_START_TOOLTIP, true);
                Singleton<TooltipService>.Instance.ShowTooltip(
                    new LobbyTutorialAction(bubbleDataForEarnStar,
                        SmartLocalization.LanguageManager.Instance.GetTextValue(
                                                    EARN_STAR_TOOLTIP_KEY)));
            }
        }

        protected override void OnUpdateGridCompleted()
        {
        	centerScrollview.UpdateGrid();
            // Selects the stored fish at end of frame, after the scroll view has been updated for
            // the new items.
            MonoSingleton<UnityTaskManager>.Instance.StartWaitForEndOfFrame(() =>
                                                                            {
                         SelectDefaultItem(selectedFishId);
                     });
        }

        private void SelectDefaultItem(sbyte selectedFishId)
        {
            // FindIndex gives -1 when no item has this fish id, and that index is passed on as is.
            OnRequestSelectItem(list.FindIndex(view => view.fishId == selectedFishId));
        }

        public void SetActive(bool flag)
        {
            // Hides through the CanvasGroup, so the GameObject stays active while invisible and
            // ignores input.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }

        public void ShowLobby(bool flag)
        {
            list.ForEach(item => item.ShowLobby(flag));
        }

        public void ShowTicketTooltip()
        {
            // Subscribes for a single callback; the handler unsubscribes itself and asks for the
            // next ticket tooltip, so tooltips can be chained.
            Singleton<TooltipService>.Instance.OnActionDoneEvent += OnTicketTutorialActionDone;
            Singleton<TooltipService>.Instance.ShowTooltip(
                new LobbyTutorialAction(bubbleData,
                                        SmartLocalization.LanguageManager.Instance.GetTextValue(
                                            TICKET_TOOLTIP_KEY)));
        }

        private void OnTicketTutorialActionDone()
        {
            Singleton<TooltipService>.Instance.OnActionDoneEvent -= OnTicketTutorialActionDone;

            if (OnRequestNextTicketTooltip != null)
            {
                OnRequestNextTicketTooltip();
            }
        }
    }
}
