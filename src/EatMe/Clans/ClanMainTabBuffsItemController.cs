/*
 * Renders one clan buff: it keeps the ClanBuffsInfo, listens for that info's updates and pushes
 * them to its view while a view exists.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanMainTabBuffsItemController : BasicController<ClanMainTabBuffsItemView>
    {
        private ClanBuffsInfo buffsInfo;

        public ClanMainTabBuffsItemController() {}
        
        public override void Initialize() { base.Initialize(); }

        public void SetBuffsInfo(ClanBuffsInfo info) {
            this.buffsInfo = info;
            this.buffsInfo.OnBuffsUpdated += this.OnBuffsUpdated;
            // Renders immediately so the view shows the current state without waiting for the next
            // update; with no view it does nothing.
            OnBuffsUpdated();
        }

        void OnBuffsUpdated() {
            if(this.View != null) this.View.UpdateBuffs(this.buffsInfo);
        }
    }
}
