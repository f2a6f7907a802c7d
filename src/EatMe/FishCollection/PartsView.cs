/*
 * One tile for a required item: background by rarity, item icon, and "collected / required" text
 * in green when enough is held and red otherwise. SetItemData fills the tile and the tooltip text.
 * Tapping the tile shows that text through TooltipService, so a tap before SetItemData shows a
 * null tooltip.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class PartsView : MonoBehaviour
    {
        public Image PartsBG;
        public Image PartsIcon;
        public TextMeshProUGUI PartsValue;
        public Button PartsButton;

        public BubbleMsgViewData leftTooltipData;
        public BubbleMsgViewData rightTooltipData;

        private RectTransform rectTransform;

        private string tooltipText;

        private const string TOOLTIP_FORMAT = "Item_Tooltip_{0}_{1}";

        void Awake()
        {
            rectTransform = transform as RectTransform;
            PartsButton.onClick.AddListener(OnPartsClicked);
        }

        void OnPartsClicked()
        {
            // Sibling positions 0 and 1 of each group of three use the right tooltip data and
            // position 2 uses the left, e.g. index 4 gives right and index 5 gives left.
            Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(
                transform.GetSiblingIndex() % 3 < 2 ? rightTooltipData : leftTooltipData, tooltipText));
        }

        public void SetItemData(ItemRequiredStatus item)
        {
            // The key combines item id and rarity number, e.g. item 12 of rarity 3 gives
            // "Item_Tooltip_12_3".
            tooltipText = LanguageManager.Instance.GetTextValue(string.Format(TOOLTIP_FORMAT, item.ItemId, (int)item.ItemRarity));

            PartsBG.sprite = GetPartsBGSprite(item.ItemRarity);
            PartsIcon.sprite = GetItemIconSprite(item.ItemId);
            PartsValue.text = string.Format("{0} / {1}", item.ItemCollectedCount, item.ItemRequiredAmount);
            PartsValue.color = item.IsCollected ? Color.green : Color.red;
        }

        /// <summary>
        /// Moving the anchors shifts the tile visually, so the local position is saved first and
        /// restored afterwards. rectTransform is set in Awake, so that must have run.
        /// </summary>
        public void AnchorCenter()
        {
            var localPos = transform.localPosition;
            rectTransform.anchorMax = rectTransform.anchorMin = Vector2.one * 0.5f;
            transform.localPosition = localPos;
        }

        private Sprite GetPartsBGSprite(Rarity type)
        {
            return Singleton<ResourcesService>.Instance.GetItemBGSprite(type);
        }

        private Sprite GetItemIconSprite(int itemId)
        {
            return Singleton<ResourcesService>.Instance.GetShopItemIcon(ProductType.ITEM, itemId);
        }
    }
}
