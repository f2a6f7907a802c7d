using System;
using BranoVex.Util;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// One pooled item cell of the upgrade inventory: the item icon and the quantity held.
    /// </summary>
    public class ClanSimpleItemView : MonoBehaviour
    {
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private Text quantityValue;
        [SerializeField]
        private Button button;

        /// <summary>
        /// Template id of the item (item id * 10 + rarity).
        /// </summary>
        public short id;
        public short quantity;

        /// <summary>
        /// Assigned by the inventory on every insert, so one handler is set at a time.
        /// </summary>
        public Action OnClickedEvent;

        private bool reusable;

        /// <summary>
        /// True while the cell is recycled and free for another item.
        /// </summary>
        public bool IsReusable
        {
            get { return reusable; }
        }

        private void Awake()
        {
            button.onClick.AddListener(OnClicked);
        }

        public void Recycle()
        {
            gameObject.SetActive(false);
            reusable = true;
        }

        /// <summary>
        /// Shows the cell with the icon and quantity it now holds.
        /// </summary>
        public void Reuse()
        {
            iconImage.sprite = Singleton<ResourcesService>.Instance.GetShopItemIcon(ProductType.ITEM, id / 10);
            quantityValue.text = quantity.ToString();
            gameObject.SetActive(true);
            reusable = false;
        }

        private void OnClicked()
        {
            if (OnClickedEvent != null)
            {
                OnClickedEvent();
            }
        }
    }
}
