/*
 * Shows the bonus popup for an array of bonus infos and hides it when the view's close button is
 * clicked.
 */
using UnityEngine;

using BranoVex.Util;

using EatMe.FishCollection;
using P = EatMe.Popup;

namespace EatMe.Popup
{
    public class BonusPopupController : PopupViewController<BonusPopupController, P.BonusPopupView>
    {
        protected override void Awake()
        {
            base.Awake();
            View.OnCloseClickedEvent += Hide;
        }

        public void ShowBonusPopup(FishBonusInfo[] items)
        {
            View.DisplayBonusPopupView(items);
            Show();
        }
    }

}
