/*
 * Shows an evolution that is not yet unlocked: a grid of required parts, the hatch, speed-up and
 * collect buttons, and a breeding clock. UpdateView stores the evolution info, then refreshes the
 * parts, timer, cost and buttons, and finally hides the whole view if the evolution is UNLOCKED. A
 * loop runs once per second, refreshes the clock while the evolution is breeding, and switches the
 * buttons the first time the info reports it is ready to collect. Clicking hatch plays an
 * animation and raises OnRequestHatchEvent only when the animation ends; the speed-up and collect
 * buttons raise their events immediately.
 */
using Spine.Unity;
using EatMe.UI;
using EatMe.UI.Bubble;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Tutorial;
using EatMe.Scripts.Util;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetInfoLockedView : MonoBehaviour, IGetLobbyTutorialAction
    {
        public PartsView PartViewPrefab;
        public GridLayoutGroup PartGrid;
        public Image ProcessBarAmount;

        public Button HatchBtn;
        public Button SpeedUpBtn;
        public Button CollectBtn;

        public Text HatchBtnText;
        public Text SpeedUpBtnText;
        public Text CollectText;
        public TextMeshProUGUI SpeedUpBtnCostText;

        public CurrencyType SpeedUpCostCurrency;

        public AnimatedClockView clockView;
        public BubbleMsgViewData bubbleData;

        public SkeletonGraphic fishEgg;
        public SkeletonGraphic evoEffect;

        /// <summary>
        /// A pool of part views that grows on demand and never shrinks. Entries beyond the current
        /// item count are deactivated.
        /// </summary>
        private List<PartsView> partViewList;
        /// <summary>
        /// Set only by UpdateView. The timer loop does nothing while it is null.
        /// </summary>
        private SM_FISH_EVOLUTION_INFO evolutionInfo;

        /// <summary>
        /// Non-null while the hatch animation runs. It backs IsPlayingHatchAnimation.
        /// </summary>
        private Coroutine hatchAnimation;

        public event Action OnRequestHatchEvent;
        public event Action OnRequestSpeedUpEvent;
        public event Action OnRequestCollectEvent;

        /// <summary>
        /// Holds the ready-to-collect value last applied to the buttons, so the timer refreshes
        /// them only when that value changes from false to true.
        /// </summary>
        private bool IsReadyToCollect = false;

        /// <summary>
        /// For example, a cost of 4.5 formats as "$4.50".
        /// </summary>
        private const string REAL_MONEY_COST_FORMAT = "${0:F2}";
        /// <summary>
        /// For example, a cost of 120 formats as the whole number followed by a sprite tag whose
        /// index is the currency enum's integer value.
        /// </summary>
        private const string CURRENCY_COST_FORMAT = "{0}<sprite={1}>";

        public bool IsPlayingHatchAnimation
        {
            get { return (hatchAnimation != null); }
        }

        private void Awake()
        {
            partViewList = new List<PartsView>();

            HatchBtn.onClick.AddListener(OnHatchClicked);
            SpeedUpBtn.onClick.AddListener(OnSpeedUpClicked);
            CollectBtn.onClick.AddListener(OnCollectClicked);

            HatchBtnText.text = LanguageManager.Instance.GetTextValue("Button_Hatch");
            SpeedUpBtnText.text = LanguageManager.Instance.GetTextValue("Button_Speedup");
            CollectText.text = LanguageManager.Instance.GetTextValue("collect");

            evoEffect.gameObject.SetActive(false);
        }

        private void Start()
        {
            // The loop runs on the task manager instead of this component. SetViewVisible
            // deactivates this object, and a coroutine started on an inactive object's own
            // component would stop. The loop never ends.
            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(UpdateHatchTimerLoop());
        }

        private IEnumerator UpdateHatchTimerLoop()
        {
            while (true)
            {
                if (evolutionInfo != null &&
                    evolutionInfo.fishState == FishEvolutionState.BREEDING)
                {
                    UpdateHatchTimer();
                }

                yield return new WaitForSeconds(1f);
            }
        }

        private IEnumerator StartHatchAnimation()
        {
            // The grid is disabled so its layout does not override the tweened positions.
            // UpdateParts turns it back on.
            PartGrid.enabled = false;
            partViewList.ForEach(part =>
            {
                if (part.gameObject.activeInHierarchy)
                {
                    part.AnchorCenter();
                    // Each visible part is moved to the local origin over 0.5 seconds, which
                    // matches the wait that follows.
                    iTween.MoveTo(part.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
                }
            });

            yield return new WaitForSeconds(0.5f);

            evoEffect.gameObject.SetActive(true);
            // The evolution effect plays once and deactivates itself when that play completes.
            TrackEntry track = evoEffect.AnimationState.SetAnimation(0, evoEffect.startingAnimation, false);
            track.Complete += (state, index, loopCount) =>
            {
                evoEffect.gameObject.SetActive(false);
            };

            fishEgg.gameObject.SetActive(true);
            // The egg grows from zero to full scale over 0.5 seconds, and then there is a
            // one-second wait before the hatch request.
            fishEgg.transform.localScale = Vector3.zero;
            iTween.ScaleTo(fishEgg.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

            yield return new WaitForSeconds(1f);

            // This is cleared before the event is raised, so handlers already see
            // IsPlayingHatchAnimation as false.
            hatchAnimation = null;
            if (OnRequestHatchEvent != null)
            {
                OnRequestHatchEvent();
            }
        }

        private void OnHatchClicked()
        {
            // Disabling the button blocks repeat clicks during the animation. It becomes
            // interactable again only through UpdateHatchAndSpeedUpButtonVisible.
            HatchBtn.interactable = false;
            hatchAnimation = StartCoroutine(StartHatchAnimation());
        }

        private void OnSpeedUpClicked()
        {
            if (OnRequestSpeedUpEvent != null)
            {
                OnRequestSpeedUpEvent();
            }
        }

        private void OnCollectClicked()
        {
            if (OnRequestCollectEvent != null)
            {
                OnRequestCollectEvent();
            }
        }

        protected PartsView GetPartsView(int i)
        {
            // UpdateParts asks for indices in increasing order, so an index past the pool is
            // always equal to Count, and exactly one view is created for it.
            if (i < partViewList.Count)
            {
                return partViewList[i];
            }
            else
            {
                PartsView part = GameObjectUtil.InstantiatePrefabInChildren(PartGrid.gameObject, PartViewPrefab);
                partViewList.Add(part);
                return part;
            }
        }

        protected void UpdateParts(ItemRequiredStatus[] items)
        {
            PartGrid.enabled = true;
            // This loops over whichever is larger. For example, a pool of 5 and 2 items shows
            // indices 0 and 1 and hides 2 to 4, while a pool of 3 and 5 items creates views 3 and
            // 4.
            int numList = Mathf.Max(partViewList.Count, items.Length);
            for (var i = 0; i < numList; i++)
            {
                PartsView part = GetPartsView(i);
                part.gameObject.SetActive(i < items.Length);
                if (i < items.Length)
                {
                    part.SetItemData(items[i]);
                }
            }
        }

        protected void UpdateHatchTimer()
        {
            // Milliseconds are turned into whole seconds by truncating, so 65,900 ms shows as 65
            // seconds.
            clockView.UpdateClockTimer((int)(evolutionInfo.TimeRemainingMs / 1000L));
            ProcessBarAmount.fillAmount = 0;

            if (IsReadyToCollect == false && evolutionInfo.IsReadyToCollect)
            {
                UpdateHatchAndSpeedUpButtonVisible(evolutionInfo.fishState);
            }
        }

        protected string GetTimeString(float timeInSec)
        {
            return TimeUtil.GetHMSTimeStringBySec(timeInSec);
        }

        protected string GetCostString(float cost, CurrencyType currencyType)
        {
            if (currencyType == CurrencyType.REAL_MONEY)
            {
                return string.Format(REAL_MONEY_COST_FORMAT, cost);
            }

            // Non-money costs are truncated to whole numbers. The sprite index always comes from
            // SpeedUpCostCurrency, not from the currencyType argument.
            return string.Format(CURRENCY_COST_FORMAT, (int)cost, (int)SpeedUpCostCurrency);
        }

        protected void UpdateSpeedUpCost()
        {
            int breedingCost;
            // The same flag that reports whether the player can afford the speed-up sets both the
            // cost colour and whether the button is interactable.
            bool hasHatchCollectAllItem = evolutionInfo.HasEnoughToSpeedupBreeding(out breedingCost);
            SpeedUpBtnCostText.text = GetCostString(breedingCost, SpeedUpCostCurrency);
            SpeedUpBtnCostText.color = hasHatchCollectAllItem ? Color.white : Color.red;
            SpeedUpBtn.interactable = hasHatchCollectAllItem;
        }

        protected void UpdateHatchAndSpeedUpButtonVisible(FishEvolutionState state)
        {
            // Recording the value here is what stops UpdateHatchTimer from refreshing the buttons
            // again on later ticks.
            this.IsReadyToCollect = evolutionInfo.IsReadyToCollect;

            HatchBtn.interactable = evolutionInfo.HasCollectedAllItems();

            // The hatch button and the parts grid appear only when the evolution is LOCKED. The
            // clock and speed-up button appear only while it is breeding and not yet ready to
            // hatch. Collect appears whenever it is ready to collect, and the egg appears whenever
            // it is breeding.
            HatchBtn.gameObject.SetActive(state == FishEvolutionState.LOCKED);
            clockView.gameObject.SetActive(!evolutionInfo.IsReadyToHatch && state == FishEvolutionState.BREEDING);
            SpeedUpBtn.gameObject.SetActive(!evolutionInfo.IsReadyToHatch && state == FishEvolutionState.BREEDING);
            CollectBtn.gameObject.SetActive(evolutionInfo.IsReadyToCollect);
            fishEgg.gameObject.SetActive(state == FishEvolutionState.BREEDING);

            PartGrid.gameObject.SetActive(state == FishEvolutionState.LOCKED);
        }

        protected void UpdateLockedViewVisible()
        {
            // Runs last, so an UNLOCKED evolution is still fully updated before the whole view is
            // deactivated.
            SetViewVisible(evolutionInfo.fishState != FishEvolutionState.UNLOCKED);
        }

        public void SetViewVisible(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void UpdateView(SM_FISH_EVOLUTION_INFO info)
		{
			evolutionInfo = info;

			UpdateParts(evolutionInfo.ItemsRequiredStatus);
            UpdateHatchTimer();
            UpdateSpeedUpCost();
            UpdateHatchAndSpeedUpButtonVisible(evolutionInfo.fishState);
            UpdateLockedViewVisible();
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // TAP_START_HATCH targets the hatch button; every other state targets the speed-up
            // button.
            return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK,
                bubbleData,
                state,
                (state == LobbyTutorialState.TAP_START_HATCH) ? HatchBtn : SpeedUpBtn,
                null,
                null);
        }
    }
}
