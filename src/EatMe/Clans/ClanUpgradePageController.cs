/*
 * Drives the clan upgrade page. It creates child controllers for the level, tab info and inventory
 * sections, attaches their views under the page view, and relays the page's back button as its own
 * event. Initialize must run before LoadView, because LoadView uses the children that Initialize
 * creates. Each activation asks ClansService to subscribe to level, level-up, forge and buff data.
 * The view is built on the first activation and only toggled after that.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanUpgradePageController : BasicController<ClanUpgradePageView>
    {
        public event Action OnBackClickedEvent;

        private ClanUpgradeInventoryController inventoryController;
        private ClanUpgradeLevelController levelController;
        private ClanUpgradeTabInfoController tabInfoController;
        ClanDataType[] subscribeTypes;

        public override void Initialize()
        {
            subscribeTypes = new[] {
                ClanDataType.LEVEL,
                ClanDataType.LEVEL_UP_DETAILS,
                ClanDataType.FORGE_DETAILS,
                ClanDataType.CLAN_BUFFS_DETAILS,
            };

            levelController = new ClanUpgradeLevelController();
            levelController.Initialize();

            tabInfoController = new ClanUpgradeTabInfoController();
            tabInfoController.Initialize();

            inventoryController = new ClanUpgradeInventoryController();
            inventoryController.Initialize();
        }

        internal override void LoadView()
        {
            base.LoadView();
            View.OnBackClickedEvent += OnBackClicked;
            // The children load after base.LoadView so that View exists and its transform can
            // serve as their parent.
            levelController.LoadView(View.GetTransform());
            tabInfoController.LoadView(View.GetTransform());
            inventoryController.LoadView(View.GetTransform());
        }

        internal override void UnloadView()
        {
            // Nothing happens when the view was never loaded. Children unload before
            // base.UnloadView so they detach before the page view goes.
            if (View != null)
            {
                levelController.UnloadView();
                tabInfoController.UnloadView();
                inventoryController.UnloadView();
                base.UnloadView();
            }
        }

        private void OnBackClicked()
        {
            if (OnBackClickedEvent != null)
                OnBackClickedEvent.Invoke();
        }

        public override void SetActive(bool flag)
        {
            // The subscription request is sent on every activation, even when the view already
            // exists. Deactivating sends nothing.
            if (flag)
            {
                ClansService.Instance.RequestSubscribe(subscribeTypes);
            }
            if (View != null)
            {
                View.SetActive(flag);
                return;
            }
            // With no view yet, activation builds it; deactivating an unloaded page does nothing.
            if (flag)
                LoadView();
        }
    }
}
