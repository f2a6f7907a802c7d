/*
 * Shows one selected fish skin's description, its cost in diamonds and either a buy or an equip
 * button, and reports button clicks upward as events carrying fish type and skin id. Awake wires
 * the buttons and sets localized labels; UpdateSelectedSkin stores the skin that later clicks
 * report, so it must run before either button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BranoVex;
using BranoVex.Util;
using TMPro;
using EatMe.GameData;
using EatMe.Util;

namespace EatMe.FishCollection
{
    public class FishSetInfoSkinPanelDetailsView : BasicView
    {
		public Text skinDescText;
		public Button equipBtn;
		public Button buyBtn;
        public Text EquipText;
        public Text BuyText;
        public TextMeshProUGUI costText;

        public CurrencyType buySkinCurrency;

		FishSkinInfo skinInfo;

        const string BUY_SKIN_COST_FORMAT = "{0}<sprite={1}>";

        public event Action<sbyte, sbyte> OnEquipSkinClickedEvent;			// fish type, skin id
		public event Action<sbyte, sbyte> OnBuySkinClickedEvent;			// fish type, skin id

		protected void Awake() {
			equipBtn.onClick.AddListener(OnEquipClicked);
			buyBtn.onClick.AddListener(OnBuyClicked);
            EquipText.text = GetLocalization("Equip");
            BuyText.text = GetLocalization("BuyNow");
		}

		void OnEquipClicked() {
			if (OnEquipSkinClickedEvent != null) {
				OnEquipSkinClickedEvent((sbyte)skinInfo.FishType, skinInfo.skinId);
			}
		}

		void OnBuyClicked() {
			if (OnBuySkinClickedEvent != null) {
				OnBuySkinClickedEvent((sbyte)skinInfo.FishType, skinInfo.skinId);
			}
		}

		public void UpdateSelectedSkin(FishSkinInfo skinInfo, sbyte activeSkinId) {
			this.skinInfo = skinInfo;

			buyBtn.gameObject.SetActive(!skinInfo.Owned);
			// Equip shows only for an owned skin that isn't already active, so an owned active
			// skin shows neither button.
			equipBtn.gameObject.SetActive(skinInfo.Owned && skinInfo.skinId != activeSkinId);
			skinDescText.text = skinInfo.Desc;
            // The currency is reset to diamonds on every update; its enum value becomes the sprite
            // index in the cost text, so a cost of 50 gives "50<sprite=N>" with N the diamond
            // value.
            buySkinCurrency = CurrencyType.DIAMOND;
            costText.text = String.Format(BUY_SKIN_COST_FORMAT,
                skinInfo.Cost,
                (int)buySkinCurrency);
            
            // Red marks a cost the player's premium currency can't cover.
            costText.color = Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(skinInfo.Cost) ? Color.white :  Color.red;
        }
    }
}
