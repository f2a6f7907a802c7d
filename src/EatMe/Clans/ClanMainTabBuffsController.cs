/*
 * Keeps one item controller per clan buff and manages the buffs tab's grid and loading overlay.
 * Buff entries from ClansService may arrive while the tab view is unloaded, so the items are kept
 * in a list and their views are rebuilt under the grid on each LoadView. A flag records that the
 * batch of buffs has arrived, so a later LoadView can still hide the loading overlay.
 */
using System.Collections.Generic;
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanMainTabBuffsController : BasicController<ClanMainTabBuffsView>
    {
        private List<ClanMainTabBuffsItemController> buffsItems;
        
        /// <summary>
        /// Set once the batch event fires and never cleared here; it lets a view loaded later skip
        /// the loading state.
        /// </summary>
        private bool IsReceivedBuffs;

        public ClanMainTabBuffsController()
        {}

        public override void Initialize()
        {
            this.buffsItems = new List<ClanMainTabBuffsItemController>();
            Singleton<ClansService>.Instance.clanInfo.OnClanBuffsInfoEntry += OnClanBuffsInfoEntry;
            Singleton<ClansService>.Instance.OnBatchOfBuffsReceived += OnBatchOfBuffsReceived;
        }

        internal override void LoadView()
        {
            base.LoadView();
            // Items created while no view existed are loaded and parented here, so reloading the
            // tab restores every buff gathered so far.
            this.buffsItems.ForEach(buff =>
            {
                buff.LoadView();
                buff.SetParent(this.View.GetGridTransform());
            });

            if (this.IsReceivedBuffs) {
                OnBatchOfBuffsReceived();
            }
        }

        internal override void UnloadView()
        {
            this.buffsItems.ForEach(item => item.UnloadView());
            base.UnloadView();
        }

        void OnBatchOfBuffsReceived() {
            this.IsReceivedBuffs = true;
            if (this.View != null) {
                this.View.ShowLoadingView(false);
            }
        }

        void OnClanBuffsInfoEntry(ClanBuffsInfo info)
        {
            // The item is always recorded and given its info, but it is initialized and parented
            // only when the tab view exists.
            ClanMainTabBuffsItemController buffsItemCtrler = new ClanMainTabBuffsItemController();
            if(this.View != null)
            {
                buffsItemCtrler.Initialize();
                buffsItemCtrler.SetParent(this.View.GetGridTransform());
            }
            buffsItemCtrler.SetBuffsInfo(info);
            this.buffsItems.Add(buffsItemCtrler);
        }
    }
}
