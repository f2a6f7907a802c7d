/*
 * Binds one ClanForgeInfo to a ClanForgeItemView. SetForge subscribes to the forge's updates,
 * redraws the view when it is loaded and re-raises the updates as OnForgeItemUpdateEvent. A click
 * on the view is forwarded as a selection request carrying this controller. The view can be loaded
 * after the forge and mask are set, so LoadView replays both.
 */
using System;
using EatMe.GameData;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;

namespace EatMe.Clans
{
    public class ClanForgeItemController : BasicController<ClanForgeItemView>
    {
        public ClanForgeInfo forgeInfo;

        public event Action<ClanForgeItemController> OnRequestSelectForgeItem;
        public event Action OnForgeItemUpdateEvent;

        public override void Initialize()
        {
            base.Initialize();
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.OnForgeClickedEvent += OnForgeClicked;

            // Skipped when SetForge has not run yet; otherwise the stored forge and mask state are
            // applied to the fresh view.
            if (forgeInfo != null)
            {
                UpdateForgeItem();
                SetMaskActive(maskActive);
            }
        }

        internal override void UnloadView()
        {
            View.OnForgeClickedEvent -= OnForgeClicked;

            base.UnloadView();
        }

        public void SetForge(ClanForgeInfo info)
        {
            forgeInfo = info;
            forgeInfo.OnForgeItemUpdated += OnForgeItemUpdated;

            OnForgeItemUpdated();
        }

        public void UpdateVisible()
        {
            // The item is active only while its view's local z is below 0.
            SetActive(View.LocalPosZ < 0f);
        }

        /// <summary>
        /// Stored so that a mask set while the view is unloaded is applied in LoadView.
        /// </summary>
        bool maskActive = false;
        public void SetMaskActive(bool flag)
        {
            maskActive = flag;
            if(View != null)
            {
                View.SetMaskActive(flag);
            }
        }

        public void UpdateForgeItem()
        {
            if(View != null){
                View.UpdateForge(forgeInfo);
            }
        }

        private void OnForgeItemUpdated()
        {
            UpdateForgeItem();
            OnForgeItemUpdateEvent?.Invoke();
        }

        private void OnForgeClicked()
        {
            OnRequestSelectForgeItem?.Invoke(this);
        }
    }
}
