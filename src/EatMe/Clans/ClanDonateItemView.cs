/*
 * Displays one donation slot's icon, progress bar, progress count and donate button, and turns
 * clicks on the button and the icon hitbox into OnDonateClickedEvent and HitboxClicked.
 * SetDonationItem redraws everything from a ClanDonationInfo each time the controller passes one
 * in.
 */
using System;
using EatMe.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanDonateItemView : BasicView
    {
        public Image iconImage;
        public TMPro.TextMeshProUGUI progressText;
        public Image fillAmount;

        [SerializeField]
        private Button hitbox;

        public Button donateBtn;
        public Text donateText;
        public TMPro.TextMeshProUGUI donateCoinText;

        public event Action OnDonateClickedEvent;
        public event Action HitboxClicked;

        private const string DONATE_KEY = "Clan_Progress_Donate";
        private const string PROGRESS_FORMAT = "{0}/{1}";
        private const string COIN_AMOUNT_TEXT_FORMAT = "{0}<sprite=0>";

        private void Awake()
        {
            donateText.text = GetLocalization(DONATE_KEY);
            donateBtn.onClick.AddListener(OnDonateClicked);
            hitbox.onClick.AddListener(OnHitboxClicked);
        }

        private void OnDonateClicked()
        {
            OnDonateClickedEvent?.Invoke();
        }

        private void OnHitboxClicked()
        {
            HitboxClicked?.Invoke();
        }

        public void SetDonationItem(ClanDonationInfo item)
        {
            fillAmount.fillAmount = item.Progress;
            // Shows the raw counts, such as "3/5", while the fill uses the clamped Progress.
            progressText.text = string.Format(PROGRESS_FORMAT, item.donatedCount, item.requiredCount);

            iconImage.sprite = item.IconSprite;

            donateText.enabled = item.productType == ProductType.ITEM ? true : false;
            // Only coin donations show an amount; 250, for example, shows as "250<sprite=0>". The
            // red colour marks an amount the player cannot afford.
            donateCoinText.text = item.productType == ProductType.CHIPS ? string.Format(COIN_AMOUNT_TEXT_FORMAT, item.donateAmount) : string.Empty;
            donateCoinText.color = item.HasItem ? Color.white : Color.red;
            // Coin donations stay clickable even when unaffordable, so the tap reaches the
            // controller's not-enough-coins popup. Item donations need the item in stock.
            donateBtn.interactable = item.IsDonationNeeded && (item.HasItem || item.productType == ProductType.CHIPS);
        }

        public override void SetActive(bool flag)
        {
            this.gameObject.SetActive(flag);
        }
    }
}
