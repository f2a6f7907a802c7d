using System;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    /// <summary>
    /// The player's items on the upgrade page, kept in step with item updates; a tap on an item
    /// shows its tooltip.
    /// </summary>
    public class ClanUpgradeInventoryController : BasicController<ClanUpgradeInventoryView>
    {
        private const string TOOLTIP_FORMAT = "Item_Tooltip_{0}_{1}";

        public override void Initialize()
        {
            Singleton<PlayerGameDataService>.Instance.OnPlayerItemPostUpdate += OnPlayerItemPostUpdate;
        }

        /// <summary>
        /// Every item the player holds is listed on load; items at zero stay hidden.
        /// </summary>
        internal override void LoadView()
        {
            base.LoadView();

            View.ItemClicked += OnItemClicked;

            foreach (var item in GameDataContainer.PlayerData.Items.Values)
            {
                View.Insert(item.TemplateId, item.Amount);
            }
        }

        internal override void UnloadView()
        {
            if (View != null)
            {
                View.ItemClicked -= OnItemClicked;
            }

            base.UnloadView();
        }

        private void OnPlayerItemPostUpdate(short itemId, short amount)
        {
            if (View != null)
            {
                View.Insert(itemId, amount);
            }
        }

        /// <summary>
        /// The template id packs item id and rank as id*10+rank, e.g. 10013 is item 1001 of rank 3.
        /// </summary>
        protected virtual void OnItemClicked(object sender, Int16 itemId)
        {
            Debug.LogFormat("[Upgrade Inventory] Item Clicked. (Item - ID: {0})", itemId);

            var bubbleConfig = new BubbleMsgViewData();
            bubbleConfig.PointingTarget = sender as Transform;
            bubbleConfig.FlipX = false;
            bubbleConfig.FlipY = false;

            var itemTooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(TOOLTIP_FORMAT, itemId / 10, itemId % 10));
            Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(bubbleConfig, itemTooltip));
        }
    }
}
