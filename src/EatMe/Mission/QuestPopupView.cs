/*
 * Shows a popup of quest rows with three tabs: non-fish quests, fish-specific quests, and a tasks
 * panel run by the nested MissionPopupView. DisplayQuestPopup stores and sorts the missions and
 * picks the opening tab. It also starts a repeating pulse on a check image when a fish quest can
 * be claimed. The tab handlers filter the stored list and pass it to ShowQuests, which reuses
 * pooled QuestItemView rows and hides the spare ones. Clicks on rows and buttons are passed on
 * through the public events, and a claimed row leaves the pool until its
 * OnRemoveAnimationCompleteEvent puts it back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmartLocalization;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using Calleza.Packets;
using Calleza.Enums;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Mission
{
    public class QuestPopupView : MonoBehaviour, IQuestPopupView, IView, IGetLobbyTutorialAction 
    {
        #region IQuestPopupView Implements
        public event Action<int> OnRequestClaimQuestEvent;
        public event Action<int, DailyTaskPeriod> OnRequestClaimTaskAndClose;
        public event Action OnRequestCloseEvent;
        public event Action OnRequestUpdateMissionsEvent;
        public event Action<LobbyTutorialAction> OnRequestShowTooltipEvent;
        #endregion
        public Button closeButton;
        public Button screenButton;
        public Text titleText;

        public QuestItemView questItemPrefab;

        public GameObject grid;

        public ToggleButton allQuestBtn;
        public ToggleButton fishQuestBtn;
        public ToggleButton tasksBtn;

        public MissionPopupView TasksView;

        public BubbleMsgViewData closePopupBubbleData;
        public GameObject checkImage;


        /// <summary>
        /// Pool of row views in grid order; ShowQuests maps quest index i to entry i, and rows are
        /// only ever hidden, never destroyed.
        /// </summary>
        private List<QuestItemView> questItemList = new List<QuestItemView> ();
        /// <summary>
        /// Rows that were active after the last ShowQuests; null until ShowQuests first runs.
        /// </summary>
        private List<QuestItemView> showingQuestItems;
        private List<Mission> missions;
        private bool showFishQuestsOnly;
        private ButtonState currentTab;
        private bool isFishQuestClaimable;
        /// <summary>
        /// Direction of the next pulse step in ShowCheck, flipped on every tick.
        /// </summary>
        private bool zoomIn;
        /// <summary>
        /// Remembers that the fish tab was open, so the next DisplayQuestPopup reopens it; cleared
        /// on close and when another tab is chosen.
        /// </summary>
        private bool isFishTab;
        /// <summary>
        /// Handle of the repeating pulse task, kept so that it can be cancelled before a new one is
        /// scheduled.
        /// </summary>
        private Task task;

        /// <summary>
        /// Both the close button and the full-screen button close the popup; claims from the tasks
        /// panel are raised again as OnRequestClaimTaskAndClose when a listener exists.
        /// </summary>
        private void Awake () {
            this.questItemList = new List<QuestItemView> ();
            this.closeButton.onClick.AddListener (this.OnRequestClose);
            this.screenButton.onClick.AddListener (this.OnRequestClose);
            this.allQuestBtn.OnClickedEvent += this.OnRequestShowAllQuests;
            this.fishQuestBtn.OnClickedEvent += this.OnRequestShowFishQuest;
            this.tasksBtn.OnClickedEvent += this.OnRequestShowTasks;
            this.TasksView.OnRequestClaimAndClose += (int id, DailyTaskPeriod type) => {
                if (this.OnRequestClaimTaskAndClose != null) {
                    this.OnRequestClaimTaskAndClose (id, type);
                }
            };
            titleText.text = LanguageManager.Instance.GetTextValue ("quest_title");
            this.allQuestBtn.text = LanguageManager.Instance.GetTextValue("quest_all_quests");
            this.fishQuestBtn.text = LanguageManager.Instance.GetTextValue("quest_fish_quests");
            // currentTab starts at its default, AllQuest, so the all-quests toggle starts active
            // and the tasks panel starts hidden.
            this.UpdateToggleButtons ();
        }

        /// <summary>
        /// Writes each mission's DebugString, joined with " , ", to the log under the given label.
        /// </summary>
        private void PrintDebugString (Mission[] arr, string key) {
            StringBuilder sb = new StringBuilder ();
            Array.ForEach (arr, (Mission m) => {
                sb.AppendFormat ("{0} , ", m.DebugString);
            });
            Debug.LogFormat (">>>> PrintDebugString.{1} : {0}", sb, key);
        }

        /// <summary>
        /// Exactly one toggle matches currentTab, and the grid and the tasks panel are never shown
        /// together.
        /// </summary>
        private void UpdateToggleButtons () {
            this.allQuestBtn.IsActive = this.currentTab == ButtonState.AllQuest;
            this.fishQuestBtn.IsActive = this.currentTab == ButtonState.FishQuest;
            this.tasksBtn.IsActive = this.currentTab == ButtonState.Tasks;
            this.TasksView.gameObject.SetActive (this.currentTab == ButtonState.Tasks);
            this.grid.SetActive (this.currentTab != ButtonState.Tasks);
        }

        private void OnRequestShowAllQuests () {
            this.currentTab = ButtonState.AllQuest;
            this.showFishQuestsOnly = false;
            this.isFishTab = false;
            // Requires missions to be set by DisplayQuestPopup. OrderByDescending is stable, so
            // completed quests come first and the earlier sort order holds within each group.
            this.ShowQuests (this.missions.Where ((quest) => {
                return !quest.IsFishSpecific;
            }).OrderByDescending((quest) => {
                return quest.Completed ? 1 : 0;
            }).ToArray ());
            this.UpdateToggleButtons ();
        }

        private void OnRequestShowFishQuest () {
            this.currentTab = ButtonState.FishQuest;
            this.showFishQuestsOnly = true;
            this.isFishTab = true;
            this.ShowQuests (this.missions.Where ((quest) => {
                return quest.IsFishSpecific;
            }).OrderByDescending((quest) => {
                return quest.Completed ? 1 : 0;
            }).ToArray ());
            this.UpdateToggleButtons ();
        }

        /// <summary>
        /// Leaves the rows unchanged; UpdateToggleButtons hides the grid and shows the tasks panel.
        /// </summary>
        private void OnRequestShowTasks () {
            this.currentTab = ButtonState.Tasks;
            this.showFishQuestsOnly = false;
            this.isFishTab = false;
            this.UpdateToggleButtons ();
        }

        /// <summary>
        /// Row assets are unloaded only when a close listener is subscribed.
        /// </summary>
        private void OnRequestClose () {
            this.isFishTab = false;
            if (this.OnRequestCloseEvent != null) {
                this.OnRequestCloseEvent ();
                questItemList.ForEach((QuestItemView item) => {
                    item.UnloadAssets ();
                });
                showingQuestItems.ForEach((QuestItemView item) => {
                    item.UnloadAssets ();
                });
            }
        }

        /// <summary>
        /// The claimed row leaves the pool before the event fires, so GetQuestItemView cannot reuse
        /// it until OnRequestUpdateMissions appends it to the end again.
        /// </summary>
        private void OnRquestClaimQuest (int taskId) {
            var questItemView = questItemList.FirstOrDefault ((q) => {
                return q.TaskId == taskId;
            });
            questItemList.Remove (questItemView);

            if (this.OnRequestClaimQuestEvent != null) {
                this.OnRequestClaimQuestEvent (taskId);
            }
        }

        private void OnRequestShowTooltip (LobbyTutorialAction action) {
            if (this.OnRequestShowTooltipEvent != null) {
                this.OnRequestShowTooltipEvent (action);
            }
        }

        private void OnRequestUpdateMissions (QuestItemView removedItem) {
            questItemList.Add (removedItem);
        }

        #region QuestItemView Management
        /// <summary>
        /// ShowQuests asks for indices in ascending order, so when a row is created i equals Count
        /// and the appended row lands at index i.
        /// </summary>
        private QuestItemView GetQuestItemView (int i) {
            if (i < this.questItemList.Count) {
                return this.questItemList[i];
            }
            return this.CreateQuestItemView ();
        }

        /// <summary>
        /// New rows are parented under the grid and wired to this view's handlers; i at or above
        /// zero inserts there, while the default of -1 appends.
        /// </summary>
        private QuestItemView CreateQuestItemView (int i = -1) {
            var view = GameObjectUtil.InstantiatePrefabInChildren<QuestItemView> (this.grid, this.questItemPrefab);

            view.OnClaimClickedEvent += this.OnRquestClaimQuest;
            view.OnAwardInfoClickedEvent += this.OnRequestShowTooltip;

            view.OnRemoveAnimationCompleteEvent += this.OnRequestUpdateMissions;
            if (i >= 0) {
                this.questItemList.Insert (i, view);
            } else {
                this.questItemList.Add (view);
            }
            return view;
        }
        #endregion
        /// <summary>
        /// Does nothing before the first ShowQuests, while showingQuestItems is still null.
        /// </summary>
        public void StartNewQuestAnimation()
        {
            if (showingQuestItems != null) {
                showingQuestItems.ForEach ((QuestItemView item) => {
                    item.StartNewAnimation();
                });
            }
        }

        /// <summary>
        /// Keeps a copy of the array, so the tab handlers can filter it again later without the
        /// caller's data.
        /// </summary>
        public void DisplayQuestPopup (Mission[] quests) {
            PrintDebugString (quests, "DisplayQuestPopup");
            this.missions = quests.ToList();

            // Keys in priority order: completed, then tutorial, then new. Comparing b to a puts
            // true first, so a completed quest beats an open tutorial quest. List.Sort is not
            // stable, so equal missions may swap places.
            this.missions.Sort((a, b) => {
                int result = 0;
                for (int i = 0; result == 0 && i < 3; i++) {
                    switch (i) {
                    case 0:
                        result = b.Completed.CompareTo (a.Completed);
                        break;
                    case 1:
                        result = b.IsTutorialQuest.CompareTo(a.IsTutorialQuest);
                        break;
                    case 2:
                        result = b.IsNew.CompareTo (a.IsNew);
                        break;
                    default:
                        break;
                    }
                }
                return result;
            });
            PrintDebugString (this.missions.ToArray (), "Sorted");

            // Example: completed {fish A}, open {normal B} gives true, so the fish tab opens.
            // TrueForAll is true for an empty list, so no quests also selects the fish tab.
            bool isJustHaveFishQuestClaimable = this.missions.Where (a => a.Completed).All (a => a.IsFishSpecific) && this.missions.Any(a => a.Completed);
            bool isJustHaveFishQuest = this.missions.TrueForAll (a => a.IsFishSpecific);
            this.showFishQuestsOnly = isJustHaveFishQuestClaimable || isJustHaveFishQuest;
            // Drives the check badge: true when any completed quest is fish-specific.
            this.isFishQuestClaimable = this.missions.Any (a => a.Completed && a.IsFishSpecific);
            this.UpdateShowFishClaimableCheck ();

            Debug.LogFormat ("isJustHaveFishQuestClaimable : {0} isJustHaveFishQuest : {1}", isJustHaveFishQuestClaimable, isJustHaveFishQuest);
            // isFishTab keeps the fish tab open across refreshes even when the rule above says
            // otherwise. A refresh while the tasks tab is open switches back to a quest tab,
            // because both handlers overwrite currentTab.
            if (this.showFishQuestsOnly || isFishTab) {
                this.OnRequestShowFishQuest ();
            } else {
                this.OnRequestShowAllQuests ();
            }
        }

        /// <summary>
        /// Always passes the data to the tasks panel, but switches to the tasks tab only when a
        /// reward can be claimed.
        /// </summary>
        public void ShowMissionsInfo (Mission dailyMission, Mission weeklyMission, bool canClaimReward) {
            this.TasksView.ShowMissionsInfo (dailyMission, weeklyMission, canClaimReward);
            if (canClaimReward) {
                OnRequestShowTasks ();
            }
        }

        /// <summary>
        /// Cancelling first keeps repeated calls from stacking pulses; ShowCheck is scheduled with
        /// an interval of 300L and returns isFishQuestClaimable to the task manager.
        /// </summary>
        protected void UpdateShowFishClaimableCheck () {
            checkImage.SetActive (isFishQuestClaimable);
            if (task != null) {
                task.Cancel ();
            }
            if (isFishQuestClaimable) {
                task = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask (ShowCheck, 300L, false);
            }
        }

        /// <summary>
        /// Example: 3 quests with 5 pooled rows updates rows 0 to 2 and hides 3 and 4; 7 quests
        /// with 5 rows creates 2 new rows.
        /// </summary>
        protected void ShowQuests (Mission[] quests) {
            PrintDebugString (quests, "ShowQuest");
            var count = Mathf.Max (quests.Length, this.questItemList.Count);
            for (var i = 0; i < count; i++) {
                var view = this.GetQuestItemView (i);
                var activeState = i < quests.Length;
                view.gameObject.SetActive (activeState);
                if (activeState) {
                    view.UpdateQuestItem (quests[i]);
                }
            }
            showingQuestItems = questItemList.Where ((item) => {
                return item.gameObject.activeSelf;
            }).ToList ();
        }

        /// <summary>
        /// INTRO_QUEST and TAP_QUEST_CLIAM_REWARD target pool entry 0, so at least one row must
        /// exist. The other quest steps search the whole pool, hidden rows included, and return
        /// null when nothing matches.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state) {
            case LobbyTutorialState.INTRO_QUEST:
            case LobbyTutorialState.TAP_QUEST_CLIAM_REWARD:
                return questItemList[0].GetLobbyTutorialAction (state);
            case LobbyTutorialState.INTRO_QUEST_1:
                QuestItemView provingGround1QuestView = questItemList.FirstOrDefault ((q) => {
                    return q.IsProvingGrounds1;
                });
                if (provingGround1QuestView != null) {
                    return provingGround1QuestView.GetLobbyTutorialAction (LobbyTutorialState.INTRO_QUEST_1);
                }

                break;
            case LobbyTutorialState.INTRO_BUY_SKIN_QUEST:
                QuestItemView buySkinView = questItemList.FirstOrDefault ((q) => {
                    return q.IsBuySkinQuest;
                });
                if (buySkinView != null) {
                    return buySkinView.GetLobbyTutorialAction (LobbyTutorialState.INTRO_BUY_SKIN_QUEST);
                }
                break;
            case LobbyTutorialState.CLOSE_QUEST_POPUP:
                return new LobbyTutorialAction (LobbyTutorialActionType.FORCE_CLICK, closePopupBubbleData, state, closeButton);
            default:
                break;
            }
            return null;
        }

        /// <summary>
        /// Alternates between scaling to 1.1 with easeOutBack and back to 1 with easeInBack, 0.3
        /// seconds each.
        /// </summary>
        bool ShowCheck()
        {
            if (zoomIn) {
                iTween.ScaleTo (checkImage, iTween.Hash (
                        "scale", Vector3.one * 1.1f,
                        "easetype", iTween.EaseType.easeOutBack,
                        "time", .3f));
                zoomIn = false;
            } else {
                iTween.ScaleTo (checkImage, iTween.Hash (
                        "scale", Vector3.one,
                        "easetype", iTween.EaseType.easeInBack,
                        "time", .3f));
                zoomIn = true;
            }
            return isFishQuestClaimable;
        }

        /// <summary>
        /// Only calls StopMovement on each pooled row. It hides the non-virtual
        /// MonoBehaviour.StopAllCoroutines, so a call through a MonoBehaviour reference runs the
        /// base method instead.
        /// </summary>
        public void StopAllCoroutines () {
            questItemList.ForEach ((QuestItemView item) => {
                item.StopMovement();
            });
        }

        enum ButtonState {
            AllQuest,
            FishQuest,
            Tasks
        }
    }
}
