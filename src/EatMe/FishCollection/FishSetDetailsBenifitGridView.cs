/*
 * Lists the bonuses the fish's next rank would grant, plus a row for added max levels. When the
 * list is empty, it shows a localized message instead and hides the next-star panel. It also
 * supplies the tutorial intro step that points at this grid.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetDetailsBenifitGridView : GridView<BenifitItemView, FishBonusInfo>, IGetLobbyTutorialAction
    {
        const string NO_BONUS = "NO_BONUS";
        const string FULLY_FEED = "FULLY_FEED";
        const string MAX_RANK_CLAMPED_MSG = "MAX_RANK_CLAMPED_MSG";
#pragma warning disable
        public BubbleMsgViewData msgDataForBenifit;

        public Text noBonusText;
        public Text nextStarText;
        public CanvasGroup nextStarView;
#pragma warning restore
        protected override void Awake()
        {
            base.Awake();
            nextStarText.text = LanguageManager.Instance.GetTextValue("NEXT_STAR");
        }

        public void UpdateBenifit(FishBonusInfo[] arr, FishSet fishSet)
        {
            // The message is visible only when there are no rows.
            noBonusText.enabled = (arr.Length == 0);
            
            // Clamp01 of the count gives alpha 0 for an empty array and 1 for any non-empty one.
            nextStarView.alpha = Mathf.Clamp01(arr.Length);
            // A fully fed fish gets FULLY_FEED, otherwise NO_BONUS while feeding is still
            // available, else MAX_RANK_CLAMPED_MSG. The fish name fills {0} in the chosen text.
            noBonusText.text = string.Format(LanguageManager.Instance.GetTextValue(
                                                 fishSet.IsFullyFeed ? FULLY_FEED : fishSet.FeedingAvailable? NO_BONUS : MAX_RANK_CLAMPED_MSG), fishSet.Name);
            UpdateGrid(arr);
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            if (state == LobbyTutorialState.INTRO_FEEDING_BENIFIT)
            {
                return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, msgDataForBenifit, state, null, transform, null);
            }
            return null;
        }

        #region Client Methods

        /// <summary>
        /// An entry of type NONE marks the max-level row, and its bonusMod is the number of levels
        /// added.
        /// </summary>
        protected override void UpdateItem(BenifitItemView item, FishBonusInfo data)
        {
            if (data.bonusType != Calleza.Enums.BonusType.NONE)
            {
                item.UpdateItem(data);
            }
            else
            {
                item.SetMaxLevel(data.bonusMod);
            }
        }

        #endregion Client Methods
    }
}
