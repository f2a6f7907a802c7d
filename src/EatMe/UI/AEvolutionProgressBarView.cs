/*
 * Base for evolution progress bars: subclasses supply visibility, fish data and progress, while
 * this class owns a tooltip bubble. Awake creates the bubble with localized text under this
 * transform and hides it. UpdateTooltipVisible later decides whether the bar and the bubble are
 * shown.
 */
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.Scripts.Util;
using EatMe.UI.Bubble;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;

namespace EatMe.UI
{
    public abstract class AEvolutionProgressBarView : MonoBehaviour, IEvolutionProgressBarView
    {
        public BubbleMsgViewData bubbleData;

        protected BubbleMsgController bubble;

        protected FishSet CurrectFishSet
        {
            get;
            set;
        }

        public abstract bool IsActive
        {
            get;
        }

        public abstract void SetActive(bool flag);

        public abstract void SetFishData(FishSet fishSet, bool isTutorial);

        public abstract void ResetProgressBar();

        public abstract void UpdateProgressBar(int foodCount);

        /// <summary>
        /// Subclasses that override Awake must call this method, or the bubble is never created
        /// here.
        /// </summary>
        protected virtual void Awake()
        {
            bubble = new BubbleMsgController(bubbleData);
            bubble.SetText(LanguageManager.Instance.GetTextValue("game_evolution_tooltip"));
            bubble.SetParent(transform);
            bubble.Show(false);
        }

        /// <summary>
        /// CurrectFishSet must be assigned before this call. The bar shows only when an evolution
        /// is unlocked and the set has more than one evolution; the bubble also needs
        /// HIDE_EVOLUTION_TOOLTIP to be 0.
        /// </summary>
        public virtual void UpdateTooltipVisible()
        {
            bool hasAnyEvolutionUnlocked = Singleton<FishCollectionService>.Instance.HasAnyEvolutionUnlocked();
            bool hasEvolutions = CurrectFishSet.Evolutions.Length > 1;
            bool hasNotDeviceShownTip = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.HIDE_EVOLUTION_TOOLTIP) == 0;
            SetActive( hasAnyEvolutionUnlocked && hasEvolutions );
            bubble.Show(
            hasAnyEvolutionUnlocked &&
            hasEvolutions &&
            hasNotDeviceShownTip);
        }
    }
}
