/*
 * View contract for an evolution progress bar: it is toggled active, given a FishSet with a
 * tutorial flag, then reset or advanced by a food count.
 */
using EatMe.FishCollection;

namespace EatMe.UI
{
    public interface IEvolutionProgressBarView
    {
        bool IsActive
        {
            get;
        }
        void SetActive(bool flag);
        void SetFishData(FishSet fishSet, bool isTutorial);
        void ResetProgressBar();
        void UpdateProgressBar(int foodCount);
        void UpdateTooltipVisible();
    }
}
