/*
 * Drives a fish's evolution progress bar from a running food count. It shows two half bars and a
 * center icon when the fish set has more than two evolutions, and otherwise a single full bar.
 * SetFishData loads the set once per game start. It also derives two thresholds: the cost of
 * evolution 1 and the cost of the last evolution. It then resets the bars and refreshes the icons.
 * UpdateProgressBar advances the evolution index when a threshold is reached and the next
 * evolution is unlocked, then redraws whichever bar belongs to the current index.
 */
using UnityEngine;

namespace EatMe.UI
{
    public class EvolutionProgressBarView : AEvolutionProgressBarView, IEvolutionProgressBarView
    {
        public EvolutionProgressBarSubView LeftHalfBar;
        public EvolutionProgressBarSubView RighHalfBar;
        public EvolutionProgressBarSubView FullBar;
        public EvolutionBarIconView LeftIcon;
        public EvolutionBarIconView CenterIcon;
        public EvolutionBarIconView RightIcon;

        override public bool IsActive { get { return gameObject.activeSelf; } }

        private bool HasThreeEvolution { get { return CurrectFishSet.TotalEvolutions > 2; } }
        private int lastEvolutionIndex { get { return CurrectFishSet.TotalEvolutions - 1; } }

        private EvolutionBarIconView[] icons;
        private int firstEvolutionFoodCost;
        private int nextEvolutionFoodCost;
        private int currentFoodCount;
        private int currentEvolutionIndex;
        private bool initedOnGameStart = false;
        private bool isTutorial = false;

        override public void SetFishData(EatMe.FishCollection.FishSet fishSet, bool isTutorial)
        {
            // Built lazily so the icon order (left, center, right) matches evolution indices 0, 1,
            // 2.
            if (icons == null)
            {
                icons = new EvolutionBarIconView[]{LeftIcon,CenterIcon,RightIcon};
            }

            // Only the first call after ResetProgressBar applies new data. ResetProgressBar clears
            // this flag itself, so the flag must be set again at the end, after the reset.
            if (!initedOnGameStart)
            {
                this.isTutorial = isTutorial;
                this.CurrectFishSet = fishSet;
                // Costs are floored to ints. For example, costs of 30.7 at index 1 and 80 at index
                // 2 give thresholds of 30 and 80. With exactly two evolutions, both thresholds
                // come from index 1.
                if (fishSet.Evolutions.Length > 1)
                {
                    firstEvolutionFoodCost = Mathf.FloorToInt(CurrectFishSet.GetEvolutionInfo(1).EvolutionFoodCost);
                    nextEvolutionFoodCost = Mathf.FloorToInt(CurrectFishSet.GetEvolutionInfo(lastEvolutionIndex).EvolutionFoodCost);
                }
                else
                {
                    firstEvolutionFoodCost = nextEvolutionFoodCost = 0;
                }

                ResetProgressBar();
                UpdateIconAndBarVisible();
                UpdateFishAndLockIcons();
                OnFishUpdate();

                initedOnGameStart = true;
            }
        }

        override public void ResetProgressBar()
        {
            currentFoodCount = 0;
            currentEvolutionIndex = 0;

            InitProgressBars();

            initedOnGameStart = false;
        }

        override public void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void UpdateProgressBarByRatio(float ratio)
        {
            // The ratio scales the last-evolution threshold. For example, 0.5 with a cost of 80
            // passes a count of 40.
            UpdateProgressBar(Mathf.FloorToInt(nextEvolutionFoodCost * ratio));
        }

