/*
 * Wraps the gift box popup view: it closes the popup when the view asks to be closed, and opens it
 * when ShowPopup is called with a gift claim response.
 */
using Assets.EatMe.Scripts.FriendList;
using EatMe.Tutorial;
using EatMe.UI;
using BranoVex.Util;
using Calleza.Packets;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FriendList
{
    public class FriendGiftBoxPopupController : PopupViewController<FriendGiftBoxPopupController, FriendGiftBoxPopupView>
    {
        protected override void Awake()
        {
            base.Awake();
            // Lets the view close itself once the last gift has been opened and the player clicks
            // again.
            View.OnRequestCloseEvent += Hide;
            View.Clicked += () =>
            {
            };
        }

        public void ShowPopup(SM_CLAIM_GIFT_RESPONSE packet)
        {
            Show();
        }

        public override void Hide()
        {
            base.Hide();
        }
    }
}
