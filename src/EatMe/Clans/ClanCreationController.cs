using EatMe.Util;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan creation form on the non-affiliated page: applies the server's creation settings to
    /// the view and sends the typed name, description and visibility.
    /// </summary>
    public class ClanCreationController : BasicController<ClanCreationView>
    {
        /// <summary>
        /// Last settings packet, kept so a view loaded later gets the same limits and price.
        /// </summary>
        private SM_CLAN_CREATION_SETTINGS settings;

        /// <summary>
        /// Subscribes for the controller's whole life, so settings that arrive before the view
        /// loads are applied in LoadView.
        /// </summary>
        public override void Initialize()
        {
            ClansService.Instance.ClanCreationSettingsReceived += OnCreationSettingsReceived;
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.ConfirmButtonClicked += OnConfirmButtonClicked;

            if (settings != null)
            {
                View.ApplySettings(settings);
            }
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                View.ConfirmButtonClicked -= OnConfirmButtonClicked;
            }

            base.UnloadView();
        }

        private void OnCreationSettingsReceived(SM_CLAN_CREATION_SETTINGS packet)
        {
            settings = packet;

            if (View != null)
            {
                View.ApplySettings(packet);
            }
        }

        /// <summary>
        /// The confirm button only follows the length rules, so the price is checked here: a
        /// player short of coins gets the not-enough popup and nothing is sent.
        /// </summary>
        protected virtual void OnConfirmButtonClicked()
        {
            if (!View.IsVaild)
            {
                return;
            }

            if (!View.HasEnoughCurrency)
            {
                PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.COIN, AcquireItemSource.TOP_BAR_COINS);
                return;
            }

            Debug.LogFormat("[Clan Creation] Create. (Name: {0}, Visibility: {1})", View.NameFieldValue, View.Visibility);

            ClansService.Instance.CreateClan(View.NameFieldValue, View.DescriptionFieldValue, View.Visibility);
        }
    }
}