        override public void UpdateProgressBar(int foodCount)
        {
            // An unchanged count skips all redrawing.
            if(foodCount != currentFoodCount)
            {
                currentFoodCount = foodCount;

                // At most one evolution step happens per call. The step happens only if the next
                // index is in range and unlocked.
                if(currentFoodCount >= GetEvolutionFoodCost(currentEvolutionIndex) && IsEvolutionUnlocked(currentEvolutionIndex+1))
                {
                    NextEvolution();
                    // Finished segments are pinned full by passing the threshold as both the
                    // current value and the maximum.
                    UpdateProgressBar(LeftHalfBar, firstEvolutionFoodCost, firstEvolutionFoodCost);
                    UpdateProgressBar(FullBar, firstEvolutionFoodCost, firstEvolutionFoodCost);

                    if(currentEvolutionIndex == lastEvolutionIndex)
                    {
                        FullBar.UpdatePrgressBarToMaxEvoluted();
                        RighHalfBar.UpdatePrgressBarToMaxEvoluted();
                        // The right half is filled from the first threshold up to the last one.
                        UpdateProgressBar(RighHalfBar, nextEvolutionFoodCost, nextEvolutionFoodCost, firstEvolutionFoodCost);
                    }
                }

                OnFishUpdate();
            }
        }

        private void NextEvolution()
        {
            // The clamp keeps the index at the last evolution.
            currentEvolutionIndex = Mathf.Min(currentEvolutionIndex +1,lastEvolutionIndex);
        }

        private void OnFishUpdate()
        {
            // Only the bar for the current stage is redrawn. Past the stages handled here, nothing
            // changes.
            if(HasThreeEvolution)
            {
                if (currentEvolutionIndex == 0)
                {
                    UpdateProgressBar(LeftHalfBar, currentFoodCount, firstEvolutionFoodCost, 0);
                }
                else if (currentEvolutionIndex == 1)
                {
                    // The right half starts at the first threshold, so its fill covers only food
                    // beyond evolution 1.
                    UpdateProgressBar(RighHalfBar, currentFoodCount, nextEvolutionFoodCost, firstEvolutionFoodCost);
                }
            } 
            else 
            {
                if (currentEvolutionIndex == 0)
                {
                    UpdateProgressBar(FullBar, currentFoodCount, nextEvolutionFoodCost, 0);
                }
            }
        }

        protected void UpdateIconAndBarVisible()
        {
            LeftHalfBar.gameObject.SetActive(HasThreeEvolution);
            RighHalfBar.gameObject.SetActive(HasThreeEvolution);
            CenterIcon.SetActive(HasThreeEvolution);

            FullBar.gameObject.SetActive(!HasThreeEvolution);
        }

        protected void UpdateFishAndLockIcons()
        {
            for(var i=0;i<icons.Length;i++)
            {
                // Icons beyond the set's evolutions repeat the last one. For example, with two
                // evolutions the right icon shows evolution 1.
                int evoIndex = i < CurrectFishSet.TotalEvolutions ?  i: lastEvolutionIndex;
                icons[i].SetIcon(CurrectFishSet.FishType, evoIndex,IsEvolutionUnlocked(evoIndex)||isTutorial);

            }
        }

        protected void UpdateProgressBar(EvolutionProgressBarSubView progressBar, int curr, int max, int basic = 0)
        {
            progressBar.UpdateProgressBarRatio(curr,max,basic);
        }

        protected void InitProgressBars()
        {
            // The bars start from the current count, which is 0 right after a reset. In a tutorial
            // every segment is drawn as unlocked.
            LeftHalfBar.Init(this.currentFoodCount, firstEvolutionFoodCost, 0, IsEvolutionUnlocked(1) || isTutorial);
            FullBar.Init(this.currentFoodCount, firstEvolutionFoodCost, 0, IsEvolutionUnlocked(1)|| isTutorial);
            RighHalfBar.Init(this.currentFoodCount, nextEvolutionFoodCost, firstEvolutionFoodCost, IsEvolutionUnlocked(2) || isTutorial);
        }

        protected bool IsEvolutionUnlocked(int i)
        {
            // Returns false when there is no fish set or the index is past the last evolution.
            // This is what stops UpdateProgressBar from stepping beyond the end.
            return CurrectFishSet != null && i < CurrectFishSet.TotalEvolutions && CurrectFishSet.IsEvolutionUnlocked(i);
        }

        protected int GetEvolutionFoodCost(int evolution)
        {
            // Index 0 uses the first threshold. Every later index uses the last-evolution
            // threshold.
            return evolution == 0 ? firstEvolutionFoodCost : nextEvolutionFoodCost;
        }

    }
}
